/*
 * Serial settings on top of the base config. Defaults are 9600 baud, 8 data bits, one stop bit, no
 * parity, 50 ms read and write timeouts, an 8192-byte read buffer and a 1024-byte write buffer.
 * SetOption lets the base handle connectTimeoutMillis first, then matches the serial names. The
 * setters store values without checking them; the values are applied to the SerialPort only when
 * Connect runs.
 */
using System.IO.Ports;

namespace Communication.Channel.Serial
{
    class DefaultSerialChannelConfig : DefaultChannelConfig, SerialChannelConfig
    {
        private int baudRate = 9600;
        private int dataBits = 8;
        private StopBits stopBits = StopBits.One;
        /// <summary>
        /// Per-call port timeouts. A read that waits longer throws TimeoutException, which
        /// ReceiveData retries until the message's own limits expire.
        /// </summary>
        private int readTimeoutMillis = 50;
        private int writeTimeoutMillis = 50;
        /// <summary>
        /// Each size sets both the port's buffer and the channel's matching array; the write size
        /// caps how many bytes GetSendData can put in one chunk.
        /// </summary>
        private int readBufferSize = 8192;
        private int writeBufferSize = 1024;
        private Parity parity = Parity.None;

        public void SetBaudRate(int baudRate)
        {
            this.baudRate = baudRate;
        }

        public int GetBaudRate()
        {
            return baudRate;
        }

        public void SetDataBits(int dataBits)
        {
            this.dataBits = dataBits;
        }

        public int GetDataBits()
        {
            return dataBits;
        }

        public void SetStopBits(StopBits stopBits)
        {
            this.stopBits = stopBits;
        }

        public StopBits GetStopBits()
        {
            return stopBits;
        }

        public void SetParity(Parity parity)
        {
            this.parity = parity;
        }

        public Parity GetParity()
        {
            return parity;
        }

        public void SetReadTimeoutMillis(int readTimeoutMillis)
        {
            this.readTimeoutMillis = readTimeoutMillis;
        }

        public int GetReadTimeoutMillis()
        {
            return readTimeoutMillis;
        }

        public void SetWriteTimeoutMillis(int writeTimeoutMillis)
        {
            this.writeTimeoutMillis = writeTimeoutMillis;
        }

        public int GetWriteTimeoutMillis()
        {
            return writeTimeoutMillis;
        }

        public void SetReadBufferSize(int readBufferSize)
        {
            this.readBufferSize = readBufferSize;
        }

        public int GetReadBufferSize()
        {
            return readBufferSize;
        }

        public void SetWriteBufferSize(int writeBufferSize)
        {
            this.writeBufferSize = writeBufferSize;
        }

        public int GetWriteBufferSize()
        {
            return writeBufferSize;
        }

        public override bool SetOption(string name, object value)
        {
            // connectTimeoutMillis is handled by the base and never reaches this switch.
            if (!base.SetOption(name, value))
            {
                switch (name)
                {
                    case "baudRate":
                        // Each cast needs a value of exactly the right boxed type; a boxed long
                        // for baudRate, for example, throws InvalidCastException.
                        SetBaudRate((int)value);
                        break;
                    case "dataBits":
                        SetDataBits((int)value);
                        break;
                    case "stopBits":
                        SetStopBits((StopBits)value);
                        break;
                    case "parity":
                        SetParity((Parity)value);
                        break;
                    case "readTimeoutMillis":
                        SetReadTimeoutMillis((int)value);
                        break;
                    case "writeTimeoutMillis":
                        SetWriteTimeoutMillis((int)value);
                        break;
                    case "readBufferSize":
                        SetReadBufferSize((int)value);
                        break;
                    case "writeBufferSize":
                        SetWriteBufferSize((int)value);
                        break;
                    // Unknown names return false, and SetOptions ignores that result, so a
                    // misspelt key is skipped silently.
                    default:
                        return false;
                }
            }
            return true;
        }
    }
}
