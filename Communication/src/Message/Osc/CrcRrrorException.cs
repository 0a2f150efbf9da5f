/*
 * Subclasses OscException, so catching OscException also catches this; it is a separate type from
 * Communication.Message.Util.CrcRrrorException.
 */
using System;

namespace Communication.Message.Osc
{
    public class CrcRrrorException : OscException
    {
        public CrcRrrorException(string message) : base(message)
        {
        }

        public CrcRrrorException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public CrcRrrorException()
        {
        }
    }
}
