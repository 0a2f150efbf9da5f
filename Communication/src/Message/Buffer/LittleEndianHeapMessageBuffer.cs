/*
 * Stores shorts and ints in the inherited heap byte array with the lowest-order byte first. The
 * class only fixes the byte order, supplies the multi-byte get and set methods, and points at the
 * matching factory.
 */
using System;

namespace Communication.Message.Buffer
{
    /// <summary>
    /// リトルエンディアンのエンディアンの順序
    /// </summary>
    class LittleEndianHeapMessageBuffer : HeapMessageBuffer
    {
        /// <param name="length">
        ///            クリエイトするバッファーの長さ</param>
        public LittleEndianHeapMessageBuffer(int length)
            : base(length)
        {
        }

        /// <param name="array">
        ///            原始的バッファー</param>
        public LittleEndianHeapMessageBuffer(byte[] array)
            : base(array)
        {
        }

        private LittleEndianHeapMessageBuffer(byte[] array, int readerIndex,
                 int writerIndex)
            : base(array, readerIndex, writerIndex)
        {
        }

        public override ByteOrder Order()
        {
            return ByteOrder.LITTLE_ENDIAN;
        }

        /// <summary>
        /// Little-endian: the byte at index is the low byte. Bytes 0x34 then 0x12 give 0x1234.
        /// </summary>
        public override short GetShort(int index)
        {
            // The cast to short restores the sign, so bytes 0xFF, 0xFF give -1.
            return (short)(array[index + 1] << 8 | array[index] & 0xFF);
        }

        public override int GetInt(int index)
        {
            // Bytes 0x78, 0x56, 0x34, 0x12 give 0x12345678; a last byte of 0x80 or more shifts
            // into bit 31 and makes the result negative.
            return array[index] & 0xFF
                | (array[index + 1] & 0xFF) << 8
                | (array[index + 2] & 0xFF) << 16
                | (array[index + 3] & 0xFF) << 24;
        }

        public override void SetShort(int index, short s)
        {
            // The high byte goes to index + 1, mirroring GetShort.
            array[index + 1] = (byte)(s >> 8);
            array[index] = (byte)s;
        }

        public override void SetInt(int index, int i)
        {
            // Each cast keeps the low 8 bits, so 0x12345678 is stored as 0x78, 0x56, 0x34, 0x12.
            array[index] = (byte)i;
            array[index + 1] = (byte)(i >> 8);
            array[index + 2] = (byte)(i >> 16);
            array[index + 3] = (byte)(i >> 24);
        }

        public override MessageBufferFactory Factory()
        {
            // Returns the shared little-endian factory, so buffers it creates keep this byte
            // order.
            return HeapMessageBufferFactory.GetInstance(ByteOrder.LITTLE_ENDIAN);
        }
    }
}
