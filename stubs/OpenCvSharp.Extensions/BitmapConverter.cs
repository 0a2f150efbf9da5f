// Stand-in for OpenCvSharp.Extensions.BitmapConverter (OpenCvSharp4.Extensions is not served by
// the package registry). Only what the project calls: Mat to System.Drawing.Bitmap, by encoding
// the image as PNG with the served OpenCvSharp4 and decoding it with System.Drawing.
using System;
using System.Drawing;
using System.IO;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        /// <summary>A new Bitmap with the pixels of an 8-bit, 1-, 3- or 4-channel Mat (BGR order).</summary>
        public static Bitmap ToBitmap(Mat src)
        {
            if (src == null)
            {
                throw new ArgumentNullException(nameof(src));
            }
            if (src.Empty())
            {
                throw new ArgumentException("The Mat is empty.", nameof(src));
            }
            if (src.Depth() != MatType.CV_8U)
            {
                throw new NotSupportedException($"Mat depth {src.Depth()} is not 8-bit.");
            }
            Cv2.ImEncode(".png", src, out byte[] png);
            using (var stream = new MemoryStream(png))
            using (var decoded = new Bitmap(stream))
            {
                return new Bitmap(decoded);
            }
        }
    }
}
