/*
 * Parses EEPROM byte strings and limit cells into signed or unsigned integers, compares three
 * successive EEPROM reads with each other and with default and limit values, and writes TRUE/FALSE
 * verdicts into DataTable rows. GetByteVarData drives the main path. It walks 32 entry tables and
 * slices each entry's bytes out of the per-frame lists stored under EEclear, EE1, EE2 and EE3. It
 * fills the cells, judges them with the parse and compare helpers, and copies failing rows into
 * the first table through MoveComp. The row-copy helpers match columns by name, so every target
 * column must exist in the source table. Results end in an Excel export and a PDF summary built on
 * a background task.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Renrano.Component.Cls;
using iTextSharp.text;
using log4net;

namespace Renrano.Shinebus.UI.EEPROMAnalysis
{
    partial class ToolOutputEEPROMComp
    {
        /// <summary>
        /// 数据字典结构{Key(字段名可取为"clear,EE1,EE2,EE3"或"index,EE1,EE2,EE3"或"EE1,EE2,EE3"),-->value(字段各列数据，字段各列二维数据结构List<List<string>>)}
        /// LIST<类名,LIST<一个Frame结构的数据，一个Frame为256*dtlist.Count>
        /// </summary>
        private Dictionary<string, List<List<string>>> testDicFrame ;
    
        /// <summary>
        /// 将16进制值char转换成2进制值string{例子:{12}==>"1100",{f8}==>"1111 1000"}
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        private static string ConvertHexToBinary(string hex)
        {
            StringBuilder sb = new StringBuilder(hex.Length * 4);
            foreach (char c in hex)
            {
                sb.Append(Convert.ToString(Convert.ToByte(c.ToString(), 16), 2).PadLeft(4, '0'));
            }

            // Each pair of hex digits becomes one zero-padded 8-bit group, so "1F" gives
            // "00011111" and "F8" gives "11111000". An odd digit count makes the last Substring
            // throw, which is why StrTOS32 pads to even length before calling this.
            StringBuilder binary = new StringBuilder();
            for (int i = 0; i < hex.Length; i += 2)
            {
                string substr = hex.Substring(i, 2);
                byte b = Convert.ToByte(substr, 16);
                string binarySubstr = Convert.ToString(b, 2).PadLeft(8, '0');
                binary.Append(binarySubstr);
            }

            return binary.ToString();
        }

        /// <summary>
        /// 【17/10/23—>优化了】：将16进制string转换成int32
        /// 【17/10/23—>处理了原先代码不是8的倍数时，解析错误的问题】：例子:string="04 23 46",表面是三个Uchar,但是其后面有三个Char覆盖掉了,得到的值仍然是不对的
        /// 【24/01/01,想到的处理方法是先将16进制str转化成二进制str，
        /// 再根据前两位判断是否是负数（[1.]如果二进制str是负数，则先取反，再加1，得到的值当做是正数即可,[2.]如果是正数，则直接转化成Int32类型）】
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public int StrTOS32(string hexString)
        {
            // val is assigned only at the end of the try. Any exception inside it, such as null
            // input or a non-hex digit, therefore makes the method return 0.
            int val = 0;
            try
            {
                // Text without "0x" is read as plain decimal, and a failed parse gives 0. With
                // "0x", every occurrence is removed and then spaces and "}," are stripped, so
                // "0x13 0x30" becomes "1330".
                if (hexString.Contains("0x"))
                {
                    hexString= hexString.Trim();
                    hexString = hexString.Replace("0x","");
                    // A minus sign left after stripping means the value is decimal: "0x-5" gives
                    // -5, and unparsable text gives 0.
                    if (hexString.Contains("-"))
                    {
                        return int.TryParse(hexString, out int num) ? num : 0;
                    }
                    if (hexString.Contains(" "))
                        hexString = hexString.Replace(" ", "");
                    if (hexString.Contains("},"))
                        hexString = hexString.Replace("},", "");
                    if(hexString==null)
                        return 0;
                    // An odd number of digits is read whole: "1F4" as "01F4".
                    if (hexString.Length % 2 != 0)
                        hexString = "0" + hexString;

                    string bStr = ConvertHexToBinary(hexString);
                    int val2 = 0;

                    // The top bit of the first byte is the sign of a two's-complement value whose
                    // width is the digit count. "7F" has a leading 0 bit and is read directly as
                    // 127, while "FFFE" takes the negative branch.
                    if (bStr[0] == '1')
                    {
                        // Digits are grouped in pairs from the left into bytes; the padding above
                        // guarantees an even length here.
                        byte[] bytes = Enumerable.Range(0, hexString.Length) // 遍历每个字符
                                            .Where(x => x % 2 == 0) // 每隔两个尝试进行转换
                                            .Select(x => Convert.ToByte(hexString.Substring(x, 2), 16)) // 转换为字节
                                            .ToArray();
                        // Negation is done by hand: invert every byte, read the result as a
                        // positive hex number, then negate it plus one. "FFFE" inverts to "0001",
                        // giving -(1+1) = -2; "8000" inverts to "7fff" = 32767, giving -32768.
                        byte[] inverted = bytes.Select(b => (byte)~b).ToArray();
                        // BitConverter.ToString joins bytes as "00-01", so the dashes are removed
                        // to get plain hex text.
                        string opened = BitConverter.ToString(inverted).Replace("-","").ToLower();
                        int val3;
                        // If the inverted text does not fit an int, TryParse fails and leaves val3
                        // at 0, so the result becomes -1.
                        bool v=int.TryParse(opened, System.Globalization.NumberStyles.HexNumber, null, out val3);
                        val2 = 0-(val3+1);
                    }
                    else
                    {
                        // A value with the top bit clear but more than eight digits fails to parse
                        // here and leaves 0.
                        bool v = int.TryParse(hexString, NumberStyles.HexNumber, null, out int val3);
                        if (v)
                            val2 = val3;
                    }
                    val = val2;

                }
                else
                {
                    bool n = int.TryParse(hexString, out int num);
                    if (n)
                        val = num;
                }

            }
            catch (Exception)
            {

            }
            return val;
        }

        /// <summary>
        /// 将byteArrstr中的byte转换成一个Int32
        /// bytearrstr='0x13 0x30
        /// </summary>
        /// <param name="byteArrStr"></param>
        /// <returns></returns>
        public int ByteArrStrToS32(string byteArrStr)
        {
            int val = 0;
            // Null or empty input gives 0 without calling StrTOS32.
            if (string.IsNullOrEmpty(byteArrStr))
                return val;
                // All spaces go and one "0x" is prefixed when missing. A cell "13 30 " becomes
                // "0x1330" and is read big-endian as 4912, while "FF FE " becomes -2 because
                // StrTOS32 sees the top bit set.
                byteArrStr = byteArrStr.Trim();
                byteArrStr = byteArrStr.Replace(" ", "");
                if (!byteArrStr.Contains("0x"))
                    byteArrStr = "0x" + byteArrStr;
                int num = StrTOS32(byteArrStr);
                val = num;
                
            return val;
        }

        /// <summary>
        /// 如果数组中的三个单元格元素值相同，则返回true，否则返回false
        /// </summary>
        /// <param name="strArr"></param>
        /// <returns></returns>
        private bool IsChangeTriStr(string[] strArr)
        {
            // True only for an array of exactly three non-empty strings that are all equal. Null,
            // any other length or any empty entry gives false.
            bool temp = false;
            if (strArr == null)
                return temp;
            if (strArr.Length != 3)
                return temp;
            foreach (string str in strArr)
            {
                if (string.IsNullOrEmpty(str))
                    return temp;
            }
            foreach (string str in strArr)
            {
                if (str != strArr[0])
                    return temp;
                if (str != strArr[1])
                    return temp;
                if (str != strArr[2])
                    return temp;
            }
            temp = true;
            return temp;
        }

        /// <summary>
        /// 1）"Modbus Address":"0x20", "Name": "Start of Day Hour-ess_start_hour", "Number of bytes": "_U16(16bits)","EEPROM data type": "_U16",
        /// 2）"Modbus Address":"0x20" ,"bits": "12:8","bit_name": "Start of Day Hour-ess_start_hour", "Number of bytes": "_U16","EEPROM data type": "_U16",
        /// 从"_U16(16bits)"或"_U16"中取出16
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public int GetBytesNumFromStr(string str)
        {
            int val = 0;
            // Trim throws on null. Input with no U, S or I, or with none followed by digits,
            // leaves the builder empty and returns 0.
            str=str.Trim();
            int i = 0;
            StringBuilder sb=null;
            StringBuilder sb2 = new StringBuilder();
            for (int j = 0; j < str.Length; j++)
            {
                // Only the digits right after the first U, S or I are parsed; "_U16(16bits)"
                // gives "16".
                if (str[j] == 'U' || str[j] == 'S' || str[j] == 'I')
                {
                    for (int k = j + 1; k < str.Length; k++)
                    {
                        if (!char.IsDigit(str[k]))
                            break;
                        sb2.Append(str[k]);
                    }
                    break;
                }
            }
            sb = sb2;
            bool flag = int.TryParse(sb.ToString(), out int num);
            // The bit count becomes bytes by integer division: 16 gives 2, 32 gives 4, 8 gives 1,
            // and a count under 8 gives 0.
            if (flag)
                val = num / 8;
            return val;
        }

    
        /// <summary>
        /// 判断3个数据的关系
        /// True=Item1==Item2==Item3
        //Item1==EE2!=EE3 
        //EE1!=EE2==EE3
        //EE1!=EE2!=EE3
        /// </summary>
        /// <returns></returns>
        public bool CompTripuleData(string[] TriEEData, (bool, bool) condiion)
        {
            // The tuple from GetCompCond selects the pattern that must hold. (true,true) needs all
            // three equal; (true,false) needs EE1 = EE2 and EE2 ≠ EE3. (false,true) needs EE1 ≠
            // EE2 and EE2 = EE3. Comparison is ordinal string equality on the byte texts, and the
            // array needs at least three items.
            bool isRight = false;
            if (condiion.Item1 && condiion.Item2)
            {
                if (TriEEData[0] == TriEEData[1] && TriEEData[1] == TriEEData[2])
                {
                    isRight = true;
                }
            }
            else if (condiion.Item1 && !condiion.Item2)
            {
                if (TriEEData[0] == TriEEData[1] && TriEEData[1] != TriEEData[2])
                    isRight = true;
            }
            else if (!condiion.Item1 && condiion.Item2)
            {
                if (TriEEData[0] != TriEEData[1] && TriEEData[1] == TriEEData[2])
                    isRight = true;
            }
            else if (!condiion.Item1 && !condiion.Item2)
            {
                // Only neighbouring pairs are checked, so EE1 may equal EE3 here: {"01 ","02 ","01
                // "} passes.
                if (TriEEData[0] != TriEEData[1] && TriEEData[1] != TriEEData[2])
                    isRight = true;
            }
            return isRight;
        }

        /// <summary>
        ///                          (1)          （2）（3） 
        /// 条件: （"EE1==EE2!=EE3","EE1==EE2",EE1!=EE2!=EE3")  
        ///"EE1==EE2"-->（true,true)
        ///"EE1!=EE2==EE2"-->(false,true)
        ///"EE1==EE2!=EE3"-->(true,false)
        ///"EE1!=EE2!=EE3"-->(false,false)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static (bool, bool) GetCompCond(string str)
        {
            // Trim throws on null. Text with no '2' after its first character, such as "nore" or
            // an empty cell, yields (false,false).
            str = str.Trim();
            bool flag = false;
            bool flag2 = false;
            // Only the first '2' after index 0 is used: any '=' before it that is not part of "!="
            // sets the first flag, any such '=' after it sets the second, so "EE1!=EE2==EE3" gives
            // (false,true).
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '2' && i - 1 >= 0)
                {
                    // j stops above 0, so the first character is never tested. For "EE1==EE2!=EE3"
                    // the first '2' is at index 7; the '=' at 3 and 4 set the first flag, and the
                    // only later '=' follows '!', so the result is (true,false).
                    for (int j = i - 1; j > 0; j--)
                    {
                        if (str[j] == '=' && str[j - 1] != '!')
                            flag = true;
                    }
                    for (int k = i + 1; k < str.Length; k++)
                    {
                        if (str[k] == '=' && str[k - 1] != '!')
                            flag2 = true;
                    }
                    break;
                }
            }
            return (flag, flag2);
        }


        /// <summary>
        /// 将str转换成list返回，字节以空格为分割符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static List<string> StrToList(string str)
        {
            // Text is split at each space, and only text followed by a space is kept. "0x13 0x30"
            // gives ["0x13"], "0x13 0x30 " gives both items, and two spaces in a row add an empty
            // item.
            List<string> list = new List<string>();
            StringBuilder sb= (new StringBuilder());
            int i = 0;
            while (i<str.Length)
            {
                if (str[i] == ' ')
                {
                    list.Add(sb.ToString());
                    sb.Clear();
                }
                else
                    sb.Append(str[i]);
                i++;
            }
            return list;
        }

        /// <summary>
        /// 将str转换成uint
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private uint StrToU32(string str)
        {
            // Empty input gives 0; null is not equal to the empty string, so it reaches Contains
            // and throws.
            uint val = 0;
            if (str != string.Empty)
            {
                string text = "0x1A3F";
                if (str.Contains("},"))
                {
                    str = str.Replace("},", "");
                }
                text = str.Trim();
                // Whether "0x" was present is recorded before it is stripped, because that decides
                // whether decimal parsing is tried at all.
                bool isHex = text.Contains("0x");
                text = text.Replace("0x", "");
                // A value without "0x" is read as decimal first, then as hex; a value with "0x" is
                // read as hex. Text that fails both reaches the decimal parse, which throws on
                // failure.
                bool flag = (!isHex && uint.TryParse(text, out val)) || uint.TryParse(text, NumberStyles.HexNumber, null, out val);
                // Examples: "100" gives 100 and "0x100" gives 256. "FF" fails as decimal and gives
                // 255 as hex. "0xZZ" fails as hex and reaches the throwing decimal conversion.
                if (!flag)
                {
                    val = Convert.ToUInt32(text, 10);
                }
            }
            return val;
        }

        /// <summary>
        /// 24/04/07写
        /// 将以空格分割的16进制字符串转换为uint类型
        /// 支持宽度不足8位的16进制字符串的处理
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public uint ConvertHexStringToUint(string hexString)
        {
            // 去除字符串中的空格
            hexString = hexString.Replace(" ", "");

            // 去除额外空格
            hexString = Regex.Replace(hexString, @"\s+", "");

            // 检查字符串是否是合法的16进制格式
            if (hexString.Length == 0 || hexString.Length > 8 || !Regex.IsMatch(hexString, "^[0-9A-Fa-f]+$"))
            {
                // After whitespace is removed, anything other than one to eight hex digits throws.
                // That includes a "0x" prefix, an empty cell or more than four bytes, and
                // GetByteVarData lets the exception propagate. A cell "12 34 " becomes "1234", is
                // padded to "00001234" and is read big-endian as 4660.
                throw new ArgumentException("Invalid hex string format.");
            }

            // 使用零填充，使得字符串的长度至少为8
            hexString = hexString.PadLeft(8, '0');

            // 将字符串转换为 uint 类型
            uint result = Convert.ToUInt32(hexString, 16);

            // 将原生字符串以空格分开的16进制字符串转换为uint类型
            return Convert.ToUInt32(hexString, 16);
        }

        /// <summary>
        /// Counts the '=' characters in a trimmed cell, or returns 2 for any text containing
        /// "nore"; callers treat 2 as "skip". "EE1=EE2=EE3" counts 2, "EE1==EE2!=EE3" counts 3 and
        /// "EE1==EE2==EE3" counts 4. A missing column throws inside the try and gives 0.
        /// </summary>
        public int GetFlagFromConD(in DataRow row, string colName)
        {
            int flag = 0;
            try
            {
                // The DataRow indexer returns DBNull rather than null, so this test passes for an
                // empty cell, whose blank text then gives 0.
                if (row[colName] != null)
                {
                    string a = row[colName].ToString().Trim();
                    if (!string.IsNullOrEmpty(a))
                    {
                        if (!a.Contains("nore"))
                        {
                            for (int num = 0; num < row[colName].ToString().Trim().Length; num++)
                            {
                                if (a[num] == '=')
                                    flag++;
                            }
                        }
                        else
                        {
                            flag = 2;
                        }

                    }
                }
            }
            catch (Exception exc)
            {

            }
            return flag;//若flag=2则continue
        }

        /// <summary>
        /// Same count on a plain string, except a blank string returns 2 because the loop finds
        /// nothing to add; null makes Trim throw.
        /// </summary>
        private int GetFlagFromCondStr(string str)
        {
            int flag = 0;
            
            str = str.Trim();
            if (string.IsNullOrEmpty(str))
                flag= 2;//判定为空则continue
                         
            for (int num = 0; num < str.Length; num++)
            {
                if (str[num] == '=')
                    flag++;
            }
            return flag;//若flag=2则continue
        }


        /// <summary>
        /// 【17/10/24启用此算法】
        /// 改进思路：若一个条目测试结果不通过，则将它移到另一个Datatable中去
        /// ，最后第二个DataTable保存着不通过的参数情况
        /// 应用场景：客户只需要筛查哪一个条目测试结果不通过，其他什么都不需要管！！！
        /// </summary>
        /// <param name="dtComp"></param>
        /// <param name="dtPri"></param>
        private void MoveComp(DataTable dtComp, DataTable dtPri)
        {
            // Existing target rows are kept, and copies are appended after them.
            if (dtComp == null || dtPri == null)
                return;
            bool flag = false;
            int num = 0;
            try
            {
                foreach (System.Data.DataRow row in dtPri.Rows)
                {
                    // A row is copied when its 测试结果 contains "FALSE", or contains "TRUE" while its
                    // 预期变动 count is not 2. A passing "nore" row or a passing "EE1=EE2=EE3" row
                    // (two '=') is therefore left out, but a passing "EE1==EE2==EE3" row (four
                    // '=') is copied.
                    if (row["测试结果"].ToString().Contains("FALSE") || (row["测试结果"].ToString().Contains("TRUE") && GetFlagFromConD(in row,"预期变动") != 2))
                    {
                        DataRow row2 = dtComp.NewRow();
                        
                        foreach (DataColumn dataColumn in dtComp.Columns)
                        {
                            // Each target column is filled from the same-named source column, so a
                            // target column missing from the source throws. The catch then ends
                            // the whole loop, and rows copied so far stay in place.
                            row2[dataColumn.ColumnName] = row[dataColumn.ColumnName];
                        }
                        dtComp.Rows.Add(row2);
                    }
                }
            }
            catch (Exception exc)
            {
                
            }
        }

        /// <summary>
        ///【24/01/01】
        ///通用模板
        /// 若一个带EE1，EE2，EE3字样的DataTable中存在
        /// （FALSE值）或（TRUE值&&对比图中上限不等于下限),
        /// 则将该条目直接移到另一个Datatable中去存储
        /// 第一个DataTable是EE上传文件的表头，第二个DataTable是Excel默认模板的表头
        /// 用于会议上的演示文稿使用
        /// 注：此方法已弃用！！！！！！！！！！！
        /// </summary>
        /// <param name="dtComp"></param>
        /// <param name="dtPri"></param>
        private void Move(DataTable dtComp, DataTable dtPri)
        {
            if (dtComp == null || dtPri == null)
                return;
            bool flag = false;
            int num = 0;
            try
            {
                foreach (System.Data.DataRow row in dtPri.Rows)
                {
                    // Rows are copied unless their 是否变动 cell has exactly two '=' or contains
                    // "nore". If that column is missing, GetFlagFromConD returns 0 and every row
                    // qualifies.
                    if (GetFlagFromConD(in row, "是否变动") != 2)
                    {
                        DataRow row2 = dtComp.NewRow();

                        foreach (DataColumn dataColumn in dtComp.Columns)
                        {
                            // Same by-name copy as MoveComp, with the same stop-on-first-error
                            // behavior.
                            row2[dataColumn.ColumnName] = row[dataColumn.ColumnName];
                        }
                        dtComp.Rows.Add(row2);
                    }
                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// 将DataTable的各列数据分别复制到strListList中
        /// </summary>
        /// <param name="dtComp"></param>
        /// <param name="strListList"></param>
        private static void CopyDataTOStrListList(DataTable dtComp, List<List<string>> strListList)
        {
            // Output is column-major and appended: one new list per column holds every row's text
            // in row order, with DBNull cells becoming empty strings. A 3-column, 5-row table adds
            // three lists of five.
            foreach (DataColumn dataColumn in dtComp.Columns)
            {
                List<string> rowList = new List<string>();
                foreach (System.Data.DataRow row in dtComp.Rows)
                {
                    rowList.Add(row[dataColumn.ColumnName].ToString());
                }
                strListList.Add(rowList);
            }
        }

        /// <summary>
        /// 【测试模版无法判定预期变动达到预期不，故采用此算法将不能识别判定的样本搬运到另一个DataTable中供测试员查看
        /// </summary>
        /// <param name="dtComp"></param>
        /// <param name="dtPri"></param>
        private void MoveCompNew(DataTable dtComp, DataTable dtPri)
        {
            if (dtComp == null || dtPri == null)
                return;
            string cmpName = "判断EE1=EE2=EE3";
            string rangeName = "判断EE3是否在范围内";
            string eqName = "判断EE3=默认值";
            string predictName = "是否变动";
            string cmpDataTr=null;
            string rangeDataTr=null;
            string eqDataTr=null;
            
            bool flag = false;
            int num = 0;
            int num2 = 0;

            DataRow row2 = null;
            bool compFlag = false;
            string str5=null;

            // Nothing here catches exceptions, so a source table lacking any of the four named
            // columns throws out of the method.
            foreach (System.Data.DataRow row in dtPri.Rows)
            {
                #region 变量赋值
                //data
                if (row[cmpName] != null && row[rangeName]!=null && row[eqName]!=null)
                {
                   cmpDataTr = row[cmpName].ToString();
                   rangeDataTr =row[rangeName].ToString();
                   eqDataTr =row[eqName].ToString();
                }
                else
                {
                    continue;
                }
                //predict
                if (row[predictName] != null)
                    str5 = row[predictName].ToString();
                else
                    continue;
                #endregion
                // Only rows whose 是否变动 cell neither counts exactly two '=' nor contains "nore" go
                // on to the copy.
                if (!(GetFlagFromConD(in row, predictName)==2))
                {
                    if (num2 < dtComp.Rows.Count)
                    {
                        row2 = dtComp.Rows[num2++];
                    }
                    else
                    {
                        row2 = dtComp.NewRow();
                        compFlag = true;
                    }
                    row2 = dtComp.NewRow();
                    foreach (DataColumn dataColumn in dtComp.Columns)
                    {

                        string predictCmp = row[predictName].ToString();
                        row2[dataColumn.ColumnName] = row[dataColumn.ColumnName].ToString();

                    }
                    if(compFlag)
                    {
                        dtComp.Rows.Add(row2);
                        compFlag = false;
                    }
                    
                }

            }


        }

        /// <summary>
        /// 自己配EEPROM图表蕴含的算法
        /// data:2024/01/29
        /// </summary>
        /// <param name="strArr"></param>
        /// <returns></returns>
        public static bool isFalseExsits(string[] strArr)
        {
            // True only for at least three entries that are all non-empty and at most four
            // characters once trimmed, including any past the third. {"TRUE","TRUE","TRUE"} gives
            // true, while any "FALSE" (five characters) or blank cell gives false.
            bool isFalse=false;
            if(strArr == null)
                return isFalse;
            if(strArr.Length < 3)
                return isFalse;
            foreach (string str in strArr) 
            {
                if (string.IsNullOrEmpty(str))
                    return isFalse;
                if (str.Trim().Length > 4)
                    return isFalse;
            }
            isFalse = true;
            return isFalse;
        }

    /// <summary>
    /// A blank value in any slot returns true. Otherwise any text containing 'F' or 'f', such as
    /// "FALSE", returns false, and text like "TRUE" returns true.
    /// </summary>
    private bool isMoveTripleStr(string con1, string con2, string con3)
        {
            if (string.IsNullOrEmpty(con1))
                return true;
            else if(string.IsNullOrEmpty(con2))
                return true;
            else if(string.IsNullOrEmpty(con3))
                return true;
            string[] strings = {con1,con2,con3};
            foreach (var str in strings)
            {
                if (str.Contains("F") || str.Contains("f"))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Copies qualifying source rows into dtComp and records every copied cell, column by
        /// column, into strListList.
        /// </summary>
        private void MoveCompNewNew(DataTable dtComp, DataTable dtPri,List<List<string>>strListList)
        {
            if (dtComp == null || dtPri == null)
                return;
            if(strListList == null)
                return;
            string cmpName = "判断变动是否符合预期";
            string rangeName = "判断EE3是否在范围内";
            string eqName = "判断EE3是否=默认值";
            int judgeIsNoRe = 0;
            bool flag = false;
            int num = 0;
            int num2 = 0;

            try
            {
                foreach (System.Data.DataRow row in dtPri.Rows)
                {
                    // Rows whose 预期变动 contains "nore" or is blank are skipped. A missing 预期变动
                    // column throws, and the outer catch ends the whole pass.
                    if (row["预期变动"] != null)
                        if (row["预期变动"].ToString().Contains("nore"))
                            continue;
                    if (!(string.IsNullOrEmpty(row["预期变动"].ToString())))
                    {
                        if (row[cmpName] != null && row[rangeName] != null && row[eqName] != null)
                        {

                            // A row qualifies when one of its three judgement cells contains an F
                            // (isMoveTripleStr returns false) or its 预期变动 does not count exactly
                            // two '='.
                            if (!(isMoveTripleStr(row[eqName].ToString(), row[rangeName].ToString(), row[cmpName].ToString())) || GetFlagFromConD(in row, "预期变动") != 2)
                            {
                                bool compFlag = false;
                                DataRow row2 = null;
                                // Target rows are reused in order before new ones are made. The
                                // n-th qualifying row overwrites dtComp.Rows[n] while that row
                                // exists; only later rows are created and appended, tracked by
                                // compFlag.
                                if (num2 < dtComp.Rows.Count)
                                    row2 = dtComp.Rows[num2++];
                                if (row2 == null)
                                {
                                    row2 = dtComp.NewRow();
                                    compFlag = true;
                                }

                                int flagList = 0;

                                try
                                {
                                    foreach (DataColumn dataColumn in dtComp.Columns)
                                    {
                                        List<string> list = null;
                                        bool isAdd = false;
                                        // flagList pairs the k-th target column with
                                        // strListList[k]. When the list is shorter, a new list is
                                        // appended, so after the first copied row there is one
                                        // list per column and each later row extends them in the
                                        // same order.
                                        if (flagList < strListList.Count)
                                        {
                                            list = strListList[flagList];
                                            isAdd = true;
                                        }
                                        else
                                        {
                                            list = new List<string>();
                                        }
                                        // A target column missing from the source throws here. The
                                        // inner catch stops filling this row, but the row still
                                        // receives a verdict and is kept.
                                        row2[dataColumn.ColumnName] = row[dataColumn.ColumnName].ToString();
                                        list.Add(row[dataColumn.ColumnName].ToString());
                                        if (isAdd == false)
                                        {
                                            strListList.Add(list);
                                            isAdd = false;
                                        }
                                        flagList++;

                                    }//行内的各单元格添加元素
                                }
                                catch (Exception exc)
                                {

                                }

                                //如果是false就标注下，若果是False不属于合理范围就标记为FALSE
                                if (row2[cmpName] != null && row2[rangeName] != null && row2[eqName] != null)
                                {
                                    // Order is default, range, change. The verdict is TRUE only if
                                    // all three cells are non-blank and at most four characters,
                                    // so {"TRUE","FALSE","TRUE"} gives FALSE.
                                    string[] temps = { row2[eqName].ToString(), row2[rangeName].ToString(), row2[cmpName].ToString() };
                                    if (!isFalseExsits(temps))
                                    {
                                        row2["测试结果"] = "FALSE";
                                    }
                                    else
                                    {
                                        row2["测试结果"] = "TRUE";
                                    }
                                }

                                if (compFlag == true)
                                {
                                    dtComp.Rows.Add(row2);
                                    compFlag = false;
                                }

                            }

                        }
                    }
                    
                }
            }
            catch (Exception exc)
            {

            }
        }

        #region 测试Function使用

        public void Test01()
        {

        }
        /// <summary>
        /// Runs GetByteVarNewConf on the testDicFrame field as it currently stands.
        /// </summary>
        public void Test02(List<DataTable> dtList)
        {
            GetByteVarNewConf(dtList,testDicFrame);
        }
        #endregion

        /// <summary>
        /// 将校验通过数与不通过数输出成PDF
        /// </summary>
        /// <param name="passNum"></param>
        /// <param name="noPassNum"></param>
        public void StrToPDF(int passNum, int noPassNum)
        {
            //查询桌面路径
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            //设置PDF路径
            string pdfPath = Path.Combine(desktopPath, "EEPROM参数测试日志.pdf");
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("EEPROM参数校验通过数：{0}", passNum));
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine(string.Format("EEPROM参数校验不通过数：{0}", noPassNum));

            // The PDF is produced on a thread-pool task that is not awaited. The method returns
            // before the document exists, and an exception inside the task does not reach the
            // caller.
            Task.Run(() =>
            {
                PDFControler sendemail = new PDFControler();
                // The callback handed to GetInstance adds the summary as one paragraph, followed
                // by a blank spacer paragraph.
                sendemail.GetInstance("EEPROM一键导出", document =>
                {
                    document.Add(HeaderAndFooterEvent.AddParagraph(sb.ToString() ?? "", 0, 1f, 0, 1.5f));
                    document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2, 0, 1.5f));
                }, "EEPROM一键导出结果", "", "");
            });
        }

        /// <summary>
        /// 20240226修改为新布局
        /// 将计算结果输出成PDF
        /// 此方法非通用写法！！！！
        /// </summary>
        /// <param name="noPassNum"></param>
        public void StrToPDFNew(int noPassNum,int changeNum,int increaseNum,int reviseNum )
        {
                      
            try
            {
                //设置新文件名
                DateTime now = DateTime.Now;
                string timeStr=now.ToString("yyyyMMddHHmmss");
                string outputFile = "EEPROM参数校验日志" + timeStr + ".pdf";
                //查询桌面路径
                string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                //设置PDF路径
                string pdfPath = Path.Combine(desktopPath, "EEPROM", outputFile);
                StringBuilder sb= new StringBuilder();
                // A zero failure count prints only the pass headline. Otherwise the headline is
                // followed by the FALSE count; the change, added and modified counts follow in
                // both cases.
                if (noPassNum == 0)
                {                   
                    sb.AppendLine("测试通过！");
                    sb.AppendLine();
                    sb.AppendLine();
                }
                else 
                {
                    sb.AppendLine("测试不通过！");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendLine(string.Format("测试结果为FALSE的参数数量为：{0}", noPassNum));
                    sb.AppendLine();
                    sb.AppendLine();
                }
                sb.AppendLine(string.Format("存在变动的参数数量：{0}", changeNum));
                sb.AppendLine();
              
                sb.AppendLine();
                sb.AppendLine(string.Format("变动为新增的参数数量：{0}", increaseNum));
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine(string.Format("变动为修改的参数数量：{0}", reviseNum));

                // As in StrToPDF the task is not awaited, so the surrounding catch covers building
                // the text but not PDF creation.
                Task.Run(() =>
                    {
                        PDFControler sendemail = new PDFControler();
                        sendemail.GetInstance("EEPROM一键导出", document =>
                        {
                            //选中行或点击导出
                            document.Add(HeaderAndFooterEvent.AddParagraph(sb.ToString() ?? "", 0, 1f, 0, 1.5f));
                            document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2, 0, 1.5f));
                        }, "EEPROM一键导出结果", "", "");
                    });
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// 根据dicFrame中EEclear、EE1、EE2、EE3的数据填充各从表条目，
        /// 判断EE3是否等于默认值、是否在上下限范围内以及变动是否符合预期，
        /// 将不通过的条目搬运到dtList[0]中，最后导出Excel并将结果输出成PDF
        /// </summary>
        /// <param name="dtList"></param>
        /// <param name="dicFrame"></param>
        public void GetByteVarData(List<DataTable> dtList, Dictionary<string, List<List<string>>> dicFrame)
        {
            // Exactly 33 tables are required: table 0 receives failing rows and tables 1 to 32
            // hold the entries. Any other count returns without doing anything.
            if (dtList.Count != 33)
                return;

            DataTable dtTemp = dtList[0];
            // turn1 is the 1-based frame number, and turn2 is the table's position 1–4 within that
            // frame.
            int turn1 = 1;
            int turn2 = 1;
            //所在列的列名进行初始化
            string byteModbusCol = null;
            string clearStrCol = null;
            string eeprom1StrCol = null;
            string eeprom2StrCol = null;
            string eeprom3StrCol = null;
            string eeq3DefaultValueStrCol = null;
            string eeq3HighLimitStrCol = null;
            string eeq3LowLimitStrCol = null;
            string Predictable_changesCol = null;
            string Cmpeeq3TestResultStrCol = null;
            string judgeStrCol = null;
            string EEQ3IsInColorCol = null;
            //判断EE3=默认值判断EE3是否在范围内

            string cmpEE3StrCol = null;

            int textResultNum = 0;
            int textNoResultNum = 0;
            int preDicStartIdx = 0;

            // k starts at 1 because table 0 only collects failures.
            for (int k = 1; k < dtList.Count; k++)
            {
                // turn2 runs 1,2,3,4,1,… and turn1 rises each time turn2 returns to 1 after the
                // first table. Tables 1–4 use frame 0, 5–8 frame 1 and 29–32 frame 7. k = 6 gives
                // turn2 = 2 and turn1 = 2, so reading starts at index 7 + 256 = 263 of frame 1's
                // lists.
                turn2 = k % 4 == 0 ? 4 : k % 4;
                if (turn2 == 1)
                {
                    if (k == 1) { }
                    else
                        turn1++;//实际上从2开始算
                }


                //每一次的dicFrame索引开始值都与Frame0不同，可按退位追加
                int dicStartIdx = (7) + (turn2 - 1) * 256;

                //取出列名，赋值给全局变量（局部变量）
                DataTable dt2 = dtList[k];
                // Column names are found by substring, and a later match overwrites an earlier
                // one. A table lacking a match keeps the name found in a previous table.
                // judgeStrCol takes the last name containing "预期", which also matches the 预期变动
                // column, so column order decides where the change verdict lands.
                foreach (DataColumn dataColumn in dt2.Columns)
                {
                    if (dataColumn.ColumnName.Trim().Contains("长度") || dataColumn.ColumnName.Trim().Contains("字节"))
                    {
                        byteModbusCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Contains("clear"))
                    {
                        clearStrCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Equals("EE1"))
                    {
                        eeprom1StrCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Equals("EE2"))
                    {
                        eeprom2StrCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Equals("EE3"))
                    {
                        eeprom3StrCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Contains("预期变动"))
                    {
                        Predictable_changesCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Contains("默认") && !dataColumn.ColumnName.Trim().Contains("=默认值"))
                    {
                        eeq3DefaultValueStrCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Contains("下限"))
                    {
                        eeq3LowLimitStrCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Contains("上限"))
                    {
                        eeq3HighLimitStrCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Contains("测试结果"))
                    {
                        Cmpeeq3TestResultStrCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Contains("预期"))
                    {
                        judgeStrCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Contains("范围"))
                    {
                        EEQ3IsInColorCol = dataColumn.ColumnName;
                    }
                    if (dataColumn.ColumnName.Trim().Contains("=默认值"))
                    {
                        cmpEE3StrCol = dataColumn.ColumnName;
                    }
                }
                //每一列数据索引dicStartIdx=7
                foreach (DataRow dataRow in dt2.Rows)
                {
                    // Repeated header rows whose length cell contains "长度" are skipped, and the
                    // first row with an empty length cell ends the table.
                    if (dataRow[byteModbusCol].ToString().Trim().Contains("长度"))
                    {
                        continue;
                    }

                    //修改确定是否结束条目索引
                    if (string.IsNullOrEmpty(dataRow[byteModbusCol].ToString()))
                    {
                        break;
                    }
                    //获取条目的字节数，例如：I32(32Bits)--4字节，I16(16Bits)--2字节，只保留数字
                    int currBytesNum = GetBytesNumFromStr(dataRow[byteModbusCol].ToString());
                    StringBuilder strClear = new StringBuilder();
                    StringBuilder strEE1 = new StringBuilder();
                    StringBuilder strEE2 = new StringBuilder();
                    StringBuilder strEE3 = new StringBuilder();
                    //在此处存入值dicFram数据结构里，根据dicStartIdx的值取得若干个dicFram中的值,将字符串进行处理
                    for (int i = dicStartIdx; i < dicStartIdx + currBytesNum; i++)
                    {
                        if (i > 1030)
                            break;
                        strClear.Append(dicFrame["EEclear"][turn1 - 1][i] + " ");
                        strEE1.Append(dicFrame["EE1"][turn1 - 1][i] + " ");
                        strEE2.Append(dicFrame["EE2"][turn1 - 1][i] + " ");
                        strEE3.Append(dicFrame["EE3"][turn1 - 1][i] + " ");

                        if (i == (dicStartIdx + currBytesNum - 1))
                        {
                            dicStartIdx = i + 1;
                            break;
                        }
                    }
                    // The four cells are overwritten with the freshly sliced text, replacing
                    // whatever they held.
                    dataRow[clearStrCol] = strClear.ToString();
                    dataRow[eeprom1StrCol] = strEE1.ToString();
                    dataRow[eeprom2StrCol] = strEE2.ToString();
                    dataRow[eeprom3StrCol] = strEE3.ToString();
                    //从判断EE1=EE2=EE3比较列的数据EE1=EE2===EE3中得到EE1 EE2 EE3的对比关系
                    (bool, bool) tempKey = GetCompCond(dataRow[Predictable_changesCol].ToString().Trim());
                    //将EE1 EE2 EE3的值存放到string{}中
                    string[] TestEE1EE2EE3 = new string[] { strEE1.ToString(), strEE2.ToString(), strEE3.ToString() };
                    //长度为2的，意为EE3的判断结果，EE0：默认值 EE范围：EE上下限判断结果
                    bool[] compEE3TestRes = new bool[2];
                    // A "nore" expectation sets both flags but writes no verdict and touches
                    // neither counter. The row keeps whatever 测试结果 it already had when MoveComp
                    // examines it.
                    if (dataRow[Predictable_changesCol].ToString().Contains("nore"))
                    {
                        for (int v = 0; v < compEE3TestRes.Length; v++)
                        {
                            compEE3TestRes[v] = true;
                        }
                    }
                    else
                    {
                        #region 测试结果

                        //判断EE3=默认值
                        if (dataRow[byteModbusCol].ToString().Trim().Contains("U"))
                        {
                            // A length cell containing "U" selects unsigned reading: EE3 goes
                            // through ConvertHexStringToUint, which throws on an empty cell or
                            // past four bytes, and the default through StrToU32. Other widths are
                            // signed: EE3 "FF FE " reads as -2, and a default "-2" (decimal, no
                            // "0x") also as -2, so they match.
                            if (ConvertHexStringToUint(dataRow[eeprom3StrCol].ToString().Trim()) != StrToU32(dataRow[eeq3DefaultValueStrCol].ToString().Trim()))
                            {
                                compEE3TestRes[0] = false;
                                dataRow[cmpEE3StrCol] = "FALSE";
                            }
                            else
                            {
                                compEE3TestRes[0] = true;
                                dataRow[cmpEE3StrCol] = "TRUE";
                            }
                        }
                        else
                        {
                            if (ByteArrStrToS32(dataRow[eeprom3StrCol].ToString().Trim()) != StrTOS32(dataRow[eeq3DefaultValueStrCol].ToString().Trim()))
                            {
                                compEE3TestRes[0] = false;
                                dataRow[cmpEE3StrCol] = "FALSE";
                            }
                            else
                            {
                                compEE3TestRes[0] = true;
                                dataRow[cmpEE3StrCol] = "TRUE";
                            }
                        }


                        //判断EE3范围
                        if (dataRow[eeq3LowLimitStrCol] != null && dataRow[eeq3HighLimitStrCol] != null)
                        {
                            // The range step runs only when both limits are non-blank. Otherwise
                            // compEE3TestRes[1] stays false and the row fails, with the range and
                            // change cells left unwritten.
                            if (!string.IsNullOrEmpty(dataRow[eeq3LowLimitStrCol].ToString()) && !string.IsNullOrEmpty(dataRow[eeq3HighLimitStrCol].ToString()))
                            {
                                if (dataRow[byteModbusCol].ToString().Trim().Contains("U"))
                                {
                                    // Both limits are inclusive: low "0", high "0x64" and EE3 "00
                                    // 32 " give 0 ≤ 50 ≤ 100, so the range cell becomes TRUE.
                                    if (StrToU32(dataRow[eeq3LowLimitStrCol].ToString()) <= ConvertHexStringToUint(dataRow[eeprom3StrCol].ToString()))
                                    {
                                        if (StrToU32(dataRow[eeq3HighLimitStrCol].ToString().Trim()) >= ConvertHexStringToUint(dataRow[eeprom3StrCol].ToString()))
                                        {
                                            // The range cell is written as soon as EE3 lies within
                                            // both limits, before and regardless of the relation
                                            // check.
                                            dataRow[EEQ3IsInColorCol] = "TRUE";
                                            //CompTripuleData()根据预期变动对EE1 EE2 EE3的关系进行比较
                                            //EE1==EE2==EE3
                                            //EE1==EE2!=EE3
                                            //EE1!=EE2==EE3
                                            //EE1!=EE2!=EE3
                                            if (CompTripuleData(TestEE1EE2EE3, tempKey))
                                            {
                                                // The second flag is set only when EE3 is in range
                                                // and the three reads show the expected relation. An
                                                // out-of-range value fails even if the relation
                                                // holds.
                                                compEE3TestRes[1] = true;
                                                dataRow[judgeStrCol] = "TRUE";
                                            }
                                            else
                                                dataRow[judgeStrCol] = "FALSE";
                                        }
                                        else
                                            dataRow[EEQ3IsInColorCol] = "FALSE";
                                    }
                                    else
                                        dataRow[EEQ3IsInColorCol] = "FALSE";
                                }
                                else
                                {
                                    // Same inclusive check with signed values; a limit without
                                    // "0x" is decimal, so low "-10" and high "10" accept EE3 "FF
                                    // FE " (-2).
                                    if (StrTOS32(dataRow[eeq3LowLimitStrCol].ToString()) <= ByteArrStrToS32(dataRow[eeprom3StrCol].ToString()))
                                    {
                                        if (StrTOS32(dataRow[eeq3HighLimitStrCol].ToString().Trim()) >= ByteArrStrToS32(dataRow[eeprom3StrCol].ToString()))
                                        {
                                            dataRow[EEQ3IsInColorCol] = "TRUE";
                                            //CompTripuleData()根据预期变动对EE1 EE2 EE3的关系进行比较
                                            //EE1==EE2==EE3
                                            //EE1==EE2!=EE3
                                            //EE1!=EE2==EE3
                                            //EE1!=EE2!=EE3
                                            if (CompTripuleData(TestEE1EE2EE3, tempKey))
                                            {
                                                compEE3TestRes[1] = true;
                                                dataRow[judgeStrCol] = "TRUE";
                                            }
                                            else
                                                dataRow[judgeStrCol] = "FALSE";
                                        }
                                        else
                                            dataRow[EEQ3IsInColorCol] = "FALSE";
                                    }
                                    else
                                        dataRow[EEQ3IsInColorCol] = "FALSE";
                                }
                            }
                        }//判断EE3范围
                        // The row passes only when EE3 equals the default and the
                        // range-and-relation check holds. Each verdict adds to the pass or fail
                        // count later written to the PDF.
                        if (compEE3TestRes[0] == true && compEE3TestRes[1] == true)
                        {
                            dataRow[Cmpeeq3TestResultStrCol] = "TRUE";
                            textResultNum++;
                        }
                        else
                        {
                            dataRow[Cmpeeq3TestResultStrCol] = "FALSE";
                            textNoResultNum++;
                        }

                        #endregion
                    }
                }//indicate each line

                //该方法为将不通过的条目插到第二个DataTable
                MoveComp(dtTemp, dt2);

            }//遍历从表

            // Each table's failing rows were appended to table 0 right after that table was
            // filled. The whole list, table 0 included, then goes to the Excel export, and the
            // counts go to StrToPDF, whose PDF task may still be running after this method
            // returns.
            ExcelHelper.RevertdtListToexcel(dtList);
            StrToPDF(textResultNum, textNoResultNum);
        }
    }
}
