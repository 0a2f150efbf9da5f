/*
 * Serves as the shared base of the Osc exception types, so callers can catch all of them through
 * this one ApplicationException subclass.
 */
using System;

namespace Communication.Message.Osc
{
    public class OscException : ApplicationException
    {
        public OscException(string message) : base(message)
        {
        }

        public OscException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public OscException()
        {
        }
    }
}
