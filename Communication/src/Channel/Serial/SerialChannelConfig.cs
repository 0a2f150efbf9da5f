/*
 * Contract for the port settings a serial channel reads when it connects: line format,
 * per-operation timeouts in milliseconds, and buffer sizes, each as a get/set pair.
 */
using System.IO.Ports;

namespace Communication.Channel.Serial
{
    interface SerialChannelConfig : ChannelConfig
    {

        void SetBaudRate(int baudRate);

        int GetBaudRate();

        void SetDataBits(int dataBits);

        int GetDataBits();

        void SetStopBits(StopBits stopBits);

        StopBits GetStopBits();

        void SetParity(Parity parity);

        Parity GetParity();

        void SetReadTimeoutMillis(int readTimeoutMillis);

        int GetReadTimeoutMillis();

        void SetWriteTimeoutMillis(int writeTimeoutMillis);
       
         int GetWriteTimeoutMillis();

        void SetReadBufferSize(int readBufferSize);

        int GetReadBufferSize();

        void SetWriteBufferSize(int writeBufferSize);

        int GetWriteBufferSize();
    }
}
