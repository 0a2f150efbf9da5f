/*
 * Hands out heap buffer factories as two shared instances, one for each byte order, and creates
 * every buffer through MessageBuffers.Buffer.
 */
using System;

namespace Communication.Message.Buffer
{
    /// <summary>
    /// HeapMessageBufferを生成する</summary>
    class HeapMessageBufferFactory : AbstractMessageBufferFactory
    {
        /// <summary>
        /// Both instances are created once when the class initialises and are returned to every
        /// caller. The public constructors can still create separate instances.
        /// </summary>
        private static readonly HeapMessageBufferFactory INSTANCE_BE =
                 new HeapMessageBufferFactory(ByteOrder.BIG_ENDIAN);

        private static readonly HeapMessageBufferFactory INSTANCE_LE =
                 new HeapMessageBufferFactory(ByteOrder.LITTLE_ENDIAN);


        /// <summary>
        /// HeapMessageBufferを取得する
        /// </summary>
        public static MessageBufferFactory GetInstance()
        {
            return INSTANCE_BE;
        }

        /// <summary>
        /// HeapMessageBufferを取得する
        /// </summary>
        public static MessageBufferFactory GetInstance(ByteOrder endianness)
        {
            // Only BIG_ENDIAN and LITTLE_ENDIAN map to a shared instance; any other ByteOrder
            // value throws ArgumentException. The parameterless GetInstance always returns the
            // big-endian instance.
            MessageBufferFactory ret;

            if (endianness == ByteOrder.BIG_ENDIAN)
            {
                ret = INSTANCE_BE;
            }
            else if (endianness == ByteOrder.LITTLE_ENDIAN)
            {
                ret = INSTANCE_LE;
            }
            else
            {
                throw new ArgumentException();
            }
            return ret;
        }


        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public HeapMessageBufferFactory()
            : base()
        {
            // do nothing
        }

        /// <summary>
        /// 指定したエンディアンでコンストラクタ
        /// </summary>
        public HeapMessageBufferFactory(ByteOrder defaultOrder)
            : base(defaultOrder)
        {
            // do nothing
        }

        /// <summary>
        /// HeapMessageBufferを生成する
        /// </summary>
        public override MessageBuffer GetBuffer(ByteOrder order, int capacity)
        {
            // A capacity of 0 returns the shared MessageBuffers.EMPTY_BUFFER, which is big-endian
            // even when order is LITTLE_ENDIAN.
            return MessageBuffers.Buffer(order, capacity);
        }
    }
}
