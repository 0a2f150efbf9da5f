/*
 * Checks the frame format without a channel by calling a message's GetSendData and
 * FillReceivedData directly on byte arrays. Frame builds the expected bytes: 0xA5, the target id,
 * the function code, a two-byte big-endian payload length, the payload, and a CRC16 over all the
 * bytes before it, high byte first. Replies are fed whole, in parts or with noise in front, and
 * the tests check the resulting state, error code or exception type.
 */
using System.Collections.Generic;
using System.Text;
using Communication.Message.FpgaUpdate;
using Communication.Message.Osc;
using Communication.Message.Util;
using Xunit;

namespace Tests.Communication
{
    public class FramingTests
    {
        /// <summary>
        /// Gives 7 + payload bytes; for example, a one-byte payload makes an 8-byte frame whose CRC
        /// covers the first 6.
        /// </summary>
        private static byte[] Frame(byte id, byte fun, params byte[] payload)
        {
            byte[] f = new byte[7 + payload.Length];
            f[0] = 0xA5; f[1] = id; f[2] = fun; f[3] = (byte)(payload.Length >> 8); f[4] = (byte)payload.Length;
            payload.CopyTo(f, 5);
            // The CRC covers the header through the payload but not itself, and it is stored high
            // byte first to match High_Low.
            short crc = CrcUtil.Crc16(f, 0, 5 + payload.Length, CrcType.High_Low);
            f[5 + payload.Length] = (byte)(crc >> 8);
            f[6 + payload.Length] = (byte)crc;
            return f;
        }

        [Fact]
        public void Crc16OfCheckString()
        {
            byte[] data = Encoding.ASCII.GetBytes("x123456789");
            // Offset 1 skips the leading x, showing the offset is honoured, and Low_High yields
            // the same CRC with its two bytes swapped.
            Assert.Equal(0x4B37, (ushort)CrcUtil.Crc16(data, 1, 9, CrcType.High_Low));
            Assert.Equal(0x374B, (ushort)CrcUtil.Crc16(data, 1, 9, CrcType.Low_High));
        }

        [Fact]
        public void RequestIsSentInChunksOfTheBuffer()
        {
            // The expected frame carries only 8 and 7, so the arguments 2 and 1 select two payload
            // bytes starting at index 1 of { 9, 8, 7 }.
            NormalMessage msg = new NormalMessage(3, 0x07, new byte[] { 9, 8, 7 }, 2, 1, 1000, 1000, 1000);
            byte[] expected = Frame(3, 0x07, 8, 7);
            byte[] buffer = new byte[4];
            List<byte> sent = new List<byte>();
            int n;
            // The 9-byte frame leaves through the 4-byte buffer as 4, 4 and 1 bytes, and a return
            // of 0 ends the loop.
            while ((n = msg.GetSendData(buffer, 0)) > 0)
            {
                sent.AddRange(new System.ArraySegment<byte>(buffer, 0, n));
            }
            Assert.Equal(expected, sent.ToArray());
        }

        [Fact]
        public void ReplyIsReadAfterNoiseAndInParts()
        {
            NormalMessage msg = new NormalMessage(3, 0x09, null, 0, 0, 1000, 1000, 1000);
            byte[] reply = Frame(3, 0x09, 0x6E);
            // 0x00 is noise, and 0xA5 followed by id 4 is not this message's frame, so all three
            // bytes must be skipped.
            msg.FillReceivedData(new byte[] { 0x00, 0xA5, 0x04 }, 0, 3);
            msg.FillReceivedData(reply, 0, 4);
            // After only the first 4 bytes of the reply the message must keep waiting rather than
            // complete or fail.
            Assert.False(msg.IsDone());
            msg.FillReceivedData(reply, 4, reply.Length - 4);
            Assert.True(msg.IsSuccess());
            Assert.Equal(FlashUpdateErrorCode.FLASH_ISPROGRAMMABLE, msg.ErrorCode);
        }

        [Fact]
        public void BadCrcFailsFlashAndOscMessages()
        {
            byte[] reply = Frame(3, 0x01, 0x00);
            // Flipping the last byte breaks the CRC without changing the length.
            reply[reply.Length - 1] ^= 0xFF;
            NormalMessage msg = new NormalMessage(3, 0x01, null, 0, 0, 1000, 1000, 1000);
            msg.FillReceivedData(reply, 0, reply.Length);
            // The flash and oscilloscope messages each throw their own CrcRrrorException type,
            // from different namespaces.
            Assert.IsType<global::Communication.Message.Util.CrcRrrorException>(msg.GetCause());

            byte[] osc = Frame(0, AddrSetChannelMessage.FUN);
            osc[osc.Length - 1] ^= 0xFF;
            AddrSetChannelMessage addr = new AddrSetChannelMessage(new short[6]);
            addr.FillReceivedData(osc, 0, osc.Length);
            Assert.IsType<global::Communication.Message.Osc.CrcRrrorException>(addr.GetCause());
        }

        [Fact]
        public void BoardErrorCodes()
        {
            AddrSetChannelMessage addr = new AddrSetChannelMessage(new short[6]);
            byte[] reply = Frame(0, AddrSetChannelMessage.FUN, 0xE2);
            addr.FillReceivedData(reply, 0, reply.Length);
            // An error code in the reply doesn't fail an address set: it completes successfully
            // and carries ERROR_CMD, whereas the control message below fails on its code.
            Assert.True(addr.IsSuccess());
            Assert.Equal(OscErrorCode.ERROR_CMD, addr.ErrorCode);

            ControlChannelMessage ctl = new ControlChannelMessage(1);
            reply = Frame(0, ControlChannelMessage.FUN, 0xE1);
            ctl.FillReceivedData(reply, 0, reply.Length);
            Assert.False(ctl.IsSuccess());
            Assert.Equal(OscErrorCode.ERROR_CRC, ctl.ErrorCode);
        }

        [Fact]
        public void StreamKeepsPartialFrameAndRejectsWrongLength()
        {
            ControlChannelMessage ctl = new ControlChannelMessage(1);
            List<short[]> got = new List<short[]>();
            ctl.DataReceived += f => got.AddRange(f);
            // The first frame's payload is two big-endian shorts, 0x00FF = 255 and 0x8001 = -32767
            // as signed; the second frame is cut 3 bytes short.
            List<byte> bytes = new List<byte>(Frame(0, 0x02, 0, 255, 0x80, 0x01));
            bytes.AddRange(Frame(0, 0x02, 0, 0, 0, 2));
            int used = ctl.FillReceivedData(bytes.ToArray(), 0, bytes.Count - 3);
            // Only the 7 + 4 = 11 bytes of the whole frame are consumed; the partial frame is left
            // for the next call.
            Assert.Equal(11, used);
            Assert.Equal(new short[] { 255, -32767 }, got[0]);

            // This payload holds three values where the frame above held two, so the length is
            // wrong for this message.
            byte[] wrong = Frame(0, 0x02, 0, 1, 0, 2, 0, 3);
            ctl.FillReceivedData(wrong, 0, wrong.Length);
            Assert.IsType<InvalidOscMessageException>(ctl.GetCause());
        }

        [Fact]
        public void CancelFrameAndSingleCompletion()
        {
            ControlChannelMessage ctl = new ControlChannelMessage(2);
            int completed = 0;
            ctl.OnCompleted += m => completed++;
            byte[] buffer = new byte[64];
            // The cancel request is a bare frame with the stop function code and no payload.
            int n = ctl.GetCancelSendData(buffer, 0);
            Assert.Equal(Frame(0, ControlChannelMessage.FUN_STOP), new System.ArraySegment<byte>(buffer, 0, n));
            // Once a message is cancelled, a later SetFailure is ignored: it stays cancelled with
            // no cause, and OnCompleted fires only once.
            ctl.SetCancel();
            ctl.SetFailure(new System.Exception());
            Assert.True(ctl.IsCancelled());
            Assert.Null(ctl.GetCause());
            Assert.Equal(1, completed);
        }
    }
}
