// Added: the hand-off between the oscilloscope record code and the views: decoded frames go out
// through ActionRecCom; isstop tells the record writer that capture has stopped.
using System;
using System.Collections.Generic;

namespace Renrano.Component.Oscilloscope
{
    public static class OscilloscopeAction
    {
        /// <summary>
        /// A batch of decoded frames and the time of the batch.
        /// </summary>
        public static Action<List<OscilloscopeModel>, double> ActionRecCom;

        /// <summary>
        /// True while capture is stopped; the writer writes its queued messages then.
        /// </summary>
        public static bool isstop = false;
    }
}
