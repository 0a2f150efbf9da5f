// The interface the screens and the main window get from IOC to build their parameter
// panels; UserControlCreate implements it (registered in ShinebusHelperMainUI.RegisterSubUI).
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Renrano.Shinebus.Common.Shinebus_interface
{
    public interface IUserControlCreate
    {
        List<DefaultFileModelMVVM> ToInitial(Type type, Control control, out Dictionary<string, List<ushort>> AddrsssList, int regCount, Action<TableLayoutPanel> TablePanelInvoked = null, Action<List<Control>> GetlistControl = null);

        List<DefaultFileModelMVVM> ToInitial(Type type, out Dictionary<string, List<ushort>> AddrsssList, int regCount, Action<TableLayoutPanel> TablePanelInvoked = null, Action<List<Control>> GetlistControl = null);

        void ResolveReceivedArrayData(List<DefaultFileModelMVVM> lstElectricInformationModel, List<int> ReceivedListData, ushort firstAdd, Control control, string sRecvCode);
    }
}
