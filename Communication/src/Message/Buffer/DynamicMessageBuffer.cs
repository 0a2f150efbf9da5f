/*
 * Wraps a fixed-size MessageBuffer and swaps in a larger one whenever a write needs more room, so
 * callers can write without sizing the buffer in advance. The reader and writer positions live in
 * the inherited AbstractMessageBuffer fields and stay valid across growth. Every absolute Get and
 * Set call is forwarded to whichever inner buffer is current. The inner buffer comes from the
 * factory given to the constructor, or by default from the heap factory for the requested byte
 * order.
 */
using System;

namespace Communication.Message.Buffer
{
    /// <summary>
    /// DynamicMessageBuffer實作類MessageBuffer,只有unlike具就是可以自動的擴張buffer。
    /// 用MessageBuffers.DynamicBuffer()創建實例
    /// </summary>
    class DynamicMessageBuffer : AbstractMessageBuffer
    {
        private readonly MessageBufferFactory factory;
        private readonly ByteOrder endianness;
        /// <summary>
        /// EnsureWritableBytes replaces this buffer, so an array obtained earlier through Array()
        /// still refers to the old storage after growth.
        /// </summary>
        private MessageBuffer buffer;

        /// <param name="estimatedLength">
        ///            推定の長さ</param>
        public DynamicMessageBuffer(int estimatedLength)
            : this(ByteOrder.BIG_ENDIAN, estimatedLength)
        {
        }

        /// <param name="endianness">
        ///            バイトの順序</param>
        /// <param name="estimatedLength">
        ///            推定の長さ</param>
        public DynamicMessageBuffer(ByteOrder endianness, int estimatedLength)
            : this(endianness, estimatedLength, HeapMessageBufferFactory.GetInstance(endianness))
        {
        }

        /// <param name="endianness">
        ///            字節の順序</param>
        /// <param name="estimatedLength">
        ///            推定の長さ</param>
        /// <param name="factory">
        ///            MessageBufferFactory</param>
        public DynamicMessageBuffer(ByteOrder endianness, int estimatedLength, MessageBufferFactory factory)
        {
            if (estimatedLength < 0)
            {
                throw new ArgumentException("estimatedLength: " + estimatedLength);
            }
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            this.factory = factory;
            // This must be set before the next line, because Order() reads this field when asking
            // the factory for the first inner buffer.
            this.endianness = endianness;
            // With the heap factory, an estimatedLength of 0 yields the shared
            // MessageBuffers.EMPTY_BUFFER. Its capacity is 0, so the first write starts growth
            // from 1.
            this.buffer = factory.GetBuffer(Order(), estimatedLength);
        }

        /// <summary>
        /// Doubles the capacity until it covers WriterIndex() + minWritableBytes. Capacity 256 and
        /// writer 250 with 10 bytes needed give a minimum of 260, so the new capacity is 512. A
        /// capacity of 0 starts at 1 and, for 3 bytes, goes 1, 2, 4.
        /// </summary>
        public override void EnsureWritableBytes(int minWritableBytes)
        {
            if (minWritableBytes <= WritableBytes())
            {
                return;
            }

            int newCapacity;
            if (Capacity() == 0)
            {
                newCapacity = 1;
            }
            else
            {
                newCapacity = Capacity();
            }
            int minNewCapacity = WriterIndex() + minWritableBytes;
            while (newCapacity < minNewCapacity)
            {
                newCapacity <<= 1;
            }

            MessageBuffer newBuffer = Factory().GetBuffer(Order(), newCapacity);
            // Copies bytes 0 through WriterIndex() - 1, including bytes already read, so this
            // wrapper's reader and writer positions point at the same data in the new buffer.
            newBuffer.WriteBytes(buffer, 0, WriterIndex());
            buffer = newBuffer;
        }

        public override int Capacity()
        {
            return buffer.Capacity();
        }

        /// <summary>
        /// Absolute Set calls do not grow the buffer; only the Write overrides below call
        /// EnsureWritableBytes. An index beyond Capacity() therefore fails in the inner buffer.
        /// </summary>
        public override void SetByte(int index, byte b)
        {
            buffer.SetByte(index, b);
        }

        public override void SetShort(int index, short s)
        {
            buffer.SetShort(index, s);
        }

        public override void SetInt(int index, int i)
        {
            buffer.SetInt(index, i);
        }

        public override byte GetByte(int index)
        {
            return buffer.GetByte(index);
        }

        public override short GetShort(int index)
        {
            return buffer.GetShort(index);
        }

        public override int GetInt(int index)
        {
            return buffer.GetInt(index);
        }

        public override void GetBytes(int index, byte[] dst, int dstIndex, int length)
        {
            buffer.GetBytes(index, dst, dstIndex, length);
        }

        public override void SetBytes(int index, byte[] src, int srcIndex, int length)
        {
            buffer.SetBytes(index, src, srcIndex, length);
        }

        public override void SetBytes(int index, MessageBuffer src, int srcIndex, int length)
        {
            buffer.SetBytes(index, src, srcIndex, length);
        }

        public override byte[] Array()
        {
            return buffer.Array();
        }

        public override ByteOrder Order()
        {
            return endianness;
        }

        public override MessageBufferFactory Factory()
        {
            return factory;
        }

        /// <summary>
        /// Each write override grows the buffer first.
        /// </summary>
        public override void WriteByte(byte b)
        {
            EnsureWritableBytes(1);
            base.WriteByte(b);
        }

        public override void WriteShort(short s)
        {
            EnsureWritableBytes(2);
            base.WriteShort(s);
        }

        public override void WriteUshort(ushort us)
        {
            EnsureWritableBytes(2);
            base.WriteUshort(us);
        }

        public override void WriteInt(int i)
        {
            EnsureWritableBytes(4);
            base.WriteInt(i);
        }

        public override void WriteUint(uint ui)
        {
            EnsureWritableBytes(4);
            base.WriteUint(ui);
        }

        public override void WriteBytes(byte[] src, int srcIndex, int length)
        {
            this.EnsureWritableBytes(length);
            base.WriteBytes(src, srcIndex, length);
        }

        public override void WriteBytes(MessageBuffer src, int srcIndex, int length)
        {
            this.EnsureWritableBytes(length);
            base.WriteBytes(src, srcIndex, length);
        }
        
    }
}
