/*
 * An immutable label for a curve: the text to show and the canvas y at which to draw it, both
 * fixed at construction.
 */
namespace Oscilloscope.Curve
{
    class CurveVerPosIndicator
    {

        private float yLocInCanvas;

        private string text;



        public float YLocInCanvas
        {

            get { return yLocInCanvas; }

        }



        public string Text
        {

            get { return text; }

        }



        public CurveVerPosIndicator(float yLocInCanvas, string text)
        {

            this.yLocInCanvas = yLocInCanvas;

            this.text = text;

        }

    }

}
