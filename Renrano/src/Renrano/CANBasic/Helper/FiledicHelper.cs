/*
 * Loads every dbc and sym CAN description found in the application's Config folder into
 * DicTypesBO, with one message list per file. InitialConfigFile drives the work: GetAllFileNames
 * lists the files and refills FileStringName, LoadDBC_SYMFile parses each new key into TypedefBO
 * messages holding VM_Symbols signals, and the final key list is copied into
 * HelperAction.FileNameList. Parsing goes line by line and builds into the static tempBO, so each
 * signal line attaches to the most recent message header. A line that fails to parse is dropped
 * and reading continues. An error outside those per-line handlers, such as failing to open a file,
 * is logged by InitialConfigFile and ends that pass.
 */
using Renrano.CANBasic.Models;
using Renrano.DuiHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Renrano.CANBasic.Helper
{
    public static class FiledicHelper
    {
        /// <summary>
        /// Takes the base directory, cuts out "\Bin" and appends Config, so C:\App\Bin\ gives
        /// C:\App\Config. The replace is case-sensitive and removes every occurrence.
        /// </summary>
        private static string RootLogPath = Path.Combine((AppDomain.CurrentDomain.BaseDirectory.Replace(@"\Bin", "")), "Config");
        /// <summary>
        /// Rebuilt on every GetAllFileNames call, with one entry per file found, numbered in
        /// listing order across all patterns.
        /// </summary>
        public static List<EnumClass> FileStringName = new List<EnumClass>();
        /// <summary>
        /// Parsed messages per configuration, keyed by file name up to its first dot. This class
        /// only adds entries, so a key that was loaded once is not read again by later
        /// InitialConfigFile calls.
        /// </summary>
        public static Dictionary<string, List<TypedefBO>> DicTypesBO = new Dictionary<string, List<TypedefBO>>();

        /// <summary>
        /// Returns bare file names without the directory, taking each pattern in turn, or null when
        /// the folder is missing. FileStringName is cleared first, so on null it stays empty.
        /// </summary>
        private static List<string> GetAllFileNames(string path, List<string> pattern)
        {
            FileStringName.Clear();
            if (!Directory.Exists(path))
                return null;
            //文件名添加到队列中
            List<string> filenames = new List<string>();

            var dinf = new DirectoryInfo(path);
            // The counter is shared across patterns, so two dbc files and one sym file are
            // numbered 1, 2 and 3.
            int index = 0;
            for (int i = 0; i < pattern.Count; i++)
            {
                // GetFiles promises no order within one pattern. Only the order of the patterns
                // themselves is fixed.
                var files = dinf.GetFiles(pattern[i]).ToList();
                for (int x = 0; x < files.Count; x++)
                {
                    var file = files[x];
                    index = index + 1;
                    if (file != null)
                    {
                        EnumClass dd = new EnumClass()
                        {
                            Name = file.Name,
                            Value = index.ToString()
                        };
                        FileStringName.Add(dd);
                    }
                }
                // Names are added in the same order as the FileStringName entries, so positions in
                // both lists match.
                filenames.AddRange(files.Select(x => x.Name).ToList());
            }
            return filenames;
        }

        /// <summary>
        /// Loads each configuration not yet in DicTypesBO, then renumbers HelperAction.FileNameList
        /// from 1 over all keys in dictionary enumeration order. An exception that escapes the
        /// parsers stops the remaining files, and the key added for the failing file stays in
        /// place.
        /// </summary>
        public static void InitialConfigFile()
        {

            try
            {
                /*手动加载dbc文件，因为需要切换*/
                var filenames = GetAllFileNames(RootLogPath, new List<string> { "*dbc", "*sym" });

                if (filenames != null)
                {
                    for (int i = 0; i < filenames.Count; i++)
                    {
                        // The key is the text before the first dot. Car.dbc and Car.sym therefore
                        // share the key Car, and only the one listed first, the dbc, is loaded.
                        // Car.v2.dbc also maps to Car.
                        if (!DicTypesBO.ContainsKey(filenames[i].Split('.')[0]))
                        {
                            // The empty list must exist before parsing, because LoadDBC_SYMFile
                            // appends to DicTypesBO[key] directly.
                            DicTypesBO.Add(filenames[i].Split('.')[0], new List<TypedefBO>());
                            LoadDBC_SYMFile(filenames[i].Split('.')[0], filenames[i]);
                        }
                    }

                    {//更新文件列表
                        var num = 1;
                        // The list is cleared and refilled rather than replaced, so
                        // HelperAction.Binding_FileNameList, which wraps this same list, keeps
                        // seeing the current items.
                        HelperAction.FileNameList.Clear();
                        foreach (var dic in DicTypesBO)
                        {
                            HelperAction.FileNameList.Add(new ModelSetting { Key = dic.Key, Value = num.ToString() });
                            num++;
                        }

                    }
                }

            }
            catch (Exception err)
            {
                DuiHelperLog.WriteErrorLog(err, LogType.CanerPackLog);
            }

        }

        /// <summary>
        /// The message currently being filled. It is static, so its value carries over between
        /// files and between the sym and dbc branches.
        /// </summary>
        private static TypedefBO tempBO;
        /// <summary>
        /// DBCFilePath is the dictionary key, not a path; the file itself is read from RootLogPath
        /// plus fileName. Names ending in sym take the sym branch and everything else is parsed as
        /// DBC. tempSgNum and tempboNum only count what was added.
        /// </summary>
        private static void LoadDBC_SYMFile(string DBCFilePath, string fileName)
        {
            int tempSgNum = 0;
            int tempboNum = 0;
            var filePath = Path.Combine(RootLogPath, fileName);

            /*加载不同文件*/
            if (fileName.EndsWith("sym"))
            {
                /*加载sym文件*/
                if (File.Exists(filePath))
                {

                    // FileShare.ReadWrite lets the file be opened even while another process holds
                    // it open for writing.
                    using (var v = new FileStream(filePath, FileMode.Open,
                    FileAccess.Read, FileShare.ReadWrite))
                    {

                        using (StreamReader sr = new StreamReader(v, Encoding.GetEncoding("GB2312")))
                        {

                            string line;
                            string tempName = "";

                            // These hold the bounds of a ranged ID such as ID=100h-104h until the
                            // next header expands the copies. isMultiCanIDType marks that an
                            // expansion is pending.
                            uint baseID = 0;
                            uint maxID = 0;
                            bool isMultiCanIDType = false;

                            // At end of file a bare "[" is supplied once so that a ranged last
                            // message is still expanded.
                            while ((line = sr.ReadLine() ?? (isMultiCanIDType ? "[" : null)) != null)
                            {
                                if (!string.IsNullOrEmpty(line.Trim()))
                                {
                                    line = line.Trim();
                                    /*去掉注释*/
                                    if (line.Contains("//"))
                                    {
                                        // Cuts the line at its first "//". For example, DLC=8 //
                                        // bytes becomes "DLC=8 ", and the number parsing later
                                        // accepts the trailing space. A line that starts with "//"
                                        // becomes empty and matches none of the checks below.
                                        string aa = line.Replace("//", "~");
                                        line = aa.Remove(aa.IndexOf('~'));
                                    }

                                    if (line.IndexOf(" ") == 0)
                                    {
                                        continue;
                                    }

                                    try
                                    {
                                        int strLenth = line.Length;
                                        /*类型值*/
                                        if (line.IndexOf("[") == 0)
                                        {
                                            //先判断什么类型，如果是多ID类型的特殊处理
                                            if (isMultiCanIDType)
                                            {
                                                // Clearing the flag first also ends the read loop
                                                // after the synthetic "[" at end of file, because
                                                // ReadLine then yields null and there is no
                                                // fallback.
                                                isMultiCanIDType = false;
                                                // The previous message had a ranged ID, and its
                                                // copies are only created now that the next '['
                                                // header has arrived. For ID=100h-104h the original
                                                // keeps 0x100 and copies get 0x101, 0x102, 0x103
                                                // and 0x104, up to and including maxID.
                                                tempBO.MultiCanID = true;
                                                // Only the original message carries FirstMultiCanID
                                                // = true; every copy sets it to false.
                                                tempBO.FirstMultiCanID = true;
                                                uint index = maxID - baseID;
                                                for (uint i = 1u; i <= index; i++)
                                                {
                                                    TypedefBO tempItem = new TypedefBO();
                                                    tempItem.Name = tempBO.Name;
                                                    tempItem.MultiCanID = tempBO.MultiCanID;
                                                    tempItem.ChineseName = tempBO.ChineseName;
                                                    tempItem.ID = baseID + i;
                                                    tempItem.Length = tempBO.Length;
                                                    tempItem.Comment = tempBO.Comment;
                                                    tempItem.FirstMultiCanID = false;
                                                    // Copies are appended before the new header is added
                                                    // further down in this branch, so they sit directly
                                                    // after the original in the list.
                                                    DicTypesBO[DBCFilePath].Add(tempItem);
                                                    tempboNum++;
                                                    for (int si = 0; si < tempBO.SG.Count; si++)
                                                    {
                                                        var tempSg = tempBO.SG[si];
                                                        // The original's signals are flagged as well. Each
                                                        // copy gets a fresh VM_Symbols with its own ID,
                                                        // while MinID and MaxID record the full range.
                                                        tempSg.MultiCanID = true;
                                                        VM_Symbols tempSGItem = new VM_Symbols()
                                                        {
                                                            ID = tempItem.ID,
                                                            Name =tempSg.Name,
                                                            MaxID = maxID,
                                                            MinID = baseID,
                                                            StartBit = tempSg.StartBit,
                                                            Length = tempSg.Length,
                                                            Unit = tempSg.Unit,
                                                            MinValue = tempSg.MinValue,
                                                            MaxValue = tempSg.MaxValue,
                                                            DataType = tempSg.DataType,
                                                            Offset = tempSg.Offset,
                                                            Factor = tempSg.Factor,
                                                            CodeType = tempSg.CodeType,
                                                            MultiCanID = true
                                                        };
                                                        tempSgNum++;
                                                        tempItem.SG.Add(tempSGItem);
                                                    }
                                                }
                                            }

                                            // For the synthetic end-of-file "[", the expansion
                                            // above was all that was needed, so no new message is
                                            // created.
                                            if (line == "[" && sr.EndOfStream)
                                                continue;

                                            // Drops the first and last characters, so [EngineData]
                                            // gives EngineData. The header must end with its
                                            // closing bracket.
                                            tempName = line.Substring(1, strLenth - 2);
                                            // Later ID, DLC and Var lines fill this message until
                                            // the next header arrives.
                                            tempBO = new TypedefBO();

                                            tempBO.Name = tempName;
                                            DicTypesBO[DBCFilePath].Add(tempBO);
                                            tempboNum++;
                                        }

                                        /*类型ID值*/
                                        if (line.IndexOf("ID=") == 0)
                                        {
                                            string idStr = "";
                                            // A '-' after '=' marks a range. The message itself
                                            // takes the lower bound, and the copies are deferred
                                            // to the next header.
                                            if (line.Trim().Split('=')[1].Contains('-'))
                                            {
                                                //特殊类型处理代码
                                                isMultiCanIDType = true;
                                                // Trim('h') removes only a lowercase h at either
                                                // end, and the rest is read as hex: 100h gives 256
                                                // and 104h gives 260.
                                                baseID = System.Convert.ToUInt32(line.Trim().Split('=')[1].Split('-')[0].Trim('h'), 16);
                                                maxID = System.Convert.ToUInt32(line.Trim().Split('=')[1].Split('-')[1].Trim('h'), 16);
                                                idStr = line.Trim().Split('=')[1].Split('-')[0].Trim('h');
                                            }
                                            else
                                                idStr = line.Trim().Split('=')[1].Trim('h');
                                            // A single ID such as ID=1A3h gives 0x1A3 = 419.
                                            uint id = System.Convert.ToUInt32(idStr, 16);
                                            tempBO.ID = id;
                                        }
                                        /*类型字节长度*/
                                        if (line.IndexOf("DLC=") == 0)
                                            tempBO.Length = UInt32.Parse(line.Trim().Split('=')[1]);

                                        /*符号值*/
                                        if (line.IndexOf("Var") == 0)
                                        {
                                            VM_Symbols tempSg = new VM_Symbols();
                                            string[] vars = new string[20];

                                            /*将一个符号值中会有空格的名称取出用做命名*/
                                            if (line.Contains("\""))
                                            {
                                                // A quoted name may contain spaces and is kept with
                                                // its quotes. Removing it leaves text such as "Var=
                                                // unsigned 0,16", so the type word and the bit field
                                                // stay at positions 1 and 2.
                                                var startIndexOf = line.IndexOf('"');
                                                var endIndexOf = line.LastIndexOf('"');
                                                tempSg.Name = line.Substring(startIndexOf, endIndexOf - startIndexOf + 1);
                                                vars = line.Remove(startIndexOf, endIndexOf - startIndexOf + 1).Split(' ');
                                            }
                                            else
                                            {
                                                // In the unquoted form, Var=Speed unsigned 0,16
                                                // gives the name Speed, the type word unsigned and
                                                // the bit field 0,16.
                                                vars = line.Split(' ');
                                                tempSg.Name = vars[0].Split('=')[1];
                                            }

                                            if (vars[1] == "unsigned")
                                                tempSg.DataType = "+";
                                            else
                                                tempSg.DataType = "-";
                                            tempSg.DataType = vars[1];

                                            // The third field holds start bit and length, so 0,16
                                            // gives StartBit 0 and Length 16.
                                            string[] tempVars = vars[2].Split(',');

                                            tempSg.StartBit = Convert.ToInt16(tempVars[0]);
                                            tempSg.Length = Convert.ToInt16(tempVars[1]);

                                            /*变量属性其他符号值*/

                                            for (int clmsNum = 3; clmsNum < vars.Length; clmsNum++)
                                            {
                                                // Options start at the fourth field. For example,
                                                // /f:0.1 sets Factor to 0.1 and /u:rpm sets Unit to
                                                // rpm; /e, /o, /max and /min set EnumString, Offset,
                                                // MaxValue and MinValue the same way.
                                                var clms = vars[clmsNum];
                                                if (clms == "-m")
                                                    tempSg.CodeType = 0;
                                                // The default of two empty strings matches no case
                                                // below, so a token without '/' changes nothing
                                                // apart from the -m check.
                                                string[] str = new string[2] { "", "" };

                                                if (clms.Contains("/"))
                                                {
                                                    str = clms.Split('/')[1].Split(':');
                                                }
                                                // A token with no ':' gives one part, and one with
                                                // several ':' gives more than two parts; either way
                                                // it is ignored.
                                                if (str.Length == 2)
                                                {
                                                    switch (str[0])
                                                    {
                                                        case "u":
                                                            tempSg.Unit = str[1].Trim();
                                                            break;
                                                        case "f":
                                                            tempSg.Factor = System.Convert.ToDouble(str[1]);
                                                            break;
                                                        case "e":
                                                            tempSg.EnumString = str[1].Trim();
                                                            break;
                                                        case "o":
                                                            tempSg.Offset = System.Convert.ToDouble(str[1]);
                                                            break;
                                                        case "max":
                                                            tempSg.MaxValue = System.Convert.ToDouble(str[1]);
                                                            break;
                                                        case "min":
                                                            tempSg.MinValue = System.Convert.ToDouble(str[1]);
                                                            break;
                                                    }
                                                }
                                            }


                                            // Signals take the message's ID as read so far, which
                                            // for a ranged message is the lower bound. MinID and
                                            // MaxID both equal it; only the expanded copies record
                                            // the range.
                                            tempSg.ID = tempBO.ID;
                                            tempSg.MaxID = tempSg.MinID = tempSg.ID;
                                            tempBO.SG.Add(tempSg);
                                            tempSgNum++;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // The failing line is logged and skipped. Parsing
                                        // continues with the next line, and tempBO stays as it
                                        // was.
                                        DuiHelperLog.WriteErrorLog(ex, LogType.CanerPackLog);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            else
            {
                /*加载dbc文件*/
                using (StreamReader sr = new StreamReader(filePath, Encoding.GetEncoding("GB2312")))
                {
                    int lineNum = 0;
                    string line;
                    // Comments from CM_ lines are gathered here as (ID, signal name, text) under
                    // the keys SG_ and BO_. They are applied only after the whole file is read,
                    // because they can refer to messages defined anywhere in it.
                    Dictionary<string, List<Tuple<string, string, string>>> temp = new Dictionary<string, List<Tuple<string, string, string>>>();
                    temp.Add("SG_", new List<Tuple<string, string, string>>());
                    temp.Add("BO_", new List<Tuple<string, string, string>>());
                    while ((line = sr.ReadLine()) != null)
                    {
                        lineNum++;
                        // A signal line must start with exactly one space before SG_, and the [.]*
                        // part adds no condition. A message line must start with BO_ followed by a
                        // decimal ID.
                        Regex regexSG = new Regex(@"^ SG_ [.]*");
                        Regex regexBO = new Regex(@"^BO_ \d+");
                        try
                        {
                            // Tokens with repeated spaces collapsed, used only to recognise CM_
                            // lines.
                            string[] strLines = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                            /*符号描述*/
                            if (regexSG.IsMatch(line))
                            {
                                // Splitting on single spaces keeps the leading empty token, so "
                                // SG_ Speed : 0|16@1+ (0.1,0) [0|6553.5] "km/h" ECU" yields
                                // exactly nine parts. A multiplexed signal or a unit containing a
                                // space gives a different count, and that line is skipped.
                                string[] vars = line.Split(' ');

                                if (vars.Length != 9)
                                    throw new Exception("数据格式错误，Line=" + lineNum);

                                VM_Symbols tempSg = new VM_Symbols();
                                tempSg.Name = vars[2];
                                // 0|16@1+ splits into 0, 16 and 1+, giving StartBit 0, Length 16,
                                // CodeType 1 (the byte-order digit) and DataType "+".
                                string[] tempVars = vars[4].Split(new char[] { '|', '@' });
                                tempSg.StartBit = Convert.ToInt16(tempVars[0]);
                                tempSg.Length = Convert.ToInt16(tempVars[1]);
                                tempSg.CodeType = Convert.ToInt16(tempVars[2].Substring(0, 1));
                                tempSg.DataType = tempVars[2].Substring(1, 1);

                                // (0.1,0) splits into an empty first part, 0.1 and 0, so indexes 1
                                // and 2 hold the factor and the offset.
                                string[] tempVars2 = vars[5].Split(new char[] { '(', ',', ')' });
                                tempSg.Factor = Convert.ToDouble(tempVars2[1]);
                                tempSg.Offset = Convert.ToDouble(tempVars2[2]);

                                // In the same way, [0|6553.5] gives the minimum 0 at index 1 and
                                // the maximum 6553.5 at index 2.
                                string[] tempVars3 = vars[6].Split(new char[] { '[', '|', ']' });
                                tempSg.MinValue = Convert.ToDouble(tempVars3[1]);
                                tempSg.MaxValue = Convert.ToDouble(tempVars3[2]);

                                // The unit token is stored as written, quote characters included.
                                tempSg.Unit = vars[7];
                                // The signal attaches to the last BO_ line read, since DBC lists a
                                // message's signals directly under it.
                                tempSg.ID = tempBO.ID;
                                tempBO.SG.Add(tempSg);
                                tempSgNum++;
                            }

                            /*类型描述*/
                            if (regexBO.IsMatch(line))
                            {
                                tempBO = new TypedefBO();
                                tempSgNum = 0;
                                // BO_ 256 EngineData: 8 ECU splits into five parts. The ID is
                                // decimal (256), the name token is taken as written with its
                                // colon, and 8 is the length.
                                string[] vars = line.Split(' ');

                                if (vars.Length != 5)
                                    throw new Exception("数据格式错误，Line=" + lineNum);

                                tempBO.ID = Convert.ToUInt32(vars[1]);
                                tempBO.Name = vars[2];
                                tempBO.Length = Convert.ToUInt16(vars[3]);
                                DicTypesBO[DBCFilePath].Add(tempBO);
                                tempboNum++;
                            }
                            /*说明*/
                            if (strLines.Length > 0 && strLines[0] == "CM_")
                            {
                                // Only CM_ lines of four to ten space-separated parts are kept.
                                // strCm[1] must be SG_ or BO_; any other value throws on the
                                // missing key, and the catch skips the line.
                                string[] strCm = line.Split(' ');
                                if (strCm.Length < 4 || strCm.Length > 10)
                                {
                                    continue;
                                }
                                // Item1 is the message ID as decimal text and Item2 the signal
                                // name. Item3 is the fifth part, with quote marks turned into
                                // spaces and semicolons trimmed from both ends.
                                temp[strCm[1]].Add(new Tuple<string, string, string>(strCm[2], strCm[3], strCm[4].Replace('"', ' ').Trim(';')));
                            }
                        }
                        catch (Exception)
                        {
                            // A malformed line, including one that fails the format checks above,
                            // is dropped without logging, and reading continues.
                            continue;
                        }
                    }

                    // Each SG_ comment is matched by comparing its ID text with the decimal form
                    // of each message ID. The first message with that ID, and its first signal
                    // with that name, receive the text; comments with no match are dropped.
                    for (int x = 0; x < temp["SG_"].Count; x++)
                    {
                        var sg = temp["SG_"][x];
                        var tbo = DicTypesBO[DBCFilePath].FirstOrDefault(o => o.ID.ToString() == sg.Item1);
                        if (tbo != null)
                        {
                            var tvs = tbo.SG.FirstOrDefault(o => o.Name == sg.Item2);
                            if (tvs != null)
                                DicTypesBO[DBCFilePath].First(o => o.ID.ToString() == sg.Item1).SG.First(o => o.Name == sg.Item2).Comment = sg.Item3;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Describes one listed configuration file: Name is the file name and Value its 1-based
        /// position as text. The DisplayName attributes supply the captions that data-bound views
        /// show for the two columns.
        /// </summary>
        public class EnumClass
        {
            [System.ComponentModel.DisplayName("文件名称")]
            public string Name { get; set; }
            [System.ComponentModel.DisplayName("数量")]
            public string Value { get; set; }
        }
    }
}
