using System;

namespace Synobex.Commerce.BusinessObjects.Order3
{
    /// <summary>
    /// Orders or order items could not be read as asked (the message says why).
    /// </summary>
    public class OrderException : Exception
    {
        public OrderException(string Message, Exception InnerException)
            : base(Message, InnerException)
        {
        }
    }
}
