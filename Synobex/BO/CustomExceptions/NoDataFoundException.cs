using System;

namespace Synobex.BO.CustomExceptions
{
    /// <summary>
    /// A business object or list asked for was not found in the database.
    /// </summary>
    public class NoDataFoundException : Exception
    {
        public NoDataFoundException(string Message)
            : base(Message)
        {
        }
    }
}
