/*
 * Base for mouse tools: each handler gets the drawing area, the event and the screen, and does
 * nothing unless a subclass overrides it.
 */
using System.Windows.Forms;

namespace Oscilloscope.Screen {
    abstract class MouseTool {
        public virtual void OnMouseDown(DrawArea drawArea, MouseEventArgs e, OscilloscopeScreen oscilloscope) { }

        public virtual void OnMouseMove(DrawArea drawArea, MouseEventArgs e, OscilloscopeScreen oscilloscope) { }

        public virtual void OnMouseUp(DrawArea drawArea, MouseEventArgs e, OscilloscopeScreen oscilloscope) { }
    }
}
