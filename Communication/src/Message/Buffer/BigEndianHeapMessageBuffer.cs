/*
 * Stores numbers in a heap byte array most significant byte first, and names the big-endian
 * HeapMessageBufferFactory instance as its factory. The array field and the constructors come from
 * HeapMessageBuffer; this class defines only the multi-byte Get and Set methods and the byte
 * order.
 */
using System;

namespace Communication.Message.Buffer
{
    /// <summary>
    /// バイトの順序是大才アンディアン的堆BufferCache
    /// </summary>
    class BigEndianHeapMessageBuffer : HeapMessageBuffer
    {
        /// <param name="length">
        ///            バッファーの長さ</param>
        public BigEndianHeapMessageBuffer(int length)
            : base(length)
        {
        }

        /// <param name="array">
        ///            原本のバッファー</param>
        public BigEndianHeapMessageBuffer(byte[] array)
            : base(array)
        {
        }

        private BigEndianHeapMessageBuffer(byte[] array, int readerIndex, int writerIndex)
            : base(array, readerIndex, writerIndex)
        {
        }

        public override ByteOrder Order()
        {
            return ByteOrder.BIG_ENDIAN;
        }

        public override short GetShort(int index)
        {
            // Shifts bind tighter than &, and & binds tighter than |, so this reads as
            // (array[index] << 8) | (array[index + 1] & 0xFF). Bytes 0x12, 0x34 give 0x1234; bytes
            // 0xFF, 0xFE give 0xFFFE, which the cast turns into -2.
            return (short)(array[index] << 8 | array[index + 1] & 0xFF);
        }

        public override int GetInt(int index)
        {
            return
                (array[index] & 0xFF) << 24 |
                (array[index + 1] & 0xFF) << 16 |
                (array[index + 2] & 0xFF) << 8 |
                array[index + 3] & 0xFF;
        }

        public override void SetShort(int index, short s)
        {
            array[index] = (byte)(s >> 8);
            array[index + 1] = (byte)s;
        }

        public override void SetInt(int index, int i)
        {
            // Writes the highest byte at index and the lowest at index + 3, so 0x01020304 is
            // stored as 01 02 03 04.
            array[index] = (byte)(i >> 24);
            array[index + 1] = (byte)(i >> 16);
            array[index + 2] = (byte)(i >> 8);
            array[index + 3] = (byte)i;
        }

        public override MessageBufferFactory Factory()
        {
            return HeapMessageBufferFactory.GetInstance(ByteOrder.BIG_ENDIAN);
        }
    }
}
