/*
 * Counts success and failure flags in an upgrade log, section by section. Lines come from a file
 * or from a caller's list. SplitLogIntoSections cuts them at lines of asterisks into text blocks,
 * and AnalyzeLogSections scans each block for the flags given to the constructor. The result maps
 * each block's position, counted from 0, to its status and its matching lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Renrano.Shinebus.UI.AutoCal
{
    public class LogAnalyzerWithTimesAndLineIndex
    {
        /// <summary>
        /// These defaults are always replaced, since the only constructor assigns all three flags
        /// from its arguments.
        /// </summary>
        string successFlag = "输出升级结果-成功";
        string failureFlag = "输出升级结果-失败";
        string normalFlag = "输出升级结果-无";
        public LogAnalyzerWithTimesAndLineIndex(string successFlag, string failureFlag, string normalFlag)
        {
            this.successFlag = successFlag;
            this.failureFlag = failureFlag;
            this.normalFlag = normalFlag;
        }
        public Dictionary<int, LogAnalysisResult> MainLogAnalyzerFromFile(string path)
        {
            // Read the content of the log file
            string logContent = File.ReadAllText(path, System.Text.Encoding.Default);

            // Split the log content into lines
            string[] lines = logContent.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);


            // Split the log into sections based on the delimiter
            var sections = SplitLogIntoSections(lines.ToList());

            // Analyze each section and collect the results
            Dictionary<int, LogAnalysisResult> results = AnalyzeLogSections(sections);

            return results;
        }
        public Dictionary<int, LogAnalysisResult> MainLogAnalyzerFromStringList(List<string> lines)
        {
            // Split the log into sections based on the delimiter
            var sections = SplitLogIntoSections(lines);

            // Analyze each section and collect the results
            Dictionary<int, LogAnalysisResult> results = AnalyzeLogSections(sections);

            return results;
        }

        // 分片日志
        private List<string> SplitLogIntoSections(List<string> lines)
        {
            List<string> sections = new List<string>();
            List<string> currentSection = new List<string>();
            // Lines before the first marker are skipped because inSection is still false.
            bool inSection = false;

            foreach (var line in lines)
            {
                if (line.Contains("**************************"))
                {
                    if (inSection)
                    {
                        // Every marker after the first closes the current block, even an empty
                        // one. For [a, ***, b, c, ***, ***, d] the sections are "b" and "c"
                        // joined, then "", then "d", and a is dropped.
                        sections.Add(string.Join(Environment.NewLine, currentSection));
                    }
                    inSection = true;
                    currentSection = new List<string>();
                }
                else if (inSection)
                {
                    currentSection.Add(line);
                }
            }

            // The last block is kept only if it has lines, so a trailing marker adds nothing.
            if (currentSection.Count > 0)
            {
                sections.Add(string.Join(Environment.NewLine, currentSection));
            }

            return sections;
        }

        private Dictionary<int, LogAnalysisResult> AnalyzeLogSections(List<string> sections)
        {
            Dictionary<int, LogAnalysisResult> results = new Dictionary<int, LogAnalysisResult>();

            for (int i = 0; i < sections.Count; i++)
            {
                var section = sections[i];

                var lines = section.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                int failureTimes = 0;
                int successTimes = 0;

                List<string> successLines = new List<string>();
                List<string> failureLines = new List<string>();

                foreach (var line in lines)
                {
                    // Failure is tested first, so a line holding both flags counts only as a
                    // failure.
                    if (line.Contains(failureFlag))
                    {
                        failureTimes++;
                        failureLines.Add(line);
                    }
                    else if (line.Contains(successFlag))
                    {
                        successTimes++;
                        successLines.Add(line);
                    }
                }

                var result = new LogAnalysisResult();

                if (failureTimes > 0)
                {
                    result.Status = "失败";
                    result.FailureLines.AddRange(failureLines);
                }
                if (successTimes > 0)
                {
                    result.SuccessLines.AddRange(successLines);
                }

                // Together the three checks give "失败" for any failure, "成功" for successes without
                // failure, and "结果无" for a block with neither. For example, two success lines and
                // one failure line give "失败" with both line lists filled.
                if (failureTimes <= 0)
                {
                    result.Status = "成功";
                }

                if (failureTimes == 0 && successTimes == 0)
                {
                    result.Status = "结果无";
                }

                results[i] = result;
            }


            return results;
        }


    }
}
