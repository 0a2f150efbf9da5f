/*
 * Declares a byte buffer with separate reader and writer positions and fixed-width integer access
 * in two forms: positional calls that take no index, and absolute Get/Set calls that take one.
 * Capacity and the readable and writable counts describe its space. Each buffer also reports its
 * factory and byte order.
 */
using System;

namespace Communication.Message.Buffer
{
    public interface MessageBuffer
    {
        int ReaderIndex();
        int WriterIndex();
        /// <summary>
        /// Sets both positions in one call, as an alternative to the two single-position setters
        /// below.
        /// </summary>
        void SetIndex(int readerIndex, int writerIndex);
        void ReaderIndex(int readerIndex);
        void WriterIndex(int writerIndex);
        bool Readable();
        bool Writable();
        int Capacity();
        int ReadableBytes();
        int WritableBytes();
        void DiscardReadBytes();
        void Clear();
        void WriteByte(byte b);
        void WriteShort(short s);
        void WriteUshort(ushort us);
        void WriteInt(int i);
        void WriteUint(uint ui);
        void SetByte(int index, byte b);
        void SetShort(int index, short s);
        void SetUshort(int index, ushort us);
        void SetInt(int index, int i);
        void SetUint(int index, uint ui);
        byte ReadByte();
        short ReadShort();
        ushort ReadUshort();
        int ReadInt();
        uint ReadUint();
        byte GetByte(int index);
        short GetShort(int index);
        ushort GetUshort(int index);
        int GetInt(int index);
        uint GetUint(int index);
        /// <summary>
        /// ReadBytes takes no length and returns an int, so the caller does not choose how many
        /// bytes are copied.
        /// </summary>
        int ReadBytes(byte[] dst, int dstIndex);
        void GetBytes(int index, byte[] dst, int dstIndex, int length);
        void WriteBytes(byte[] src, int srcIndex, int length);
        /// <summary>
        /// Taking another MessageBuffer as the source lets bytes move between buffers without an
        /// intermediate array.
        /// </summary>
        void WriteBytes(MessageBuffer src, int srcIndex, int length);
        void SetBytes(int index, byte[] src, int srcIndex, int length);
        void SetBytes(int index, MessageBuffer src, int srcIndex, int length);
        byte[] Array();
        MessageBufferFactory Factory();
        ByteOrder Order();
        void EnsureWritableBytes(int writableBytes);
        void MarkReaderIndex();
        void ResetReaderIndex();
        void MarkWriterIndex();
        void ResetWriterIndex();
        /// <summary>
        /// This declares an overload taking MessageBuffer, separate from object.Equals(object), and
        /// does not override it.
        /// </summary>
        bool Equals(MessageBuffer messageBuffer);
    }
}
