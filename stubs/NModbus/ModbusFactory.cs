// Stand-in for NModbus (not served by the package registry): ModbusFactory and IModbusMaster as
// the project calls them. The project hands a connected TcpClient to CreateMaster, so the master
// speaks Modbus TCP: each request is an MBAP header (transaction id, protocol 0, length, unit id)
// followed by the PDU (function code and data, big-endian registers).
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace NModbus
{
    public interface IModbusMaster : IDisposable
    {
        /// <summary>Function 0x03.</summary>
        Task<ushort[]> ReadHoldingRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

        /// <summary>Function 0x04.</summary>
        Task<ushort[]> ReadInputRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

        /// <summary>Function 0x06.</summary>
        Task WriteSingleRegisterAsync(byte slaveAddress, ushort registerAddress, ushort value);

        /// <summary>Function 0x10.</summary>
        Task WriteMultipleRegistersAsync(byte slaveAddress, ushort startAddress, ushort[] data);
    }

    public class ModbusFactory
    {
        /// <summary>A Modbus TCP master on an already connected client (the caller owns the client).</summary>
        public IModbusMaster CreateMaster(TcpClient client) => new ModbusTcpMaster(client);
    }

    internal sealed class ModbusTcpMaster : IModbusMaster
    {
        private readonly TcpClient client;
        private readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);
        private ushort transactionId;

        public ModbusTcpMaster(TcpClient client) => this.client = client ?? throw new ArgumentNullException(nameof(client));

        /// <summary>Time to wait for each reply, in milliseconds.</summary>
        public int ReadTimeout { get; set; } = 3000;

        /// <summary>
        /// Unlike NModbus, this stub does not check numberOfPoints before sending. NModbus throws
        /// ArgumentException for 0 points or more than 125. Here the request goes out as it is, and
        /// only the slave or ToRegisters can reject it.
        /// </summary>
        public async Task<ushort[]> ReadHoldingRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
            => ToRegisters(await RequestAsync(slaveAddress, 0x03, Words(startAddress, numberOfPoints)), numberOfPoints);

        public async Task<ushort[]> ReadInputRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
            => ToRegisters(await RequestAsync(slaveAddress, 0x04, Words(startAddress, numberOfPoints)), numberOfPoints);

        public Task WriteSingleRegisterAsync(byte slaveAddress, ushort registerAddress, ushort value)
            => RequestAsync(slaveAddress, 0x06, Words(registerAddress, value));

        /// <summary>
        /// Unlike NModbus, this stub does not check data. NModbus throws ArgumentNullException for
        /// null data and ArgumentException for more than 123 registers.
        /// </summary>
        public Task WriteMultipleRegistersAsync(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            var body = new byte[5 + data.Length * 2];
            Array.Copy(Words(startAddress, (ushort)data.Length), body, 4);
            body[4] = (byte)(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
            {
                body[5 + i * 2] = (byte)(data[i] >> 8);
                body[6 + i * 2] = (byte)data[i];
            }
            return RequestAsync(slaveAddress, 0x10, body);
        }

        public void Dispose() => gate.Dispose();

        private static byte[] Words(ushort a, ushort b) => new[] { (byte)(a >> 8), (byte)a, (byte)(b >> 8), (byte)b };

        private static ushort[] ToRegisters(byte[] pdu, ushort count)
        {
            // pdu: function, byte count, data
            if (pdu.Length < 2 || pdu[1] != count * 2 || pdu.Length < 2 + count * 2)
            {
                throw new IOException($"Modbus reply holds {(pdu.Length > 1 ? pdu[1] : 0)} bytes, expected {count * 2}");
            }
            var result = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = (ushort)(pdu[2 + i * 2] << 8 | pdu[3 + i * 2]);
            }
            return result;
        }

        /// <summary>Sends one request and returns the reply's PDU (function code first).</summary>
        private async Task<byte[]> RequestAsync(byte unit, byte function, byte[] body)
        {
            await gate.WaitAsync().ConfigureAwait(false);
            try
            {
                var stream = client.GetStream();
                ushort id = ++transactionId;
                int length = 2 + body.Length;
                var frame = new byte[7 + 1 + body.Length];
                frame[0] = (byte)(id >> 8);
                frame[1] = (byte)id;
                frame[4] = (byte)(length >> 8);
                frame[5] = (byte)length;
                frame[6] = unit;
                frame[7] = function;
                Array.Copy(body, 0, frame, 8, body.Length);
                await stream.WriteAsync(frame, 0, frame.Length).ConfigureAwait(false);

                // Callers cannot change the 3000 ms wait, because ReadTimeout exists only on this
                // internal class. In NModbus it is set through the master's Transport.ReadTimeout,
                // which IModbusMaster does not offer here.
                using (var cts = new CancellationTokenSource(ReadTimeout))
                {
                    while (true)
                    {
                        var header = await ReadExactAsync(stream, 7, cts.Token).ConfigureAwait(false);
                        int replyLength = header[4] << 8 | header[5];
                        if (replyLength < 2)
                        {
                            throw new IOException("Modbus reply with a bad length");
                        }
                        var pdu = await ReadExactAsync(stream, replyLength - 1, cts.Token).ConfigureAwait(false);
                        if ((header[0] << 8 | header[1]) != id)
                        {
                            continue; // a late reply to an earlier request
                        }
                        // An exception reply gives a plain IOException in this stub. NModbus
                        // throws SlaveException there, which carries the slave address, function
                        // code and exception code.
                        if (pdu[0] == (function | 0x80))
                        {
                            throw new IOException($"Modbus slave {unit} refused function 0x{function:X2}: exception code {(pdu.Length > 1 ? pdu[1] : 0)}");
                        }
                        if (pdu[0] != function)
                        {
                            throw new IOException($"Modbus reply to function 0x{pdu[0]:X2}, expected 0x{function:X2}");
                        }
                        return pdu;
                    }
                }
            }
            finally
            {
                gate.Release();
            }
        }

        private static async Task<byte[]> ReadExactAsync(NetworkStream stream, int count, CancellationToken token)
        {
            var buffer = new byte[count];
            int read = 0;
            using (token.Register(() => stream.Close()))
            {
                while (read < count)
                {
                    int n;
                    try
                    {
                        n = await stream.ReadAsync(buffer, read, count - read, token).ConfigureAwait(false);
                    }
                    catch (Exception) when (token.IsCancellationRequested)
                    {
                        throw new TimeoutException("No Modbus reply in time");
                    }
                    if (n == 0)
                    {
                        throw new IOException("Modbus connection closed");
                    }
                    read += n;
                }
            }
            return buffer;
        }
    }
}
