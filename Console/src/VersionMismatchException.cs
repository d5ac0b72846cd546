using System;

/// <summary>
/// Thrown by GlobalProperties.CheckLibVersions when serverlib, CS Utility Lib or the database
/// structure is not the version the console was built for.
/// </summary>
public class VersionMismatchException : Exception
{
    public VersionMismatchException(string message)
        : base(message)
    {
    }
}
