/*
 * Creates buffers of a given capacity, with a chosen or default byte order.
 */
using System;

namespace Communication.Message.Buffer
{
    public interface MessageBufferFactory
    {
        MessageBuffer GetBuffer(int capacity);
        MessageBuffer GetBuffer(ByteOrder endianness, int capacity);
        ByteOrder GetDefaultOrder();
    }
}
