// BaseUC: the base of the assistant's data pages (UC_ThirdPartUpdate); Frm_MainForm stops the page it
// replaces through SetStop. Missing from the first commit; written from its callers.
using System.Windows.Forms;

namespace Renrano.ThirdPartAssistantProcess.UI
{
    public class BaseUC : UserControl
    {
        /// <summary>
        /// Stops what the page is doing (polling); pages that poll override it.
        /// </summary>
        public virtual void SetStop()
        {
        }
    }
}
