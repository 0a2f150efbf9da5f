/*
 * Keeps crosshair state shared by every form instance and turns panel11 scrolling back on on
 * MouseLeave.
 */
using System;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class FrmSmartDetection : Form
    {
        private void Chart4_MouseLeave(object sender, EventArgs e)
        {
            panel11.AutoScroll = true;
        }

        /// <summary>
        /// Null means no crosshair position is stored.
        /// </summary>
        static double? CrossHairX = null;
        static double? CrossHairY = null;

        static private ZedGraph.LineObj xHairOld = new ZedGraph.LineObj();
        static private ZedGraph.LineObj yHairOld = new ZedGraph.LineObj();

        private delegate void setText();
    }
}
