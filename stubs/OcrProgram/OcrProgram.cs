// Stand-in for the external text-recognition program that ImageSender starts and feeds
// (RenranoOCRRec/PaddleOCRSharpDemo.exe): it prints its prompt, then reads one image path a line
// from its input and prints the text on that image as one line, recognised by Debian's
// tesseract-ocr (`tesseract IMAGE stdout`); "exit" ends it. Without tesseract it prints the error.
using System;
using System.Diagnostics;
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
            try
            {
                var start = new ProcessStartInfo("tesseract", "\"" + path + "\" stdout")
                {
                    UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
                    StandardOutputEncoding = Encoding.UTF8
                };
                using (var process = Process.Start(start))
                {
                    string text = process.StandardOutput.ReadToEnd();
                    process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    return string.Join(" ", text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
                }
            }
            catch (Exception ex)
            {
                return "error: " + ex.Message;
            }
        }
    }
}
