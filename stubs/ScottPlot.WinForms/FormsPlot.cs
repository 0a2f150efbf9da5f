// Stand-in for ScottPlot.WinForms.FormsPlot (the ScottPlot WinForms control is not served by the
// package registry). It is a plain control that owns a ScottPlot.Plot from the served ScottPlot
// package, renders it to a PNG at the control's size whenever it paints, and shows that image.
// Only what the project calls is here: the constructor and Plot (Dock, MouseMove... come from Control).
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ScottPlot.WinForms
{
    public class FormsPlot : Control
    {
        public Plot Plot { get; } = new Plot();

        public FormsPlot()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Width < 1 || Height < 1)
                return;
            // The render also stores the layout that Plot.GetCoordinates uses for mouse positions.
            byte[] png = Plot.GetImageBytes(Width, Height, ImageFormat.Png);
            using (var stream = new MemoryStream(png))
            using (var image = System.Drawing.Image.FromStream(stream))
            {
                e.Graphics.DrawImage(image, 0, 0, Width, Height);
            }
        }
    }
}
