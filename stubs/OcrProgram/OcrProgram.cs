// Stand-in for the external text-recognition program that ImageSender starts and feeds
// (RenranoOCRRec/PaddleOCRSharpDemo.exe): it prints its prompt, then reads one image path a line
// from its input and prints the text on that image as one line of JSON, the form the callers read:
// {"TextBlocks":[{"Text":"...","Score":0.93}, ...]}, one block a text line, its score the mean word
// confidence (0..1), recognised by Debian's tesseract-ocr (`tesseract IMAGE stdout tsv`); "exit"
// ends it. When recognition fails it prints no blocks and the error on stderr.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace OcrStandIn
{
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            Console.WriteLine("请输入内容（输入 'exit' 退出程序）：");
            string path;
            while ((path = Console.ReadLine()) != null && path.Trim() != "exit")
                Console.WriteLine(Recognise(path.Trim()));
        }

        private static string Recognise(string path)
        {
            var blocks = new List<string>();
            try
            {
                var start = new ProcessStartInfo("tesseract", "\"" + path + "\" stdout tsv")
                {
                    UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
                    StandardOutputEncoding = Encoding.UTF8
                };
                string tsv;
                using (var process = Process.Start(start))
                {
                    tsv = process.StandardOutput.ReadToEnd();
                    process.StandardError.ReadToEnd();
                    process.WaitForExit();
                }
                // Columns: level page block par line word left top width height conf text; level 5 is a word.
                var words = tsv.Split('\n').Skip(1).Select(l => l.TrimEnd('\r').Split('\t'))
                    .Where(f => f.Length >= 12 && f[0] == "5" && f[11].Trim().Length > 0);
                foreach (var line in words.GroupBy(f => f[1] + "/" + f[2] + "/" + f[3] + "/" + f[4]))
                {
                    string text = string.Join(" ", line.Select(f => f[11].Trim()));
                    double score = line.Average(f => double.TryParse(f[10], NumberStyles.Float, CultureInfo.InvariantCulture, out double c) ? c : 0) / 100;
                    blocks.Add("{\"Text\":\"" + Escape(text) + "\",\"Score\":" + score.ToString("0.###", CultureInfo.InvariantCulture) + "}");
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("error: " + ex.Message);
            }
            return "{\"TextBlocks\":[" + string.Join(",", blocks) + "]}";
        }

        private static string Escape(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
