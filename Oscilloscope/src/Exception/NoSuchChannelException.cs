/*
 * Oscilloscope exception subtype with only a parameterless constructor and no added data.
 */
using System;





namespace Oscilloscope.Exception
{
    class NoSuchChannelException : OscilloscopeException
    {

        public NoSuchChannelException()

            : base() { }

    }

}
