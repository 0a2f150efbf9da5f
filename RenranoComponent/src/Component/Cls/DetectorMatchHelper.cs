/*
 * Runs image checks on the latest camera frame held by a GetVideoCaptureHelper: SIFT feature
 * matching against a template image read from disk, and red detection through two HSV thresholds,
 * plus conversion of the frame to a Bitmap. The detection and bitmap methods first check that the
 * capture object holds a frame and reports the camera open, and return false or null otherwise, so
 * the camera must be open before any detection can come back positive. The helper keeps no frame
 * of its own; each call reads imageOriginal at that moment, so results follow whatever frame the
 * capture object last stored.
 */
using OpenCvSharp;
using OpenCvSharp.Extensions;
using OpenCvSharp.Features2D;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Renrano.Component.Cls
{
    /// <summary>
    /// 检测参数匹配
    /// </summary>
    public class DetectorMatchHelper
    {
        /// <summary>
        /// 视屏工具对象
        /// </summary>
        GetVideoCaptureHelper _VideoCaptureHelper = GetVideoCaptureHelper.getVideoCaptureInstance;

        /// <summary>
        /// A static instance ready for shared use; the constructor stays public, and each instance
        /// takes its capture object from GetVideoCaptureHelper.getVideoCaptureInstance when it is
        /// created.
        /// </summary>
        public static readonly DetectorMatchHelper instanceDetector = new DetectorMatchHelper();

        /// <summary>
        /// 匹配画图对象检测参数匹配工具类的构造函数
        /// </summary>
        public DetectorMatchHelper()
        {

        }

        /// <summary>
        /// Reports only the capture object's open flag; it does not check whether a frame has
        /// arrived.
        /// </summary>
        public bool IsOpen() 
        {
            return _VideoCaptureHelper.IsOpenVideo;
        }

        /// <summary>
        /// 打开相机
        /// </summary>
        /// <returns></returns>
        public bool OPenVideoCap()
        {
            // Opens the camera only once; repeated calls return the current state.
            // MainGetPic runs until the window closes, and answers whether the camera opened.
            if(!_VideoCaptureHelper.IsOpenVideo)
                return _VideoCaptureHelper.MainGetPic();

            return _VideoCaptureHelper.IsOpenVideo;
        }

        /// <summary>
        /// 模板匹配及获取，图片信息
        /// </summary>
        /// <returns></returns>
        public (bool isDetected,Bitmap bitmap) MatchTemplate(string trainImagePath) 
        {
            Bitmap bitmap = null;
            // The template is read from disk on every call, even when no frame is available;
            // OpenCV returns an empty Mat when the file cannot be read.
            Mat imageTrain = Cv2.ImRead(trainImagePath);

            // Both a stored frame and an open camera are required; otherwise the result is (false,
            // null).
            if (_VideoCaptureHelper.imageOriginal != null && _VideoCaptureHelper.IsOpenVideo)
            {
                // The out argument is discarded, so the shared frame is left as it is; the result is
                // always returned without a bitmap.
                var isShow = MatchPicBySiftWithGray(GetMat(), imageTrain, out _);

                return (isShow, null);
            }
            return (false, bitmap);
        }

        /// <summary>
        /// OpenCvSharp 中Mat转Bitmap方法
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static Bitmap MatToBitmap(Mat mat)
        {
            // Builds a new Bitmap from the Mat's pixels.
            return BitmapConverter.ToBitmap(mat);
        }

        /// <summary>
        /// 模板匹配方法
        /// </summary>
        /// <param name="matSrc">原始图片基底</param>
        /// <param name="matTo">需要匹配的图片</param>
        /// <param name="resultMat">输出匹配图片</param>
        /// <returns></returns>
        public bool MatchPicBySiftWithGray(Mat matSrc, Mat matTo, out Mat resultMat)
        {
            // 进行灰度变换可提高识别速度
            using (var matSrc_des = new Mat())
            using (var matTo_des = new Mat())
            {
                // Both inputs go through BGR2GRAY, so they must be colour BGR images such as a
                // camera frame or a colour file read by ImRead.
                Mat gray_imageSrc = new Mat();
                Mat gray_imageTo = new Mat();

                Cv2.CvtColor(matSrc, gray_imageSrc, ColorConversionCodes.BGR2GRAY);
                Cv2.CvtColor(matTo, gray_imageTo, ColorConversionCodes.BGR2GRAY);

                KeyPoint[] keyPoints1;
                KeyPoint[] keyPoints2;
                // SIFT with no cap on keypoint count (0), 3 layers per octave, contrast threshold
                // 0.04, edge threshold 10 and sigma 1.6; the same detector describes both images
                // so their descriptors can be compared.
                using (var sift = SIFT.Create(0, 3, 0.04, 10, 1.6))
                {
                    sift.DetectAndCompute(gray_imageSrc, null, out keyPoints1, matSrc_des);
                    sift.DetectAndCompute(gray_imageTo, null, out keyPoints2, matTo_des);
                }
                // Brute-force L2 matching suits SIFT's float descriptors; cross-check is off
                // because KnnMatch with k = 2 must return the two nearest neighbours for the ratio
                // test below.
                using (var matcher = new BFMatcher(NormTypes.L2, false))
                {
                    var knnMatches = matcher.KnnMatch(matSrc_des, matTo_des, 2);

                    var srcP = new List<Point2f>();
                    var toP = new List<Point2f>();
                    var lstDMatch = new List<DMatch>();
                    // Entries with fewer than two neighbours cannot be ratio-tested and are
                    // skipped, as happens when the template yields a single descriptor.
                    foreach (var matches in knnMatches.Where(x => x.Length > 1))
                    {
                        // Ratio test at 0.5: a best distance of 100 passes when the second best is
                        // 250 (limit 125) but fails when it is 180 (limit 90).
                        if (matches[0].Distance < 0.5 * matches[1].Distance)
                        {
                            // QueryIdx indexes the frame keypoints and TrainIdx the template
                            // keypoints, following the argument order given to KnnMatch.
                            srcP.Add(keyPoints1[matches[0].QueryIdx].Pt);
                            toP.Add(keyPoints2[matches[0].TrainIdx].Pt);
                            lstDMatch.Add(matches[0]);
                        }
                    }
                    // resultMat is assigned before the early return so the out parameter is set on
                    // both exit paths; it stays an empty Mat either way.
                    resultMat = new Mat();
                    // Fewer than five surviving matches counts as not found; a homography needs at
                    // least four point pairs.
                    if (lstDMatch.Count < 5) return false;
                    List<Point2d> srcPoints2d = srcP.ConvertAll(Point2fToPoint2d);
                    List<Point2d> toPoints2d = toP.ConvertAll(Point2fToPoint2d);

                    var pic = new Mat();
                    // RANSAC with a 3-pixel reprojection threshold, up to 2000 iterations and
                    // 0.995 confidence; the inlier mask is written into pic.
                    if (srcPoints2d.Count > 0 && toPoints2d.Count > 0)
                        Cv2.FindHomography(srcPoints2d, toPoints2d, HomographyMethods.Ransac, 3, pic, 2000, 0.995);
                    // The answer depends only on the match count: any run that reaches this line
                    // returns true.
                    return true;
                }
            }
        }

        /// <summary>
        /// Widens float coordinates to double so the point lists fit the Point2d overload of
        /// FindHomography.
        /// </summary>
        public Point2d Point2fToPoint2d(Point2f point)
        {
            return new Point2d(point.X, point.Y);
        }

        /// <summary>
        /// 为图像添加文字
        /// </summary>
        /// <param name="image"></param>
        /// <param name="text"></param>
        /// <param name="color"></param>
        /// <param name="position"></param>
        private static void AddTextToImage(Mat image, string text, Scalar color, OpenCvSharp.Point? position = null)
        {
            // Default anchor is 10 pixels in from the left and 10 above the bottom edge; PutText
            // places the text's bottom-left corner there.
            var textPosition = position ?? new OpenCvSharp.Point(10, image.Height - 10);
            Cv2.PutText(image, text, textPosition, HersheyFonts.HersheySimplex, 0.3, color);
        }

        /// <summary>
        /// 判断图片是否存在红色
        /// </summary>
        /// <param name="srcImage"></param>
        /// <returns></returns>
        public (bool, Mat) IsRedDetectedWithMask(Mat srcImage)
        {
            Mat redMask = new Mat(); // 声明变量
            Mat redMask2 = new Mat(); // 声明变量
            // Red sits at both ends of OpenCV's 0–180 hue scale, so two masks are built, hue 0–10
            // and 170–180, each needing saturation and value of at least 100.
            CountColorContours(srcImage, new Scalar(0, 100, 100), new Scalar(10, 255, 255), redMask); // 调用方法并传递变量
            CountColorContours(srcImage, new Scalar(170, 100, 100), new Scalar(180, 255, 255), redMask2); // 调用方法并传递变量

            // 合并两个红色范围的掩码
            Mat combinedMask = new Mat();
            Cv2.BitwiseOr(redMask, redMask2, combinedMask);

            // 腐蚀和膨胀操作，以去除噪点
            Cv2.Erode(combinedMask, combinedMask, null, iterations: 2);
            // Erode then dilate, two passes each with the default 3×3 kernel, removes specks a few
            // pixels across while restoring larger red regions, so a frame with only scattered red
            // pixels reports false.
            Cv2.Dilate(combinedMask, combinedMask, null, iterations: 2);

            // Any pixel left after cleaning counts as detected; the mask is returned so the caller
            // can show where red was found.
            int nonZeroPixels = Cv2.CountNonZero(combinedMask);
            return (nonZeroPixels > 0, combinedMask);
        }

        /// <summary>
        /// Fills the caller's mask in place with the InRange result for the given HSV bounds; the
        /// frame is converted to HSV on each call, so IsRedDetectedWithMask converts it twice.
        /// </summary>
        private void CountColorContours(Mat srcImage, Scalar lowerBound, Scalar upperBound, Mat mask)
        {
            Mat hsv = new Mat();
            Cv2.CvtColor(srcImage, hsv, ColorConversionCodes.BGR2HSV);
            Cv2.InRange(hsv, lowerBound, upperBound, mask);
            Cv2.FindContours(mask, out var contours, out var hierarchy, RetrievalModes.Tree, ContourApproximationModes.ApproxSimple);
        }

        /// <summary>
        /// 颜色匹配
        /// </summary>
        /// <returns></returns>
        public (bool isDetected, Bitmap bitmap) MatchColor()
        {
            Bitmap bitmap = null;
            Mat img = new Mat();
           
            if (_VideoCaptureHelper.imageOriginal != null && _VideoCaptureHelper.IsOpenVideo)
            {
                var resultValue = IsRedDetectedWithMask(_VideoCaptureHelper.imageOriginal);
                // The bitmap shows the single-channel cleaned mask, white where red was found, not
                // the camera image.
                bitmap = MatToBitmap(resultValue.Item2);
                return (resultValue.Item1, bitmap);
            }
            // With no frame or a closed camera this reports not detected with a null bitmap.
            return (false, bitmap);
        }

        /// <summary>
        /// Returns a new Bitmap of the current frame, or null when there is no frame or the camera
        /// is closed.
        /// </summary>
        public Bitmap GetBitmap()
        {
            if (_VideoCaptureHelper.imageOriginal != null && _VideoCaptureHelper.IsOpenVideo)
                return MatToBitmap(_VideoCaptureHelper.imageOriginal);
            
            return null;
        }

        /// <summary>
        /// Returns the shared frame reference without checking the open flag, so it may be null.
        /// </summary>
        public Mat GetMat()
        {
            return _VideoCaptureHelper.imageOriginal;
        }
    }
}
