/*
 * One read sample; Data is meaningful only when IsValid is true.
 */
namespace Oscilloscope.ChannelBuffer
{
    public struct ChannelBufferData
    {
        public double Data;

        public bool IsValid;
    }
}
