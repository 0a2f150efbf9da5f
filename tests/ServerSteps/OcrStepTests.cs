using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Xunit;

namespace Tests.ServerSteps
{
    /// <summary>
    /// AutoCal's OCRRecognize step: the camera frame (the camera stand-in,
    /// stubs/Camera, serving the image named by RENRANO_CAMERA_IMAGE) is saved and read by the
    /// OCR program stand-in, through the runner's CommandProcesser as UITaskProcesser calls it.
    /// </summary>
    public class OcrStepTests : IDisposable
    {
        private readonly UC_SerialportControl link;

        public OcrStepTests()
        {
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            link = new UC_SerialportControl("逆变器485口", new Device(), new List<VM_UniformModelMVVMModel>());
            // the control installed a Windows Forms context on this thread that nothing pumps here
            SynchronizationContext.SetSynchronizationContext(null);
        }

        public void Dispose() => link.Dispose();

        [System.Runtime.InteropServices.DllImport("libdl.so.2")]
        static extern IntPtr dlopen(string file, int mode);

        /// <summary> Writes the camera's picture: black text on white, as a binary PPM. </summary>
        private static void WriteFrame(string path, string text)
        {
            using (var bitmap = new Bitmap(640, 160))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 40))
            {
                graphics.Clear(Color.White);
                graphics.DrawString(text, font, Brushes.Black, 30, 40);
                using (var file = File.Create(path))
                {
                    byte[] header = System.Text.Encoding.ASCII.GetBytes($"P6\n{bitmap.Width} {bitmap.Height}\n255\n");
                    file.Write(header, 0, header.Length);
                    for (int y = 0; y < bitmap.Height; y++)
                        for (int x = 0; x < bitmap.Width; x++)
                        {
                            Color c = bitmap.GetPixel(x, y);
                            file.Write(new[] { c.R, c.G, c.B }, 0, 3);
                        }
                }
            }
        }

        /// <summary>
        /// The frame loop (and its OpenCV window) ends when the camera's flag drops, so it doesn't outlive the test. A method of
        /// its own: Mono runs the camera's static constructors when it compiles a method that names them, before the dlopen.
        /// </summary>
        private static void StopCamera(Task camera)
        {
            var helper = (GetVideoCaptureHelper)typeof(DetectorMatchHelper).GetField("_VideoCaptureHelper", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DetectorMatchHelper.instanceDetector);
            helper.IsOpenVideo = false;
            camera.Wait(5000);
        }

        /// <summary>The camera opened through GetVideoCaptureHelper's instance ends its frame loop when closed through it.</summary>
        [Fact]
        public void TheCameraOpenedThroughTheHelperStopsWhenClosedThroughIt()
        {
            WriteFrame(Environment.GetEnvironmentVariable("RENRANO_CAMERA_IMAGE"), "VOLTAGE 230V");
            dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libOpenCvSharpExtern.so"), 2 | 0x100);
            OpenAndCloseCamera();
        }

        /// <summary>A method of its own, as StopCamera.</summary>
        private static void OpenAndCloseCamera()
        {
            Task camera = Task.Run(() => GetVideoCaptureHelper.getVideoCaptureInstance.openVideo());
            Assert.True(SpinWait.SpinUntil(() => GetVideoCaptureHelper.getVideoCaptureInstance.IsOpenVideo, 20000), "camera not open");
            GetVideoCaptureHelper.getVideoCaptureInstance.closeVideo();
            Assert.True(camera.Wait(5000), "the frame loop goes on");
        }

        [Fact]
        public async Task AnOcrStepPassesWhenTheCameraShowsTheCompareValueAndTimesOutWhenNot()
        {
            string image = Environment.GetEnvironmentVariable("RENRANO_CAMERA_IMAGE");
            Assert.False(string.IsNullOrEmpty(image), "run with the camera stand-in: LD_PRELOAD=libcamerashim.so and RENRANO_CAMERA_IMAGE set (stubs/Camera)");
            WriteFrame(image, "VOLTAGE 230V");
            // the OCR program where the camera button's download puts it, started as it starts it
            string programDir = Path.Combine(UCAutoUpdateVerSec.extractDirectory, "RenranoOCRRec");
            bool madeProgram = !Directory.Exists(programDir);
            Directory.CreateDirectory(programDir);
            string program = Path.Combine(programDir, "PaddleOCRSharpDemo.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PaddleOCRSharpDemo.exe"), program, true);
            UCAutoUpdateVerSec.imageSender = new ImageSender(program);
            UCAutoUpdateVerSec.imageSender.Start();
            Task camera = Task.CompletedTask;
            try
            {
                // xunit loads OpenCvSharp.dll from a shadow copy, where Mono doesn't look for the native library
                dlopen(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libOpenCvSharpExtern.so"), 2 | 0x100);
                // the camera runs its frame loop on the thread that opens it, as the camera button does (which then waits 10 s)
                camera = Task.Run(() => DetectorMatchHelper.instanceDetector.OPenVideoCap());
                Assert.True(SpinWait.SpinUntil(() => DetectorMatchHelper.instanceDetector.IsOpen() && !DetectorMatchHelper.instanceDetector.GetMat().Empty(), 20000), "no camera frame");

                var row = new VM_AutoUConfigueModel
                {
                    step_index = "1", step_name = "识别电压", com_port = "网络", instruction = "OCRRecognize", update_Type = "1",
                    compare_value = "230V", interval_time = "100", maximum_number_of_retries = "1", NameTable = "测试",
                };
                await link.commandProcesser.LongRunningIsOCRRecognize_Async(CancellationToken.None, row);
                Assert.Contains("VOLTAGE 230V", row.output_value);
                Assert.True(File.Exists(Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "TemplateImages", "OCRoutput.png")));

                // text that isn't on the frame: one pass, then the step times out
                row.compare_value = "999V";
                await Assert.ThrowsAsync<TimeoutException>(() => link.commandProcesser.LongRunningIsOCRRecognize_Async(CancellationToken.None, row));
                Assert.Contains("VOLTAGE 230V", row.output_value);
            }
            finally
            {
                StopCamera(camera);
                UCAutoUpdateVerSec.imageSender.Terminate();
                if (madeProgram)
                    Directory.Delete(programDir, true);
            }
        }
    }
}
