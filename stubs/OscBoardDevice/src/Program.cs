// Stand-in for a device: the DSP/FPGA board that the virtual oscilloscope (Selvatec) samples
// and updates over one serial line. It is not the board's firmware. It makes a pseudo-terminal
// pair with socat (the program opens the /dev/ttyUSB* link, this process serves the other end),
// or serves an end it is given, and answers as OscBoard describes.
//
//   mono OscBoardDevice.exe --link /dev/ttyUSB20 [--rate 200]
//   mono OscBoardDevice.exe --port /tmp/osc20                 (an end made elsewhere)
using System;
using System.Threading;

namespace OscBoardDevice
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string link = null, port = null;
            int rate = 200;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--link": link = args[i + 1]; break;
                    case "--port": port = args[i + 1]; break;
                    case "--rate": rate = int.Parse(args[i + 1]); break;
                }
            }
            if (link == null && port == null)
            {
                Console.Error.WriteLine("usage: OscBoardDevice.exe --link /dev/ttyUSB20 | --port PATH [--rate FRAMES_PER_SECOND]");
                return 2;
            }
            using (OscBoard board = link != null ? OscBoard.StartOnLink(link, rate) : OscBoard.StartOnPort(port, rate))
            {
                Console.WriteLine("board serving " + (link ?? port));
                board.Log = Console.WriteLine;
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
