/*
 * Derives from ApplicationException rather than OscException, so a catch for OscException or the
 * Osc namespace's CrcRrrorException never catches this type.
 */
using System;

namespace Communication.Message.Util
{
    public class CrcRrrorException : ApplicationException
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
