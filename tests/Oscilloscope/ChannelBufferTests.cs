/*
 * Exercises the oscilloscope channel buffers: samples go in through AddSampleData and come back
 * from GetData as a ChannelBufferData array plus, through the ref argument, the time of the first
 * returned sample. That count and first time are then handed on together, either to an iterator
 * chosen by the buffer's signal type or to a curve generator built from a channel of an
 * OscilloscopeScreen. One test holds the manager's read/write lock to show that SetChannelBuffer
 * waits for it.
 */
using Oscilloscope.Channel;
using Oscilloscope.ChannelBuffer;
using Oscilloscope.Curve;
using Oscilloscope.Screen;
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
            // The array has room for 16 entries but only 3 samples exist, so the returned count,
            // not the array length, says how many entries were filled.
            var data = new ChannelBufferData[16];
            double first = -1;
            // GetData fills data from index 0 and reports through first the time the iterator
            // later starts from; the -1 is only an initial value.
            int count = buffer.GetData(0, buffer.GetTotalTime(), data, 0, ref first);
            Assert.Equal(3, count);

            // The iterator is picked by signal type, so it has to be asked for with the buffer's
            // own type or the samples would be read with the wrong meaning.
            IChannelBufferDataIterator iterator = ChannelBufferDataIteratorFactory.ChannelDataBufferIterator(buffer.GetSignalType());
            iterator.Initialize(data, count, first, buffer.GetTimeInterval(), -1);
            double value = 0, time = 0;
            var read = new System.Collections.Generic.List<double>();
            // Next walks only the count entries given to Initialize and returns each value as a
            // double.
            while (iterator.Next(ref value, ref time))
            {
                read.Add(value);
            }
            // Under AnalogSigned the -3 keeps its sign; the next test shows the same bits read
            // under AnalogUnsigned.
            Assert.Equal(new double[] { 5, -3, 7 }, read);
        }

        [Fact]
        public void UnsignedBufferReadsNegativeShortsAsUnsigned()
        {
            IChannelBuffer buffer = ChannelBufferFactory.MemoryChannelBuffer(10, 1.0, SignalType.AnalogUnsigned);
            // As a short, -1 has the bit pattern 0xFFFF, which an unsigned reading gives back as
            // 65535.
            buffer.AddSampleData(-1);
            var data = new ChannelBufferData[4];
            double first = 0;
            Assert.Equal(1, buffer.GetData(0, buffer.GetTotalTime(), data, 0, ref first));
            Assert.Equal(65535, data[0].Data);
        }

        [Fact]
        public void ABufferIsNotReplacedWhileAReaderHoldsTheManagersLock()
        {
            var manager = new ChannelBufferManager(1);
            IChannelBuffer old = ChannelBufferFactory.MemoryChannelBuffer(10, 1.0, SignalType.AnalogSigned);
            manager.SetChannelBuffer(1, old);
            // The thread tries to replace channel 1's buffer with an empty one while this thread
            // holds the manager's lock.
            var setter = new System.Threading.Thread(() => manager.SetChannelBuffer(1, ChannelBufferFactory.EmptyChannelBuffer()));
            lock (manager.GetReadWriteLocker())
            {
                setter.Start();
                // Join returning false means the setter is still running after 300 ms, that is,
                // blocked on the lock.
                Assert.False(setter.Join(300));
                old.AddSampleData(1);  // still alive: a disposed memory buffer throws here
                Assert.Same(old, manager.GetChannelBuffer(1));
            }
            // Once the lock is released the setter finishes; waiting for it keeps the thread from
            // outliving the test.
            setter.Join();
        }

        [Fact]
        public void AStartTimeOnASampleStartsTheDataAtThatSample()
        {
            // With 1000 and 1.0 the sample interval is 0.001 s, and 1001 samples cover times 0 to
            // 1.0.
            IChannelBuffer buffer = ChannelBufferFactory.MemoryChannelBuffer(1000, 1.0, SignalType.AnalogSigned);
            for (int i = 0; i <= 1000; i++)
            {
                buffer.AddSampleData(1);
            }
            // samples 563 to 600; 0.563 / 0.001 is 562.9999999999999
            Assert.Equal(38, buffer.GetDataCount(0.563, 0.6));
        }
    
        [Fact]
        public void CurveGeneratorDrawsTheSamplesOfAnAnalogChannel()
        {
            using (var screen = new OscilloscopeScreen())
            {
                IChannelBuffer buffer = ChannelBufferFactory.MemoryChannelBuffer(100, 1.0, SignalType.AnalogSigned);
                // Fifty samples cycling 0..9 fill half of a buffer sized for 100.
                for (short i = 0; i < 50; i++)
                {
                    buffer.AddSampleData((short)(i % 10));
                }
                screen.SetChannelBuffer(1, buffer);
                IChannel channel = ChannelFactory.GetChannel(1, screen);
                channel.SetCanvasSize(200, 160);
                channel.SetTimePerCellGrade(10);  // 0.1 s a cell: the canvas shows the buffer's whole second
                channel.SetValuePerCellGrade(1);  // 2.5 a cell: values 0..9 stay on the canvas
                channel.SetTimeSpan(0, buffer.GetTotalTime());

                var data = new ChannelBufferData[128];
                double first = 0;
                int count = buffer.GetData(0, buffer.GetTotalTime(), data, 0, ref first);
                ICurveGenerator generator = CurveGeneratorFactory.CurveGenerator(channel);
                Assert.IsType<AnalogCurveGenerator>(generator);
                // The generator gets the same count and first time that GetData returned.
                generator.PrepareCurve(data, count, first);
                Curve[] curves = generator.GetCurves();
                Assert.NotEmpty(curves);
                Assert.Equal(1, curves[0].CurveSegmentCount);
                // One unbroken segment holds one point per sample written.
                Assert.Equal(50, curves[0].CurveSegments[0].PointCount);
                // the newest sample stands at the end of the buffer's time, so 50 of 100 samples start mid-canvas
                Assert.Equal(102f, curves[0].CurvePoints[0].X, 3);
            }
        }

        [Fact]
        public void ScaleChangedBeforeTheCanvasIsSizedKeepsTheBaselineInProportion()
        {
            using (var screen = new OscilloscopeScreen())
            {
                IChannel channel = ChannelFactory.GetChannel(1, screen);
                // A canvas height of 0 is the case under test: the scale changes before the canvas
                // has any height.
                channel.SetCanvasSize(200, 0);
                channel.SetValuePerCellGrade(0);  // 1 a cell
                channel.SetBaseLineValue(2);
                channel.SetValuePerCellGrade(1);  // 2.5 a cell
                // Worked: baseline 2 at 1 a cell is 2 cells up; at 2.5 a cell the same 2 cells are
                // 5.0.
                Assert.Equal(5.0, channel.GetBaseLineValue(), 3);
            }
        }
    }
}
