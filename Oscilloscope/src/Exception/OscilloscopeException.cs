/*
 * Base exception for the oscilloscope types, derived from ApplicationException and carrying no
 * message.
 */
using System;



using Oscilloscope.ChannelBuffer;



namespace Oscilloscope.Exception
{
    public class OscilloscopeException : ApplicationException
    {

        public OscilloscopeException() : base() { }

    }

}
