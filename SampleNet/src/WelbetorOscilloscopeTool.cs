/*
 * Opens a TCP connection to an oscilloscope and sends two text commands, which stop acquisition
 * and save the waveform as a binary file under the given name. No reply is read. FormWelbetor then
 * fetches that file over FTP by the same name plus ".wdf".
 */
using System.IO;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// 横河示波器数据获取工具类
/// </summary>
public class WelbetorOscilloscopeTool
{
    private readonly string _ipAddress;
    private readonly string filename;
    private readonly int _port;
    private readonly int _timeoutMs;
    /// <summary>
    /// 初始化工具类
    /// </summary>
    /// <param name="ipAddress">示波器IP地址</param>
    /// <param name="filename">示波器上保存的波形文件名</param>
    /// <param name="port">端口号(默认10002)</param>
    /// <param name="timeoutMs">通信超时时间(毫秒)</param>
    public WelbetorOscilloscopeTool(string ipAddress, string filename, int port = 10002, int timeoutMs = 2000)
    {
        _ipAddress = ipAddress;
        this.filename = filename;
        _port = port;
        _timeoutMs = timeoutMs;
    }


    /// <summary>
    /// 停止采集并在示波器上保存二进制波形文件
    /// </summary>
    public void ReadData()
    {
        using (var client = new TcpClient())
        {
            // 连接示波器
            client.Connect(_ipAddress, _port);
            client.ReceiveTimeout = _timeoutMs;

            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII))
            {
                writer.WriteLine(":STOP");
                // The name is sent in double quotes with no extension.
                writer.WriteLine(":FILE:SAVE:BINary:EXECUTE \"" + filename + "\"");
                // Pushes both lines onto the socket before the writer and connection are disposed.
                writer.Flush();
            }
        }

    }
}
