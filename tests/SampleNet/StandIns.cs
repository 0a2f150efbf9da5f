/*
 * Builds a temporary program folder by copying the test output, its x64 and arm64 folders and its
 * DLL folder, compiles the embedded runner source against the copied SampleNet.exe into
 * SampleRun.exe, and starts the Python oscilloscope script, waiting for its "ready" line. Run then
 * starts the runner under mono in that folder, one job per process, and returns its output. The
 * runner reaches FormWelbetor's private members by reflection and, in the open and model jobs,
 * uses a timer to close forms titled SampleNet, printing "message" for each. Dispose kills the
 * script and deletes the folder.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tests.SampleNet
{
    /// <summary>
    /// Starts the network oscilloscope stand-in and lays out a folder in which the viewer's jobs run
    /// in their own process: FormWelbetor finds its DLL folder from the executable's path (the part
    /// before "Sample"), which the test host's path doesn't have.
    /// </summary>
    public sealed class SampleNetFixture : IDisposable
    {
        /// <summary>
        /// Fixed command port of the fixture's script; the capture test passes it to the runner.
        /// </summary>
        public const int CommandPort = 42310;
        /// <summary>
        /// A new GUID per fixture keeps separate runs out of each other's folders.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "samplenet-tests-" + Guid.NewGuid().ToString("N"));
        public string FtpRoot => Path.Combine(Root, "ftp");
        public string ProgramDir => Path.Combine(Root, "Sample");
        private readonly Process oscilloscope;

        const string RunnerSource = @"
using System;
using System.Reflection;
using System.Windows.Forms;
using SampleNet;
static class SampleRun
{
    [STAThread]
    static void Main(string[] a)
    {
        BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
        if (a[0] == ""open"")
        {
            var f = new FormWelbetor();
            // a message box of DispWave's is closed as in the ""model"" job
            var timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) => { for (int i = Application.OpenForms.Count - 1; i >= 0; i--) if (Application.OpenForms[i].Text == ""SampleNet"") { Console.WriteLine(""message""); Application.OpenForms[i].Close(); } };
            timer.Start();
            string dll = (string)typeof(FormWelbetor).GetMethod(""GetDLLPath"", bf).Invoke(f, new object[] { a[1] });
            typeof(FormWelbetor).GetMethod(""DispWave"", bf, null, new[] { typeof(string), typeof(string) }, null).Invoke(f, new object[] { a[1], dll });
            ((PictureBox)typeof(FormWelbetor).GetField(""wavePictureBox"", bf).GetValue(f)).Image.Save(a[2]);
        }
        else if (a[0] == ""capture"")
        {
            var v = new FormWelbetor().GetDispWaveCheck(a.Length > 2 ? a[2] : ""127.0.0.1"", int.Parse(a[1]), 625000, 50, 201, 50);
            Console.WriteLine(v == null ? ""null"" : v.StringBuilderPass.ToString());
        }
        else if (a[0] == ""model"")
        {
            // openbutton_Click's path: GetDLLPath, whose message box this closes
            var timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) => { for (int i = Application.OpenForms.Count - 1; i >= 0; i--) if (Application.OpenForms[i].Text == ""SampleNet"") { Console.WriteLine(""message""); Application.OpenForms[i].Close(); } };
            timer.Start();
            Console.WriteLine(""["" + typeof(FormWelbetor).GetMethod(""GetDLLPath"", bf).Invoke(new FormWelbetor(), new object[] { a[1] }) + ""]"");
        }
        else if (a[0] == ""plot"")
        {
            var data = new double[12500];
            for (int i = 0; i < data.Length; i++) data[i] = 311 * Math.Sin(2 * Math.PI * 50 * i / 625000.0);
            var timer = new Timer { Interval = 1500 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                Form form = Application.OpenForms[0];
                Control plot = form.Controls[1];
                using (var bmp = new System.Drawing.Bitmap(plot.Width, plot.Height))
                {
                    plot.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, plot.Width, plot.Height));
                    bmp.Save(a[1]);
                }
                Console.WriteLine(form.Text);
                form.Close();
            };
            timer.Start();
            new WaveformPlotter(data, 625000).PlotVoltageWaveform(null);
        }
    }
}";

        public SampleNetFixture()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(ProgramDir);
            // The DLL folder sits at Root, beside the Sample folder, not inside it.
            Directory.CreateDirectory(Path.Combine(Root, "DLL"));
            // Only top-level files are copied here; the native folders and DLL are handled
            // separately below.
            foreach (string f in Directory.GetFiles(bin))
                File.Copy(f, Path.Combine(ProgramDir, Path.GetFileName(f)));
            foreach (string dir in new[] { "x64", "arm64" })
                if (Directory.Exists(Path.Combine(bin, dir)))
                {
                    Directory.CreateDirectory(Path.Combine(ProgramDir, dir));
                    foreach (string f in Directory.GetFiles(Path.Combine(bin, dir)))
                        File.Copy(f, Path.Combine(ProgramDir, dir, Path.GetFileName(f)));
                }
            // Directory.GetFiles throws if the test output has no DLL folder, so the fixture fails
            // to start without one.
            foreach (string f in Directory.GetFiles(Path.Combine(bin, "DLL")))
                File.Copy(f, Path.Combine(Root, "DLL", Path.GetFileName(f)));

            // SampleNet.exe is referenced from the copy in ProgramDir, and SampleRun.exe is
            // written beside it, so the runner loads that same copy when it runs.
            var options = new CompilerParameters(new[] { "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll", Path.Combine(ProgramDir, "SampleNet.exe") }, Path.Combine(ProgramDir, "SampleRun.exe")) { GenerateExecutable = true };
            CompilerResults compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, RunnerSource);
            // Only the first compiler error is reported, which is enough to fail every test in the
            // class early.
            if (compiled.Errors.HasErrors)
                throw new InvalidOperationException(compiled.Errors[0].ToString());

            oscilloscope = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                $"\"{Path.Combine(RepoDir(), "stubs", "NetworkOscilloscope", "network_oscilloscope.py")}\" --port {CommandPort} --root \"{FtpRoot}\" --dip-start 0.06 --dip-length 0.06 --dip-level 0.5")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Reading stderr asynchronously with an empty handler drains it, so a full pipe cannot
            // block the script.
            oscilloscope.ErrorDataReceived += (s, e) => { };
            oscilloscope.BeginErrorReadLine();
            // ReadLine blocks until the script prints its first line; anything but "ready" stops
            // the fixture.
            if (oscilloscope.StandardOutput.ReadLine() != "ready")
                throw new InvalidOperationException("the oscilloscope stand-in did not start");
            // The rest of stdout is drained for the same reason, on a background thread so it
            // cannot keep the test host alive.
            new Thread(() => oscilloscope.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Runs the job runner in ProgramDir and returns what it printed.
        /// </summary>
        public string Run(params string[] args)
        {
            // Arguments are joined with single spaces without quoting, so each must be free of
            // spaces.
            var start = new ProcessStartInfo("mono", "SampleRun.exe " + string.Join(" ", args))
            { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = ProgramDir };
            using (Process p = Process.Start(start))
            {
                // Output is read to the end before waiting, so the runner cannot stall on a full
                // pipe; ReadToEnd returns once the runner closes stdout.
                string output = p.StandardOutput.ReadToEnd();
                // A runner still alive after 60 s is killed, and whatever it printed is returned
                // anyway.
                if (!p.WaitForExit(60000))
                    p.Kill();
                return output;
            }
        }

        /// <summary>
        /// The repository folder, from where this source file was compiled.
        /// </summary>
        public static string RepoDir([System.Runtime.CompilerServices.CallerFilePath] string source = null)
        {
            // CallerFilePath is filled in at compile time with the path of this file,
            // tests/SampleNet/StandIns.cs, so two folders up is the repository root.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
        }

        public void Dispose()
        {
            // Kill is called only on a running process; the wait is capped at 5 s.
            if (!oscilloscope.HasExited)
                oscilloscope.Kill();
            oscilloscope.WaitForExit(5000);
            Thread.Sleep(100);
            // A brief pause comes first, and an IOException from the delete is swallowed, so
            // leftover files do not fail the run.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
