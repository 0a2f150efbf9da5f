/*
 * Writes grid-protection settings to a device over the serial port, and keeps a set of twelve
 * values in a text file under the program's layout folder. setspaCeiData sends each setting
 * through setSingleData with a register number and a scale, then closes the port.
 * setspaCeiThreading shows the collected sSetVdeResult on label141, moving onto the UI thread when
 * needed. Both button handlers first send a one-register probe and check the reply before they
 * read or write the file, which stores the twelve text box values joined by '*'. The page also
 * enables composited painting and disposes its components.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.DuiHelpers;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
namespace ShineBus
{
    public partial class FrmSaveParaSetting : Sunny.UI.UIPage
    {
        private void setspaCeiData()
        {
            // Cleared before any sends, because setspaCeiThreading treats an empty value as
            // nothing sent. If the port is closed, it stays empty.
            sSetVdeResult = "";
            if (serialPort1.IsOpen)
            {
                // The fourth argument is the scale for each value. Volts use 10, frequencies 100,
                // trip times 0.05, and FacRate 10 (register 92 holds tenths, as the read shows it).
                setSingleData(Volt_d1, Volt_d1_now, 52, 10);
                // For dtc 5100 or 5200, the second voltage setting goes to register 80. Every
                // other dtc value uses register 53.
                if (dtc == 5100 || dtc == 5200)
                {
                    setSingleData(Volt_i1, Volt_i1_now, 80, 10);
                }
                else
                {
                    setSingleData(Volt_i1, Volt_i1_now, 53, 10);
                }
                setSingleData(Freq_d1, Freq_d1_now, 54, 100);
                setSingleData(Freq_i1, Freq_i1_now, 55, 100);
                setSingleData(Volt_d2, Volt_d2_now, 56, 10);
                setSingleData(Volt_i2, Volt_i2_now, 57, 10);
                setSingleData(Freq_d2, Freq_d2_now, 58, 100);
                setSingleData(Freq_i2, Freq_i2_now, 59, 100);
                setSingleData(RestartVmin, RestartVmin_now, 64, 10);
                setSingleData(RestartVmax, RestartVmax_now, 65, 10);
                setSingleData(RestartFmin, RestartFmin_now, 66, 100);
                setSingleData(RestartFmax, RestartFmax_now, 67, 100);
                setSingleData(TimeV_d1, TimeV_d1_now, 68, 0.05);
                setSingleData(TimeV_i1, TimeV_i1_now, 69, 0.05);
                setSingleData(TimeV_d2, TimeV_d2_now, 70, 0.05);
                setSingleData(TimeV_i2, TimeV_i2_now, 71, 0.05);
                setSingleData(TimeF_d1, TimeF_d1_now, 72, 0.05);
                setSingleData(TimeF_i1, TimeF_i1_now, 73, 0.05);
                setSingleData(TimeF_d2, TimeF_d2_now, 74, 0.05);
                setSingleData(TimeF_i2, TimeF_i2_now, 75, 0.05);
                setSingleData(PactiveRate, PactiveRate_now, 3, 1);
                setSingleData(SpiEnable, SpiEnable_now, 1, 1);
                setSingleData(FacPoint, FacPoint_now, 91, 100);
                setSingleData(FacRate, FacRate_now, 92, 10);
                // The port is closed after the last write, so a caller must open it again before
                // calling this method a second time.
                serialPort1.Close();
            }
        }
        public void setspaCeiThreading()
        {
            // When called from a worker thread, the method calls itself again on the UI thread
            // through the setText delegate. The else branch then runs there.
            if (label141.InvokeRequired)
            {
                setText st = new setText(setspaCeiThreading);
                this.Invoke(st);
            }
            else
            {
                if (sSetVdeResult != "")
                {
                    label141.Text = sSetVdeResult;
                }
                else
                {
                    label141.Text = "send no data";
                }
            }
        }
        private void button19_Click(object sender, EventArgs e)
        {
            bool flage = false;
            this.ResetToDefaultSettings();
            this.OpenSelectedPort();
            if (this.serialPort1.IsOpen)
            {
                // Probe with adds, 3, 0, 1. The reply is accepted only if it is exactly 14
                // characters and the characters at index 2 and 3 are "03". Any other reply counts
                // as a failed read.
                modbusSend(adds, 3, 0, 1);
                // The 500 ms wait gives the device time to answer before sRecvDataText reads what
                // arrived. A reply still in transit fails the length check.
                System.Threading.Thread.Sleep(500);
                string strRecv = sRecvDataText();
                if (strRecv != null && strRecv.Length == 14)
                {
                    if (strRecv.Substring(2, 2) == "03")
                    {
                        button19.Enabled = false;
                        flage = true;
                        if (serialPort1.IsOpen)
                        {
                            serialPort1.Close();
                        }
                    }
                }
            }
            if (flage)
            {
                // getIEEEImport reads IEEE1547.txt under Application.StartupPath, while
                // StreamWriterIEEE writes <standerd>.txt under Service.ProgramDir. A read shows
                // saved values only when both resolve to the same file.
                this.getIEEEImport();
                label177.Text = "Read Successfully!";
                button19.Enabled = true;
            }
            else
            {
                // On failure, all twelve boxes are cleared so old values are not taken as a fresh
                // read.
                TextBox[] tmTile =
                {
                    this.textBox164, this.textBox165, this.textBox166, this.textBox167, this.textBox168, this.textBox169,
                    this.textBox170, this.textBox171, this.textBox172, this.textBox173, this.textBox174, this.textBox175
                };
                for (int i = 0; i < tmTile.Length; i++)
                {
                    tmTile[i].Text = "";
                }

                label177.Text = "Read Failed!";
                button19.Enabled = true;
            }
        }
        private void button22_Click(object sender, EventArgs e)
        {
            bool flage = false;
            this.ResetToDefaultSettings();
            this.OpenSelectedPort();
            if (this.serialPort1.IsOpen)
            {
                button22.Enabled = false;
                bool kick = false;
                TextBox[] tmTile =
                {
                    this.textBox164, this.textBox165, this.textBox166, this.textBox167, this.textBox168, this.textBox169,
                    this.textBox170, this.textBox171, this.textBox172, this.textBox173, this.textBox174, this.textBox175
                };
                for (int i = 0; i < tmTile.Length; i++)
                {
                    // Any empty or unparsable box sets kick, but the loop keeps checking the rest.
                    if (tmTile[i].Text == null || tmTile[i].Text == "")
                    {
                        kick = true;
                    }
                    else
                    {
                        double temValue;
                        if (!double.TryParse(tmTile[i].Text, out temValue))
                        {
                            kick = true;
                            continue;
                        }
                        // The cast truncates toward zero before the range check. For example,
                        // "99.9" becomes 99 and is rejected, while "500.7" becomes 500 and passes.
                        int tem = (int)temValue;
                        // Boxes 0 to 4 must lie in 100..500, and boxes 5 to 11 in 100..2000, both
                        // inclusive.
                        if (i < 5)
                        {
                            if (tem < 100 || tem > 500)
                            {
                                kick = true;
                            }
                        }
                        else
                        {
                            if (tem < 100 || tem > 2000)
                            {
                                kick = true;
                            }
                        }
                    }
                }
                if (kick)
                {
                    MessageBox.Show("Please enter the appropriate value");
                }
                else
                {
                    // The probe is sent only when every box passed. The wait here is 1000 ms,
                    // longer than the read button's 500 ms.
                    modbusSend(adds, 3, 0, 1);
                    System.Threading.Thread.Sleep(1000);
                    string strRecv = sRecvDataText();
                    if (strRecv != null && strRecv.Length == 14)
                    {
                        if (strRecv.Substring(2, 2) == "03")
                        {
                            flage = true;
                        }
                    }
                }
            }
            // The port is closed on every path, including rejected input and a failed probe.
            if (this.serialPort1.IsOpen)
            {
                this.serialPort1.Close();
            }
            if (flage)
            {
                // The values are saved to the file only after the device answered the probe. This
                // method does not send the twelve values to the device.
                StreamWriterIEEE();
                label177.Text = "Set Successfully!";
                button22.Enabled = true;
            }
            else
            {
                label177.Text = "Set Failed!";
                button22.Enabled = true;
            }
        }
        private void StreamWriterIEEE()
        {
            try
            {
                TextBox[] tmTile =
                {
                    this.textBox164, this.textBox165, this.textBox166, this.textBox167, this.textBox168, this.textBox169,
                    this.textBox170, this.textBox171, this.textBox172, this.textBox173, this.textBox174, this.textBox175
                };
                // Each value is followed by '*', giving one line such as "a*b*...*l*". A value
                // that itself contains '*' would shift the later fields when read back.
                string nameList = "";
                for (int i = 0; i < 12; i++)
                {
                    nameList += tmTile[i].Text;
                    nameList += "*";
                }
                using (FileStream fileStrem = new FileStream(Service.ProgramDir + "\\layout\\" + standerd + ".txt", System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    // OpenOrCreate keeps the old contents, so truncating is needed. Otherwise a
                    // shorter new text would leave old bytes after it.
                    fileStrem.SetLength(0);
                    // Encoding.Unicode writes UTF-16 with a byte order mark. The StreamReader in
                    // getIEEEImport detects that mark by default.
                    using (StreamWriter sw = new StreamWriter(fileStrem, Encoding.Unicode))
                    {
                        sw.Write(nameList);
                        sw.Flush();
                        sw.Dispose();
                    }
                    fileStrem.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
            }
        }
        private void getIEEEImport()
        {
            try
            {
                TextBox[] tmTile =
                {
                    this.textBox164, this.textBox165, this.textBox166, this.textBox167, this.textBox168, this.textBox169,
                    this.textBox170, this.textBox171, this.textBox172, this.textBox173, this.textBox174, this.textBox175
                };
                using (FileStream fileStrem = new FileStream(Application.StartupPath + "\\layout\\IEEE1547.txt", FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                {
                    using (StreamReader sr = new StreamReader(fileStrem))
                    {
                        System.Threading.Thread.Sleep(1000);
                        string line;
                        // Every line overwrites the boxes, so the last line in the file wins. The
                        // written format splits into 13 fields, and the trailing empty one is
                        // ignored.
                        while ((line = sr.ReadLine()) != null)
                        {
                            string[] templine = line.Split('*');
                            for (int i = 0; i < tmTile.Length; i++)
                            {
                                // A line with fewer than twelve fields throws
                                // IndexOutOfRangeException. The catch then shows it, leaving the
                                // earlier boxes already filled.
                                tmTile[i].Text = templine[i];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // 0x02000000 is WS_EX_COMPOSITED. It paints the window and its children
                // double-buffered, which reduces flicker on this control-heavy page.
                createParams.ExStyle |= 0x02000000;
                return createParams;
            }
        }
        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on an explicit dispose, not during
            // finalization. The base class then finishes its own cleanup.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
