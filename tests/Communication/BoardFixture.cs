using System;
using System.Collections.Generic;
using Communication.Bootstrap;
using Communication.Channel.Serial;
using OscBoardDevice;

namespace Tests.Communication
{
    /// <summary>
    /// The board stand-in on a socat pair at /dev/ttyUSB28 and a channel opened on it as the
    /// program opens it. Mono's SerialPort needs LD_PRELOAD=libptyshim.so (stubs/ModbusDevice/ptyshim) on a pseudo-terminal.
    /// </summary>
    public sealed class BoardFixture : IDisposable
    {
        public readonly OscBoard Board;
        public readonly global::Communication.Channel.Channel Channel;

        public BoardFixture() : this("/dev/ttyUSB28")
        {
        }

        internal BoardFixture(string link)
        {
            Board = OscBoard.StartOnLink(link, 500);
            ClientBootstrap bootstrap = new ClientBootstrap(new SerialChannelFactory());
            bootstrap.SetOptions(new Dictionary<string, object> {
                { "baudRate", 115200 }, { "readTimeoutMillis", 100 }, { "writeTimeoutMillis", 100 },
                { "readBufferSize", 16 * 1024 }, { "writeBufferSize", 1024 } });
            Channel = bootstrap.connect(new SerialAddress(link));
        }

        public void Dispose()
        {
            Channel.Close();
            for (int i = 0; i < 50 && !Channel.IsClosed(); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Board.Dispose();
        }
    }
}
