/*
 * Splits a plain-text log into blocks separated by lines of asterisks, then labels each block by
 * whether it contains the failure or success marker text. Both public entry points, from a file or
 * from a list of lines, run SplitLogIntoSections and then AnalyzeLogSections. The result is a
 * dictionary keyed by each block's zero-based position. LogParser works separately: it pulls the
 * step index number out of one log string into a LogEntry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary>
    /// LogEntry 类表示一条日志记录的基本结构。
    /// 它包含了时间戳、工步索引和升级结果等字段。
    /// </summary>
    public class LogEntry
    {
        /// <summary>
        /// ParseLog sets only StepIndex, so Timestamp keeps its default value and UpgradeResult
        /// stays null unless a caller fills them.
        /// </summary>
        public DateTimeOffset Timestamp { get; set; }
        public int StepIndex { get; set; }

        /// <summary>
        /// 读取文本为升级结果
        /// </summary>
        public string UpgradeResult { get; set; }

    }

    /// <summary>
    /// LogParser 类提供了解析日志数据的便捷方法。
    /// 它包含一个静态方法ParseLog，该方法接受一条日志文本，提取其中的工步索引，并返回一个LogEntry对象。
    /// </summary>
    public class LogParser
    {
        public static LogEntry ParseLog(string log)
        {
            // Null and empty strings fail here; a whitespace-only string gets past this check and
            // then fails the regex with FormatException.
            if (string.IsNullOrEmpty(log)) { throw new ArgumentException("Invalid log string"); }

            int StepIndex = -1;
            // Regex.Match takes the first occurrence only, so "当前工步索引:12" yields 12, while a space
            // after the colon does not match.
            string pattern_StepIndex = @"当前工步索引:(\d+)";
            Match match_Line_Index = Regex.Match(log, pattern_StepIndex);
            if (match_Line_Index.Success)
            {
                // The pattern accepts any number of digits, so a value beyond int range makes
                // int.Parse throw OverflowException.
                StepIndex = int.Parse(match_Line_Index.Groups[1].Value);
            }
            else
            {
                throw new FormatException("无法解析日志中的工步索引");
            }

            return new LogEntry { StepIndex = StepIndex };
        }
    }

    /// <summary>
    /// 通过关键字 来分析升级结果
    /// </summary>
    public class LogAnalyzer
    {
        //! 使用时，请修改工步结束点的识别标志
        //! 以适应用户的逻辑
        string successFlag = "输出升级结果-成功";
        /// <summary>
        /// Flags are matched with string.Contains, which is an ordinal substring test; the
        /// constructor replaces all three defaults.
        /// </summary>
        string failureFlag = "输出升级结果-失败";
        string NornalFlag = "输出升级结果-无";

        public LogAnalyzer
        (string successFlag,
        string failureFlag,
        string nornalFlag)
        {
            this.successFlag = successFlag;
            this.failureFlag = failureFlag;
            this.NornalFlag = nornalFlag;
        }

        /// <summary>
        /// 主函数，从文件里读取内容到dictionary。
        /// </summary>
        public Dictionary<int, string> MainLogAnalyzerFromFile(string path)
        {
            // Text is decoded with Encoding.Default, so the file has to be in that encoding for
            // the Chinese flags to match.
            string text = File.ReadAllText(path, Encoding.Default);
            // Splitting uses only Environment.NewLine, so line endings of another style leave
            // several lines joined into one; blank lines are dropped here, unlike the list
            // overload, which keeps them.
            string[] lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            List<string> sections = SplitLogIntoSections(lines.ToList());
            return AnalyzeLogSections(sections);
        }


        /// <summary>
        /// 主函数，从List<string>获取内容到dictionary。
        /// </summary>
        public Dictionary<int, string> MainLogAnalyzerFromStringList(List<string> lines)
        {
            List<string> sections = SplitLogIntoSections(lines);
            return AnalyzeLogSections(sections);
        }

        // 将日志分割为多个段落
        private List<string> SplitLogIntoSections(List<string> lines)
        {
            List<string> sections = new List<string>();
            List<string> currentSection = new List<string>();
            // Once set at the first separator line, isFirst stays true; every line before that
            // first separator is discarded.
            bool isFirst = false;

            foreach (var line in lines)
            {
                // 检查逻辑块的开始标志---以此作为分隔符
                if (line.Contains("**************************"))
                {
                    if (isFirst)
                    {
                        // Each separator after the first flushes the current block even when it is
                        // empty, so lines [*, A, *, *, B] give sections "A", "", "B".
                        sections.Add(string.Join(Environment.NewLine, currentSection));
                    }
                    isFirst = true;
                    currentSection = new List<string>();
                    // 开始新的逻辑块
                }
                else
                {
                    if (isFirst)
                    {
                        currentSection.Add(line);
                    }
                }
            }

            // 检查最后一个逻辑块是否完整
            if (currentSection.Count > 0)
            {
                sections.Add(string.Join(Environment.NewLine, currentSection));
            }

            return sections;
        }
        // 分析每个逻辑块。
        private Dictionary<int, string> AnalyzeLogSections(List<string> sections)
        {
            // An empty section list returns an empty dictionary.
            Dictionary<int, string> logDictionary = new Dictionary<int, string>();

            for (int i = 0; i < sections.Count; i++)
            {
                // 分析每个段落
                string[] lines = sections[i].Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                bool isFailureLog = false;
                bool isSuccessLog = false;

                foreach (var line in lines)
                {
                    // 检查逻辑块的特征---以此作为升级结果的分析
                    if (line.Contains(this.failureFlag)) { isFailureLog = true; }
                    else if (line.Contains(this.successFlag)) { isSuccessLog = true; }
                }

                // 记录该逻辑块的分析结果
                if (isFailureLog) { logDictionary[i] = "失败"; }
                else if (isSuccessLog) { logDictionary[i] = "成功"; }
                else { logDictionary[i] = "结果无"; }
            }

            return logDictionary;
        }
    }
}
