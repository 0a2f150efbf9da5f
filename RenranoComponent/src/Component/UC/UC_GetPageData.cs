/*
 * Pages through a data set with first, previous, next, last and go-to buttons. The host sets
 * DataCount and PageSize, and PageTotal is recomputed from them on every read. Each navigation
 * click goes through the private PageIndex setter. That setter clamps the requested page, calls
 * the host's GetPageData callback with it, and then refreshes the "current/total" label.
 */
using Renrano.Component;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Renrano.Component.UC
{
    public partial class UC_GetPageData : UserControl
    {
        /// <summary>
        /// Host-assigned loader that receives the clamped one-based page number. While it is null,
        /// navigation still changes the stored index, but no data is loaded and the page label is
        /// not refreshed.
        /// </summary>
        public Action<int> GetPageData { get; set; }
        Color _FontColor;
        int _DataCount;
        int _PageSize;
        int _PageTotal;
        int _PageIndex;
        public UC_GetPageData()
        {
            InitializeComponent();
        }

        private void UC_GetPageData_Load(object sender, EventArgs e)
        {

        }
        [Browsable(true)]
        [Description("设置字体颜色")]
        public Color FontColor
        {
            get => _FontColor;
            set
            {
                _FontColor = value;
                lb_page.ForeColor = lb_up.ForeColor = lb_home.ForeColor = lb_end.ForeColor = lb_down.ForeColor = value;
            }
        }
        [Description("数据总数量")]
        public int DataCount
        {
            get => _DataCount;
            set
            {
                _DataCount = value;
                this.UpdateUI(() =>
                {
                    lb_page.Text = PageIndex + "/" + PageTotal;
                    toolStripLabel_totalPage.Text = $"  共{_DataCount}条";
                });

            }
        }
        [Description("页显示数量")]
        public int PageSize
        {
            get
            {
                // A size of zero or less falls back to 200 rows per page, which also keeps
                // PageTotal from dividing by zero.
                return _PageSize <= 0?200:_PageSize  ;
            }
            set
            {
                _PageSize = value;
                this.UpdateUI(() =>
                {
                    lb_page.Text = PageIndex + "/" + PageTotal;
                });
            }
        }
        [Description("总页数")]
        public int PageTotal
        {
            get
            {
                // Ceiling division: 450 rows at 200 per page leaves a remainder of 50, giving 2 +
                // 1 = 3 pages. Zero rows gives 0, which is reported as 1.
                if (DataCount % PageSize == 0)
                {
                    _PageTotal = DataCount / PageSize;
                }
                else
                {
                    _PageTotal = DataCount / PageSize + 1;
                }
                return _PageTotal <= 0 ? 1 : _PageTotal;
            }
        }
        [Description("当前页数")]
        public int PageIndex
        {
            get
            {
                return _PageIndex <= 0 ? 1 : _PageIndex;
            }
            private set
            {
                _PageIndex = value;
                // The lower bound is applied first and the upper bound second, so the result
                // always lies between 1 and PageTotal.
                if (_PageIndex <= 0) _PageIndex = 1;
                if (_PageIndex > PageTotal) _PageIndex = PageTotal;
                if (GetPageData != null)
                {
                    GetPageData(_PageIndex);
                    this.UpdateUI(() =>
                    {
                        lb_page.Text = PageIndex + "/" + PageTotal;
                    });
                }

            }
        }

        private void lb_home_Click(object sender, EventArgs e)
        {
            PageIndex = 1;
        }

        private void lb_up_Click(object sender, EventArgs e)
        {
            // On page 1 this computes 0, which the setter clamps back to 1, so the callback still
            // fires and reloads page 1.
            PageIndex--;

        }

        private void lb_down_Click(object sender, EventArgs e)
        {
            // On the last page the setter clamps the result back to PageTotal and reloads that
            // page.
            PageIndex++;

        }

        private void lb_end_Click(object sender, EventArgs e)
        {
            PageIndex = PageTotal;
        }

        private void lb_go_Click(object sender, EventArgs e)
        {

            // Non-numeric text is ignored, while numbers outside the range are clamped by the
            // PageIndex setter.
            if (int.TryParse(txt_num.Text, out int pageindex))
            {
                PageIndex = pageindex;
            }
        }

        private void txt_num_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != 8 && (e.KeyChar>'9'||e.KeyChar<'0'))
            {
                e.Handled = true;
            }
        }
    }
}
