/*
 * Refreshes the automatic-test panel of the main form and prints the day's automatic-test log. The
 * three refresh methods read the same form fields, which they never set: the serial number,
 * module, version, Data278 to Data283, heinput275, sAutoTestStatus, input277 and sStep. They write
 * the same labels and button19 through HelperWin.UpdateUI, and each picks Chinese or English text
 * by whether label233 shows the Chinese caption "测试状态：". They differ only in the serial field
 * shown and the wording of the test item in label180. print() runs its dialog on the control's
 * thread and prints printDocument1, and printDocument1_PrintPage_1 draws a title and the log
 * file's text on one page.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.Component;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.IO;
using System.Drawing.Printing;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// Refresh for the variant whose test items are grid conditions: label180 names a multiple
        /// of the rated voltage or a frequency, and the serial number comes from sSn rather than
        /// sSn30. Every text choice depends on label233, so its caption must already be set for the
        /// right language to appear.
        /// </summary>
        public void autoTestSphThreading() //自动测试UI更新
        {
            HelperWin.UpdateUI(this, () =>
            {
                // The module and version fields are copied as they are; a null sVersion or
                // sVersionIn is treated as empty by the string concatenation.
                label230.Text = sSn; label185.Text = sInvModule;
                label187.Text = sVersion + sVersionIn;
                // Only an exact match with the Chinese caption picks Chinese text; any other
                // caption, including an empty one, picks English. The six Data values are appended
                // raw after a padded caption, so a null value leaves only the caption.
                if (label233.Text == "测试状态：")
                {
                    label184.Text = "保护点   " + Data278; 
                    label183.Text = "保护时间 " + Data279;
                    label186.Text = "真实数据 " + Data280;
                    label182.Text = "模拟数据 " + Data281;
                    label188.Text = "触发值   " + Data282;
                    label181.Text = "保护时间 " + Data283;
                }
                else
                {
                    label184.Text = "point      " + Data278;
                    label183.Text = "time       " + Data279;
                    label186.Text = "real       " + Data280;
                    label182.Text = "simulation " + Data281;
                    label188.Text = "point      " + Data282;
                    label181.Text = "time       " + Data283;
                }
                // heinput275 equal to "0" counts as finished: label229 shows completion and
                // button19 goes back to its idle caption. Any other value, null included, shows
                // the in-progress text and leaves the button as it was.
                if (heinput275 == "0")
                {
                    if (label233.Text == "测试状态：")
                    {
                        label229.Text = "测试完成";
                        button19.Text = "测试";
                    }
                    else
                    {
                        label229.Text = "Test completion";
                        button19.Text = "Test";
                    }
                }
                else { if (label233.Text == "测试状态：") { label229.Text = "测试中"; } else { label229.Text = "Test"; } }
                // This runs after the heinput275 branch, so a non-empty sAutoTestStatus overrides
                // label229 and resets button19. In Chinese the status string itself is shown,
                // while in English a fixed failure message replaces it, so the status text never
                // appears in English.
                if (sAutoTestStatus != null && sAutoTestStatus != "")
                {
                    if (label233.Text == "测试状态：")
                    {
                        label229.Text = sAutoTestStatus;
                        button19.Text = "测试";
                    }
                    else
                    {
                        label229.Text = "Fail to enter the test!";
                        button19.Text = "Test";
                    }
                }

                // input277 codes "1" to "8" pick the test item. Any other value, null included,
                // leaves label180 showing whatever it showed before. Example: "5" gives "1.15
                // times rated voltage" in English.
                if (input277 == "1") { if (label233.Text == "测试状态：") { label180.Text = "1.1倍额定电压"; } else { label180.Text = "1.1 times rated voltage"; } }
                else if (input277 == "2") { if (label233.Text == "测试状态：") { label180.Text = "0.85倍额定电压"; } else { label180.Text = "0.85 times rated voltage"; } }
                else if (input277 == "3") { if (label233.Text == "测试状态：") { label180.Text = "50.2Hz频率"; } else { label180.Text = "50.2Hz frequency"; } }
                else if (input277 == "4") { if (label233.Text == "测试状态：") { label180.Text = "49.8Hz频率"; } else { label180.Text = "49.8Hz frequency"; } }
                else if (input277 == "5") { if (label233.Text == "测试状态：") { label180.Text = "1.15倍额定电压"; } else { label180.Text = "1.15 times rated voltage"; }}
                else if (input277 == "6") { if (label233.Text == "测试状态：") { label180.Text = "0.15倍额定电压"; } else { label180.Text = "0.15 times rated voltage"; } }
                else if (input277 == "7") { if (label233.Text == "测试状态：") { label180.Text = "51.5Hz频率"; } else { label180.Text = "51.5Hz frequency"; } }
                else if (input277 == "8") { if (label233.Text == "测试状态：") { label180.Text = "47.5Hz频率"; } else { label180.Text = "47.5Hz frequency"; } }

                // sStep codes "0" to "5" set label224, and an unknown code changes nothing. Codes
                // "3", "4" and "5" (stop, fail, all passed) also reset button19, while "0" to "2"
                // leave it alone. Because this block runs last, it can reset button19 even while
                // heinput275 is not "0".
                if (sStep == "0")
                {
                    if (label233.Text == "测试状态：")
                    {
                        label224.Text = "开始";
                    }
                    else
                    {
                        label224.Text = "start";
                    }
                }
                else if (sStep == "1") { if (label233.Text == "测试状态：") { label224.Text = "测试中"; } else { label224.Text = "testing"; } }
                else if (sStep == "2") { if (label233.Text == "测试状态：") { label224.Text = "步骤通过"; } else { label224.Text = "step pass"; } }
                else if (sStep == "3") { if (label233.Text == "测试状态：") { label224.Text = "步骤停止"; button19.Text = "测试"; } else { label224.Text = "step stop"; button19.Text = "Test"; } }
                else if (sStep == "4") { if (label233.Text == "测试状态：") { label224.Text = "步骤失败"; button19.Text = "测试"; } else { label224.Text = "step fail"; button19.Text = "Test"; } }
                else if (sStep == "5") { if (label233.Text == "测试状态：") { label224.Text = "全部步骤通过"; button19.Text = "测试"; } else { label224.Text = "all tests pass"; button19.Text = "Test"; } }
            });
        }
        /// <summary>
        /// Shows the print dialog for printDocument1 and, on OK, prints it. When called from a
        /// thread other than the one that owns label230, it re-enters itself through Invoke on the
        /// form so the dialog is created on the UI thread. Invoke blocks the caller until the
        /// dialog is closed and printing returns.
        /// </summary>
        public void print()
        {
            if (label230.InvokeRequired)
            {
                // setText wraps this same parameterless method. On the second pass InvokeRequired
                // is false, so the else branch runs.
                setText c = new setText(print);
                this.Invoke(c);
            }
            else
            {
                // Assigning the document makes the dialog work on printDocument1's printer
                // settings, so the printer chosen in the dialog is the one Print uses.
                printDialog1.Document = this.printDocument1;
                //允许输出到文件
                this.printDialog1.AllowPrintToFile = true;
                // 设置“当前页”单选项，该设置要求 AllowSomePages 设置为 true
                this.printDialog1.AllowCurrentPage = true;
                // 设置“选定范围”单选项为可选，该设置要求 AllowSelection 设置为 true
                this.printDialog1.AllowSelection = true;
                // 设置“页码范围”单选项为可选
                this.printDialog1.AllowSomePages = true;
                // 设置是否允许用户选择指向文件的选项
                this.printDialog1.AllowPrintToFile = true;
                // Any result other than OK, such as Cancel, returns without printing.
                DialogResult d = this.printDialog1.ShowDialog();
                if (d == DialogResult.OK)
                {
                    // With no printer installed (Mono lists the CUPS queues; print to file needs one
                    // too) Print throws; it is shown instead of escaping the click handler.
                    try { this.printDocument1.Print(); }
                    catch (InvalidPrinterException ex) { MessageBox.Show(ex.Message); }
                }
            }
        }



        /// <summary>
        /// Refresh for the protection-stage variant. It uses the same fields and labels as
        /// autoTestSphThreading, but the serial number comes from sSn30 and label180 names the
        /// protection stage under test.
        /// </summary>
        public void autoTestThreading() //自动测试UI更新
        {
            HelperWin.UpdateUI(this, () =>
            {
                label230.Text=sSn30; label185.Text = sInvModule;
                label187.Text = sVersion + sVersionIn;
                if (label233.Text == "测试状态：")
                {
                    label184.Text = "保护点   " + Data278;
                    label183.Text = "保护时间 " + Data279;
                    label186.Text = "真实数据 " + Data280;
                    label182.Text = "模拟数据 " + Data281;
                    label188.Text = "触发值   " + Data282;
                    label181.Text = "保护时间 " + Data283;
                }
                else
                {
                    label184.Text = "point      " + Data278;
                    label183.Text = "time       " + Data279;
                    label186.Text = "real       " + Data280;
                    label182.Text = "simulation " + Data281;
                    label188.Text = "point      " + Data282;
                    label181.Text = "time       " + Data283;
                }
                if (heinput275 == "0") 
                { 
                    if (label233.Text == "测试状态：")
                    {
                        label229.Text = "测试完成"; button19.Text = "测试";
                    }
                    else
                    {
                        label229.Text = "Test completion"; button19.Text = "Test";
                    }
                }
                else { if (label233.Text == "测试状态：") { label229.Text = "测试中"; } else { label229.Text = "Test"; } }
                if(sAutoTestStatus !=null && sAutoTestStatus != "")
                {
                    if (label233.Text == "测试状态：")
                    {
                        label229.Text = sAutoTestStatus; button19.Text = "测试";
                    }
                    else
                    {
                        label229.Text = "Fail to enter the test!"; button19.Text = "Test";
                    }
                }
                
                // Codes "1" to "4" are first-stage high voltage, low voltage, high frequency and
                // low frequency, and "5" to "8" are the same items for the second stage. The
                // English text uses 59, 27, 81> and 81< with an S1 or S2 suffix. Example: "6"
                // gives 二阶低压 in Chinese and 27.S2 in English.
                if (input277 == "1") { if (label233.Text == "测试状态：") { label180.Text = "一阶高压"; } else { label180.Text = "59.S1"; } }
                else if (input277 == "2") { if (label233.Text == "测试状态：") { label180.Text = "一阶低压"; } else { label180.Text = "27.S1"; } }
                else if (input277 == "3") { if (label233.Text == "测试状态：") { label180.Text = "一阶高频"; } else { label180.Text = "81>.S1"; } }
                else if (input277 == "4") { if (label233.Text == "测试状态：") { label180.Text = "一阶低频"; } else { label180.Text = "81<.S1"; } }
                else if (input277 == "5") { if (label233.Text == "测试状态：") { label180.Text = "二阶高压"; } else { label180.Text = "59.S2"; } }
                else if (input277 == "6") { if (label233.Text == "测试状态：") { label180.Text = "二阶低压"; } else { label180.Text = "27.S2"; } }
                else if (input277 == "7") { if (label233.Text == "测试状态：") { label180.Text = "二阶高频"; } else { label180.Text = "81>.S2"; } }
                else if (input277 == "8") { if (label233.Text == "测试状态：") { label180.Text = "二阶低频"; } else { label180.Text = "81<.S2"; } }

                if (sStep == "0")
                {
                    if (label233.Text == "测试状态：")
                    {
                        label224.Text = "开始";
                    }
                    else
                    {
                        label224.Text = "start";
                    }
                }
                else if (sStep == "1") { if (label233.Text == "测试状态：") { label224.Text = "测试中"; } else { label224.Text = "testing"; } }
                else if (sStep == "2") { if (label233.Text == "测试状态：") { label224.Text = "步骤通过"; } else { label224.Text = "step pass"; } }
                else if (sStep == "3") { if (label233.Text == "测试状态：") { label224.Text = "步骤停止"; button19.Text = "测试"; } else { label224.Text = "step stop"; button19.Text = "Test"; } }
                else if (sStep == "4") { if (label233.Text == "测试状态：") { label224.Text = "步骤失败"; button19.Text = "测试"; } else { label224.Text = "step fail"; button19.Text = "Test"; } }
                else if (sStep == "5") { if (label233.Text == "测试状态：") { label224.Text = "全部步骤通过"; button19.Text = "测试"; } else { label224.Text = "all tests pass"; button19.Text = "Test"; } }
            });
        }
        /// <summary>
        /// Same refresh as autoTestThreading; label180 shows the same item for each code, its
        /// Chinese stage matching the S1 or S2 of the English text.
        /// </summary>
        public void autoTestSThreading() //自动测试UI更新
        {
            HelperWin.UpdateUI(this, () =>
            {
                // Like autoTestThreading, this shows sSn30, not the sSn used by
                // autoTestSphThreading.
                label230.Text = sSn30; label185.Text = sInvModule;
                label187.Text = sVersion + sVersionIn;
                if (label233.Text == "测试状态：")
                {
                    label184.Text = "保护点   " + Data278;
                    label183.Text = "保护时间 " + Data279;
                    label186.Text = "真实数据 " + Data280;
                    label182.Text = "模拟数据 " + Data281;
                    label188.Text = "触发值   " + Data282;
                    label181.Text = "保护时间 " + Data283;
                }
                else
                {
                    label184.Text = "point      " + Data278;
                    label183.Text = "time       " + Data279;
                    label186.Text = "real       " + Data280;
                    label182.Text = "simulation " + Data281;
                    label188.Text = "point      " + Data282;
                    label181.Text = "time       " + Data283;
                }
                if (heinput275 == "0")
                {
                    if (label233.Text == "测试状态：")
                    {
                        label229.Text = "测试完成"; button19.Text = "测试";
                    }
                    else
                    {
                        label229.Text = "Test completion"; button19.Text = "Test";
                    }
                }
                else { if (label233.Text == "测试状态：") { label229.Text = "测试中"; } else { label229.Text = "Test"; } }
                if (sAutoTestStatus != null && sAutoTestStatus != "")
                {
                    if (label233.Text == "测试状态：")
                    {
                        label229.Text = sAutoTestStatus; button19.Text = "测试";
                    }
                    else
                    {
                        label229.Text = "Fail to enter the test!"; button19.Text = "Test";
                    }
                }

                // Codes 1 to 4 are the first stage and 5 to 8 the second, as in autoTestThreading.
                if (input277 == "1") { if (label233.Text == "测试状态：") { label180.Text = "一阶高压"; } else { label180.Text = "59.S1"; } }
                else if (input277 == "2") { if (label233.Text == "测试状态：") { label180.Text = "一阶低压"; } else { label180.Text = "27.S1"; } }
                else if (input277 == "3") { if (label233.Text == "测试状态：") { label180.Text = "一阶高频"; } else { label180.Text = "81>.S1"; } }
                else if (input277 == "4") { if (label233.Text == "测试状态：") { label180.Text = "一阶低频"; } else { label180.Text = "81<.S1"; } }
                else if (input277 == "5") { if (label233.Text == "测试状态：") { label180.Text = "二阶高压"; } else { label180.Text = "59.S2"; } }
                else if (input277 == "6") { if (label233.Text == "测试状态：") { label180.Text = "二阶低压"; } else { label180.Text = "27.S2"; } }
                else if (input277 == "7") { if (label233.Text == "测试状态：") { label180.Text = "二阶高频"; } else { label180.Text = "81>.S2"; } }
                else if (input277 == "8") { if (label233.Text == "测试状态：") { label180.Text = "二阶低频"; } else { label180.Text = "81<.S2"; } }

                if (sStep == "0")
                {
                    if (label233.Text == "测试状态：")
                    {
                        label224.Text = "开始";
                    }
                    else
                    {
                        label224.Text = "start";
                    }
                }
                else if (sStep == "1") { if (label233.Text == "测试状态：") { label224.Text = "测试中"; } else { label224.Text = "testing"; } }
                else if (sStep == "2") { if (label233.Text == "测试状态：") { label224.Text = "步骤通过"; } else { label224.Text = "step pass"; } }
                else if (sStep == "3") { if (label233.Text == "测试状态：") { label224.Text = "步骤停止"; button19.Text = "测试"; } else { label224.Text = "step stop"; button19.Text = "Test"; } }
                else if (sStep == "4") { if (label233.Text == "测试状态：") { label224.Text = "步骤失败"; button19.Text = "测试"; } else { label224.Text = "step fail"; button19.Text = "Test"; } }
                else if (sStep == "5") { if (label233.Text == "测试状态：") { label224.Text = "全部步骤通过"; button19.Text = "测试"; } else { label224.Text = "all tests pass"; button19.Text = "Test"; } }
            });
        }

        /// <summary>
        /// Draws a single page: a title line at the top, then the whole text of the current day's
        /// automatic-test log. The file name follows label1: the caption "端口：" selects the 自动测试_
        /// file and any other caption the AutoTest_ file. Both files sit under TestAutotestLog in
        /// Service.ProgramDir and end in the date as year-month-day plus .txt. e.HasMorePages is
        /// never set, so the job ends after this page and text past its bottom edge is not printed.
        /// </summary>
        private void printDocument1_PrintPage_1(object sender, PrintPageEventArgs e)
        {
            // Coordinates are in the printer Graphics' default units, hundredths of an inch. The
            // two titles sit at x 50 and x 430, both at y 30, and the log starts below them at y
            // 70.
            e.Graphics.DrawString("Renrano", new Font("微软雅黑", 18), Brushes.Green, 50, 30);
            e.Graphics.DrawString("AutoTest Report", new Font("微软雅黑", 18), Brushes.Black, 430, 30);
            DirectoryInfo dir = new DirectoryInfo(Service.ProgramDir);
            string abc = dir.Parent.FullName;
            StreamReader sr = null;
            // Makes up to three attempts to open the file, sleeping one second after each failed
            // attempt. A missing file therefore costs about three seconds on the thread that runs
            // the print. On success i is set to 3, and the loop's i++ ends the loop at once.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    if (label1.Text == "端口：")
                        sr = new StreamReader(Service.ProgramDir + "\\TestAutotestLog/自动测试_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt", Encoding.UTF8);
                    else
                        sr = new StreamReader(Service.ProgramDir + "\\TestAutotestLog/AutoTest_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt", Encoding.UTF8);
                    i = 3;
                }
                catch (Exception e1)
                {
                    // The exception, for example from a missing file, is dropped and the open is
                    // retried.
                    System.Threading.Thread.Sleep(1000);
                }
            }
            string s = "";
            try
            {
                // If all three opens failed, sr is still null and this line throws
                // NullReferenceException, which the empty catch swallows. s then stays empty, and
                // the page carries only the two titles.
                s = sr.ReadToEnd();
            }
            catch (Exception e2)
            {
            }
            finally
            {
                // Closes the reader whether the read succeeded or not; the null check covers the
                // case where no open succeeded.
                if (sr != null) sr.Close();
            }
            // The whole log is drawn as one string starting at x 50, y 70, breaking only at the
            // file's own line breaks. No layout rectangle is given, so long lines run off the
            // right edge instead of wrapping.
            e.Graphics.DrawString(s, new Font("微软雅黑", 11), Brushes.Black, 50, 70);
        }
    }
}
