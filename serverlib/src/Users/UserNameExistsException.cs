using System;

namespace serverlib.Users
{
    /// <summary>
    /// Thrown when a logon name is already in use on the server.
    /// </summary>
    public class UserNameExistsException : Exception
    {
        public UserNameExistsException(string message) : base(message) { }
    }
}
