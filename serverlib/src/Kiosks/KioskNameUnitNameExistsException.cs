using System;

namespace serverlib.Kiosks
{
    /// <summary>
    /// Thrown when a kiosk name/unit name pair is already in use.
    /// </summary>
    public class KioskNameUnitNameExistsException : Exception
    {
        public KioskNameUnitNameExistsException(string message) : base(message) { }
    }
}
