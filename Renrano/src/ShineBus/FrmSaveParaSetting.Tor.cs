// The members of FrmSaveParaSetting that its TOR and CEI pages call and no file held (missing from the
// first commit). They follow the page's own read/write pattern (modbusSend, a fixed wait, sRecvDataText,
// CRC and exception check, getInt16Data on `a`; writes through setSingleDataTor/setSingleData) and use
// the registers that the TOR read (ReadTorDataTLXProcess) and write (SetTorDataTLXProcess) and the CEI
// write (setCeiData) name.
using System;
using System.Threading;
using Renrano.Component;
using Renrano.Component.Cls;
using ShineBus.SerialPortHelper;

namespace ShineBus
{
    public partial class FrmSaveParaSetting
    {
        /// <summary>
        /// The TOR read of SPA and SPH: ReadTorDataTLXProcess reads every model (its blocks already
        /// branch on SPA/SPH).
        /// </summary>
        private bool ReadTorDataProcess()
        {
            return ReadTorDataTLXProcess();
        }

        /// <summary>
        /// The TOR write of SPA and SPH: SetTorDataTLXProcess writes every model (it picks the
        /// voltage set for SPA/SPH too).
        /// </summary>
        private void SetTorDataProcess()
        {
            SetTorDataTLXProcess();
        }

        /// <summary>
        /// The voltage settings of the TOR page in the order of val1..val18 of SetTorDataTLXProcess,
        /// each the Tor value read from the register that val is written to: 52, 53, 57, 56, 80, 64,
        /// 65, 96, 95, 93, 94, 370, 146, 147, 149, 148, then the C1 limits 350 and 351.
        /// </summary>
        private string[] TorVoltages()
        {
            return new[]
            {
                tor.GridVoltLow1, tor.GridVoltHigh1, tor.GridVoltHigh2, tor.GridVoltLow2, tor.wV10MinAvgEE,
                tor.GridVoltLowC, tor.GridVoltHighC, tor.QVL_Low, tor.QVL_high, tor.QVH_Low, tor.QVH_high,
                tor.LowCurrStaticVolt, tor.ZeroCurrStaticLowVolt, tor.ZeroCurrStaticHighVolt,
                tor.OVDeratStartPoint, tor.OVDeratEndPoint, tor.GridVoltLowC1, tor.GridVoltHighC1,
            };
        }

        /// <summary>
        /// Number of leading TorVoltages that a line-to-line unit keeps in line voltage: the C1
        /// limits are written from Tor as they are, so they are left alone.
        /// </summary>
        private const int TorLineVoltages = 16;

        /// <summary>
        /// The values read from the device, written back as they are.
        /// </summary>
        private void originalData(out string val1, out string val2, out string val3, out string val4, out string val5, out string val6,
            out string val7, out string val8, out string val9, out string val10, out string val11, out string val12,
            out string val13, out string val14, out string val15, out string val16, out string val17, out string val18)
        {
            var v = TorVoltages();
            val1 = v[0]; val2 = v[1]; val3 = v[2]; val4 = v[3]; val5 = v[4]; val6 = v[5]; val7 = v[6]; val8 = v[7]; val9 = v[8];
            val10 = v[9]; val11 = v[10]; val12 = v[11]; val13 = v[12]; val14 = v[13]; val15 = v[14]; val16 = v[15]; val17 = v[16]; val18 = v[17];
        }

        /// <summary>
        /// A unit on a line-to-line grid (h1 above 400 V) keeps line voltages; the page shows them
        /// as phase voltages (ChangeElectricValue), so they go back multiplied by √3.
        /// </summary>
        private void setVolt(out string val1, out string val2, out string val3, out string val4, out string val5, out string val6,
            out string val7, out string val8, out string val9, out string val10, out string val11, out string val12,
            out string val13, out string val14, out string val15, out string val16, out string val17, out string val18)
        {
            var v = TorVoltages();
            for (int i = 0; i < TorLineVoltages; i++)
            {
                double d;
                if (double.TryParse(v[i], out d))
                    v[i] = (d * Math.Sqrt(3)).ToString("#0.0");
            }
            val1 = v[0]; val2 = v[1]; val3 = v[2]; val4 = v[3]; val5 = v[4]; val6 = v[5]; val7 = v[6]; val8 = v[7]; val9 = v[8];
            val10 = v[9]; val11 = v[10]; val12 = v[11]; val13 = v[12]; val14 = v[13]; val15 = v[14]; val16 = v[15]; val17 = v[16]; val18 = v[17];
        }

        /// <summary>
        /// After a read from a line-to-line unit: the line voltages read are shown as phase
        /// voltages (divided by √3); setVolt turns them back.
        /// </summary>
        private void ChangeElectricValue()
        {
            Func<string, string> phase = s =>
            {
                double d;
                return double.TryParse(s, out d) ? (d / Math.Sqrt(3)).ToString("#0.0") : s;
            };
            tor.GridVoltLow1 = phase(tor.GridVoltLow1);
            tor.GridVoltHigh1 = phase(tor.GridVoltHigh1);
            tor.GridVoltHigh2 = phase(tor.GridVoltHigh2);
            tor.GridVoltLow2 = phase(tor.GridVoltLow2);
            tor.wV10MinAvgEE = phase(tor.wV10MinAvgEE);
            tor.GridVoltLowC = phase(tor.GridVoltLowC);
            tor.GridVoltHighC = phase(tor.GridVoltHighC);
            tor.QVL_Low = phase(tor.QVL_Low);
            tor.QVL_high = phase(tor.QVL_high);
            tor.QVH_Low = phase(tor.QVH_Low);
            tor.QVH_high = phase(tor.QVH_high);
            tor.LowCurrStaticVolt = phase(tor.LowCurrStaticVolt);
            tor.ZeroCurrStaticLowVolt = phase(tor.ZeroCurrStaticLowVolt);
            tor.ZeroCurrStaticHighVolt = phase(tor.ZeroCurrStaticHighVolt);
            tor.OVDeratStartPoint = phase(tor.OVDeratStartPoint);
            tor.OVDeratEndPoint = phase(tor.OVDeratEndPoint);
        }

        /// <summary>
        /// "Enable"/"Disable" (the names Tor keeps for its switches) as the register value 1/0;
        /// any other text is passed on.
        /// </summary>
        private string ConvertEnable(string value)
        {
            if (value == Enum.GetName(typeof(Renrano.Core.Enabled), Renrano.Core.Enabled.Enable)) return "1";
            if (value == Enum.GetName(typeof(Renrano.Core.Enabled), Renrano.Core.Enabled.Disable)) return "0";
            return value;
        }

        /// <summary>
        /// The text held by count registers from register index of the block in `a`, two ASCII
        /// characters a register; null when the block is shorter.
        /// </summary>
        private string ConvertASciiString(int count, int index)
        {
            if (a == null || a.Length < (index + count) * 4)
                return null;
            string text = "";
            for (int i = 0; i < count; i++)
            {
                int at = (index + i) * 4;
                text += Chr(Convert.ToInt32(a.Substring(at, 2), 16)) + Chr(Convert.ToInt32(a.Substring(at + 2, 2), 16));
            }
            return text.Replace("\0", "");
        }

        /// <summary>
        /// Writes the power factor register: 1 is 10000, any other factor pf is pf*10000+10000 (the
        /// encoding the read undoes).
        /// </summary>
        private void SetPowerFactor(string powerFactor, int addr)
        {
            double pf;
            if (!double.TryParse(powerFactor, out pf)) return;
            double raw = pf == 1 ? 10000 : pf * 10000 + 10000;
            setSingleDataTor(raw.ToString(), addr, 1);
        }

        /// <summary>
        /// Sets bit iBit of register start+offset to value ("1" sets, anything else clears): the
        /// register is read, the bit changed and the word written back. (0, 1) is register 1, the
        /// switch word the TOR read decodes.
        /// </summary>
        private void SetiBit(string value, int iBit, int start, int offset)
        {
            short addr = (short)(start + offset);
            modbusSend(adds, 0x03, addr, 1);
            Thread.Sleep(150);
            string reply = sRecvDataText();
            if (reply == null || reply.Length != 14)
                return;
            string[] hL = crcHL(CRCHelper.strToHexByte(reply.Substring(0, 10)));
            if (reply.Substring(10, 4).ToUpper() != (hL[0] + hL[1]).ToUpper() || reply.Substring(2, 2) != "03")
                return;
            int word = Convert.ToInt32(reply.Substring(6, 4), 16);
            word = value == "1" ? word | (1 << iBit) : word & ~(1 << iBit);
            setSingleDataTor(word.ToString(), addr, 1);
        }

        /// <summary>
        /// Shows the last TOR write's result in the main window's status line.
        /// </summary>
        private void setTorThreading()
        {
            HelpAction.OnReceiveDataAfterShowString?.Invoke(sSetVdeResult != "" ? sSetVdeResult : "send no data");
        }

        /// <summary>
        /// One block of count holding registers from start, as getspaCeiData reads them: the
        /// register data (with the CRC behind it) is left in `a`. False when no valid reply came.
        /// </summary>
        private bool ReadCeiBlock(short start, short count)
        {
            modbusSend(adds, 0x03, start, count);
            Thread.Sleep(500);
            string reply = sRecvDataText();
            int length = 10 + count * 4;
            if (reply == null || reply.Length != length)
                return false;
            string[] crc = crcHL(CRCHelper.strToHexByte(reply.Substring(0, length - 4)));
            if (reply.Substring(length - 4, 4).ToUpper() != (crc[0] + crc[1]).ToUpper())
                return false;
            string code = reply.Substring(2, 2);
            if (code == "86" || code == "83" || code == "84")
                return false;
            a = reply.Remove(0, 6);
            return true;
        }

        /// <summary>
        /// The CEI read: the registers setCeiData writes (its map by device type dtc), read in the
        /// three blocks 0-44, 45-89 and 90-134, shown on the page; then the port is closed and the
        /// worker ends, as the other reads do.
        /// </summary>
        private void getCeiData()
        {
            if (!serialPort1.IsOpen)
                return;
            int[] reg = new int[135];
            bool[] have = new bool[135];
            for (short start = 0; start < 135; start += 45)
            {
                if (!ReadCeiBlock(start, 45))
                    continue;
                if (start == 0)
                {
                    sSn = ConvertASciiString(5, 23);
                    sSn30 = getSn1();
                }
                for (byte i = 0; i < 45; i++)
                {
                    reg[start + i] = getInt16Data(i);
                    have[start + i] = true;
                }
            }
            Func<int, double, string, string> value = (r, ratio, format) => have[r] ? (reg[r] / ratio).ToString(format) : "";
            if (have[43]) dtc = reg[43];
            SpiEnable = value(1, 1, "#0");
            PactiveRate = value(3, 1, "#0");
            if (have[121] && have[3]) PactiveValue = (reg[121] * (double)reg[3] / 1000).ToString("#0.0");
            if (dtc == 210 || dtc == 134 || dtc == 2049 || dtc == 2069)
            {
                Volt_d1 = value(19, 10, "#0.0");
                Freq_d1 = value(21, 100, "#0.00");
                Freq_i1 = value(22, 100, "#0.00");
                Volt_d2 = value(35, 10, "#0.0");
                Freq_d2 = value(37, 100, "#0.00");
                Freq_i2 = value(38, 100, "#0.00");
                RestartVmin = value(39, 10, "#0.0");
                RestartVmax = value(40, 10, "#0.0");
                RestartFmin = value(41, 100, "#0.00");
                RestartFmax = value(42, 100, "#0.00");
                bool low = dtc == 210 || dtc == 134;
                Volt_i1 = value(low ? 20 : 112, 10, "#0.0");
                Volt_i2 = value(low ? 112 : 36, 10, "#0.0");
            }
            else
            {
                Volt_d1 = value(52, 10, "#0.0");
                Volt_i1 = value(80, 10, "#0.0");
                Freq_d1 = value(54, 100, "#0.00");
                Freq_i1 = value(55, 100, "#0.00");
                Volt_d2 = value(56, 10, "#0.0");
                Volt_i2 = value(57, 10, "#0.0");
                Freq_d2 = value(58, 100, "#0.00");
                Freq_i2 = value(59, 100, "#0.00");
                RestartVmin = value(64, 10, "#0.0");
                RestartVmax = value(65, 10, "#0.0");
                RestartFmin = value(66, 100, "#0.00");
                RestartFmax = value(67, 100, "#0.00");
            }
            // Trip times: 210 and 134 keep them unscaled at 51-58; 2049 and 2069 keep 20 ms ticks
            // there; the others keep ticks at 68-75.
            int timeStart = (dtc == 210 || dtc == 134 || dtc == 2049 || dtc == 2069) ? 51 : 68;
            double tick = (dtc == 210 || dtc == 134) ? 1 : 0.05;
            TimeV_d1 = value(timeStart, tick, "#0");
            TimeV_i1 = value(timeStart + 1, tick, "#0");
            TimeV_d2 = value(timeStart + 2, tick, "#0");
            TimeV_i2 = value(timeStart + 3, tick, "#0");
            TimeF_d1 = value(timeStart + 4, tick, "#0");
            TimeF_i1 = value(timeStart + 5, tick, "#0");
            TimeF_d2 = value(timeStart + 6, tick, "#0");
            TimeF_i2 = value(timeStart + 7, tick, "#0");
            FacPoint = value(91, 1, "#0");
            FacRate = value(100, 10, "#0.0");
            QInP = value(113, 1, "#0");
            QOutP = value(118, 1, "#0");
            V1S = value(108, 10, "#0.0");
            V2S = value(109, 10, "#0.0");
            V1L = value(110, 10, "#0.0");
            V2L = value(111, 10, "#0.0");
            LIGridV = value(114, 10, "#0.0");
            LOGridV = value(115, 10, "#0.0");
            Func<int, string> pf = r => have[r] ? ((reg[r] - 10000) / 10000.0).ToString() : "";
            PFLineP1_LP = value(90, 1, "#0");
            PFLineP1_PF = pf(91);
            PFLineP2_LP = value(92, 1, "#0");
            PFLineP2_PF = pf(93);
            PFLineP3_LP = value(94, 1, "#0");
            PFLineP3_PF = pf(95);
            PFLineP4_LP = value(96, 1, "#0");
            PFLineP4_PF = pf(97);
            PFModel = value(99, 1, "#0");
            if (have[0] || have[45] || have[90])
                showCeiThreading();
            serialPort1.Close();
        }
    }
}
