/*
 * Runs hex2000.exe from the OutToHexTool folder beside the application to turn a .out file into a
 * hex file. It returns that file's full path, or null on bad input, a nonzero exit code or an
 * exception.
 */
namespace Selvatec.Coff
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Windows.Forms;

	public class Out2Hex
	{
		private Out2Hex()
		{
		}

		public static string Convert(string outfileName)
		{
			if (string.IsNullOrEmpty(outfileName) || !File.Exists(outfileName) || !outfileName.EndsWith(".out", true, null))
			{
				return null;
			}

			try
			{
				string exeFolder = Application.StartupPath + @"\OutToHexTool";
				var random = new Random();
				// The name is the current time to the second plus a number from 1 to 99; hex2000
				// writes the file into the tool folder, which is its working directory.
				string hexfilename = DateTime.Now.ToString("yyyyMMddHHmmss") + random.Next(1, 100).ToString() + ".hex";

				var startInfo = new ProcessStartInfo(exeFolder + @"\hex2000.exe")
				{
					Arguments = string.Format("\"{0}\"{1}\"{2}\"", outfileName, " -a -boot -sci8 -o ", hexfilename),
					CreateNoWindow = true,
					UseShellExecute = false,
					WorkingDirectory = exeFolder,
				};

				Process proc = Process.Start(startInfo);
				proc.WaitForExit();

				if (proc.ExitCode == 0)
				{
					proc.Close();
					return exeFolder + "\\" + hexfilename;
				}
				else
				{
					proc.Close();
					return null;
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message + ex.StackTrace);
			}

			return null;
		}
	}
}
