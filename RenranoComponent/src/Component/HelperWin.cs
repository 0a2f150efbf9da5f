// Added: the window helpers that the views of the tool set call (Renrano.Component.HelperWin):
// marshal work onto the UI thread, message boxes, double buffering, small state images and
// binding of combo boxes to the named lists of the settings store (DuiHelperSetting).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Renrano.DuiHelpers;

namespace Renrano.Component
{
    public static class HelperWin
    {
        /// <summary>
        /// Runs action on the thread that owns control and waits for it (at once when already there).
        /// </summary>
        public static void UpdateUI(this Control control, Action action)
        {
            if (control == null || action == null) return;
            if (control.InvokeRequired)
            {
                if (control.IsDisposed || !control.IsHandleCreated) return;
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Runs action(arg) on the thread that owns control.
        /// </summary>
        public static void UpdateUI<T>(this Control control, Action<T> action, T arg)
        {
            if (action == null) return;
            UpdateUI(control, () => action(arg));
        }

        public static void ShowMessage(string msg)
        {
            MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Switches the protected DoubleBuffered property of a grid on or off (less flicker).
        /// </summary>
        public static void DoubleBuffered(DataGridView dgv, bool setting)
        {
            DoubleBufferedControl(dgv, setting);
        }

        public static void DoubleBufferedControl(this Control control, bool setting)
        {
            if (control == null) return;
            PropertyInfo pi = control.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            pi?.SetValue(control, setting, null);
        }

        /// <summary>
        /// A small filled circle in the given colour, used as a state image in tree views.
        /// </summary>
        public static Bitmap GetBitmapEllipse(Color color)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush brush = new SolidBrush(color))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                g.FillEllipse(brush, 2, 2, 12, 12);
            }
            return bmp;
        }

        /// <summary>
        /// Fills a combo box with the settings list typename (members of ModelSetting).
        /// </summary>
        public static void BindingSettingSource(ComboBox cmb, string typename, string displayMember = null, string valueMember = null)
        {
            List<ModelSetting> list = DuiHelperSetting.GetDataType(typename);
            cmb.DataSource = list;
            cmb.DisplayMember = displayMember ?? "Value";
            cmb.ValueMember = valueMember ?? "Key";
        }

        /// <summary>
        /// Fills a grid combo column with the settings list typename, showing Value and storing Key.
        /// </summary>
        public static void BindingSettingSource2(DataGridViewComboBoxColumn col, string typename)
        {
            col.DataSource = DuiHelperSetting.GetDataType(typename);
            col.DisplayMember = "Value";
            col.ValueMember = "Key";
        }

        /// <summary>
        /// Fills a grid combo column with the settings list typename; the caller has set the members.
        /// </summary>
        public static void BindingSource2(DataGridViewComboBoxColumn col, string typename)
        {
            col.DataSource = DuiHelperSetting.GetDataType(typename);
        }
    }
}
