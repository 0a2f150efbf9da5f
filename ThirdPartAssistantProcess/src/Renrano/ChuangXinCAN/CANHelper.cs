/*
 * Static helper for a CAN tool. It holds process-wide delegates that UI code assigns, sheet and
 * control names, and configuration and log paths under the program directory. It also provides
 * hex, bit-range and bit-position utilities and parses device definition files into
 * VM_CANFrameDefaultModels lists. Those files are either a text format with ID=/Type=/DLC=/Var=
 * lines, which ParseInput reads through ProcessFile, or DBC files loaded by LoadDBCHelper, whose
 * byte-order-0 start bits are remapped with FindBitPosition. Password-protected zip helpers create
 * and extract archives, and Zipfile archives and then deletes the oldest files in a log folder.
 */
using Renrano.Core;
using Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN;
using Renrano.ThirdPartAssistantProcess.Model;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Renrano.ChuangXinCAN
{
    /// <summary>
    /// Every member is static, so the Action fields below are shared by the whole process and stay
    /// null until some code assigns them; invoking one directly before then throws
    /// NullReferenceException.
    /// </summary>
    public static class CANHelper
    {

        /// <summary>
        /// 传给CANview的从Excel获取的设备名称（以备存储Config）
        /// </summary>
        public static Action<string> GetDreviceNameFromSheet;


        /// <summary>
        /// 修改最下方的恭喜信息
        /// </summary>
        public static Action<string> ChangeCANCongratulations;
        /// <summary>
        /// 尝试执行打开CAN配置窗口的委托
        /// </summary>
        public static Action ShowConfigFormCAN;


        /// <summary>
        /// 调用页面显示客户端485连接状况的委托
        /// </summary>
        public static Action<string> ShowRS485Connect;

    

        /// <summary>
        ///  尝试执行打开CAN窗口的委托
        /// </summary>
        public static Action<bool> ShowCANConfig;

        /// <summary>
        /// These names are mutable static fields rather than constants, so any code can replace
        /// them at runtime and every later reader sees the new value.
        /// </summary>
        public static  string PCSUserControlName = "PCS--BMS";
        public static  string BMSUserControlName = "BMS--PCS";
        public static  string CANSendingSheetName = "PCS_CAN发送区集合";
        public static  string RS485SheetName = "电池RS485";


        /// <summary>
        /// Recomputed on each access; when CANParameterProfile is null the ?? supplies an empty
        /// final segment, so the path stops at the CANFile folder itself.
        /// </summary>
        public static string CANConfigName => Path.Combine(Service.ProgramDirWithBin, "Config", "TempxlsxFile", "CANFile", FrmConfig.SysteminfoModels.CANParameterProfile ?? "");


        public static string CANConfigDirectory => Path.Combine(Service.ProgramDirWithBin, "Config", "TempxlsxFile", "CANFile");

        /// <summary>
        /// These paths are rebuilt from Service.ProgramDirWithBin on every read, so they follow
        /// that value if it changes.
        /// </summary>
        public static string CANConfigStyleDirectory => Path.Combine(Service.ProgramDirWithBin, "Config", "CANParasStyleDirections");
        public static string CANConfigSystemSettingPath => Path.Combine(Service.ProgramDirWithBin, "Config", "CANParasSystemSettingDirections", "SysteminfoModels.json");
        public static string CANConfigLogDirectory => Path.Combine(Service.ProgramDirWithBin, "CANLog");


        /// <summary>
        /// 将字节数组转换为16进制字符串
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="startindex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string ByteToHexStr(byte[] bytes, int startindex = 0, int length = -1, string joinString = "")
        {
            // Each byte becomes two uppercase hex digits followed by joinString, so the separator
            // also trails the last byte, e.g. {0x0A, 0xFF} with " " gives "0A FF ".
            string returnStr = "";
            // A null array gives an empty string instead of throwing.
            if (bytes != null)
            {
                // The default -1 sets the count to the array's full length, and the loop then
                // reads that many bytes starting at startindex.
                if (length == -1)
                {
                    length = bytes.Length;
                }
                // There is no bounds check: startindex + length must not exceed the array length,
                // or indexing throws IndexOutOfRangeException.
                for (int i = startindex; i < startindex + length; i++)
                {
                    returnStr += bytes[i].ToString("X2") + joinString;
                }
            }

            return returnStr;
        }



        /// <summary>
        /// An empty string returns true because All is vacuously true over no characters, while a
        /// null string makes All throw ArgumentNullException.
        /// </summary>
        public static bool IsValidHexString(string hexString)
        {
            // 检查输入字符串中的每个字符
            return hexString.All(c =>
                (c >= '0' && c <= '9') || // 检查数字字符
                (c >= 'A' && c <= 'F') || // 检查大写字母
                (c >= 'a' && c <= 'f'));  // 检查小写字母
        }


        /// <summary>
        /// 解析读取的内容是不是XXX xx(表示Bootloader-File格式)
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool IsHexSection(string line)
        {
            // IndexOf returns -1 when '[' is absent, so the search for ']' then starts at 0; the
            // check below rejects that case because startBracket is negative.
            int startBracket = line.IndexOf('[');
            int endBracket = line.IndexOf(']', startBracket + 1);

            if (startBracket >= 0 && endBracket > startBracket)
            {
                // Only the text between the first '[' and the next ']' is tested, e.g. "[1A2B]
                // data" gives "1A2B".
                string hexPart = line.Substring(startBracket + 1, endBracket - startBracket - 1);
                // HexNumber accepts surrounding whitespace but no "0x" prefix; empty brackets "[]"
                // and values too large for 64 bits fail to parse and return false.
                if (long.TryParse(hexPart, System.Globalization.NumberStyles.HexNumber, null, out _))
                {
                    return true; // 成功解析为十六进制
                }
            }

            return false;
        }


        /// <summary>
        /// Lazily yields full paths from the whole directory tree. With extensions null every file
        /// is returned; otherwise a file is returned when its extension, including the dot (e.g.
        /// ".hex"), matches an entry case-insensitively.
        /// </summary>
        public static IEnumerable<string> GetFilteredFiles(string path, string[] extensions = null)
        {
            // 获取目录及其所有子目录下的所有文件
            foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                if (extensions == null)
                {
                    yield return file;
                    continue;
                }
                // Each matching entry yields the file again, so a list naming the same extension
                // twice returns that file twice.
                foreach (var extension in extensions)
                {
                    // 检查文件是否是 .hex 文件或其他指定的扩展名
                    if (Path.GetExtension(file).Equals(extension, StringComparison.OrdinalIgnoreCase))
                    {
                        yield return file;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text from the first line starting with "ID=" to the end of the file,
        /// dropping any header above it. A missing file, or one with no such line, gives an empty
        /// string, and lines are rejoined with Environment.NewLine.
        /// </summary>
        public static string ProcessFile(string filePath)
        {
            StringBuilder result = new StringBuilder();
            bool startAppending = false; // 标志变量，用于控制是否开始追加行


            if (!File.Exists(filePath)) return "";
            // GB2312 must be an available code page; on .NET Core and later that needs
            // CodePagesEncodingProvider registered, or GetEncoding throws.
            using (StreamReader sr = new StreamReader(filePath, Encoding.GetEncoding("GB2312")))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Once the flag is set it stays set, so every later line is copied even if it
                    // does not start with "ID=".
                    if (!startAppending)
                    {
                        if (line.StartsWith("ID="))
                        {
                            startAppending = true; // 找到ID=行后开始追加
                            result.AppendLine(line);
                        }
                        // 如果还没找到ID=行，则什么都不做，相当于跳过这些行
                    }
                    else
                    {
                        result.AppendLine(line); // 开始追加行
                    }
                }
            }

            return result.ToString();

        }

        /// <summary>
        /// 返回有符号整数的最小值和最大值
        /// </summary>
        /// <param name="bitCount"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static (long minValue, long maxValue) GetSignedIntRange(int bitCount)
        {
            // The range is capped at 63 bits so the shift stays within a positive long. For
            // example, bitCount 8 gives (-128, 127) and bitCount 1 gives (-1, 0).
            if (bitCount <= 0 || bitCount > 63)
            {
                throw new ArgumentOutOfRangeException("位数必须在1至63之间");
            }

            long maxValue = (1L << (bitCount - 1)) - 1; // 正数能表示的最大值
            long minValue = -(1L << (bitCount - 1));   // 负数能表示的最小值

            return (minValue, maxValue);
        }

        /// <summary>
        /// 返回无符号整数的最小值和最大值
        /// </summary>
        /// <param name="bitCount"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static (ulong minValue, ulong maxValue) GetUnsignedIntRange(int bitCount)
        {
            // For example, bitCount 16 gives (0, 65535) and bitCount 1 gives (0, 1).
            if (bitCount <= 0 || bitCount > 64)
            {
                throw new ArgumentOutOfRangeException("位数必须在1至64之间");
            }

            ulong maxValue = (1UL << bitCount) - 1; // 无符号数能表示的最大值
            ulong minValue = 0; // 无符号数能表示的最小值总是0

            return (minValue, maxValue);
        }


        /// <summary>
        /// 传入一个标准的id，返回以这个id做byte数组解析的下标，与移动的位数
        /// </summary>
        /// <param name="bitIndex"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static (int byteIndex, int bitOffset) FindBitPosition(int bitIndex)
        {
            // Accepts 0–63, the bit positions of an 8-byte frame. For example, bit 21 gives byte
            // 2, offset 5, since 21 = 2*8 + 5.
            if (bitIndex < 0 || bitIndex >= 64)
            {
                throw new ArgumentOutOfRangeException(nameof(bitIndex), "Bit index out of range (0-63)");
            }

            int byteIndex = bitIndex / 8; // 计算字节索引
            int bitOffset = bitIndex % 8; // 计算位偏移

            return (byteIndex, bitOffset);
        }

        /// <summary>
        /// 通过对固定长度的ulong数据的偏移量转固定长度的ASCII码
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="datas_String"></param>
        /// <exception cref="ArgumentException"></exception>
        public static void getStrings(CANFrameDefaultModels dataItem, ulong datas_String)
        {
            // Length is in bits at 8 per character, so a Length below 8 yields 0 and is rejected,
            // and at most 8 characters fit in the 64-bit value.
            int stringLength = dataItem.Length / 8;
            if (stringLength <= 0 || stringLength > 8 )
            {
                throw new ArgumentException("length must be between 1 and 7.");
            }
            byte[] bytes = new byte[stringLength];
            //逐字节提取并填充到数组
            for (int i = 0; i < stringLength; i++) bytes[i] = (byte)((datas_String >> i * 8) & 0xFF);
            // Bytes are extracted lowest first and the decoded characters are then reversed, so
            // the highest extracted byte becomes the first character. For example, Length 24 with
            // 0x414243 extracts 43 42 41 ("CBA") and stores "ABC".
            char[] reversedChars = Encoding.UTF8.GetString(bytes).Reverse().ToArray();
            // NUL characters are removed after reversal, so zero bytes shorten the stored string
            // rather than padding it.
            dataItem.Value = string.Join("", reversedChars).Replace("\0", "");
        }

        /// <summary>
        /// 解析INPUT类型的设备文件，获得 VM_CANFrameDefaultModels 的实体类
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        /// <exception cref="FormatException"></exception>
        public static List<VM_CANFrameDefaultModels> ParseInput(string path = "")
        {
            string configureText = string.Empty;
            List<VM_CANFrameDefaultModels> Variables = new List<VM_CANFrameDefaultModels>();

            // The suffix test is case-sensitive: only names ending exactly in ".dbc" go to the DBC
            // loader, and everything else is read as the text format.
            if (!path.EndsWith(".dbc"))
            {
                configureText = ProcessFile(path);

                var idRegex = new Regex("$([0-9A-Fa-f]+)$");
                // Matches lines of the form Var=name type start,length; group 5 keeps the rest of
                // the line for the option parsing below.
                var entryRegex = new Regex("Var=([^ ]+) ([^ ]+) ([0-9]+),([0-9]+)(.*)");
                // Each option is "/key:value" and its value ends at the next space, e.g. "/u:V
                // /f:0.1" gives u=V and f=0.1.
                var entryDataRegex = new Regex("/([^:]+):([^ ]+)");

                // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles either line
                // ending and drops blank lines.
                var lines = configureText.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                // These header values carry over: each Var line takes the latest ID, Type and DLC
                // seen above it, so Var lines before any header get a null id and DLC 0.
                string id = null;
                string type = null;
                int dlc = 0;

                foreach (var l in lines)
                {
                    var idmatch = idRegex.Match(l);
                    if (idmatch.Success)
                    {
                        id = idmatch.Groups[1].Value;
                    }
                    else if (l.StartsWith("ID="))
                    {
                        //8F32A000h
                        id = l.Substring(3).TrimEnd('h');
                    }
                    else if (l.StartsWith("Type="))
                    {
                        // Type keeps the raw text after "Type=" without trimming or validation.
                        type = l.Substring(5);
                    }
                    else if (l.StartsWith("DLC="))
                    {
                        // int.Parse throws FormatException on a non-numeric DLC value, which
                        // aborts the whole parse.
                        dlc = int.Parse(l.Substring(4));
                    }
                    else
                    {
                        var match = entryRegex.Match(l);
                        if (match.Success)
                        {
                            // Group 1 is the name with quotes removed, group 2 the data type text,
                            // and groups 3 and 4 the start bit and bit length. DataFormat starts
                            // at 1 and is lowered to 0 below.
                            var entry = new VM_CANFrameDefaultModels
                            {
                                ID = id,
                                Type = type,
                                DLC = dlc,
                                VariableName = match.Groups[1].Value.Replace("\"", ""),
                                DataType = match.Groups[2].Value,
                                Startbit = int.Parse(match.Groups[3].Value),
                                Length = int.Parse(match.Groups[4].Value),
                                DataFormat = 1,

                            };
                            //范围为intel若为-m则范围为moto
                            if (l.Contains("-m"))
                            {
                                // Contains scans the whole line, so "-m" anywhere in it, including
                                // inside a name or option value, selects format 0.
                                entry.DataFormat = 0;
                            }

                            var entryDataMatches = entryDataRegex.Matches(match.Groups[5].Value);
                            foreach (Match entryDataMatch in entryDataMatches)
                            {
                                var key = entryDataMatch.Groups[1].Value;
                                var value = entryDataMatch.Groups[2].Value;

                                // Unknown keys are ignored. Numbers use the invariant culture so
                                // "0.1" parses with a dot on any system locale, and a malformed
                                // number throws FormatException.
                                switch (key)
                                {
                                    case "u":
                                        entry.Unit = value;
                                        break;
                                    case "max":
                                        entry.Max = double.Parse(value, CultureInfo.InvariantCulture);
                                        break;
                                    case "f":
                                        entry.MultiplyingPower = double.Parse(value, CultureInfo.InvariantCulture);
                                        break;
                                    case "o":
                                        entry.Offset = double.Parse(value, CultureInfo.InvariantCulture);
                                        break;
                                    case "min":
                                        entry.Min = double.Parse(value, CultureInfo.InvariantCulture);
                                        break;
                                    case "ln":
                                        // Quotes become spaces and the outer whitespace is
                                        // trimmed, so a value wrapped in quotes loses them.
                                        entry.LongName = value.Replace('"', ' ').TrimStart().TrimEnd();
                                        break;
                                    default:
                                        break;
                                }
                            }

                            Variables.Add(entry);
                        }
                    }
                }     
            }
            else
            {
                // If the DBC loader returns null, the method returns the empty list.
                LoadDBCHelper.DbcFile canType = LoadDBCHelper.StrToDbeFile(path);
                if (canType == null)
                {
                    return Variables;
                }
                // This flattens the signals of every message into one lazy query, which is
                // evaluated again by each later enumeration, including every lookup in the
                // SigTypes loop.
                var signalName = canType.messages.SelectMany(m => m.signals);
                var byCanType = signalName.Select(sig =>
                {
                    // DLC is fixed at 8, and the ID is the message id in lowercase hex without a
                    // prefix, e.g. an id of 0x1A0 gives "1a0".
                    var dataItem = new VM_CANFrameDefaultModels()
                    {
                        ID = Convert.ToString(sig.messgeId, 16),
                        Type = sig.valueType.ToString(),
                        DLC = 8,
                        VariableName = sig.signalName,
                        DataType = (sig.startBit).ToString(),//暂时赋值Startbit，只是为了保证下面数据不变
                        Length = (int)sig.signalSize,
                        Startbit = (int)sig.startBit,
                        DataFormat = sig.byteOrder,
                        Offset = sig.offset,
                        Min = sig.minimum,
                        Max = sig.maximum,
                        Unit = sig.uintStr.Replace("\"",""),
                        MultiplyingPower = sig.factor
                    };
                    // A valueType of 1 gives "sigend" and any other value gives "unsigend"; the
                    // SigTypes pass below may overwrite this.
                    dataItem.DataType = sig.valueType == 1 ? "sigend" : "unsigend";

                    // For byte order 0 the start bit is mirrored within its byte. For example,
                    // start bit 12 is byte 1, offset 4, and becomes 1*8 + (7-4) = 11.
                    // FindBitPosition throws for start bits outside 0–63.
                    if (dataItem.DataFormat == 0)
                    {
                        var (byteIndex, bitOffset) = CANHelper.FindBitPosition(dataItem.Startbit);
                        //先计算获得对应byte，再换算为对应bit
                        dataItem.Startbit = byteIndex * 8 + (7 - bitOffset);
                    }
                    return dataItem;
                }).ToList();

                //将sigtype的值给到按找CAN文件对应变量
                foreach (var item in canType.SigTypes)
                {
                    // SigTypes names may carry quotes, so these are stripped before exact-name
                    // matching; only the first signal and the first model with that name are
                    // updated.
                    string cleanedSignalName = item.signalName.Replace("\"", "");
                    var sig = signalName.FirstOrDefault(o => o.signalName == cleanedSignalName);
                    if (sig != null)
                    {
                        var byCanItem = byCanType.FirstOrDefault(o => o.VariableName == cleanedSignalName);
                        if (byCanItem != null)
                        {
                            // The stored value minus one must be a dataTypes member value; that
                            // member's name, with underscores removed, becomes the DataType.
                            byCanItem.DataType = Enum.GetName(typeof(dataTypes), item.value - 1u).Replace("_", "");
                        }
                    }

                }

                // The models are appended only after the SigTypes pass, so they carry any DataType
                // overrides.
                Variables.AddRange(byCanType);

            }
            return Variables;
        }

        /// <summary>
        /// Each input is stored as a flat entry named by its file name only and stamped with the
        /// current time. File.Create overwrites any existing archive at zipFilePath.
        /// </summary>
        public static void CreateEncryptedZip(string zipFilePath, string[] filesToZip, string password)
        {
            using (var zipStream = new ZipOutputStream(File.Create(zipFilePath)))
            {
                // The password is set once on the stream, so every entry is protected with the
                // same password.
                zipStream.Password = password; // 设置压缩密码

                foreach (var file in filesToZip)
                {
                    ZipEntry entry = new ZipEntry(Path.GetFileName(file))
                    {
                        DateTime = DateTime.Now,
                        IsCrypted = true // 标记为加密的条目
                    };

                    zipStream.PutNextEntry(entry);

                    using (FileStream fs = File.OpenRead(file))
                    {
                        fs.CopyTo(zipStream); // 复制文件内容到压缩流
                    }

                    zipStream.CloseEntry();
                }
            }
        }

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFilePath"></param>
        /// <param name="outputDirectory"></param>
        /// <param name="password"></param>
        public static void ExtractEncryptedZip(string zipFilePath, string outputDirectory, string password)
        {
            // Entries are read one after another; the password must match the one used when the
            // archive was written, or reading an encrypted entry throws.
            using (var zipStream = new ZipInputStream(File.OpenRead(zipFilePath)))
            {
                zipStream.Password = password; // 设置解压密码

                // A trailing separator is added so that the prefix check below cannot accept a
                // sibling folder such as "out2" when the target is "out".
                string baseDirectory = Path.GetFullPath(string.IsNullOrEmpty(outputDirectory) ? "." : outputDirectory);
                if (!baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseDirectory += Path.DirectorySeparatorChar;
                }

                ZipEntry entry;
                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    string filePath = Path.Combine(outputDirectory, entry.Name);
                    string fullPath = Path.GetFullPath(filePath);
                    // Entries whose resolved path leaves the output directory, e.g. "../x.txt",
                    // are skipped rather than written.
                    if (!fullPath.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
                    {
                        continue; // 跳过不在输出目录内的条目
                    }

                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(fullPath);
                        continue;
                    }
                    // Parent folders are created first because an archive can hold file entries
                    // without separate directory entries.
                    Directory.CreateDirectory(Path.GetDirectoryName(fullPath));

                    using (FileStream fs = File.Create(filePath))
                    {
                        zipStream.CopyTo(fs); // 复制流内容到文件
                    }
                }
            }
        }

        /// <summary>
        /// 压缩文件夹并限制为10份SN的日志，仅保留最近的五份，但建议多保留几份，供客户端下载太慢之类的情况补差
        /// 需要按SN分，否则会出现还没压缩完就删掉的情况
        /// </summary>
        /// <param name="folderPath"></param>
        /// <param name="zipFilePath"></param>
        public static void Zipfile(string folderPath, string zipFilePath, string externsion ="*.zip")
        {
            // Candidates are all non-.zip files directly in the folder, without subfolders,
            // ordered oldest creation time first.
            List<FileInfo> allFiles = Directory.GetFiles(folderPath)
                .Where(f => Path.GetExtension(f).ToLower() != ".zip") // 排除.zip文件
                .Select(f => { return new FileInfo ( f);   }) // 获取文件信息
                .OrderBy(f => f.CreationTime) // 按创建时间排序
                .ToList();
            //更为安全的做法，万一哪个客户端下载太慢，这Delete没删掉怎么办？，
            if (allFiles.Count < 10) return;
            // Nothing happens until there are at least 10 candidates; then the five
            // earliest-created files are archived. For example, with 12 files the oldest 5 are
            // archived and 7 remain.
            var lastFiveFiles = allFiles.Take(5).ToList();

            // The archive at zipFilePath is created or overwritten, and the source files are
            // deleted only after both using blocks have closed it, so an exception while zipping
            // leaves them on disk.
            using (FileStream fsOut = new FileStream(zipFilePath, FileMode.Create))
            {
                using (ZipOutputStream zipStream = new ZipOutputStream(fsOut))
                {
                    // Level 3 on SharpZipLib's 0–9 scale favours speed over compression ratio.
                    zipStream.SetLevel(3);

                    // 获取文件名并转换为无特殊符号的导致解压时不印创建时间，并且SN微微不同
                    foreach (var file in lastFiveFiles)
                    {
                        // Every dot is dropped from the entry name and ".csv" is appended, e.g.
                        // "A.B.csv" becomes "AB.csv" and "log.txt" becomes "logtxt.csv".
                        string fileNameWithoutSpecialChars = file.Name.Replace(".csv", "").Replace(".", "") + ".csv";

                        using (FileStream fsInput = File.OpenRead(file.FullName))
                        {
                            var entry = new ZipEntry(fileNameWithoutSpecialChars)
                            {
                                DateTime = file.CreationTime, // 设置修改日期
                                Size = fsInput.Length
                            };
                            zipStream.PutNextEntry(entry);
                            fsInput.CopyTo(zipStream);
                            zipStream.CloseEntry();
                        }
                    }
                }
            }
            // 删除最早的文件
            foreach (var file in lastFiveFiles) File.Delete(file.FullName);
        }


    }
}
