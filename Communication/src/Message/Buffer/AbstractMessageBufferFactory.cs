/*
 * Supplies the shared part of buffer factories. It stores a default byte order, which is
 * big-endian unless a subclass passes another, and GetBuffer(capacity) forwards to the abstract
 * GetBuffer(order, capacity) with that order. Subclasses therefore decide only how a buffer of a
 * given order and capacity is made.
 */
using System;

namespace Communication.Message.Buffer
{
    abstract class AbstractMessageBufferFactory : MessageBufferFactory
    {
        private readonly ByteOrder defaultOrder;

        /// <returns>新的 ChannelBuffer</returns>
        public abstract MessageBuffer GetBuffer(ByteOrder endianness, int capacity);

        /// <summary>
        /// デフォルトのコンストラクタは 
        /// </summary>
        protected AbstractMessageBufferFactory()
            : this(ByteOrder.BIG_ENDIAN)
        {
        }

        /// <param name="defaultOrder">
        ///            默認バイトの順序字節順</param>
        protected AbstractMessageBufferFactory(ByteOrder defaultOrder)
        {
            this.defaultOrder = defaultOrder;
        }

        public MessageBuffer GetBuffer(int capacity)
        {
            return GetBuffer(GetDefaultOrder(), capacity);
        }

        public ByteOrder GetDefaultOrder()
        {
            return defaultOrder;
        }
    }
}
