/*
 * Feeds a WinForms ListView in virtual mode from an in-memory list capped at MaxShowCount items,
 * so the oldest item drops off once the cap is passed. AddVirtualItem appends and trims inside a
 * delegate passed to HelperWin.UpdateUI, then sets VirtualListSize. The list view then asks for
 * each visible row through the RetrieveVirtualItem handler, which reads the item back by index.
 * The class also carries a TimeUnit enum and a shared static colour list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Renrano.DuiHelpers;

namespace Renrano.Component
{
    public class HelperListView
    {
        public HelperListView(ListView listView)
        {
            this.listView = listView;
            // In virtual mode the list view holds no items itself; every row below VirtualListSize
            // must come from the RetrieveVirtualItem handler attached next.
            this.listView.VirtualMode = true;
            //设置listview第一个虚拟数据
            listView.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(listView1_RetrieveVirtualItem);
        }

        private ListView listView;
        /// <summary>
        /// Backing store kept oldest first, so a list index is exactly the row index the view asks
        /// for.
        /// </summary>
        List<ListViewItem> lviList = new List<ListViewItem>();

        /// <summary>
        /// Public and mutable cap, e.g. with 200 the 201st add removes index 0, leaving the count
        /// at 200.
        /// </summary>
        public int MaxShowCount = 200;

        private void listView1_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            try
            {
                
                // With nothing stored the handler returns and leaves e.Item unset.
                if (lviList == null || lviList.Count == 0)
                {
                    return;
                }
                e.Item = lviList[e.ItemIndex];
            }
            catch (Exception ex)
            {
                // Errors here, such as an index past the end of lviList, are shown through
                // DuiHelperMessage instead of propagating into the list view.
                DuiHelperMessage.DisplayException(ex);
            }
        }

        public void AddVirtualItem(ListViewItem item)
        {
            HelperWin.UpdateUI(listView, () =>
            {
                try
                {
                    lviList.Add(item);
                    //数据多于MaxShowCount条时，删除第一个数据


                    if (lviList.Count > this.MaxShowCount)
                    {
                        // Removing index 0 shifts every remaining item down by one, so every
                        // visible row moves up one place.
                        lviList.RemoveAt(0);
                    }
                    // Set after trimming so it always equals lviList.Count; a larger size would
                    // make the handler index past the list.
                    listView.VirtualListSize = lviList.Count;
                    return;
                }
                catch (Exception e)
                {

                }

            });

        }
        public enum TimeUnit
        {
            /// <summary>
            /// 秒
            /// </summary>
            s,
            /// <summary>
            /// 毫秒
            /// </summary>
            ms,
            /// <summary>
            /// 微秒
            /// </summary>
            us
        }

        /// <summary>
        /// Static and mutable, so all instances share it; its 33 entries include SaddleBrown twice,
        /// so there are 33 positions but only 32 distinct colours.
        /// </summary>
        public static List<System.Drawing.Color> ColorList = new List<System.Drawing.Color>
        {
            System.Drawing.Color.Blue,
            System.Drawing.Color.Red,
            System.Drawing.Color.Green,
            System.Drawing.Color.YellowGreen,
            System.Drawing.Color.Aqua,
            System.Drawing.Color.BlueViolet,
            System.Drawing.Color.Indigo,
            System.Drawing.Color.Aquamarine,
            System.Drawing.Color.OrangeRed,
            System.Drawing.Color.Sienna,
            System.Drawing.Color.SeaGreen,
            System.Drawing.Color.Black,
            System.Drawing.Color.OliveDrab,
            System.Drawing.Color.Purple,
            System.Drawing.Color.Brown,
            System.Drawing.Color.Navy,
            System.Drawing.Color.BurlyWood,
            System.Drawing.Color.MediumSpringGreen,
            System.Drawing.Color.Chocolate,
            System.Drawing.Color.Salmon,
            System.Drawing.Color.SaddleBrown,
            System.Drawing.Color.RoyalBlue,
            System.Drawing.Color.Coral,
            System.Drawing.Color.Crimson,
            System.Drawing.Color.Tomato,
            System.Drawing.Color.Cyan,
            System.Drawing.Color.Lime,
            System.Drawing.Color.MediumVioletRed,
            System.Drawing.Color.MidnightBlue,
            System.Drawing.Color.Olive,
            System.Drawing.Color.Orange,
            System.Drawing.Color.SaddleBrown,
            System.Drawing.Color.HotPink
        };

    }
}
