/*
 * Subclasses OscException with only the three standard constructors, so any catch of OscException
 * also handles it, as it does CrcRrrorException.
 */
using System;

namespace Communication.Message.Osc
{
    public class InvalidOscMessageException : OscException
    {
        public InvalidOscMessageException(string message) : base(message)
        {
        }

        public InvalidOscMessageException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public InvalidOscMessageException()
        {
        }
    }
}
