using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Renrano.DuiHelpers;
using ShineBus.SerialPortHelper;
using Xunit;

namespace Tests.SerialLayer
{
    /// <summary>
    /// The serial layer (Device, DeviceModel, ServerSerialPort, Downloader) on a socat pty pair: the
    /// program side /dev/ttyUSB71, the test plays the device on the other end. Mono's SerialPort
    /// needs LD_PRELOAD=libptyshim.so on a pty.
    /// </summary>
    public sealed class SerialLayerTests : IDisposable
    {
        private const string Link = "/dev/ttyUSB71", Peer = "/tmp/ttyUSB71.peer";
        private readonly Process socat;
        // Written and read through two streams: Mono's FileStream shares one buffer between reads and
        // writes and would send the frame just read back out with the next write.
        private readonly FileStream peer, peerIn;
        private readonly Device device = new Device();
        private readonly Downloader downloader;
        private string error;
        private readonly ManualResetEventSlim errored = new ManualResetEventSlim();

        public SerialLayerTests()
        {
            File.Delete(Peer);
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Link} pty,raw,echo=0,link={Peer}") { UseShellExecute = false });
            for (int i = 0; i < 50 && !File.Exists(Peer); i++) Thread.Sleep(100);
            peer = new FileStream(Peer, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
            peerIn = new FileStream(Peer, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            device.CreatServerSerialPort("SerialLayer", Link, 9600, 8, StopBits.One);
            downloader = new Downloader(device, Guid.NewGuid().ToString(), "SerialLayer", "SerialLayer");
            downloader.OnReceivedErrorHandler += (model, text) => { error = error ?? text; errored.Set(); };
            Assert.True(device.DicServerSerialPort["SerialLayer"].serialPortHelper.openSerial());
        }

        private byte[] ReadFrame(int length)
        {
            var frame = new byte[length];
            for (int done = 0; done < length;) done += peerIn.Read(frame, done, length - done);
            return frame;
        }

        /// <summary>Downloader packs a read as slave, function, address, count (high byte first) and its CRC (low byte first); that frame goes out on the port.</summary>
        [Fact]
        public void ReadGoesOutAsDownloaderPacksIt()
        {
            byte[] packed = Downloader.ModbusSendPack("1", 3, 3000, 3);
            Assert.Equal("01030BB8000387CA", packed.ByteToHexStr().Replace(" ", ""));
            downloader.ReadArrayRegisterData(3, "1", 3000, "test", 3);
            Assert.Equal(packed, ReadFrame(8));
        }

        /// <summary>
        /// Two reads queued at once go out one at a time: the second frame follows the first
        /// reply, and each reply (the second arriving in two pieces) is resolved as the values of its
        /// own request's address.
        /// </summary>
        [Fact]
        public void QueuedReadsAreSentInTurnAndTheReplyMatched()
        {
            var resolved = new System.Collections.Concurrent.BlockingCollection<(ushort, string)>();
            downloader.OnReceivedListDataHandler += (model, values, address, dic, ok, code) => resolved.Add((address, string.Join(",", values)));
            downloader.ReadArrayRegisterData(3, "1", 3000, "test", 3);
            downloader.ReadArrayRegisterData(3, "1", 3100, "test", 1);
            Assert.Equal(Downloader.ModbusSendPack("1", 3, 3000, 3), ReadFrame(8));
            var next = System.Threading.Tasks.Task.Run(() => ReadFrame(8));
            Assert.False(next.Wait(250));
            byte[] reply = DeviceStandIns.ModbusSlave.WithCrc(new byte[] { 1, 3, 6, 0, 7, 0, 9, 0, 1 });
            peer.Write(reply, 0, reply.Length);
            peer.Flush();
            Assert.True(resolved.TryTake(out var first, 3000), error);
            Assert.Equal(((ushort)3000, "7,9,1"), first);
            Assert.True(next.Wait(3000));
            Assert.Equal(Downloader.ModbusSendPack("1", 3, 3100, 1), next.Result);
            reply = DeviceStandIns.ModbusSlave.WithCrc(new byte[] { 1, 3, 2, 0, 5 });
            peer.Write(reply, 0, 3);
            peer.Flush();
            Thread.Sleep(5);
            peer.Write(reply, 3, reply.Length - 3);
            peer.Flush();
            Assert.True(resolved.TryTake(out var second, 3000), error);
            Assert.Equal(((ushort)3100, "5"), second);
        }

        /// <summary>
        /// A read of 100 registers whose 205-byte reply comes in two pieces, as at 9600 baud (over
        /// 200 ms on the line): the pieces are joined, and the CRC of the whole frame passes.
        /// </summary>
        [Fact]
        public void AReplyInPiecesIsCheckedWholeAndResolved()
        {
            var resolved = new System.Collections.Concurrent.BlockingCollection<(ushort, string)>();
            downloader.OnReceivedListDataHandler += (model, values, address, dic, ok, code) => resolved.Add((address, string.Join(",", values)));
            downloader.ReadArrayRegisterData(3, "1", 3000, "test", 100);
            Assert.Equal(Downloader.ModbusSendPack("1", 3, 3000, 100), ReadFrame(8));
            byte[] reply = DeviceStandIns.ModbusSlave.WithCrc(new byte[] { 1, 3, 200 }.Concat(Enumerable.Range(0, 100).SelectMany(i => new byte[] { 0, (byte)i })));
            peer.Write(reply, 0, 100);
            peer.Flush();
            Thread.Sleep(200);
            peer.Write(reply, 100, reply.Length - 100);
            peer.Flush();
            Assert.True(resolved.TryTake(out var got, 3000), error);
            Assert.Equal(((ushort)3000, string.Join(",", Enumerable.Range(0, 100))), got);
        }

        /// <summary>A reply whose CRC does not match is reported as a check error, not resolved.</summary>
        [Fact]
        public void ReplyWithBadCrcIsACheckError()
        {
            bool resolved = false;
            downloader.OnReceivedListDataHandler += (model, values, address, dic, ok, code) => resolved = true;
            downloader.ReadArrayRegisterData(3, "1", 3000, "test", 1);
            ReadFrame(8);
            byte[] reply = { 1, 3, 2, 0x14, 0x03, 0, 0 };
            peer.Write(reply, 0, reply.Length);
            peer.Flush();
            Assert.True(errored.Wait(3000));
            Assert.Equal("校验错误", error);
            Assert.False(resolved);
        }

        /// <summary>A read that gets no reply within the port's wait is reported as a time-out.</summary>
        [Fact]
        public void ReadWithoutReplyTimesOut()
        {
            device.DicServerSerialPort["SerialLayer"].serialPortHelper.OverTimeRepeatTimes = 0;
            downloader.ReadArrayRegisterData(4, "1", 3000, "test", 1);
            ReadFrame(8);
            Assert.True(errored.Wait(5000));
            Assert.Equal("[Overtime]", error);
        }

        /// <summary>
        /// A positive value set at 920 through the 10000-offset type goes out as 10000 + value*10000,
        /// then register 89 gets command 4 (5 is for a value that is not positive).
        /// </summary>
        [Fact]
        public void PositiveValueAt920WritesCommand4To89()
        {
            downloader.SetSingleData("1", 920, 0, "0.5", false, 0, "十位1000");
            byte[] value = ReadFrame(8);
            Assert.Equal(Downloader.ModbusSendPack("1", 6, 920, 15000), value);
            peer.Write(value, 0, value.Length);     // the device echoes a write it takes
            peer.Flush();
            Assert.Equal(Downloader.ModbusSendPack("1", 6, 89, 4), ReadFrame(8));
        }

        public void Dispose()
        {
            device.DicServerSerialPort["SerialLayer"].serialPortHelper.closeSerial();
            peer.Dispose();
            peerIn.Dispose();
            if (!socat.HasExited) socat.Kill();
            socat.WaitForExit(3000);
        }
    }
}
