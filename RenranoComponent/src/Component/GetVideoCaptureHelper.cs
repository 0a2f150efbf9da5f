using OpenCvSharp;
using System;

namespace Renrano.Component
{
    /// <summary>
    /// 使用OpenCvSharp在Winform开发中获取摄像头画面
    /// </summary>
    public class GetVideoCaptureHelper
    {
        public Mat imageOriginal = new Mat();
        public Mat imageSelected = new Mat();

        public Rect selection;
        public Point origin;
        public bool selectObject = false;
        public int trackObject = 0;
        public bool IsOpenVideo = false;

        private static readonly GetVideoCaptureHelper videoCaptureInstance = new GetVideoCaptureHelper();
        /// <summary>
        /// Returns the same instance on every read, so closeVideo through it stops the loop that
        /// openVideo through it started.
        /// </summary>
        public static GetVideoCaptureHelper getVideoCaptureInstance
        {
            get
            {
                return videoCaptureInstance;
            }
        }

        /// <summary>
        /// Static, so every instance shares one camera; closeVideo on an instance whose frame loop
        /// isn't running releases it for all.
        /// </summary>
        public static VideoCapture Cap = new VideoCapture();
        public void openVideo()
        {
            MainGetPic();
        }

        public void closeVideo()
        {
            // A running frame loop releases the camera itself when it ends; released here while
            // the loop reads on its own thread, the read crashes.
            if (!IsOpenVideo) Cap.Release();
            IsOpenVideo = false;
        }

        public static Action<string> OpenVideoAction { get; set; }
        /// <summary>
        /// Drag handler: while the button is held the selection follows the cursor, clipped to the
        /// frame so a drag past the edge cannot make an ROI outside the image.
        /// </summary>
        private void onMouse(MouseEventTypes @event, int x, int y, MouseEventFlags flags, IntPtr userData)
        {
            if (selectObject)
            {
                selection.X = Math.Min(x, origin.X);
                selection.Y = Math.Min(y, origin.Y);
                selection.Width = Math.Abs(x - origin.X);
                selection.Height = Math.Abs(y - origin.Y);

                // Intersecting with the frame keeps Width and Height non-negative and inside
                // bounds.
                selection &= new Rect(0, 0, imageOriginal.Cols, imageOriginal.Rows);
            }

            if (@event == MouseEventTypes.LButtonDown)
            {
                origin = new Point(x, y);
                selection = new Rect(x, y, 0, 0);
                selectObject = true;
            }

            if (@event == MouseEventTypes.LButtonUp)
            {
                selectObject = false;
                // A click without dragging leaves a zero-size selection and does not start
                // tracking.
                if (selection.Width > 0 && selection.Height > 0)
                    trackObject = -1;   // Set up CAMShift properties in main() loop
            }
        }

        /// <summary>
        /// Blocks the calling thread until ESC, closeVideo or an empty frame; histogram is built
        /// once from the first completed selection.
        /// </summary>
        public bool MainGetPic()
        {
            // parameters
            int hsize = 16;
            // OpenCV 8-bit hue runs 0 to 180, not 0 to 360.
            float[] hranges = { 0f, 180f };
            Rect trackWindow = new Rect();
            bool firstRender = false;

            Cap.Open(0);
            if (!Cap.IsOpened())
            {
                Console.WriteLine("摄像头打开失败.");
                this.IsOpenVideo = false;
                return false;
            }

            OpenVideoAction?.Invoke("摄像头已打开");
            // matrices
            Mat frame = new Mat();
            Mat bgr = new Mat();
            Mat hsv = new Mat();
            Mat saturation = new Mat();
            Mat hist = new Mat();
            Mat backproject = new Mat();

            Cv2.NamedWindow("CamShift Demo", WindowFlags.Normal);
            MouseCallback onMouse = new MouseCallback(this.onMouse);
            Cv2.SetMouseCallback("CamShift Demo", onMouse);

            IsOpenVideo = true;
            while (IsOpenVideo)
            {
                if (!Cap.Read(frame))
                {
                    // A failed read retries immediately rather than ending the loop.
                    continue;
                }
                if (frame.Empty()) break;

                // 复制到imageOriginal
                frame.CopyTo(imageOriginal);

                // Convert from BGR to HSV colorspace
                Cv2.CvtColor(imageOriginal, hsv, ColorConversionCodes.BGR2HSV);
                int saturationMIN = 10;
                // With 256 as the upper value bound, every value passes; only saturation of at
                // least 30 filters pixels.
                int saturationMAX = 256;
                // Select the pixels with enough "colouration" using the inRange function
                Cv2.InRange(hsv, new Scalar(0, 30, Math.Min(saturationMIN, saturationMAX)),
                    new Scalar(180, 256, Math.Max(saturationMIN, saturationMAX)), saturation);

                // Extract the hue image from the HSV array
                bgr.Create(hsv.Size(), hsv.Depth());
                int[] from_to = { 0, 0 };
                // Copies channel 0 of hsv into channel 0 of bgr, so bgr's first channel holds hue.
                Cv2.MixChannels(new[] { hsv }, new[] { bgr }, from_to);

                // Limit the range of hue image to [hsVmin, hueMax]
                Rangef[] hranges2 = new Rangef[] { new Rangef(hranges[0], hranges[1]), new Rangef(hranges[0], hranges[1]), new Rangef(hranges[0], hranges[1]) };
                if ((trackObject < 0))
                {
                    // firstRender stops later selections from rebuilding the histogram; once set,
                    // a new drag does not retarget.
                    if (!firstRender)
                    {

                        // Compute the histogram for the 0-Hue layer
                        Mat roi = new Mat(bgr, selection);

                        // Written to the working directory and overwritten on each run.
                        Cv2.ImWrite("selected_area.png", roi);
                        Console.WriteLine("图像已保存: selected_area.png");

                        Mat maskroi = new Mat(saturation, selection);
                        //直方图
                        Cv2.CalcHist(new[] { roi }, new[] { 0 }, maskroi, hist, 1, new[] { hsize }, new[] { new Rangef(0, 180) }, true);
                        Cv2.Normalize(hist, hist, 0, 255, NormTypes.MinMax);

                        trackWindow = selection;
                        trackObject = 1;


                        firstRender = true;
                    }
                }



                if (trackObject != 0)
                {
                    // Calculate the histogram and do the backprojection
                    var images = new[] { bgr }; // 确保是 Mat 数组  

                    //反射均衡化
                    Cv2.CalcBackProject(images, new[] { 0 }, hist, backproject, hranges2);
                    backproject &= saturation;

                    // Calculate the CAMSHIFT
                    RotatedRect trackBox = Cv2.CamShift(backproject, ref trackWindow, new TermCriteria(CriteriaTypes.Eps | CriteriaTypes.Count, 10, 1));

                    // re-adjust the trackWindow if it has vanished
                    if (trackWindow.Width * trackWindow.Height <= 1)
                    {
                        // Regrows a collapsed window by a sixth of the shorter side; for 640x480,
                        // r = (480+5)/6 = 80.
                        int cols = backproject.Cols, rows = backproject.Rows, r = (Math.Min(cols, rows) + 5) / 6;
                        trackWindow = new Rect(trackWindow.X - r, trackWindow.Y - r,
                            trackWindow.Width + 2 * r, trackWindow.Height + 2 * r) & new Rect(0, 0, cols, rows);
                        this.imageSelected = imageOriginal;
                    }

                    if (firstRender)
                    {
                        // Render the track on the user image copy window
                        Cv2.Rectangle(imageOriginal, trackBox.BoundingRect(), new Scalar(0, 255, 0), 2, LineTypes.AntiAlias, 0);
                    }
                }

                // Invert the area  in imageOriginal, to indicate the user selection 
                if (selectObject && selection.Width > 0 && selection.Height > 0)
                {
                    Mat roi = new Mat(imageOriginal, selection);
                    Cv2.BitwiseNot(roi, roi);
                }

                //动态更新图像
                Cv2.ImShow("CamShift Demo", imageOriginal);


                // WaitKey also pumps the HighGUI window; without it the image and mouse callback
                // would not update.
                char key = (char)Cv2.WaitKey(10);
                if (key == 27) // ESC -> exit
                {
                    break;
                }
            }

            Cap.Release();
            Cv2.DestroyWindow("CamShift Demo");
            IsOpenVideo = false;
            return true;
        }

    }
}
