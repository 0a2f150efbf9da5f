/*
 * Reads the lines of a settings file and passes its first two lines to a CommDialog's Set method,
 * printing a success message when Set returns 0. PRDMeasurement builds a device address from a
 * stored IP and hands a command to a Connection. Funstr groups a function name with two flags.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Net.Sockets;
using static Welbetor.Tm.WT3000CommSample.cs.CommDialog;

namespace Welbetor.Tm.WT3000CommSample.cs
{
    /// <summary>
    /// This class reads the connection settings from a file and executes the program. 
    /// </summary>
    public class WT3000Demo
    {
        /// <summary>
        /// This is the main method.
        /// </summary>
        public static void Main()
        {
            CommDialog dialog = new CommDialog();

            try
            {
                // The path is relative, so it resolves against the process's current working
                // directory.
                string filePath = "WT3000Demo_file.bat";
                List<string> batFileContent = new List<string>();
                using (StreamReader reader = new StreamReader(filePath))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        batFileContent.Add(line);
                    }
                }
                // The file's first and second lines become the two arguments. A file with fewer
                // than two lines throws ArgumentOutOfRangeException here, which the general catch
                // reports as a read error.
                int sent = dialog.Set(batFileContent[0], batFileContent[1]);

                // A nonzero result prints nothing.
                if (sent == 0)
                {
                    Console.WriteLine("成功!");
                }
            }
            catch (FileNotFoundException ex)
            {
                Console.WriteLine("文件未找到：" + ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                Console.WriteLine("访问被拒绝：" + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("读取文件时出错：" + ex.Message);
            }

        }
    }

    public class PRDMeasurement
    {
        private string _deviceIp;
        private int _devicePort;

        /// <summary>
        /// 构造函数：接收设备的 IP 和端口
        /// </summary>
        public PRDMeasurement(string ip, int port)
        {
            _deviceIp = ip;
            _devicePort = port;
        }

        /// <summary>
        /// 通过网络流发送任意指令
        /// </summary>
        private static void SendCommand(NetworkStream stream, string command)
        {
            // Encoding.ASCII replaces any non-ASCII character with '?', so commands should stay
            // within ASCII.
            byte[] commandBytes = Encoding.ASCII.GetBytes(command);
            stream.Write(commandBytes, 0, commandBytes.Length);
            stream.Flush();
        }

        public bool SendCommand(string command)
        {
            Connection dialog = new Connection();
            dialog.devAddress = _deviceIp+ ",anonymous,";
            try
            {
                dialog.InitializeCustom(command);
                dialog.Finish();

            }
            finally
            {
                // This runs even if InitializeCustom throws, and the exception still propagates to
                // the caller. On success, Finish is called twice.
                dialog.Finish();
            }

            // Every path that returns gives false.
            return false;
        }
    }
    /// <summary>
    /// Holds a function name and two independent flags.
    /// </summary>
    public struct Funstr
    {
        public string FunctionNane;//functionName
        public bool ElementFlag;//element
        public bool OrderFlag;// harmonicOrder
    }
}
