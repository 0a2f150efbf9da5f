/*
 * Another parameterless oscilloscope exception subtype, told apart only by its type.
 */
using System;





namespace Oscilloscope.Exception
{
    class NotSupportGradeException : OscilloscopeException
    {

        public NotSupportGradeException()

            : base() { }

    }

}
