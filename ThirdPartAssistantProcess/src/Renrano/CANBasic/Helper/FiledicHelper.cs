/*
 * Loads CAN message definitions from the .dbc and .sym files in a Config folder next to the
 * application into DicTypesBO, keyed by each file's name up to its first dot. InitialConfigFile
 * lists the folder through GetAllFileNames, which also refills FileStringName. It then calls
 * LoadDBC_SYMFile once per new key and finally rebuilds HelperAction.FileNameList from every key.
 * LoadDBC_SYMFile keeps the message it is building in the static tempBO, so each signal line
 * attaches to the last message header read, and two parses must not run at the same time. Keys
 * already present are skipped, so a later call loads only files with new names.
 */
using Renrano.CANBasic.Models;
using Renrano.DuiHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Renrano.CANBasic.Helper
{
    /// <summary>
    /// All members are static, so DicTypesBO, FileStringName and tempBO form one shared set of
    /// state for the whole application domain.
    /// </summary>
    public static class FiledicHelper
    {
        /// <summary>
        /// 取得文件夹中符合匹配类型的文件名，同时填充FileStringName
        /// </summary>
        /// <param name="path">文件夹路径</param>
        /// <param name="pattern">匹配文件类型</param>
        /// <returns></returns>
        private static List<string> GetAllFileNames(string path, List<string> pattern)
        {
            // FileStringName is cleared even when the folder is missing, so in that case it is
            // left empty and the method returns null rather than an empty list.
            FileStringName.Clear();
            if (!Directory.Exists(path))
            {
                return null;
            }
            else
            {
                List<string> dirs = new List<string>();
                // i counts across every pattern, so the Value numbers are 1-based and continuous:
                // two dbc files and then one sym file give 1, 2 and 3.
                int i = 0;
                for (int j = 0; j < pattern.Count; j++)
                {
                    // The patterns have no dot, so "*dbc" matches any name ending in dbc. Each
                    // pattern runs its own directory query.
                    List<FileInfo> files = new System.IO.DirectoryInfo(path).GetFiles(pattern[j]).ToList(); 
                    for (int filesindex = 0; filesindex < files.Count; filesindex++)
                    {
                        FileInfo fileInfo = files[filesindex];
                        i++;
                        if (fileInfo != null)
                        {
                            EnumClass enumClass = new EnumClass { Name = fileInfo.Name, Value = i.ToString() };
                            FileStringName.Add(enumClass);
                        }
                    }
                    // dirs holds bare file names without the folder, in pattern order: every dbc
                    // match comes before any sym match, and InitialConfigFile relies on that order
                    // when keys collide.
                    dirs.AddRange(files.Select(x => $"{x.Name}").ToList());
                }
                return dirs;
            }
        }

        /// <summary>
        /// Example: a base directory of C:\App\Bin\ becomes C:\App\, giving C:\App\Config. Every
        /// "\Bin" in the path is removed, and the match is case-sensitive.
        /// </summary>
        static string RootLogPath =  Path.Combine(AppDomain.CurrentDomain.BaseDirectory.Replace(@"\Bin",""), "Config");
        /// <summary>
        /// Name is a file name found by GetAllFileNames, and Value is its 1-based position, stored
        /// as text.
        /// </summary>
        public class EnumClass
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
        /// <summary>
        /// Rebuilt by each GetAllFileNames call; it lists every matching file, including those
        /// whose key was already loaded earlier.
        /// </summary>
        public static List<EnumClass> FileStringName = new List<EnumClass>();
        /// <summary>
        /// 按文件名（不含扩展名）保存的报文定义
        /// </summary>
        public static Dictionary<string, List<TypedefBO>> DicTypesBO = new Dictionary<string, List<TypedefBO>>();

        /// <summary>
        /// 读取Config文件夹下的dbc和sym文件，加载报文定义并生成文件名列表
        /// </summary>
        public static void InitialConfigFile()
        {
            // An exception that escapes a parser, such as a missing dbc file, ends the whole pass
            // here and is logged. If it happens before FileNameList is cleared, that list is left
            // as it was.
            try
            {
                //get dir files
                List<string> fileInfos = GetAllFileNames(RootLogPath,new List<string> { "*dbc","*sym"});
                if (fileInfos != null)
                {
                    for (int i = 0; i < fileInfos.Count; i++)
                    {
                        // The key is the text before the first dot, so pack.v2.dbc becomes pack.
                        // When a dbc and a sym share a key, only the dbc is loaded, because dbc
                        // names come first in the list.
                        if (!DicTypesBO.ContainsKey(fileInfos[i].Split('.')[0]))
                        {
                            // The empty list must exist before parsing, because LoadDBC_SYMFile
                            // appends directly to DicTypesBO[key].
                            DicTypesBO.Add(fileInfos[i].Split('.')[0], new List<TypedefBO>());
                            LoadDBC_SYMFile(fileInfos[i].Split('.')[0], fileInfos[i]);
                        }
                    }
                    // Value numbers follow the dictionary's enumeration order and restart at 1 on
                    // each call, so they need not match the Value numbers in FileStringName.
                    int j = 1;

                    HelperAction.FileNameList.Clear();

                    foreach (var item in DicTypesBO)
                    {
                        HelperAction.FileNameList.Add(new ModelSetting()
                        {
                            Key = item.Key,
                            Value = j.ToString()
                        });
                        j++;
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error);
            }
        }

        /// <summary>
        /// The message currently being filled, shared by both parsers and across files. Signal
        /// lines always attach to whatever this holds, so each signal must follow its own header
        /// line.
        /// </summary>
        static TypedefBO tempBO;

        /// <summary>
        /// 解析dbc或sym文件
        ///  DBC文件类型: BO_ 开头为报文（ID 名称 长度），空格+SG_开头为信号，
        ///   比如 : SG_ P_Cell15 : 51|14@0+ (0.01,0) [0|100] "V"，startBit|Length，(系数,偏移)，[最小值|最大值]
        ///  SYM文件类型: 
        ///   [BMSMsgPf1A03] *代表报文名称
        ///   ID=10010304h  *为报文ID，可为范围 ID=xxxh-yyyh
        ///   DLC=8  *为报文的数据长度
        ///   Var="BMS_GrwDisChgLimtCur" unsigned 16,16 -m  /f:10 /o:-3200 /u:A  *数据类型 起始位,数据长度，/f 系数 /o 偏移 /u 单位 /e 枚举 /max /min
        /// </summary>
        private static void LoadDBC_SYMFile(string DBCFilePath, string fileName)
        {
            // These counters are only incremented inside this method; nothing reads or returns
            // them.
            int SGcount = 0;
            int BOcount = 0;
            string dbcFile = Path.Combine(RootLogPath, fileName);
            
            // The reader is chosen by the file name's ending alone: a name ending in sym gets the
            // SYM reader, and every other name gets the DBC reader.
            if (fileName.EndsWith("sym"))//sym文件用
            {
                if (File.Exists(dbcFile))
                {
                    // SYM files are read as GB2312 text. FileShare.ReadWrite lets the file be read
                    // while another process holds it open for writing.
                    Encoding EC = Encoding.GetEncoding("GB2312");
                    FileStream Fs1 = new FileStream(dbcFile, FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
                    using (StreamReader reader = new StreamReader(Fs1, EC))
                    {
                        string SGLine;
                        string MessageName = "";
                        uint MaxID = 0;
                        uint MinID = 0;
                        // Set by an ID= range line and consumed at the next section header, where
                        // the pending message is expanded into one copy per extra ID.
                        bool isMultiCanID=false;
                        // At end of file a bare "[" is fed once while a range is pending, so the
                        // last section is expanded too.
                        while ((SGLine = reader.ReadLine() ?? (isMultiCanID ? "[" : null)) != null)
                        {
                            if (!string.IsNullOrEmpty(SGLine.Trim()))
                            {
                                SGLine = SGLine.Trim();
                                // Cuts the line at its first "//". Swapping each "//" for "~"
                                // keeps the position of the first one, because nothing before it
                                // changes length, provided no "~" appears earlier in the line.
                                if (SGLine.Contains("//"))//后面有注解内容
                                {
                                    string tempComment = SGLine.Replace("//", "~");
                                    SGLine = SGLine.Remove(tempComment.IndexOf('~'));
                                }
                                if (SGLine.IndexOf(" ") == 0)
                                {
                                    continue;
                                }
                                // A line that fails to parse is logged and skipped, and the rest
                                // of the file is still read.
                                try
                                {
                                    int filelength = SGLine.Length;
                                    if (SGLine.IndexOf("[") == 0)
                                    {
                                        // Expansion must run before the new header is handled,
                                        // because tempBO still holds the section that declared the
                                        // range.
                                        if (isMultiCanID)
                                        {
                                            // Reset first, so that the next section is expanded
                                            // only if it has its own range, and a failed expansion
                                            // is not fed again at the end of the file.
                                            isMultiCanID = false;
                                            // The original message keeps the first ID of the range
                                            // and is the only one marked FirstMultiCanID.
                                            tempBO.MultiCanID= true;
                                            tempBO.FirstMultiCanID = true;
                                            // For ID=100h-104h, the original stays at 100h and
                                            // copies are added at 101h, 102h, 103h and 104h. The
                                            // loop variable i runs from 1 to MaxID-MinID.
                                            for (uint i = 1; i <= (MaxID-MinID); i++)
                                            {
                                                // Each field is copied one by one, so a field added
                                                // to TypedefBO or VM_Symbols must also be copied
                                                // here to reach the copies.
                                                TypedefBO newtempBO = new TypedefBO();
                                                newtempBO.Name = tempBO.Name;
                                                newtempBO.MultiCanID = tempBO.MultiCanID ;
                                                newtempBO.ChineseName = tempBO.ChineseName;

                                                newtempBO.ID = MinID+i;
                                                newtempBO.Length= tempBO.Length;
                                                newtempBO.Comment = tempBO.Comment;
                                                newtempBO.FirstMultiCanID = false;
                                                DicTypesBO[DBCFilePath].Add(newtempBO);
                                                BOcount++;
                                               foreach (var item in tempBO.SG)
                                                {
                                                    // When at least one copy is made, the original's
                                                    // signals are flagged as multi-ID too. They keep
                                                    // MinID and MaxID equal to their own ID from their
                                                    // Var line; only the copies carry the full range.
                                                    item.MultiCanID=true;
                                                    VM_Symbols newSG = new VM_Symbols
                                                    {
                                                        ID = newtempBO.ID,
                                                        Name = item.Name,

                                                        MaxID = MaxID,
                                                        MinID = MinID,
                                                        StartBit = item.StartBit,
                                                        Length = item.Length,
                                                        Unit = item.Unit,
                                                        MinValue = item.MinValue,
                                                        MaxValue = item.MaxValue,
                                                        DataType = item.DataType,
                                                        Offset = item.Offset,
                                                        Factor = item.Factor,
                                                        CodeType = item.CodeType,
                                                        MultiCanID =true
                                                    };
                                                    SGcount++;
                                                    newtempBO.SG.Add(newSG);
                                                }
                                            }
                                        }
                                        // A lone "[", including the one fed at end of file, only
                                        // triggers the expansion above and opens no message.
                                        if (filelength == 1)
                                            continue;
                                        // Drops the first and last characters, so "[BMSMsgPf1A03]"
                                        // gives BMSMsgPf1A03.
                                        MessageName = SGLine.Substring(1, filelength - 2);
                                        tempBO = new TypedefBO();

                                        tempBO.Name = MessageName;
                                        DicTypesBO[DBCFilePath].Add(tempBO);
                                        BOcount++;
                                    }

                                    // The ID is written to the open message, and each Var line
                                    // copies it when read, so ID= must come after its header and
                                    // before its Var lines.
                                    if (SGLine.IndexOf("ID=") == 0)
                                    {
                                        string id;
                                        // Example: ID=100h-104h gives MinID 0x100, MaxID 0x104 and
                                        // message ID 0x100. Trim('h') strips the h suffix before
                                        // the hex parse.
                                        if (SGLine.Trim().Split('=')[1].Contains('-'))
                                        {
                                            //范围详解
                                            isMultiCanID = true;
                                            MinID = Convert.ToUInt32(SGLine.Trim().Split('=')[1].Split('-')[0].Trim('h'), 16);
                                            MaxID = Convert.ToUInt32(SGLine.Trim().Split('=')[1].Split('-')[1].Trim('h'), 16);
                                            id = SGLine.Trim().Split('=')[1].Split('-')[0].Trim('h');
                                        }
                                        else
                                            id = SGLine.Trim().Split('=')[1].Trim('h');
                                        // Without a range, ID=10010304h is parsed as hex
                                        // 0x10010304.
                                        uint tempid = Convert.ToUInt32(id, 16);
                                        tempBO.ID = tempid;
                                    }
                                    if (SGLine.IndexOf("DLC=") == 0)
                                        tempBO.Length = uint.Parse(SGLine.Trim().Split('=')[1]);
                                    if (SGLine.IndexOf("Var") == 0)
                                    {
                                        VM_Symbols symbols = new VM_Symbols();
                                        string[] vs = new string[20];
                                        // A quoted name keeps its quotes in Name, and the rest of
                                        // the line is split once the quoted span is removed.
                                        // Example: Var="X" unsigned 16,16 -m /f:10 gives the
                                        // tokens Var=, unsigned, 16,16, -m and /f:10.
                                        if (SGLine.Contains("\""))
                                        {
                                            int firstIndex = SGLine.IndexOf('"');
                                            int lastIndex = SGLine.LastIndexOf('"');
                                            symbols.Name = SGLine.Substring(firstIndex, lastIndex - firstIndex + 1);
                                            vs = SGLine.Remove(firstIndex, lastIndex - firstIndex + 1).Split(' ');
                                        }
                                        else
                                        {
                                            // Unquoted form: in Var=Speed unsigned 0,8, the name
                                            // is the text after "=" in the first token.
                                            vs = SGLine.Split(' ');
                                            symbols.Name = vs[0].Split('=')[1];
                                        }

                                        // Token 1 is the type text, and token 2 holds start bit
                                        // and length, so "16,16" gives StartBit 16 and Length 16.
                                        symbols.DataType = vs[1];
                                        string[] vs2 = vs[2].Split(',');
                                        symbols.StartBit = Convert.ToInt16(vs2[0]);
                                        symbols.Length = Convert.ToInt16(vs2[1]);
                                        // Options from token 3 onward may come in any order.
                                        // Unknown tokens, and empty ones left by doubled spaces,
                                        // change nothing.
                                        for (int i = 3; i < vs.Length; i++)
                                        {
                                            string tempStr = vs[i];
                                            // -m sets CodeType to 0; without it, CodeType keeps
                                            // the Symbols default of 1.
                                            if (tempStr == "-m")
                                                symbols.CodeType = 0;
                                            // For a token without "/", vs3 stays as two nulls, so
                                            // the switch below matches no case.
                                            string[] vs3 = new string[2];
                                            if (tempStr.Contains("/"))
                                            {
                                                // /o:-3200 splits into o and -3200. A value that
                                                // holds another ":" gives more than two parts, and
                                                // that option is skipped.
                                                vs3 = tempStr.Split('/')[1].Split(':');
                                            }
                                            if (vs3.Length == 2)
                                            {
                                                switch (vs3[0])
                                                {
                                                    case "u":
                                                        symbols.Unit = vs3[1].Trim();
                                                        break;
                                                    case "f":
                                                        symbols.Factor = Convert.ToDouble(vs3[1]);
                                                        break;
                                                    case "e":
                                                        symbols.EnumString = vs3[1].Trim();
                                                        break;
                                                    case "o":
                                                        symbols.Offset = Convert.ToDouble(vs3[1]);
                                                        break;
                                                    case "max":
                                                        symbols.MaxValue = Convert.ToDouble(vs3[1]);
                                                        break;
                                                    case "min":
                                                        symbols.MinValue = Convert.ToDouble(vs3[1]);
                                                        break;
                                                }
                                            }
                                        }
                                        symbols.ID = tempBO.ID;
                                        // A plain signal's ID range is just its own ID; range
                                        // copies receive the full range during expansion.
                                        symbols.MaxID = symbols.MinID = symbols.ID;
                                        tempBO.SG.Add(symbols);
                                        SGcount++;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DuiHelperLog.WriteErrorLog(ex, LogType.Error);
                                }
                            }
                        }
                    }
                }
            }
            else//dbc文件用
            {
                // DBC files are read as UTF-8 and opened without an existence check, so a missing
                // file throws out to InitialConfigFile.
                using (StreamReader sr = new StreamReader(dbcFile, Encoding.UTF8))
                {
                    int index = 0;
                    string examline = "";
                    // CM_ comments are held here until every message has been read, so that a
                    // comment can be matched to a signal defined anywhere in the file. Each tuple
                    // is (message ID, object name, comment text).
                    Dictionary<string, List<Tuple<string, string, string>>> dicMultiple = new Dictionary<string, List<Tuple<string, string, string>>>();
                    dicMultiple.Add("SG_", new List<Tuple<string, string, string>>());
                    dicMultiple.Add("BO_", new List<Tuple<string, string, string>>());
                    while ((examline = sr.ReadLine()) != null)
                    {
                        index++;
                        // Matches lines that start with exactly one space and then SG_. The [.]*
                        // part allows zero or more literal dots, so it adds nothing to the prefix
                        // test.
                        Regex reg = new Regex("^ SG_ [.]*");
                        Regex reg1 = new Regex(@"^BO_ \d+");
                        Regex reg2 = new Regex("^ CM_ [.]*");
                        try
                        {

                            // Split without empty entries, this token list is used only to
                            // recognise CM_ lines, even ones with leading spaces.
                            string[] messages = examline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (reg.IsMatch(examline))
                            {
                                // Split on single spaces, the leading space yields an empty first
                                // token. A valid line therefore has exactly nine tokens: empty,
                                // SG_, name, colon, layout, (factor,offset), [min|max], unit and
                                // one trailing token.
                                string[] types = examline.Split(' ');
                                if (types.Length != 9)
                                    throw new Exception("数据格式错误，Line=" + index.ToString());
                                VM_Symbols symbols = new VM_Symbols
                                {
                                    Name = types[2]
                                };
                                // Example: 51|14@0+ gives StartBit 51, Length 14, CodeType 0 from
                                // the first character after "@", and DataType "+".
                                string[] tempStr = types[4].Split('|', '@');
                                symbols.StartBit = Convert.ToInt16(tempStr[0]);
                                symbols.Length = Convert.ToInt16(tempStr[1]);
                                symbols.CodeType = Convert.ToInt16(tempStr[2].Substring(0, 1));
                                symbols.DataType = tempStr[2].Substring(1, 1);
                                // (0.01,0) splits into "", 0.01, 0 and "", so indexes 1 and 2 hold
                                // factor and offset; [0|100] works the same way for minimum and
                                // maximum.
                                string[] tempStr2 = types[5].Split('(', ',', ')');
                                symbols.Factor = Convert.ToDouble(tempStr2[1]);
                                symbols.Offset = Convert.ToDouble(tempStr2[2]);
                                string[] tempStr3 = types[6].Split('[', '|', ']');
                                symbols.MinValue = Convert.ToDouble(tempStr3[1]);
                                symbols.MaxValue = Convert.ToDouble(tempStr3[2]);
                                // Unit keeps its quote marks here; VM_Symbols.Unit removes them
                                // when read.
                                symbols.Unit = types[7];
                                symbols.ID = tempBO.ID;
                                tempBO.SG.Add(symbols);
                                SGcount++;
                            }
                            if (reg1.IsMatch(examline))
                            {

                                // Example: BO_ 2566834436 BMS1: 8 BMS gives five tokens. The ID is
                                // decimal, the name keeps its trailing colon as BMS1:, and 8 is
                                // the length.
                                tempBO = new TypedefBO();
                                SGcount = 0;
                                string[] types = examline.Split(' ');
                                if (types.Length != 5)
                                    throw new Exception("数据格式错误，Line=" + index.ToString());
                                tempBO.ID = Convert.ToUInt32(types[1]);
                                tempBO.Name = types[2];
                                tempBO.Length = Convert.ToUInt16(types[3]);
                                DicTypesBO[DBCFilePath].Add(tempBO);
                                BOcount++;
                            }
                            // Example: CM_ SG_ 1234 Volt "Pack"; gives the tuple (1234, Volt, "
                            // Pack "), with the spaces that replaced the quotes kept. Only the
                            // token after the name is stored, so a comment with spaces keeps just
                            // its first word. Object kinds other than SG_ and BO_ have no list, so
                            // the lookup throws and the empty catch drops the line.
                            if (messages.Length > 0 && messages[0] == "CM_")
                            {
                                string[] types = examline.Split(' ');
                                // Lines with fewer than four or more than ten space-separated
                                // tokens are skipped outright.
                                if (types.Length < 4 || types.Length > 10)
                                {
                                    continue;
                                }
                                else
                                {
                                    dicMultiple[types[1]].Add(new Tuple<string, string, string>(types[2], types[3], types[4].Replace('"', ' ').Trim(';')));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    // Only the SG_ list is applied here. The message is found by comparing its
                    // decimal ID text with the tuple's first item, and then the signal is found by
                    // name.
                    for (int i = 0; i < dicMultiple["SG_"].Count; i++)
                    {
                        Tuple<string, string, string> item = dicMultiple["SG_"][i];
                        TypedefBO tempType = DicTypesBO[DBCFilePath].FirstOrDefault(o => o.ID.ToString() == item.Item1);
                        if (tempType != null)
                        {
                            VM_Symbols tempSym = tempType.SG.FirstOrDefault(o => o.Name == item.Item2);
                            if (tempSym != null)
                                tempSym.Comment = item.Item3;
                        }
                    }
                }
            }
        }
    }
}
