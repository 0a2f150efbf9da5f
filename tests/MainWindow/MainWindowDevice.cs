using System.Linq;

namespace Tests.MainWindow
{
    /// <summary>The register file of the device stand-in that the main window's jobs read (/dev/ttyUSB50).</summary>
    internal static class MainWindowDevice
    {
        internal static string Registers()
        {
            var holding = new int[135];
            Ascii(holding, 9, "TJAA10");        // firmware version
            holding[20] = 2300;                 // customer grid: register 20, uint16, scale 0.1 -> 230
            holding[21] = 0xFF38;               // register 21, int16 -200, scale 0.1 -> -20
            Ascii(holding, 23, "SN12345678");   // serial number (10 characters)
            holding[28] = 0x1234;               // module A1B2D3T4P5U6M7S8
            holding[29] = 0x5678;
            var sn30 = new int[15];
            Ascii(sn30, 0, "XGH1234567ABCDEFGHIJKLMNOPQRST");
            var testState = new int[45];
            testState[1] = 5;     // 276: auto test state 5, all steps passed
            // 100 event records of 102 registers from 32768: the event id, then the time as bytes 24-05-12 09:30:00
            var events = new int[102 * 100];
            for (int i = 0; i < 100; i++)
            {
                events[102 * i] = 100 + i;
                events[102 * i + 99] = 0x1805;
                events[102 * i + 100] = 0x0C09;
                events[102 * i + 101] = 0x1E00;
            }
            // energy history (read code 0x30): year 24, month 5, day 7, total 1234.5 kWh, today 12.3 kWh
            var energy = new int[1125];
            energy[0] = 24; energy[1] = 5; energy[2] = 7; energy[4] = 12345;
            energy[5] = 123;
            // TL-X run data (input 3000-3249): status OnGrid, PV1 350.1 V (3003), E Today 12.3 kWh (3049/3050),
            // from grid 1500 and to grid 200 (3041/3042, 3043/3044; 0.1 W), BDC1 detected (3118)
            var run = new int[250];
            run[0] = 1; run[3] = 3501; run[50] = 123; run[42] = 1500; run[44] = 200; run[118] = 1;
            return "slave 1\n"
                + "holding 0 " + string.Join(" ", holding) + "\n"
                + "holding 355 " + string.Join(" ", new int[45]) + "\n"
                + "holding 3001 " + string.Join(" ", sn30) + "\n"
                + "holding 3038 " + 0x841E + " " + 0x0500 + "\n"   // time period 1: enabled, mode 0, 08:30-10:00
                + "holding 4371 0\n"
                + "holding 163 0\nholding 548 0\nholding 1220 0 0 0 0 0 0\nholding 4099 0\n"   // RT setting, AFCI curve selector, SPH debug variables, DC correction
                + "holding 20001 0\n"
                + "input 0 " + string.Join(" ", new[] { 1, 3000 }.Concat(new int[268])) + "\n"
                + "input 275 " + string.Join(" ", testState) + "\n"
                + "input 3000 " + string.Join(" ", run) + "\n"
                + "input 1000 " + string.Join(" ", new int[44].Concat(new[] { 0, 1234, 1, 5 }).Concat(new int[132])) + "\n"   // 1044/1045 1234, 1046/1047 65541 (SPA Electric box)
                + "0x1E 0 " + string.Join(" ", Enumerable.Range(0, 250).Select(i => i * 3)) + "\n"   // AFCI curve (read code 0x1E): 0, 3, 6, ...
                + "holding 32768 " + string.Join(" ", events) + "\n"
                + "0x30 0 " + string.Join(" ", energy) + "\n";
        }

        private static void Ascii(int[] registers, int at, string text)
        {
            for (int i = 0; i < text.Length; i += 2)
                registers[at + i / 2] = text[i] << 8 | (i + 1 < text.Length ? text[i + 1] : 0);
        }
    }
}
