/*
 * Keeps the reader and writer positions of a byte buffer and builds sequential reads and writes on
 * top of absolute Get and Set methods that subclasses supply for a concrete storage. Bytes between
 * readerIndex and writerIndex are the readable data, and bytes from writerIndex up to Capacity()
 * are writable; the index setters keep 0 <= readerIndex <= writerIndex <= Capacity(). Each Write
 * call stores at writerIndex and advances it, and each Read call fetches at readerIndex and
 * advances it. The mark fields let a caller save either position and restore it later.
 */
using System;

namespace Communication.Message.Buffer
{
    abstract class AbstractMessageBuffer : MessageBuffer
    {
        /// <summary>
        /// BufferCacheのindex
        /// </summary>
        private int readerIndex;

        /// <summary>
        /// BufferCacheのindex
        /// </summary>
        private int writerIndex;

        /// <summary>
        /// Mark
        /// </summary>
        private int markedReaderIndex;

        /// <summary>
        /// Mark
        /// </summary>
        private int markedWriterIndex;

        /// <summary>
        /// すべてをメッセージバッファーの容量を取得して下さい
        /// </summary>
        public abstract int Capacity();

        public int ReaderIndex()
        {
            return this.readerIndex;
        }

        public int WriterIndex()
        {
            return this.writerIndex;
        }

        /// <summary>
        /// Both indices are checked as a pair, so a move to a reader position beyond the current
        /// writer index succeeds when the new writer index rises with it. For example, with reader
        /// 2 and writer 4, SetIndex(8, 10) succeeds where calling ReaderIndex(8) first would throw.
        /// </summary>
        public void SetIndex(int readerIndex, int writerIndex)
        {
            if (readerIndex < 0 || readerIndex > writerIndex || writerIndex > Capacity())
            {
                throw new IndexOutOfRangeException();
            }
            this.readerIndex = readerIndex;
            this.writerIndex = writerIndex;
        }

        public void ReaderIndex(int readerIndex)
        {
            if (readerIndex < 0 || readerIndex > writerIndex)
            {
                throw new IndexOutOfRangeException();
            }
            this.readerIndex = readerIndex;
        }

        public void WriterIndex(int writerIndex)
        {
            if (writerIndex < readerIndex || writerIndex > Capacity())
            {
                throw new IndexOutOfRangeException();
            }
            this.writerIndex = writerIndex;
        }

        public bool Readable()
        {
            return ReadableBytes() > 0;
        }

        public bool Writable()
        {
            return WritableBytes() > 0;
        }

        public int ReadableBytes()
        {
            return writerIndex - readerIndex;
        }

        public int WritableBytes()
        {
            return Capacity() - writerIndex;
        }

        /// <summary>
        /// Moves the unread bytes to the start so the space already read becomes writable again.
        /// Example: reader 3 and writer 10 copy the 7 bytes at 3..9 to 0..6 and leave writer 7 and
        /// reader 0; a reader mark of 5 drops to 2, and a mark of 1 drops to 0.
        /// </summary>
        public void DiscardReadBytes()
        {
            if (readerIndex == 0)
            {
                return;
            }
            SetBytes(0, this, readerIndex, writerIndex - readerIndex);
            writerIndex -= readerIndex;
            markedReaderIndex = Math.Max(markedReaderIndex - readerIndex, 0);
            markedWriterIndex = Math.Max(markedWriterIndex - readerIndex, 0);
            readerIndex = 0;
        }

        /// <summary>
        /// Only the two positions are reset; the stored bytes and both marks are kept. A later
        /// ResetReaderIndex or ResetWriterIndex therefore throws if its mark now lies beyond the
        /// new bounds.
        /// </summary>
        public void Clear()
        {
            readerIndex = writerIndex = 0;
        }

        public abstract void SetByte(int index, byte b);

        public abstract void SetShort(int index, short s);

        public abstract void SetInt(int index, int i);

        /// <summary>
        /// byte取得
        /// </summary>
        /// <param name="index">目的ByteArrayOfIndex</param>
        public abstract byte GetByte(int index);
        /// <summary>
        /// byte取得
        /// </summary>
        /// <param name="index">目的ByteArrayOfIndex</param>
        public abstract short GetShort(int index);
        /// <summary>
        /// byte取得
        /// </summary>
        /// <param name="index">目的ByteArrayOfIndex</param>
        public abstract int GetInt(int index);
        /// <summary>
        /// byte取得
        /// </summary>
        /// <param name="index">目的ByteArrayOfIndex</param>
        public abstract void GetBytes(int index, byte[] dst, int dstIndex, int length);

        /// <summary>
        /// The base write methods check no bounds themselves, so a store beyond the storage fails
        /// only where the subclass's Set method does. DynamicMessageBuffer overrides them to grow
        /// first.
        /// </summary>
        public virtual void WriteByte(byte b)
        {
            SetByte(writerIndex++, b);
        }

        public virtual void WriteShort(short s)
        {
            // The index advances only after the store, so a store that throws leaves writerIndex
            // unchanged.
            SetShort(writerIndex, s);
            writerIndex += 2;
        }

        public virtual void WriteUshort(ushort us) {
		    SetUshort(writerIndex, us);
		    writerIndex += 2;
	    }
        public virtual void WriteInt(int i)
        {
            SetInt(writerIndex, i);
            writerIndex += 4;
        }

        public virtual void WriteUint(uint ui) {
		    SetUint(writerIndex, ui);
		    writerIndex += 4;
	    }

        /// <summary>
        /// Unsigned values are stored by reinterpreting their bits as the signed type. For example,
        /// 0xFFFF passes through SetShort as -1, and the two bytes written are the same.
        /// </summary>
        public void SetUshort(int index, ushort us) {
		    SetShort(index, (short) us);
	    }

        public void SetUint(int index, uint ui) {
		    SetInt(index, (int) ui);
	    }

        public byte ReadByte()
        {
            if (readerIndex == writerIndex)
            {
                throw new IndexOutOfRangeException("no more byte to read.");
            }
            return GetByte(readerIndex++);
        }

        public short ReadShort()
        {
            // Checking first makes a short read throw before any index moves, instead of reading
            // bytes past writerIndex that hold no written data.
            CheckReadableBytes(2);
            short v = GetShort(readerIndex);
            readerIndex += 2;
            return v;
        }

        public ushort ReadUshort()
        {
            CheckReadableBytes(2);
            ushort v = GetUshort(readerIndex);
            readerIndex += 2;
            return v;
        }

        public int ReadInt()
        {
            CheckReadableBytes(4);
            int v = GetInt(readerIndex);
            readerIndex += 4;
            return v;
        }

        public uint ReadUint()
        {
            CheckReadableBytes(4);
            uint v = GetUint(readerIndex);
            readerIndex += 4;
            return v;
        }

        public ushort GetUshort(int index)
        {
            return (ushort) GetShort(index);
        }

        public uint GetUint(int index)
        {
            return (uint) GetInt(index);
        }

        /// <summary>
        /// Reads as many bytes as fit rather than a fixed count, and returns that number. A 10-byte
        /// dst with dstIndex 4 has room for 6: with 3 readable bytes it copies 3 and returns 3, and
        /// with 20 readable it copies 6. A dstIndex equal to dst.Length reads 0 bytes.
        /// </summary>
        public int ReadBytes(byte[] dst, int dstIndex)
        {
            if (dstIndex < 0 || dstIndex > dst.Length)
            {
                throw new IndexOutOfRangeException();
            }
            
            int readBytes = dst.Length - dstIndex > ReadableBytes()
                    ? ReadableBytes() : dst.Length - dstIndex;

            GetBytes(readerIndex, dst, dstIndex, readBytes);
            readerIndex += readBytes;

            return readBytes;
        }

        public virtual void WriteBytes(byte[] src, int srcIndex, int length)
        {
            SetBytes(writerIndex, src, srcIndex, length);
            writerIndex += length;
        }

        public virtual void WriteBytes(MessageBuffer src, int srcIndex, int length)
        {
            SetBytes(writerIndex, src, srcIndex, length);
            writerIndex += length;
        }

        /// <param name="src">
        ///            書込む配列</param>
        /// <param name="index">
        ///            書込む開始場所</param>
        public abstract void SetBytes(int index, byte[] src, int srcIndex, int length);

        /// <param name="src">
        ///            書込む配列</param>
        /// <param name="index">
        ///            書込む開始場所</param>
        public abstract void SetBytes(int index, MessageBuffer src, int srcIndex, int length);

        public abstract byte[] Array();

        /// <param name="writableBytes">
        ///            要望的可書込容量</param>
        public virtual void EnsureWritableBytes(int writableBytes)
        {
            if (writableBytes > WritableBytes())
            {
                throw new IndexOutOfRangeException();
            }
        }

        public abstract ByteOrder Order();

        /// <returns>ByteBuffer得來的</returns>
        public abstract MessageBufferFactory Factory();

        /// <param name="minimumReadableBytes">
        ///            チェック该safetyâ須的剩餘容量</param>
        protected void CheckReadableBytes(int minimumReadableBytes)
        {
            if (ReadableBytes() < minimumReadableBytes)
            {
                throw new IndexOutOfRangeException();
            }
        }

        public void MarkReaderIndex()
        {
            markedReaderIndex = readerIndex;
        }

        /// <summary>
        /// Goes through ReaderIndex(int), so the saved position is checked again against the
        /// current writerIndex and throws if it no longer fits.
        /// </summary>
        public void ResetReaderIndex()
        {
            ReaderIndex(markedReaderIndex);
        }

        public void MarkWriterIndex()
        {
            markedWriterIndex = writerIndex;
        }

        public void ResetWriterIndex()
        {
            WriterIndex(markedWriterIndex);
        }

        /// <summary>
        /// Compares only the readable bytes of both buffers, not their capacity, byte order or
        /// positions.
        /// </summary>
        public bool Equals(MessageBuffer messageBuffer)
        {
            return MessageBuffers.Equals(this, messageBuffer);
        }
    }
}
