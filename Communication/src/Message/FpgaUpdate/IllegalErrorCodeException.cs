/*
 * Declares an ApplicationException subclass that carries only a message and an optional inner
 * exception, adding no fields or behaviour of its own.
 */
using System;

namespace Communication.Message.FpgaUpdate
{
    public class IllegalErrorCodeException : ApplicationException
    {
        public IllegalErrorCodeException(string message) : base(message)
        {
        }

        public IllegalErrorCodeException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public IllegalErrorCodeException()
        {
        }
    }
}
