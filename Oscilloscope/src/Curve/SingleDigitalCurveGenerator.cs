/*
 * Generator that the factory picks for single-bit digital channels; it adds nothing to its base.
 */
using Oscilloscope.Channel;

using Oscilloscope.ChannelBuffer;




namespace Oscilloscope.Curve
{
    class SingleDigitalCurveGenerator : SingleCurveGenerator
    {

        public SingleDigitalCurveGenerator(IChannel channel) : base(channel) { }

    }

}
