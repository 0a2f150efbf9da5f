using System;

namespace Communication.Message.Buffer
{
    /// <summary>
    /// Byte order for the message buffers.
    /// </summary>
    public enum ByteOrder
    {
        ///<summary>
        /// Big endian byte order.
        ///</summary>
        BIG_ENDIAN,

        ///<summary>
        /// Little endian byte order.
        ///</summary>
        LITTLE_ENDIAN
    }
}
