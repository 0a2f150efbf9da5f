using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tests.Forms
{
    /// <summary>
    /// The serial device stand-in (stubs/ModbusDevice) started as the README says, on a socat link:
    /// mono ModbusDevice.exe --registers FILE --link LINK. Its output (the frames it took and what it
    /// accepted) is kept in Output. Mono's SerialPort needs LD_PRELOAD=libptyshim.so on the link.
    /// </summary>
    public class DeviceFixture : IDisposable
    {
        private readonly Process process;
        private readonly List<string> output = new List<string>();
        public readonly string Link;

        public DeviceFixture(string link, string registers)
        {
            Link = link;
            string file = Path.GetTempFileName();
            File.WriteAllText(file, registers);
            string exe = typeof(DeviceStandIns.ModbusSlave).Assembly.Location;
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" --registers " + file + " --link " + link)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
            };
            info.EnvironmentVariables.Remove("LD_PRELOAD");
            process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            process.BeginOutputReadLine();
            for (int i = 0; i < 100 && !Output.Contains("ModbusDevice:"); i++) Thread.Sleep(100);
        }

        public string Output { get { lock (output) return string.Join("\n", output); } }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit(5000);
        }
    }
}
