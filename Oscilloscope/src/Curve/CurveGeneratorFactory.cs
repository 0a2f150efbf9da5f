/*
 * Picks the curve generator for a channel from its buffer's signal type. The multi-bit digital
 * type gets the 16-lane generator, the single-bit digital type gets the single digital one, and
 * both analog types share the analog generator. A null channel raises ArgumentNullException and
 * any other type raises NotImplementedException. The private constructor leaves the static method
 * as the only entry point.
 */
using System;



using Oscilloscope.Channel;

using Oscilloscope.ChannelBuffer;



namespace Oscilloscope.Curve
{
    class CurveGeneratorFactory
    {

        private CurveGeneratorFactory()
        {

            // no implement

        }



        public static ICurveGenerator CurveGenerator(IChannel channel)
        {

            if (channel == null)
            {

                throw new ArgumentNullException("channel");

            }

            if (channel.GetChannelBuffer().GetSignalType() == SignalType.DigitalMultiple)
            {

                return new MultipleDigitalCurveGenerator(channel);

            }

            else if (channel.GetChannelBuffer().GetSignalType() == SignalType.DigitalSingle)
            {

                return new SingleDigitalCurveGenerator(channel);

            }

            else if (channel.GetChannelBuffer().GetSignalType() == SignalType.AnalogSigned)
            {

                return new AnalogCurveGenerator(channel);

            }

            else if (channel.GetChannelBuffer().GetSignalType() == SignalType.AnalogUnsigned)
            {

                return new AnalogCurveGenerator(channel);

            }

            else
            {

                throw new NotImplementedException();

            }

        }

    }

}
