using System.Drawing;

namespace Renrano.Shinebus.Properties
{
    /// <summary>
    /// The images the main window reads by name. The original image files are not part of the
    /// sources, so each is a blank placeholder bitmap of the size the window uses it at.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank(int width, int height)
        {
            return new Bitmap(width, height);
        }

        internal static Bitmap max_blue { get { return Blank(24, 24); } }
        internal static Bitmap normal_blue { get { return Blank(24, 24); } }
        internal static Bitmap min_blue_ { get { return Blank(24, 24); } }
        internal static Bitmap close_blue { get { return Blank(24, 24); } }
        internal static Bitmap skin_change { get { return Blank(24, 24); } }
        internal static Bitmap system_solor_arrow1 { get { return Blank(64, 64); } }
        internal static Bitmap system_load_arrow1 { get { return Blank(64, 64); } }
        internal static Bitmap system_grid_arrow1 { get { return Blank(64, 64); } }
        internal static Bitmap system_bat_arrow3 { get { return Blank(64, 64); } }
        internal static Bitmap system_tobat_arrow3 { get { return Blank(64, 64); } }
        internal static Bitmap LF { get { return Blank(200, 150); } }
        internal static Bitmap HF { get { return Blank(200, 150); } }
        internal static Bitmap HV { get { return Blank(200, 150); } }
        internal static Bitmap LV { get { return Blank(200, 150); } }
        internal static Bitmap 智能检测_click { get { return Blank(24, 24); } }
        // the window icon (GetHicon) and the menu tree's group icons
        internal static Bitmap logo { get { return Blank(32, 32); } }
        internal static Bitmap 调度服务 { get { return Blank(16, 16); } }
        internal static Bitmap 系统管理 { get { return Blank(16, 16); } }
        internal static Bitmap 通用导入 { get { return Blank(16, 16); } }
        internal static Bitmap 工作流设置 { get { return Blank(16, 16); } }
        internal static Bitmap 自研工作流 { get { return Blank(16, 16); } }
        internal static Bitmap 接口平台 { get { return Blank(16, 16); } }
        internal static Bitmap 基础数据管理 { get { return Blank(16, 16); } }
        internal static Bitmap 报表平台 { get { return Blank(16, 16); } }
        internal static Bitmap 数据分发 { get { return Blank(16, 16); } }
    }
}
