// The interface CommunicationShinebus implements (registered in ShinebusHelperMainUI.RegisterSubUI).
using Renrano.Core;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Renrano.Shinebus.Common
{
    public interface ICommunicationShinebus
    {
        /// <summary>
        /// Callback slot that takes a port, a text and a TypeCommunication. Whoever holds the
        /// interface assigns it.
        /// </summary>
        Action<ServerSerialPort, string, TypeCommunication> PublicData { get; set; }

        /// <summary>
        /// Callback slot that takes a port and a batch of list-view rows.
        /// </summary>
        Action<ServerSerialPort, List<System.Windows.Forms.ListViewItem>> PublicListViewItem { get; set; }

        void Initial();

        /// <summary>
        /// Takes a queue of five-field tuples, one of which is a Color.
        /// </summary>
        void GetListViewItem(Queue<Tuple<string, string, Color, string, object>> QueueDatas);
    }
}
