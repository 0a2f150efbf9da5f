/*
 * Drives message objects through the serial channel of a BoardFixture and checks what the board
 * answers. Messages are sent either with WriteAsync followed by AwaitUninterruptibly or with
 * WriteSync, and the result is read from IsSuccess, ErrorCode and GetCause. The tests cover the
 * oscilloscope address set and its endless data stream, messages still queued when the channel
 * closes, the flash update sequence with its sum check, and replies that are unknown or never
 * come.
 */
using System.Collections.Generic;
using System.Threading;
using Communication.Message.FpgaUpdate;
using Communication.Message.Osc;
using Xunit;

namespace Tests.Communication
{
    /// <summary>
    /// xunit builds a single BoardFixture for the whole class and passes it to the constructor, so
    /// all tests share one channel and one board state, and the flash of target 2 starts empty only
    /// if no other test writes it.
    /// </summary>
    public class ChannelJobTests : IClassFixture<BoardFixture>
    {
        private readonly BoardFixture fixture;

        public ChannelJobTests(BoardFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AddressSetThenStreamUntilCancel()
        {
            AddrSetChannelMessage addr = new AddrSetChannelMessage(new short[] { 0x100, 0x101, 0, 0, 0, 0 });
            fixture.Channel.WriteAsync(addr);
            // Blocks until the message is done, so its outcome can be read right after.
            addr.AwaitUninterruptibly();
            Assert.True(addr.IsSuccess());
            Assert.Equal(OscErrorCode.SUCCESS, addr.ErrorCode);

            ControlChannelMessage ctl = new ControlChannelMessage(2);
            // With a total receive timeout of int.MaxValue the stream never ends on its own, and
            // only the Cancel below stops it.
            ctl.SetTotalReceiveTimeoutMillis(int.MaxValue);
            List<short[]> frames = new List<short[]>();
            // frames is locked both here and where it is checked below, because the handler and
            // the test touch it from different places.
            ctl.DataReceived += f => { lock (frames) frames.AddRange(f); };
            fixture.Channel.WriteAsync(ctl);
            // Polls for at most 50 × 100 ms = 5 s and stops early once 300 values have arrived.
            for (int i = 0; i < 50 && frames.Count < 300; i++)
            {
                Thread.Sleep(100);
            }
            ctl.Cancel();
            ctl.AwaitUninterruptibly();

            // A cancelled stream counts as cancelled and not failed, so GetCause stays null.
            Assert.True(ctl.IsCancelled());
            Assert.Null(ctl.GetCause());
            lock (frames)
            {
                Assert.True(frames.Count >= 300);
                for (int i = 1; i < frames.Count; i++)
                {
                    Assert.Equal(3, frames[i].Length);
                    // The first value of each frame counts up modulo 256, so, for example, 255
                    // must be followed by 0. A lost or repeated frame would break the sequence.
                    Assert.Equal((frames[i - 1][0] + 1) % 256, frames[i][0]);
                }
            }
        }

        [Fact]
        public void ClosingFailsTheMessagesStillQueued()
        {
            // a channel of its own, since this one is closed
            using (var board = new BoardFixture("/dev/ttyUSB29"))
            {
                AddrSetChannelMessage addr = new AddrSetChannelMessage(new short[] { 0x100, 0x101, 0, 0, 0, 0 });
                board.Channel.WriteAsync(addr);
                addr.AwaitUninterruptibly();
                ControlChannelMessage ctl = new ControlChannelMessage(2);
                ctl.SetTotalReceiveTimeoutMillis(int.MaxValue);
                int frames = 0;
                ctl.DataReceived += f => Interlocked.Add(ref frames, f.Count);
                board.Channel.WriteAsync(ctl);
                // Waits up to 5 s for the first frame, so the stream is known to be occupying the
                // channel before the other two messages are queued behind it.
                Assert.True(SpinWait.SpinUntil(() => frames > 0, 5000));
                // two more wait behind the stream when the channel closes
                var queued = new[] { new AddrSetChannelMessage(new short[6]), new AddrSetChannelMessage(new short[6]) };
                foreach (var msg in queued) board.Channel.WriteAsync(msg);
                board.Channel.Close();
                foreach (var msg in queued)
                {
                    // Each queued message must finish within 5 s, and its cause must be
                    // ChannelClosedException, not a timeout.
                    Assert.True(SpinWait.SpinUntil(msg.IsDone, 5000));
                    Assert.IsType<global::Communication.Channel.ChannelClosedException>(msg.GetCause());
                }
            }
        }

        [Fact]
        public void FpgaBlockIsWrittenAfterItsSumChecks()
        {
            byte id = 2;
            // The update runs in order on target 2: a handshake that must answer DONE, an erase
            // that must answer SUCCESS, then the block index, the data and the sum.
            SendHandshakeMessage hs = new SendHandshakeMessage(id, 0x02, 1000, 1000, 500);
            fixture.Channel.WriteSync(hs);
            Assert.Equal(FlashUpdateErrorCode.DONE, hs.ErrorCode);
            NormalMessage erase = new NormalMessage(id, 0x08, new byte[] { 5 }, 1, 0, 1000, 1000, 500);
            fixture.Channel.WriteSync(erase);
            Assert.Equal(FlashUpdateErrorCode.SUCCESS, erase.ErrorCode);

            byte[] block = { 1, 2, 3, 250 };
            SendBlockIndexMessage index = new SendBlockIndexMessage(id, 7, 1000, 1000, 500);
            fixture.Channel.WriteSync(index);
            Assert.Equal(FlashUpdateErrorCode.SUCCESS, index.ErrorCode);
            // The data reply is not checked, because a data frame gets no reply (see
            // SilentTargetTimesOut).
            fixture.Channel.WriteSync(new SendDataMessage(id, 0x05, block, 4, 0, 1000, 1000, 1000));
            // The block sums to 1 + 2 + 3 + 250 = 256, so a sum of 1 is rejected and the flash
            // stays empty.
            SendCheckSumMessage wrong = new SendCheckSumMessage(id, 1, 1000, 1000, 500);
            fixture.Channel.WriteSync(wrong);
            Assert.Equal(FlashUpdateErrorCode.DSP_PROGRAM_SUM_CHECK_ERROR, wrong.ErrorCode);
            Assert.Empty(fixture.Board.Flash[id]);

            // 256 matches the block's sum, so only now are the four bytes written to flash 2.
            SendCheckSumMessage right = new SendCheckSumMessage(id, 256, 1000, 1000, 500);
            fixture.Channel.WriteSync(right);
            Assert.Equal(FlashUpdateErrorCode.DSP_PROGRAM_SUM_CHECK_OK, right.ErrorCode);
            Assert.Equal(block, fixture.Board.Flash[id].ToArray());
        }

        [Fact]
        public void ReplyCodeTheEnumLacksFailsTheMessage()
        {
            // Target 9 is unknown to the board, which answers 0xE2.
            NormalMessage msg = new NormalMessage(9, 0x01, null, 0, 0, 1000, 1000, 500);
            fixture.Channel.WriteSync(msg);
            Assert.False(msg.IsSuccess());
            // The board's reply code has no member in the enum, so the message fails with
            // IllegalErrorCodeException instead of carrying an error code.
            Assert.IsType<IllegalErrorCodeException>(msg.GetCause());
        }

        [Fact]
        public void SilentTargetTimesOut()
        {
            // No reply comes to a data frame, so a message waiting for one ends on its timeout.
            NormalMessage msg = new NormalMessage(1, 0x05, new byte[] { 1, 2 }, 2, 0, 300, 300, 500);
            fixture.Channel.WriteSync(msg);
            // WriteSync returns once the timeout has ended the message, so the message is already
            // done and its cause is a TimeoutException.
            Assert.True(msg.IsDone());
            Assert.IsType<System.TimeoutException>(msg.GetCause());
        }
    }
}
