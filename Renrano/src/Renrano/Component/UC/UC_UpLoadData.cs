// UC_UpLoadData's notice of the data upload's communication state (true: success), which the main
// window shows (ShinebusHelperMainUI subscribes ShowInformationHandler). Written from its callers.
using System;
using System.Windows.Forms;

namespace Renrano.Component.UploadData
{
    public class UC_UpLoadData : UserControl
    {
        public static Action<bool, string> GetCommunicateString;
    }
}
