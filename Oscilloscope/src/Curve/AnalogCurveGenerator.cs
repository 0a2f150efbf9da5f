/*
 * Generator that the factory picks for both signed and unsigned analog channels.
 */
using Oscilloscope.Channel;

using Oscilloscope.ChannelBuffer;





namespace Oscilloscope.Curve
{
    class AnalogCurveGenerator : SingleCurveGenerator
    {

        public AnalogCurveGenerator(IChannel channel) : base(channel) { }

    }

}
