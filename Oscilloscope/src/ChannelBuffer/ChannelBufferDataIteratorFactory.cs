/*
 * Maps a signal type to a new iterator over channel buffer data, created on every call; the static
 * method is the only entry point, as the private constructor keeps the class from being
 * instantiated.
 */
using System;
namespace Oscilloscope.ChannelBuffer
{
	internal class ChannelBufferDataIteratorFactory
	{
		private ChannelBufferDataIteratorFactory()
		{
		}

		/// <summary>
		/// Both AnalogSigned and AnalogUnsigned share the analog iterator. Any other signal type throws
		/// ArgumentException.
		/// </summary>
		public static IChannelBufferDataIterator ChannelDataBufferIterator(SignalType signalType)
		{
			IChannelBufferDataIterator iterator;
			if (signalType == SignalType.AnalogSigned || signalType == SignalType.AnalogUnsigned)
			{
				iterator = new AnalogChannelBufferDataIterator();
			}
			else if (signalType == SignalType.DigitalSingle)
			{
				// Single-bit and multi-bit digital signals each get their own iterator type,
				// unlike the two analog types.
				iterator = new SingleDigitalChannelBufferDataIterator();
			}
			else if (signalType == SignalType.DigitalMultiple)
			{
				iterator = new MultipleDigitalChannelBufferDataIterator();
			}
			else
			{
				throw new ArgumentException();
			}
			return iterator;
		}
	}
}
