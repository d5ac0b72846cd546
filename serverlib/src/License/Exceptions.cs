using System;

namespace serverlib.License
{
    /// <summary>
    /// The trial of the Demo configuration is spent and no valid licence is installed.
    /// </summary>
    public class DemoTimeExpiredException : Exception
    {
        public DemoTimeExpiredException() : base("The demo period has expired and no valid license is installed.") { }
        public DemoTimeExpiredException(string message) : base(message) { }
    }

    /// <summary>
    /// An action is not available while running on demo time.
    /// </summary>
    public class DemoTimeException : Exception
    {
        public DemoTimeException() : base("This action is not available in the demo version.") { }
        public DemoTimeException(string message) : base(message) { }
    }

    /// <summary>
    /// The licences do not cover another item (e.g. another active site).
    /// </summary>
    public class LicenseLimitExceededExeption : Exception
    {
        public LicenseLimitExceededExeption(string message) : base(message) { }
    }
}
