/*
 * Collects static helpers for buffers: factory methods for fixed heap buffers and for growing
 * DynamicMessageBuffer instances, a hex dump of a byte range, and a byte-by-byte comparison of two
 * buffers' readable regions. Fixed buffers are chosen by byte order, and capacity 0 maps to a
 * single shared empty buffer. Dynamic buffers default to big-endian with an estimated length of
 * 256 unless told otherwise. A lookup table, built once, holds the two hex digits of every byte
 * value, so HexDump copies pairs of characters instead of formatting each byte.
 */
using System;

namespace Communication.Message.Buffer
{
    class MessageBuffers
    {
        public static readonly MessageBuffer EMPTY_BUFFER = new BigEndianHeapMessageBuffer(0);

        /// <summary>
        /// Only the first 512 of the 1024 slots are filled, two characters for each of the 256 byte
        /// values.
        /// </summary>
        private static readonly char[] HEXDUMP_TABLE = new char[1024];

        static MessageBuffers()
        {
            char[] digits = "0123456789abcdef".ToCharArray();
            for (int i = 0; i < 256; i++)
            {
                // Byte value i takes slots 2i and 2i + 1, high nibble first. For i = 0xA7, slot
                // 334 gets 'a' and slot 335 gets '7'.
                HEXDUMP_TABLE[i << 1] = digits[i >> 4 & 0x0F];
                HEXDUMP_TABLE[(i << 1) + 1] = digits[i & 0x0F];
            }
        }

        /// <summary>
        /// デフォルトのバイトの順序であるのコンストラクタ
        /// </summary>
        /// <param name="capacity">
        ///            バッファーのキャパシティ</param>
        public static MessageBuffer Buffer(int capacity)
        {
            return Buffer(ByteOrder.BIG_ENDIAN, capacity);
        }

        /// <summary>
        /// コンストラクタ是動的長さcontent指定バイトの順序的緩衝区
        /// </summary>
        /// <param name="endianness">
        ///            バイトの順序字節順</param>
        /// <param name="capacity">
        ///            バッファーの長さ</param>
        public static MessageBuffer Buffer(ByteOrder endianness, int capacity)
        {
            MessageBuffer ret;

            if (endianness == ByteOrder.BIG_ENDIAN)
            {
                if (capacity == 0)
                {
                    // The shared empty buffer is big-endian, so a zero-capacity little-endian
                    // request also gets it. With capacity 0 it has no room for writes.
                    ret = EMPTY_BUFFER;
                }
                else
                {
                    ret = new BigEndianHeapMessageBuffer(capacity);
                }
            }
            else if (endianness == ByteOrder.LITTLE_ENDIAN)
            {
                if (capacity == 0)
                {
                    ret = EMPTY_BUFFER;
                }
                else
                {
                    ret = new LittleEndianHeapMessageBuffer(capacity);
                }
            }
            else
            {
                throw new ArgumentException("endianness");
            }
            return ret;
        }

        /// <summary>
        /// バッファーが動的に拡張できることを作る
        /// </summary>
        public static MessageBuffer DynamicBuffer()
        {
            return DynamicBuffer(ByteOrder.BIG_ENDIAN, 256);
        }

        public static MessageBuffer DynamicBuffer(MessageBufferFactory factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            // Takes the byte order from the factory's default rather than using big-endian, unlike
            // the parameterless DynamicBuffer.
            return new DynamicMessageBuffer(factory.GetDefaultOrder(), 256, factory);
        }

        public static MessageBuffer DynamicBuffer(int estimatedLength)
        {
            return DynamicBuffer(ByteOrder.BIG_ENDIAN, estimatedLength);
        }

        public static MessageBuffer DynamicBuffer(ByteOrder endianness, int estimatedLength)
        {
            return new DynamicMessageBuffer(endianness, estimatedLength);
        }

        public static MessageBuffer DynamicBuffer(int estimatedLength, MessageBufferFactory factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            return new DynamicMessageBuffer(factory.GetDefaultOrder(), estimatedLength, factory);
        }

        public static MessageBuffer DynamicBuffer(ByteOrder endianness, int estimatedLength,
                MessageBufferFactory factory)
        {
            return new DynamicMessageBuffer(endianness, estimatedLength, factory);
        }

        public static string HexDump(MessageBuffer buffer)
        {
            // Dumps only the readable bytes, from ReaderIndex() for ReadableBytes() bytes, and
            // moves neither index.
            return HexDump(buffer, buffer.ReaderIndex(), buffer.ReadableBytes());
        }


        /// <summary>
        /// バッファーは寄存器的内容は指定長lengthの場合は、文字列に変換します
        /// </summary>
        /// <param name="fromIndex">例の開始寄存器的位置を取得</param>
        /// <param name="length">取得は長</param>
        public static string HexDump(MessageBuffer buffer, int fromIndex, int length)
        {
            if (length < 0)
            {
                throw new ArgumentException("length: " + length);
            }
            if (length == 0)
            {
                return "";
            }
            // Each byte becomes two characters, so a length of 3 gives a 6-character string.
            int endIndex = fromIndex + length;
            char[] buf = new char[length << 1];

            int srcIdx = fromIndex;
            int dstIdx = 0;
            while (srcIdx < endIndex)
            {
                // GetByte(...) << 1 is the table slot of that byte's first digit, and the two
                // characters from there are copied.
                Array.Copy(HEXDUMP_TABLE, buffer.GetByte(srcIdx) << 1,
                        buf, dstIdx, 2);
                srcIdx++;
                dstIdx += 2;
            }

            return new string(buf);
        }


        /// <summary>
        /// 判断buffer内容是否一样
        /// </summary>
        public static bool Equals(MessageBuffer bufferA, MessageBuffer bufferB)
        {
            // A null argument gives false, even when both arguments are null.
            if (bufferA == null || bufferB == null)
            {
                return false;
            }
            int aLen = bufferA.ReadableBytes();
            // Only the readable regions are compared, each starting at its own buffer's
            // ReaderIndex(). Buffers with different capacities, positions or byte orders count as
            // equal when those bytes match, and neither index is moved.
            if (aLen != bufferB.ReadableBytes())
            {
                return false;
            }
            int span = aLen;
            int aIndex = bufferA.ReaderIndex();
            int bIndex = bufferB.ReaderIndex();
            while (span > 0)
            {
                if (bufferA.GetByte(aIndex) != bufferB.GetByte(bIndex))
                {
                    return false;
                }
                aIndex++;
                bIndex++;
                span--;
            }

            return true;

        }

    }
}
