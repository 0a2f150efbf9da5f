/*
 * Moves one-click diagnosis data between plain-text log files in the smartAnalysislog folder under
 * the program directory and the form's fields, and turns the loaded values into a comma-separated
 * export. The setInfo writers each overwrite one file with a "datetime:" line followed by
 * "key:value" lines, joining array values with commas. The getInfo readers scan the matching file
 * line by line, match each line by a fixed-length prefix and fill form fields; every reader also
 * overwrites the shared dateTime field. ex4 and ex4H call several readers while they assemble the
 * text, so those files must exist before an export, and they take the PV curve rows from PV_volts
 * and PV_currs as they stand. The finished text goes to ExcelHelper.DataGridViewTo under a
 * timestamped name, and the code it returns picks the message shown.
 */
using Renrano.Component.Cls;
using Renrano.Core;
using System;
using System.IO;
using System.Windows.Forms;
using ShineBus.Common;

namespace ShineBus
{

    public partial class FrmSmartDetection : Form
    {
        /// <summary>
        /// Builds the export for 8 PV strings: voltage and current rows per string, the three AC
        /// phase waveforms with their line voltages and frequency, a THDV table per phase, then
        /// impedance and PV ISO rows. Each section's values are read from their log file just
        /// before the section is written. Any exception aborts the whole export and shows the
        /// exception text, whether it comes from a missing file, a line too short for a reader's
        /// prefix check or a short array.
        /// </summary>
        private void ex4()
        {
            // The whole text is built in memory, and nothing reaches disk until ExcelHelper is
            // called at the end, so a failure partway through leaves no partial export.
            try
            {
                //组织写入的格式  
                System.Text.StringBuilder strCSV = new System.Text.StringBuilder();

                for (int i = 0; i < 8; i++)
                {
                    // Each string gets a "PVn," label line, then a voltage row and a current row.
                    // A null row leaves only its line break, so every string keeps three lines:
                    // string 3 with no data gives "PV3," followed by two empty lines. The PV_volts
                    // and PV_currs fields need at least eight rows.
                    strCSV.AppendLine($"PV{i + 1},");
                    if (PV_volts[i] != null)
                    {
                        strCSV.Append($"U(V),");
                        // The column count comes from row 0, not row i. Every non-null row must
                        // therefore hold at least as many points as PV_volts[0], and row 0 must be
                        // non-null whenever a later row is. Each value is followed by a comma,
                        // which leaves a trailing empty cell.
                        for (int j = 0; j < PV_volts[0].Length; j++)
                        {

                            var x = PV_volts[i][j].ToString();
                            strCSV.Append($"{PV_volts[i][j].ToString()},");
                        }
                    }

                    strCSV.Append("\r\n");

                    if (PV_currs[i] != null)
                    {
                        strCSV.Append($"I(A),");
                        // Follows the same row-0 length rule as the voltage loop, applied to
                        // PV_currs.
                        for (int j = 0; j < PV_currs[0].Length; j++)
                        {
                            var x = PV_currs[i][j].ToString();
                            strCSV.Append($"{PV_currs[i][j].ToString()},");
                        }
                    }

                    strCSV.Append("\r\n");
                }

                strCSV.AppendLine();

                // dateTime is written before getInfo4GridV runs, so it holds whatever the last
                // reader called before this point stored, not the time from OneclickGridV.txt.
                strCSV.AppendLine($"ACWave,,Date:{dateTime}");

                // Loads voltR, voltS, voltT, the three line-voltage strings and Frequency from
                // OneclickGridV.txt. If that file is missing the reader throws and the catch below
                // reports it.
                getInfo4GridV();

                // A null waveform still gets the line break that follows, so the R, S and T rows
                // always stay on three separate lines.
                if (voltR != null)
                {
                    strCSV.Append($"R,");
                    for (int j = 0; j < voltR.Length; j++)
                    {
                        strCSV.Append($"{voltR[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");

                if (voltS != null)
                {
                    strCSV.Append($"S,");
                    for (int j = 0; j < voltS.Length; j++)
                    {
                        strCSV.Append($"{voltS[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");

                if (voltT != null)
                {
                    strCSV.Append($"T,");
                    for (int j = 0; j < voltT.Length; j++)
                    {
                        strCSV.Append($"{voltT[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");

                // RAC_Total, SAC_Total and TAC_Total hold the raw text after voltRS:, voltST: and
                // voltTR: in the log, copied as-is with no number formatting.
                strCSV.AppendLine($"R(V),{RAC_Total}");

                strCSV.AppendLine($"S(V),{SAC_Total}");

                strCSV.AppendLine($"T(V),{TAC_Total}");

                strCSV.AppendLine($"Frequency(Hz),{Frequency.ToString()}");

                strCSV.Append("\r\n");

                strCSV.AppendLine("THDV");

                // The header has eleven columns: a blank label cell, Total, and the odd orders 1
                // to 19. It is repeated before each phase row, so every phase forms its own
                // two-line block.
                strCSV.AppendLine(",Total,1,3,5,7,9,11,13,15,17,19");
                // Fills daoR, daoS, daoT, the three total strings, and R, S and T. It must run
                // before the rows below, because their loop bounds come from R, S and T.
                getInfo4Thdv();
                if (daoR != null)
                {
                    strCSV.Append($"R(%),");
                    // With a total present the row starts "R(%),total,,", leaving one empty cell
                    // between the total and the first value. For example, total "3.1" and daoR {a,
                    // b, ...} give "R(%),3.1,,a,b,...".
                    if (R_Total != null)
                    {
                        strCSV.Append(R_Total.ToString() + ",,");
                    }
                    else
                    {
                        strCSV.Append($"100");
                    }
                    // The count is R.Length, which getInfo4Thdv always sets to 9, while the values
                    // come from daoR starting at index 0. Exactly daoR[0] through daoR[8] are
                    // written, and getInfo4Thdv has already required daoR to hold at least ten
                    // values, so these reads stay in range.
                    for (int j = 0; j < R.Length; j++)
                    {
                        strCSV.Append($"{daoR[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");




                strCSV.AppendLine(",Total,1,3,5,7,9,11,13,15,17,19");

                // Uses the same layout as the R block, with S_Total and daoS and the count taken
                // from S.
                if (daoS != null)
                {
                    strCSV.Append($"S(%),");
                    if (S_Total != null)
                    {
                        strCSV.Append(S_Total.ToString() + ",,");
                    }
                    else
                    {
                        strCSV.Append($"100");
                    }
                    for (int j = 0; j < S.Length; j++)
                    {
                        strCSV.Append($"{daoS[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");


                strCSV.AppendLine(",Total,1,3,5,7,9,11,13,15,17,19");

                // Uses the same layout again for phase T, with T_Total and daoT and the count
                // taken from T.
                if (daoT != null)
                {
                    strCSV.Append($"T(%),");
                    if (T_Total != null)
                    {
                        strCSV.Append(T_Total.ToString() + ",,");
                    }
                    else
                    {
                        strCSV.Append($"100");
                    }
                    for (int j = 0; j < T.Length; j++)
                    {
                        strCSV.Append($"{daoT[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");

                strCSV.AppendLine($"");

                strCSV.AppendLine("Impedance");

                // Loads R_Impedance, S_Impedance and T_Impedance from OneclickGridIm.txt. If a key
                // line is missing, that field keeps its earlier value. A field that is null at
                // this point makes its ToString call below throw into the catch.
                getInfo4GridIm();

                strCSV.AppendLine($"R(Ω),{R_Impedance.ToString()}");

                strCSV.AppendLine($"S(Ω),{S_Impedance.ToString()}");

                strCSV.AppendLine($"T(Ω),{T_Impedance.ToString()}");

                strCSV.Append("\r\n");

                strCSV.AppendLine("");

                // Reads sPV_ISO from OneclickPvIso.txt; that value is written under the label
                // "T(Ω)" in the PV ISO block.
                getInfo4PvIso();

                strCSV.AppendLine("PV ISO");

                strCSV.AppendLine($"T(Ω),{sPV_ISO.ToString()}");

                // The file name ends in a 17-digit local timestamp down to milliseconds
                // (yyyyMMddHHmmssfff), so two exports in the same second still get different
                // names. The returned int picks the message: 0 shows the failure text, 1 shows the
                // success text, and 2 shows nothing.
                int result = ExcelHelper.DataGridViewTo("PVCurve", strCSV.ToString(), "OneClickDiagnosis" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                switch (result)
                {
                    case 0:
                        MessageBox.Show("导出失败");
                        break;
                    case 1:
                        MessageBox.Show("导出成功");
                        break;
                    case 2:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Shows the full exception text, stack trace included; once any step above throws,
                // nothing is exported.
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Builds the same export as ex4 for 32 PV strings, but stops after the THDV table, with no
        /// impedance or PV ISO section. It also puts no blank line between the frequency row and
        /// the THDV heading.
        /// </summary>
        private void ex4H()
        {
            try
            {
                //组织写入的格式  
                System.Text.StringBuilder strCSV = new System.Text.StringBuilder();
                // The PV_volts and PV_currs fields need at least 32 rows here. With fewer, the
                // index throws and the catch shows the error instead of exporting.
                for (int i = 0; i < 32; i++)
                {
                    strCSV.AppendLine($"PV{i + 1},");
                    if (PV_volts[i] != null)
                    {
                        strCSV.Append($"U(V),");
                        for (int j = 0; j < PV_volts[0].Length; j++)
                        {

                            var x = PV_volts[i][j].ToString();
                            strCSV.Append($"{PV_volts[i][j].ToString()},");
                        }
                    }

                    strCSV.Append("\r\n");

                    if (PV_currs[i] != null)
                    {
                        strCSV.Append($"I(A),");
                        for (int j = 0; j < PV_currs[0].Length; j++)
                        {
                            var x = PV_currs[i][j].ToString();
                            strCSV.Append($"{PV_currs[i][j].ToString()},");
                        }
                    }

                    strCSV.Append("\r\n");
                }

                strCSV.AppendLine();

                // Unlike ex4, this reads the grid-voltage file before writing the ACWave header,
                // so the date shown is the datetime line from OneclickGridV.txt whenever that file
                // has one.
                getInfo4GridV();

                strCSV.AppendLine($"ACWave,,Date:{dateTime}");

                if (voltR != null)
                {
                    strCSV.Append($"R,");
                    for (int j = 0; j < voltR.Length; j++)
                    {
                        strCSV.Append($"{voltR[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");

                if (voltS != null)
                {
                    strCSV.Append($"S,");
                    for (int j = 0; j < voltS.Length; j++)
                    {
                        strCSV.Append($"{voltS[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");

                if (voltT != null)
                {
                    strCSV.Append($"T,");
                    for (int j = 0; j < voltT.Length; j++)
                    {
                        strCSV.Append($"{voltT[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");

                strCSV.AppendLine($"R(V),{RAC_Total}");
                strCSV.AppendLine($"S(V),{SAC_Total}");
                strCSV.AppendLine($"T(V),{TAC_Total}");
                strCSV.AppendLine($"Frequency(Hz),{Frequency.ToString()}");


                strCSV.AppendLine("THDV");

                strCSV.AppendLine(",Total,1,3,5,7,9,11,13,15,17,19");

                // Must run before the THDV rows, because it sets R, S and T, whose lengths (always
                // 9) bound the three loops below.
                getInfo4Thdv();

                if (daoR != null)
                {
                    strCSV.Append($"R(%),");
                    if (R_Total != null)
                    {
                        strCSV.Append(R_Total.ToString() + ",,");
                    }
                    else
                    {
                        strCSV.Append($"100");
                    }
                    for (int j = 0; j < R.Length; j++)
                    {
                        strCSV.Append($"{daoR[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");

                strCSV.AppendLine(",Total,1,3,5,7,9,11,13,15,17,19");

                if (daoS != null)
                {
                    strCSV.Append($"S(%),");
                    if (S_Total != null)
                    {
                        strCSV.Append(S_Total.ToString() + ",,");
                    }
                    else
                    {
                        strCSV.Append($"100");
                    }
                    for (int j = 0; j < S.Length; j++)
                    {
                        strCSV.Append($"{daoS[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");

                strCSV.AppendLine(",Total,1,3,5,7,9,11,13,15,17,19");

                if (daoT != null)
                {
                    strCSV.Append($"T(%),");
                    if (T_Total != null)
                    {
                        strCSV.Append(T_Total.ToString() + ",,");
                    }
                    else
                    {
                        strCSV.Append($"100");
                    }
                    for (int j = 0; j < T.Length; j++)
                    {
                        strCSV.Append($"{daoT[j].ToString()},");
                    }
                }

                strCSV.Append("\r\n");

                // Uses the same base name, timestamp and result codes as ex4, so 8-string and
                // 32-string exports differ only in content, not in name.
                int result = ExcelHelper.DataGridViewTo("PVCurve", strCSV.ToString(), "OneClickDiagnosis" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                switch (result)
                {
                    case 0:
                        MessageBox.Show("导出失败");
                        break;
                    case 1:
                        MessageBox.Show("导出成功");
                        break;
                    case 2:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Overwrites IV.txt with a datetime line and, for strings 1 to 8, three lines of
        /// comma-joined values keyed PV_voltN:, PV_currN: and ppN:, which getInfo1Iv reads back.
        /// The parameters hide the form fields of the same names, so the caller's arrays are
        /// written, not the form's. Point counts come from row 0 of each array, so rows 1 to 7 must
        /// be at least as long. Any exception is swallowed, so the caller gets no sign of a failed
        /// write.
        /// </summary>
        public void setInfo(double[][] PV_volts, double[][] PV_currs, double[][] pps)
        {
            try
            {
                // Passing append false replaces any earlier file. The smartAnalysislog folder must
                // already exist, because the StreamWriter constructor does not create directories.
                StreamWriter sw = new StreamWriter(Service.ProgramDir + "\\smartAnalysislog\\IV.txt", false, System.Text.Encoding.ASCII);
                sw.WriteLine("datetime:{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                for (int i=0;i<8;i++)
                {
                    string ss = "";
                    for (int j = 0; j < PV_volts[0].Length; j++)
                    {
                        // The last value of a row gets no trailing comma, so a 3-point row is
                        // written as "1,2,3" and the reader's Split(',') yields exactly three
                        // items. Values use the default double.ToString for the current culture.
                        // The comma-joined format therefore reads back correctly only while that
                        // culture does not use a comma as its decimal separator.
                        if (j == PV_volts[0].Length - 1)
                        {
                            ss += PV_volts[i][j].ToString();
                        }
                        else
                        {
                            ss += PV_volts[i][j].ToString() + ",";
                        }
                    }
                    sw.WriteLine("PV_volt{0}:{1}", i + 1, ss);
                    ss = "";
                    for (int j = 0; j < PV_currs[0].Length; j++)
                    {
                        if (j == PV_currs[0].Length - 1)
                        {
                            ss += PV_currs[i][j].ToString();
                        }
                        else
                        {
                            ss += PV_currs[i][j].ToString() + ",";
                        }
                    }
                    sw.WriteLine("PV_curr{0}:{1}", i + 1, ss);

                    ss = "";
                    for (int j = 0; j < pps[0].Length; j++)
                    {
                        if (j == pps[0].Length - 1)
                        {
                            ss += pps[i][j].ToString();
                        }
                        else
                        {
                            ss += pps[i][j].ToString() + ",";
                        }
                    }
                    sw.WriteLine("pp{0}:{1}", i + 1, ss);
                }
                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites Fault.txt in the key:value format that getInfo2Fault parses. The datetime
        /// line takes the caller's shijian1 string rather than the current time. It is followed by
        /// the four fault arrays comma-joined, the four fault IDs, the overall ID and the fault
        /// value. Any exception is swallowed without notice.
        /// </summary>
        public static void setInfo(double[] fault1, double[] fault2, double[] fault3, double[] fault4, string faultId1, string faultId2, string faultId3, string faultId4, string ID, string faultvalue, string shijian1)
        {
            try
            {
                // The file is written as ASCII, so any non-ASCII character in the ID or value
                // strings is stored as '?'.
                StreamWriter sw = new StreamWriter(Service.ProgramDir + "\\smartAnalysislog\\Fault.txt", false, System.Text.Encoding.ASCII);
                sw.WriteLine("datetime:{0}", shijian1);

                string ss = "";
                for (int i = 0; i < fault1.Length; i++)
                {
                    // Follows the same last-value rule as the other writers: "fault1:a,b,c" has no
                    // trailing comma. An empty fault1 writes just "fault1:", which getInfo2Fault
                    // cannot read back, because every line it reads must be at least nine
                    // characters long.
                    if (i == fault1.Length - 1)
                    {
                        ss += fault1[i].ToString();
                    }
                    else
                    {
                        ss += fault1[i].ToString() + ",";
                    }

                }
                sw.WriteLine("fault1:{0}", ss);
                ss = "";
                for (int i = 0; i < fault2.Length; i++)
                {
                    if (i == fault2.Length - 1)
                    {
                        ss += fault2[i].ToString();
                    }
                    else
                    {
                        ss += fault2[i].ToString() + ",";
                    }
                }
                sw.WriteLine("fault2:{0}", ss);
                ss = "";
                for (int i = 0; i < fault3.Length; i++)
                {
                    if (i == fault3.Length - 1)
                    {
                        ss += fault3[i].ToString();
                    }
                    else
                    {
                        ss += fault3[i].ToString() + ",";
                    }
                }
                sw.WriteLine("fault3:{0}", ss);
                ss = "";
                for (int i = 0; i < fault4.Length; i++)
                {
                    if (i == fault4.Length - 1)
                    {
                        ss += fault4[i].ToString();
                    }
                    else
                    {
                        ss += fault4[i].ToString() + ",";
                    }
                }

                sw.WriteLine("fault4:{0}", ss);
                sw.WriteLine("faultID1:{0}", faultId1);
                sw.WriteLine("faultID2:{0}", faultId2);
                sw.WriteLine("faultID3:{0}", faultId3);
                sw.WriteLine("faultID4:{0}", faultId4);
                sw.WriteLine("faultID:{0}", ID);
                // The key is written as "faultValue:", eleven characters. That is why
                // getInfo2Fault compares only the first eight characters and then strips eleven.
                sw.WriteLine("faultValue:{0}", faultvalue);
                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites Real-time.txt with the current time, four comma-joined arrays keyed real1: to
        /// real4: and four numeric IDs keyed realID1: to realID4: for getInfo3Realtime. The IDs use
        /// the default double format, so 5.0 is written as "5". Errors are swallowed.
        /// </summary>
        public static void setInfo3(double[] real1, double[] real2, double[] real3, double[] real4, double Id1, double Id2, double Id3, double Id4)
        {
            try
            {
                StreamWriter sw = new StreamWriter(Service.ProgramDir + "\\smartAnalysislog\\Real-time.txt", false, System.Text.Encoding.ASCII);
                sw.WriteLine("datetime:{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                string ss = "";
                for (int i = 0; i < real1.Length; i++)
                {
                    if (i == real1.Length - 1)
                    {
                        ss += real1[i].ToString();
                    }
                    else
                    {
                        ss += real1[i].ToString() + ",";
                    }

                }
                sw.WriteLine("real1:{0}", ss);
                ss = "";
                for (int i = 0; i < real2.Length; i++)
                {
                    if (i == real2.Length - 1)
                    {
                        ss += real2[i].ToString();
                    }
                    else
                    {
                        ss += real2[i].ToString() + ",";
                    }
                }
                sw.WriteLine("real2:{0}", ss);
                ss = "";
                for (int i = 0; i < real3.Length; i++)
                {
                    if (i == real3.Length - 1)
                    {
                        ss += real3[i].ToString();
                    }
                    else
                    {
                        ss += real3[i].ToString() + ",";
                    }
                }
                sw.WriteLine("real3:{0}", ss);
                ss = "";
                for (int i = 0; i < real4.Length; i++)
                {
                    if (i == real4.Length - 1)
                    {
                        ss += real4[i].ToString();
                    }
                    else
                    {
                        ss += real4[i].ToString() + ",";
                    }
                }

                sw.WriteLine("real4:{0}", ss);
                sw.WriteLine("realID1:{0}", Id1.ToString());
                sw.WriteLine("realID2:{0}", Id2.ToString());
                sw.WriteLine("realID3:{0}", Id3.ToString());
                sw.WriteLine("realID4:{0}", Id4.ToString());
                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites OneclickGridV.txt with the current time, the R, S and T waveform arrays, and
        /// the voltRS, voltST, voltTR and Frequency strings. getInfo4GridV later reads voltRS,
        /// voltST and voltTR into RAC_Total, SAC_Total and TAC_Total. Errors are swallowed.
        /// </summary>
        public static void setInfo42(double[] voltR, double[] voltS, double[] voltT, string voltRS, string voltST, string voltTR, string  Freq)
        {
            try
            {
                StreamWriter sw = new StreamWriter(Service.ProgramDir + "\\smartAnalysislog\\OneclickGridV.txt", false, System.Text.Encoding.ASCII);
                sw.WriteLine("datetime:{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                string ss = "";
                for (int i = 0; i < voltR.Length; i++)
                {
                    if (i == voltR.Length - 1)
                    {
                        ss += voltR[i].ToString();
                    }
                    else
                    {
                        ss += voltR[i].ToString() + ",";
                    }

                }
                sw.WriteLine("voltR:{0}", ss);
                ss = "";
                for (int i = 0; i < voltS.Length; i++)
                {
                    if (i == voltS.Length - 1)
                    {
                        ss += voltS[i].ToString();
                    }
                    else
                    {
                        ss += voltS[i].ToString() + ",";
                    }
                }
                sw.WriteLine("voltS:{0}", ss);
                ss = "";
                for (int i = 0; i < voltT.Length; i++)
                {
                    if (i == voltT.Length - 1)
                    {
                        ss += voltT[i].ToString();
                    }
                    else
                    {
                        ss += voltT[i].ToString() + ",";
                    }
                }

                sw.WriteLine("voltT:{0}", ss);
                // getInfo4GridV tests every line against the ten-character "Frequency:" prefix, so
                // each line written here must be at least ten characters long. For these keys that
                // means a value of three or more characters: "voltRS:400" just qualifies.
                sw.WriteLine("voltRS:{0}", voltRS);
                sw.WriteLine("voltST:{0}", voltST);
                sw.WriteLine("voltTR:{0}", voltTR);
                sw.WriteLine("Frequency:{0}", Freq);
                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites OneclickTHDV.txt with the current time, the three arrays keyed THDvR:, THDvS:
        /// and THDvT:, and the totals keyed totalR:, totalS: and totalT:. getInfo4Thdv later copies
        /// entries 1 to 9 of each array, so each array passed here needs at least ten values for an
        /// export to succeed.
        /// </summary>
        public static void setInfo43(double[] THDvR, double[] THDvS, double[] THDvT, string totalR,string totalS,string totalT)
        {
            try
            {
                StreamWriter sw = new StreamWriter(Service.ProgramDir + "\\smartAnalysislog\\OneclickTHDV.txt", false, System.Text.Encoding.ASCII);
                sw.WriteLine("datetime:{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                string ss = "";
                for (int i = 0; i < THDvR.Length; i++)
                {
                    if (i == THDvR.Length - 1)
                    {
                        ss += THDvR[i].ToString();
                    }
                    else
                    {
                        ss += THDvR[i].ToString() + ",";
                    }

                }
                sw.WriteLine("THDvR:{0}", ss);
                ss = "";
                for (int i = 0; i < THDvS.Length; i++)
                {
                    if (i == THDvS.Length - 1)
                    {
                        ss += THDvS[i].ToString();
                    }
                    else
                    {
                        ss += THDvS[i].ToString() + ",";
                    }
                }
                sw.WriteLine("THDvS:{0}", ss);
                ss = "";
                for (int i = 0; i < THDvT.Length; i++)
                {
                    if (i == THDvT.Length - 1)
                    {
                        ss += THDvT[i].ToString();
                    }
                    else
                    {
                        ss += THDvT[i].ToString() + ",";
                    }
                }

                sw.WriteLine("THDvT:{0}", ss);
                sw.WriteLine("totalR:{0}", totalR);
                sw.WriteLine("totalS:{0}", totalS);
                sw.WriteLine("totalT:{0}", totalT);
                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites OneclickGridIm.txt with the current time and the three impedance strings
        /// under the five-character keys "R Im:", "S Im:" and "T Im:" that getInfo4GridIm matches.
        /// </summary>
        public static void setInfo44(string R_Im,string S_Im,string T_Im)
        {
            try
            {
                StreamWriter sw = new StreamWriter(Service.ProgramDir + "\\smartAnalysislog\\OneclickGridIm.txt", false, System.Text.Encoding.ASCII);
                sw.WriteLine("datetime:{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                sw.WriteLine("R Im:{0}",R_Im);
                sw.WriteLine("S Im:{0}",S_Im);
                sw.WriteLine("T Im:{0}",T_Im);

                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites OneclickPvIso.txt with the current time and one "PV ISO :" line. The space
        /// before the colon is part of the eight-character key that getInfo4PvIso compares against.
        /// </summary>
        public static void setInfo45(string value)
        {
            try
            {
                StreamWriter sw = new StreamWriter(Service.ProgramDir + "\\smartAnalysislog\\OneclickPvIso.txt", false, System.Text.Encoding.ASCII);
                sw.WriteLine("datetime:{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                sw.WriteLine("PV ISO :{0}", value);

                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites IV-1500V.txt in the same key format as the instance setInfo, but for 32
        /// strings and a fixed 51 points per row. Every array needs at least 32 rows of at least 51
        /// values. Unlike the other writers, this one shows a failure in a message box.
        /// </summary>
        public void setInfos(double[][] PV_volts, double[][] PV_currs, double[][] pps)
        {
            try
            {
                StreamWriter sw = new StreamWriter(Service.ProgramDir + "\\smartAnalysislog\\IV-1500V.txt", false, System.Text.Encoding.ASCII);
                sw.WriteLine("datetime:{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                for (int i = 0; i < 32; i++)
                {
                    string ss = "";
                    for (int j = 0; j < 51; j++)
                    {
                        // Index 50 is the last of the 51 points, so it is written without a
                        // trailing comma.
                        if (j == 50)
                        {
                            ss += PV_volts[i][j].ToString();
                        }
                        else
                        {
                            ss += PV_volts[i][j].ToString() + ",";
                        }
                    }
                    sw.WriteLine("PV_volt{0}:{1}", i + 1, ss);
                    ss = "";
                    for (int j = 0; j < 51; j++)
                    {
                        if (j == 50)
                        {
                            ss += PV_currs[i][j].ToString();
                        }
                        else
                        {
                            ss += PV_currs[i][j].ToString() + ",";
                        }
                    }
                    sw.WriteLine("PV_curr{0}:{1}", i + 1, ss);

                    ss = "";
                    for (int j = 0; j < 51; j++)
                    {
                        if (j == 50)
                        {
                            ss += pps[i][j].ToString();
                        }
                        else
                        {
                            ss += pps[i][j].ToString() + ",";
                        }
                    }
                    sw.WriteLine("pp{0}:{1}", i + 1, ss);
                }
                sw.Flush();
                sw.Close();
            }
            catch(Exception ex)
            { MessageBox.Show(ex.ToString()); }

        }

        /// <summary>
        /// Loads IV.txt into dateTime, PV_volts, PV_currs and pps for strings 1 to 8, matching each
        /// line by a fixed-length prefix. Lines that match no key are ignored, and a missing key
        /// leaves that row unchanged. Every line is tested with Substring(0, 9), so a line shorter
        /// than nine characters throws; the catch then shows the exception and keeps the rows
        /// already read.
        /// </summary>
        public  void getInfo1Iv()
        {
            try
            {
                IVCurvePath = Service.ProgramDir + "\\smartAnalysislog\\IV.txt";
                // The writers produce ASCII, and ASCII bytes read the same under the system
                // default encoding used here.
                StreamReader sr = new StreamReader(IVCurvePath, System.Text.Encoding.Default);
                string text;
                while ((text = sr.ReadLine()) != null)
                {
                    // Each line is tried against every key with no else, so a datetime line also
                    // passes through the loops below, which simply find no match.
                    if (text.ToString().Substring(0, 9) == "datetime:")
                    {
                        dateTime = text.ToString().Remove(0, 9);
                    }

                    for (int k = 0; k < 8; k++)
                    {
                        // The nine-character window fits keys 1 to 8 exactly: "PV_volt3:" is seven
                        // letters, one digit and a colon.
                        if (text.ToString().Substring(0, 9) == "PV_volt" + (k + 1).ToString() + ":")
                        {

                            string[] ss = text.ToString().Split(':');
                            // Splitting on ':' and taking ss[1] relies on the line holding no
                            // other colon. Voltages and currents are parsed with
                            // HelperConvert.StrToInt123, while pps uses StrToDouble. The target
                            // arrays PV_volts, PV_currs and pps must already exist with at least
                            // eight slots.
                            PV_volts[k] = Array.ConvertAll<string, double>(ss[1].Split(','), (x => HelperConvert.StrToInt123(x)));
                        }
                    }

                    for (int k = 0; k < 8; k++)
                    {
                        // The keys "pp1:" to "pp8:" are four characters long, so only the first
                        // four characters of the line are compared.
                        if (text.ToString().Substring(0, 4) == "pp" + (k + 1).ToString() + ":")
                        {
                            string[] ss = text.ToString().Split(':');
                            pps[k] = Array.ConvertAll<string, double>(ss[1].Split(','), (x => HelperConvert.StrToDouble(x)));
                        }
                    }

                    for (int k = 0; k < 8; k++)
                    {
                        if (text.ToString().Substring(0, 9) == "PV_curr" + (k + 1).ToString() + ":")
                        {
                            string[] ss = text.ToString().Split(':');
                            PV_currs[k] = Array.ConvertAll<string, double>(ss[1].Split(','), (x => HelperConvert.StrToInt123(x)));
                        }
                    }

                }
                sr.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Loads Fault.txt into dateTime, fault1 to fault4, faultId1 to faultId4, fault and strzhi.
        /// There is no try/catch, so a missing file or a line shorter than nine characters throws
        /// to the caller.
        /// </summary>
        public  void getInfo2Fault()
        {
            StreamReader sr = new StreamReader(Service.ProgramDir + "\\smartAnalysislog\\Fault.txt", System.Text.Encoding.Default);
            string text;
                while ((text = sr.ReadLine()) != null)
                {
                    if (text.ToString().Substring(0, 9) == "datetime:")
                    {
                        dateTime = text.ToString().Remove(0, 9);
                    }
                    // "faultID1:" starts with "faultID" rather than "fault1:", so the
                    // seven-character array checks never catch the ID lines.
                    if (text.ToString().Substring(0, 7) == ("fault1:"))
                    {
                        string cstr = text.ToString().Remove(0, 7);

                        fault1 = System.Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrTodouble));

                    }

                    if (text.ToString().Substring(0, 7) == ("fault2:"))
                    {
                        string cstr = text.ToString().Remove(0, 7);

                        fault2 = System.Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrTodouble));
                    }
                    if (text.ToString().Substring(0, 7) == ("fault3:"))
                    {
                        string cstr = text.ToString().Remove(0, 7);

                        fault3 = System.Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrTodouble));
                    }
                    if (text.ToString().Substring(0, 7) == ("fault4:"))
                    {
                        string cstr = text.ToString().Remove(0, 7);
                        fault4 = System.Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrTodouble));
                    }
                    if (text.ToString().Substring(0, 9) == ("faultID1:"))
                    {
                        faultId1 = text.ToString().Remove(0, 9);
                    }
                    if (text.ToString().Substring(0, 9) == ("faultID2:"))
                    {
                     faultId2 = text.ToString().Remove(0, 9);
                    }
                    if (text.ToString().Substring(0, 9) == ("faultID3:"))
                    {
                        faultId3 = text.ToString().Remove(0, 9);
                    }
                    if (text.ToString().Substring(0, 9) == ("faultID4:"))
                    {
                        faultId4 = text.ToString().Remove(0, 9);
                    }
                    // The eight-character check "faultID:" does not match "faultID1:", whose
                    // eighth character is '1', so the overall ID and the four numbered IDs stay
                    // apart.
                    if (text.ToString().Substring(0, 8) == ("faultID:"))
                    {
                        fault = text.ToString().Remove(0, 8);
                    }
                    // Only "faultVal" is compared, then all eleven characters of "faultValue:" are
                    // removed, so "faultValue:12.5" leaves "12.5". A line that starts with
                    // "faultVal" but is shorter than eleven characters throws.
                    if (text.ToString().Substring(0, 8) == ("faultVal"))
                    {
                       strzhi = text.ToString().Remove(0, 11);
                    }
                }
            sr.Close();
        }

        /// <summary>
        /// Loads Real-time.txt, storing the real1 to real4 arrays in the same fault1 to fault4
        /// fields that getInfo2Fault fills, and the IDs in str1 to str4. Whichever of the two
        /// readers runs last decides what fault1 to fault4 hold. Every line must be at least nine
        /// characters long because of the datetime check, and there is no try/catch.
        /// </summary>
        public  void getInfo3Realtime()
        {
            StreamReader sr = new StreamReader(Service.ProgramDir + "\\smartAnalysislog\\Real-time.txt", System.Text.Encoding.Default);
            string text;
                while ((text = sr.ReadLine()) != null)
                {
                    if (text.ToString().Substring(0, 9) == "datetime:")
                    {
                        dateTime = text.ToString().Remove(0, 9);
                    }
                    if (text.ToString().Substring(0, 6) == ("real1:"))
                    {

                        string cstr = text.ToString().Remove(0, 6);
                        fault1 = System.Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrToDouble));

                    }

                    if (text.ToString().Substring(0, 6) == ("real2:"))
                    {
                        string cstr = text.ToString().Remove(0, 6);
                        fault2 = System.Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrToDouble));
                    }
                    if (text.ToString().Substring(0, 6) == ("real3:"))
                    {
                        string cstr = text.ToString().Remove(0, 6);
                        fault3 = System.Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrToDouble));
                    }
                    if (text.ToString().Substring(0, 6) == ("real4:"))
                    {
                        string cstr = text.ToString().Remove(0, 6);
                        fault4 = System.Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrToDouble));
                    }

                    // The realID values are kept as strings, exactly as setInfo3 wrote them in the
                    // default double format.
                    if (text.ToString().Substring(0, 8) == ("realID1:"))
                    {
                        str1 = text.ToString().Remove(0, 8);
                    }
                    if (text.ToString().Substring(0, 8) == ("realID2:"))
                    {
                        str2 = text.ToString().Remove(0, 8);
                    }
                    if (text.ToString().Substring(0, 8) == ("realID3:"))
                    {
                        str3 = text.ToString().Remove(0, 8);
                    }
                    if (text.ToString().Substring(0, 8) == ("realID4:"))
                    {
                        str4 = text.ToString().Remove(0, 8);
                    }
                }
            sr.Close();
        }

        /// <summary>
        /// Loads OneclickGridV.txt: the three waveforms into voltR, voltS and voltT, the
        /// line-voltage strings into RAC_Total, SAC_Total and TAC_Total, and the frequency string
        /// into Frequency. Every line is checked against the ten-character "Frequency:" prefix, so
        /// a shorter line throws. There is no try/catch, so ex4 and ex4H rely on their own.
        /// </summary>
        public  void getInfo4GridV()
        {
            StreamReader sr = new StreamReader(Service.ProgramDir + "\\smartAnalysislog\\OneclickGridV.txt", System.Text.Encoding.Default);
            string text;
                while ((text = sr.ReadLine()) != null)
                {
                    if (text.ToString().Substring(0, 9) == "datetime:")
                    {
                        dateTime = text.ToString().Remove(0, 9);
                    }

                    if (text.ToString().Substring(0, 6) == ("voltR:"))
                    {
                        string cstr = text.ToString().Remove(0, 6);
                        voltR = Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrToDouble));
                    }

                    if (text.ToString().Substring(0, 6) == ("voltS:"))
                    {
                        string cstr = text.ToString().Remove(0, 6);
                        voltS = Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrToDouble));
                    }

                    if (text.ToString().Substring(0, 6) == ("voltT:"))
                    {
                        string cstr = text.ToString().Remove(0, 6);
                        voltT = Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrToDouble));
                    }
                    // The key voltRS: goes to RAC_Total, voltST: to SAC_Total and voltTR: to
                    // TAC_Total, which the exports print as R(V), S(V) and T(V).
                    if (text.ToString().Substring(0, 7) == ("voltRS:"))
                    {
                        RAC_Total = text.ToString().Remove(0, 7);
                    }
                    if (text.ToString().Substring(0, 7) == ("voltST:"))
                    {
                        SAC_Total = text.ToString().Remove(0, 7);
                    }
                    if (text.ToString().Substring(0, 7) == ("voltTR:"))
                    {
                        TAC_Total = text.ToString().Remove(0, 7);
                    }
                    if (text.ToString().Substring(0, 10) == ("Frequency:"))
                    {
                        Frequency = text.ToString().Remove(0, 10);
                    }
                }
            sr.Close();
        }

        /// <summary>
        /// Loads OneclickTHDV.txt into daoR, daoS, daoT and the three total strings, then builds R,
        /// S and T from entries 1 to 9 of each array. The datetime check uses StartsWith, so lines
        /// need only seven characters for the Substring checks below.
        /// </summary>
        public  void getInfo4Thdv()
        {
            StreamReader sr = new StreamReader(Service.ProgramDir + "\\smartAnalysislog\\OneclickTHDV.txt", System.Text.Encoding.Default);
            string text;
                while ((text = sr.ReadLine()) != null)
                {
                    if (text.StartsWith("datetime:", StringComparison.Ordinal))
                    {
                        dateTime = text.ToString().Remove(0, 9);
                    }
                    if (text.ToString().Substring(0, 6) == ("THDvR:"))
                    {
                        string cstr = text.ToString().Remove(0, 6);
                        // Parsed with HelperConvert.StrToInt123, the same helper used for the PV
                        // voltages and currents.
                        daoR = Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrToInt123));
                    }
                    if (text.ToString().Substring(0, 6) == ("THDvS:"))
                    {
                        string cstr = text.ToString().Remove(0, 6);
                        daoS = Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrToInt123));
                    }
                    if (text.ToString().Substring(0, 6) == ("THDvT:"))
                    {
                        string cstr = text.ToString().Remove(0, 6);
                        daoT = Array.ConvertAll<string, double>(cstr.Split(','), new Converter<string, double>(HelperConvert.StrToInt123));
                    }

                    // The totals stay as raw strings and are printed unchanged in the exported
                    // THDV rows.
                    if (text.ToString().Substring(0, 7) == ("totalR:"))
                    {
                        R_Total = text.ToString().Remove(0, 7);
                    }
                    if (text.ToString().Substring(0, 7) == ("totalS:"))
                    {
                        S_Total = text.ToString().Remove(0, 7);
                    }
                    if (text.ToString().Substring(0, 7) == ("totalT:"))
                    {
                        T_Total = text.ToString().Remove(0, 7);
                    }

                }
            sr.Close();
            // R, S and T are rebuilt with nine slots on every call, and their lengths bound the
            // THDV row loops in ex4 and ex4H.
            R = new double[9];
            S = new double[9];
            T = new double[9];
            for (int i = 0; i < 9; i++)
            {
                // Copies indices 1 to 9, from R[0] = daoR[1] up to R[8] = daoR[9]; index 0 and
                // anything past index 9 are not copied. All three arrays must have been read and
                // hold at least ten values, or this loop throws.
                R[i] = daoR[i + 1];
                S[i] = daoS[i + 1];
                T[i] = daoT[i + 1];
            }
        }

        /// <summary>
        /// Loads OneclickGridIm.txt into R_Impedance, S_Impedance and T_Impedance as strings. Lines
        /// need at least five characters, and a missing key leaves that field as it was.
        /// </summary>
        public  void getInfo4GridIm()
        {
            StreamReader sr = new StreamReader(Service.ProgramDir + "\\smartAnalysislog\\OneclickGridIm.txt", System.Text.Encoding.Default);
            string text;
                while ((text = sr.ReadLine()) != null)
                {
                    if (text.StartsWith("datetime:", StringComparison.Ordinal))
                    {
                        dateTime = text.ToString().Remove(0, 9);
                    }
                    if (text.ToString().Substring(0, 5) == ("R Im:"))
                    {

                        R_Impedance = text.ToString().Remove(0, 5);
                        
                    }
                    if (text.ToString().Substring(0, 5) == ("S Im:"))
                    {
                        S_Impedance = text.ToString().Remove(0, 5);                 
                    }
                    if (text.ToString().Substring(0, 5) == ("T Im:"))
                    {
                        T_Impedance = text.ToString().Remove(0, 5);
                    } 
                }
            sr.Close();
        }

        /// <summary>
        /// Loads OneclickPvIso.txt, keeping the text after "PV ISO :" in sPV_ISO. Lines must be at
        /// least eight characters long, and the datetime line updates the shared dateTime like
        /// every other reader.
        /// </summary>
        public void getInfo4PvIso()
        {
            StreamReader sr = new StreamReader(Service.ProgramDir + "\\smartAnalysislog\\OneclickPvIso.txt", System.Text.Encoding.Default);
                string text;
                while ((text = sr.ReadLine()) != null)
                {
                    if (text.StartsWith("datetime:", StringComparison.Ordinal))
                    {
                        dateTime = text.ToString().Remove(0, 9);
                    }
                    if (text.ToString().Substring(0, 8) == ("PV ISO :"))
                    {
                        sPV_ISO = text.ToString().Remove(0, 8);

                    }
                }
                sr.Close();
        }
    }
}
