using Oscilloscope.ChannelBuffer;
using Xunit;

namespace Tests.Oscilloscope
{
    public class ChannelBufferTests
    {
        [Fact]
        public void SamplesWrittenAreReadBackThroughTheIteratorOfTheirSignalType()
        {
            IChannelBuffer buffer = ChannelBufferFactory.MemoryChannelBuffer(10, 1.0, SignalType.AnalogSigned);
            foreach (short v in new short[] { 5, -3, 7 })
            {
                buffer.AddSampleData(v);
            }
            var data = new ChannelBufferData[16];
            double first = -1;
            int count = buffer.GetData(0, buffer.GetTotalTime(), data, 0, ref first);
            Assert.Equal(3, count);

            IChannelBufferDataIterator iterator = ChannelBufferDataIteratorFactory.ChannelDataBufferIterator(buffer.GetSignalType());
            iterator.Initialize(data, count, first, buffer.GetTimeInterval(), -1);
            double value = 0, time = 0;
            var read = new System.Collections.Generic.List<double>();
            while (iterator.Next(ref value, ref time))
            {
                read.Add(value);
            }
            Assert.Equal(new double[] { 5, -3, 7 }, read);
        }

        [Fact]
        public void UnsignedBufferReadsNegativeShortsAsUnsigned()
        {
            IChannelBuffer buffer = ChannelBufferFactory.MemoryChannelBuffer(10, 1.0, SignalType.AnalogUnsigned);
            buffer.AddSampleData(-1);
            var data = new ChannelBufferData[4];
            double first = 0;
            Assert.Equal(1, buffer.GetData(0, buffer.GetTotalTime(), data, 0, ref first));
            Assert.Equal(65535, data[0].Data);
        }
    }
}
