using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Renrano.DuiHelpers
{
    /// <summary>
    /// Conversions between bytes, hex text, numbers, dates, lists and tables.
    /// </summary>
    public static class DuiHelperConvert
    {
        /// <summary>
        /// Hex text, e.g. "01 AB", "01-AB" or "01AB", to bytes; separators are skipped.
        /// </summary>
        public static byte[] StrToHexByte(this string hexString)
        {
            string hex = Regex.Replace(hexString ?? "", "[^0-9A-Fa-f]", "");
            if (hex.Length % 2 != 0)
                hex = "0" + hex;
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }

        /// <summary>
        /// Same as StrToHexByte.
        /// </summary>
        public static byte[] StrToHexByteNew(string hexString)
        {
            return StrToHexByte(hexString);
        }

        /// <summary>
        /// Bytes to upper-case hex, length bytes from start (-1: to the end), joined by separator.
        /// </summary>
        public static string ByteToHexStr(this byte[] bytes, int start = 0, int length = -1, string separator = " ")
        {
            if (bytes == null)
                return "";
            if (length < 0 || start + length > bytes.Length)
                length = bytes.Length - start;
            var sb = new StringBuilder();
            for (int i = start; i < start + length; i++)
            {
                if (i > start)
                    sb.Append(separator);
                sb.Append(bytes[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// length bytes from start read high byte first, e.g. a Modbus frame's register address.
        /// </summary>
        public static int ByteToHighLow(this byte[] bytes, int start, int length)
        {
            int value = 0;
            for (int i = start; i < start + length; i++)
                value = (value << 8) | bytes[i];
            return value;
        }

        public static string BytesToHexString(byte[] bytes)
        {
            return ByteToHexStr(bytes, 0, -1, "");
        }

        public static string BytesToHexStringSplitByChar(byte[] bytes, string separator)
        {
            return ByteToHexStr(bytes, 0, -1, separator);
        }

        /// <summary>
        /// Two hex characters, e.g. "1F", to a byte.
        /// </summary>
        public static byte TwoHexCharsToByte(string hex)
        {
            return Convert.ToByte(hex, 16);
        }

        /// <summary>
        /// Four hex characters (high byte first), e.g. "01F4", to a number.
        /// </summary>
        public static int TwoByteToInt(string hex)
        {
            return Convert.ToInt32(hex, 16);
        }

        /// <summary>
        /// Hex text to the list of its byte values.
        /// </summary>
        public static List<int> ByteToLstInt(string hex)
        {
            return StrToHexByte(hex).Select(b => (int)b).ToList();
        }

        /// <summary>
        /// Two bytes at index to a signed 16-bit number; AisEndian: high byte first.
        /// </summary>
        public static short ByteToInt16(byte[] bytes, int index, bool AisEndian = true)
        {
            return AisEndian
                ? (short)((bytes[index] << 8) | bytes[index + 1])
                : (short)((bytes[index + 1] << 8) | bytes[index]);
        }

        /// <summary>
        /// Two bytes at index to an unsigned 16-bit number; false when there are not two bytes.
        /// </summary>
        public static (bool, ushort) ByteConvertUshort(byte[] bytes, bool isBigEndian, int index)
        {
            if (bytes == null || index < 0 || index + 1 >= bytes.Length)
                return (false, 0);
            ushort value = isBigEndian
                ? (ushort)((bytes[index] << 8) | bytes[index + 1])
                : (ushort)((bytes[index + 1] << 8) | bytes[index]);
            return (true, value);
        }

        /// <summary>
        /// Text to a date; an empty or unreadable text gives DateTime.MinValue.
        /// </summary>
        public static DateTime ConvertToDateTime(object value)
        {
            if (value is DateTime d)
                return d;
            DateTime result;
            if (value != null && DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                return result;
            if (value != null && DateTime.TryParse(value.ToString(), out result))
                return result;
            return DateTime.MinValue;
        }

        /// <summary>
        /// A value to int; null, DBNull or unreadable text gives 0.
        /// </summary>
        public static int ConvertToInt(object value)
        {
            if (value == null || value is DBNull)
                return 0;
            int result;
            if (int.TryParse(value.ToString(), out result))
                return result;
            double d;
            if (double.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                return (int)d;
            return 0;
        }

        /// <summary>
        /// Milliseconds as minutes and seconds, e.g. 75000 gives "1min15s".
        /// </summary>
        public static string getMin(this long milliseconds)
        {
            var span = TimeSpan.FromMilliseconds(milliseconds);
            return (int)span.TotalMinutes + "min" + span.Seconds + "s";
        }

        /// <summary>
        /// The numbers that a text holds, in order, e.g. "len 12 of 30" gives "12", "30".
        /// </summary>
        public static List<string> GetNumbers(string text)
        {
            return Regex.Matches(text ?? "", @"\d+").Cast<Match>().Select(m => m.Value).ToList();
        }

        /// <summary>
        /// A new T with the public properties of source copied by name.
        /// </summary>
        public static T TransReflection<T>(T source) where T : new()
        {
            T result = new T();
            foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                    p.SetValue(result, p.GetValue(source));
            }
            return result;
        }

        /// <summary>
        /// Rows to T objects: each column fills the writable property of the same name, converted
        /// to its type; empty cells keep the default.
        /// </summary>
        public static List<T> DataTableToList<T>(this DataTable table) where T : new()
        {
            var list = new List<T>();
            if (table == null)
                return list;
            var props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite && table.Columns.Contains(p.Name)).ToList();
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                foreach (var p in props)
                {
                    object cell = row[p.Name];
                    if (cell == null || cell is DBNull)
                        continue;
                    Type target = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    if (target.IsInstanceOfType(cell))
                        p.SetValue(item, cell);
                    else if (cell.ToString().Length == 0 && target != typeof(string))
                        continue;
                    else if (target.IsEnum)
                        p.SetValue(item, Enum.Parse(target, cell.ToString()));
                    else
                        p.SetValue(item, Convert.ChangeType(cell, target, CultureInfo.InvariantCulture));
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// As DataTableToList, but a cell that does not convert to its property's type is left at
        /// the default and reported as (property name, row index).
        /// </summary>
        public static List<T> DataTableToListHasAction<T>(this DataTable table, Action<string, int> onMismatch) where T : new()
        {
            var list = new List<T>();
            if (table == null)
                return list;
            var props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite && table.Columns.Contains(p.Name)).ToList();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                T item = new T();
                foreach (var p in props)
                {
                    object cell = table.Rows[i][p.Name];
                    if (cell == null || cell is DBNull || cell.ToString().Length == 0)
                        continue;
                    Type target = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    try
                    {
                        p.SetValue(item, target.IsInstanceOfType(cell) ? cell : target.IsEnum ? Enum.Parse(target, cell.ToString()) : Convert.ChangeType(cell, target, CultureInfo.InvariantCulture));
                    }
                    catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
                    {
                        onMismatch?.Invoke(p.Name, i);
                    }
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Objects to a table with one column per public property of the element type that holds a
        /// cell value (text, number, flag, enum, date).
        /// </summary>
        public static DataTable ListObjectToDataTable(this IEnumerable list)
        {
            var table = new DataTable();
            Type elementType = list.GetType().GetInterfaces().Concat(new[] { list.GetType() })
                .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(t => t.GetGenericArguments()[0]).FirstOrDefault();
            if (elementType == null)
            {
                foreach (var o in list)
                {
                    elementType = o.GetType();
                    break;
                }
            }
            if (elementType == null)
                return table;
            var props = elementType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType) is Type t
                    && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime))).ToList();
            foreach (var p in props)
                table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            foreach (var o in list)
            {
                var row = table.NewRow();
                foreach (var p in props)
                    row[p.Name] = p.GetValue(o) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
