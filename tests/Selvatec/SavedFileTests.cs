/*
 * Loads hand-written CSVs in MainForm's saved format through DspDataSaveFileDataLoader.
 * GetFileStruct parses the header, and Load writes one channel file per chosen column, which
 * ChannelBufferFactory.FileChannelBuffer reads back. The tests cover signal types, values and the
 * validity of padding rows, then check that a second load leaves the first channel file alone and
 * that malformed files yield null. The last fact checks SystemSetting.IsSettingValid, which shares
 * static state with the sampling test.
 */
using System.IO;
using Oscilloscope.ChannelBuffer;
using Selvatec;
using Xunit;

namespace Tests.Selvatec
{
    public class SavedFileTests
    {
        [Fact]
        public void SavedCsvLoadsIntoFileChannelBuffersOfEachType()
        {
            string csv = Path.Combine(Path.GetTempPath(), "selvatec-load-test.csv");
            // Header and rows as MainForm writes them; the third row is a lost-frame padding row.
            File.WriteAllLines(csv, new[] {
                "100,0100#SignedAnalog,0101#UnsignedAnalog,0102#MultipleDigital",
                "7,-5,65535,3",
                "8,6,1,4",
                ",,,",
                "10,-1,2,5" });
            DspDataSaveFileDataLoader loader = new DspDataSaveFileDataLoader(csv);
            // The three header cells after the first become three signals.
            Assert.Equal(3, loader.GetFileStruct().Signals.Count);

            // Indexes pick signals in header order. The loaded files are numbered by ChSN from 1,
            // as the next assert shows.
            var files = loader.Load(new[] { 0, 1, 2 });

            Assert.Equal(new[] { 1, 2, 3 }, files.ConvertAll(f => f.ChSN).ToArray());
            SignalType[] types = { SignalType.AnalogSigned, SignalType.AnalogUnsigned, SignalType.DigitalMultiple };
            // The first column (7, 8, 10) is not among any channel's values. The empty row loads
            // as 0.
            double[][] values = { new double[] { -5, 6, 0, -1 }, new double[] { 65535, 1, 0, 2 }, new double[] { 3, 4, 0, 5 } };
            for (int c = 0; c < 3; c++)
            {
                using (IChannelBuffer buffer = ChannelBufferFactory.FileChannelBuffer(files[c].Filepath))
                {
                    Assert.Equal(types[c], buffer.GetSignalType());
                    ChannelBufferData[] data = new ChannelBufferData[8];
                    double first = 0;
                    // GetData over the whole span returns how many entries it filled. The array
                    // has room for 8, so all 4 fit.
                    int count = buffer.GetData(0, buffer.GetTotalTime(), data, 0, ref first);
                    Assert.Equal(4, count);
                    for (int i = 0; i < 4; i++)
                    {
                        Assert.Equal(values[c][i], data[i].Data);
                        // Only entry 2, the all-empty padding row, is marked invalid.
                        Assert.Equal(i != 2, data[i].IsValid);
                    }
                }
            }
        }

        [Fact]
        public void SecondLoadInTheSameSecondKeepsTheFirstChannelFile()
        {
            string csv = Path.Combine(Path.GetTempPath(), "selvatec-twice-test.csv");
            File.WriteAllLines(csv, new[] { "100,0100#SignedAnalog", "7,-5" });
            // Keeps the first load's channel file path so its bytes can be checked after the
            // second load.
            string first = new DspDataSaveFileDataLoader(csv).Load(new[] { 0 })[0].Filepath;
            File.WriteAllLines(csv, new[] { "100,0100#SignedAnalog", "7,6", "8,9" });
            Assert.NotNull(new DspDataSaveFileDataLoader(csv).Load(new[] { 0 }));
            // Header (rate 100, type SignedAnalog) and the one sample -5 of the first load.
            Assert.Equal(new byte[] { 0, 100, 0, 0, 0, 2, 0xFF, 0xFB, 1 }, File.ReadAllBytes(first));
        }

        [Fact]
        public void RowOfWrongWidthFailsTheLoad()
        {
            string csv = Path.Combine(Path.GetTempPath(), "selvatec-bad-test.csv");
            File.WriteAllLines(csv, new[] { "100,0100#SignedAnalog", "1,2,3" });
            // A three-field row under a two-column header makes Load return null.
            Assert.Null(new DspDataSaveFileDataLoader(csv).Load(new[] { 0 }));
            File.WriteAllLines(csv, new[] { "100,0100-SignedAnalog", "1,2" });
            // A header cell with '-' in place of '#' between address and type makes GetFileStruct
            // return null.
            Assert.Null(new DspDataSaveFileDataLoader(csv).GetFileStruct());
        }

        [Fact]
        public void SettingsNeedEveryAddressAndOneInUse()
        {
            SystemSetting.PortName = "/dev/ttyUSB28";
            SystemSetting.BaudRate = 115200;
            SystemSetting.SampleFrenquency = 100;
            for (int i = 1; i <= 6; i++)
            {
                SystemSetting.Channels[i].Address = 0;
            }
            // Valid settings need at least one channel in use, and a zero address counts as
            // unused. A null address on any channel makes them invalid again, even with channel 2
            // set.
            Assert.False(SystemSetting.IsSettingValid());
            SystemSetting.Channels[2].Address = 0x101;
            Assert.True(SystemSetting.IsSettingValid());
            SystemSetting.Channels[3].Address = null;
            Assert.False(SystemSetting.IsSettingValid());
        }
    }
}
