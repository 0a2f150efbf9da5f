/*
 * Holds process-wide static state shared by the CAN code: delegate slots that other code assigns
 * and invokes to pass symbol lists, received messages and status, the list of loaded configuration
 * names, and the two selectable CAN interface types.
 */
using Renrano.CANBasic.Models;
using Renrano.DuiHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Renrano.CANBasic.Helper
{
    public class HelperAction
    {
        public static Func<List<VM_Symbols>> ActionSavePackLstVMModel;
        public static Func<List<VM_Symbols>> ActionGetSystemLstVMModel;

        public static Func<List<VM_Symbols>> OnAgingPackReceivedMessage;

        public static string FileName;

        public static List<ModelSetting> FileNameList = new List<ModelSetting>();
        public static List<ModelSetting> Lst_CanType = new List<ModelSetting>
        {
            new ModelSetting{CN="Pcan",Key="Pcan",Value="1" },
            new ModelSetting{CN="CXcan",Key="CXcan",Value="2" }
        };

        /// <summary>
        /// BindingList wraps the given list rather than copying it, so this binding shows
        /// FileNameList as InitialConfigFile refills it. Edits made directly on the list raise no
        /// ListChanged events.
        /// </summary>
        public static BindingList<ModelSetting> Binding_FileNameList = new BindingList<ModelSetting>(FileNameList);
        public static BindingList<ModelSetting> Binding_CanType = new BindingList<ModelSetting>(Lst_CanType);

        public static Action<List<VM_Symbols>,string> OnGetReceivedMessage;
        // true连接上了，false掉线了
        public static Action<bool> OnCommunicationStatus;

        public static bool IsCanEdited = false;

        public static Action<int> OnErrorStatus;

        public static bool IsInitialPower = false;

        public static Action<VM_Symbols> OnShowSymbolList;

        public static int SaveFileNum = 1000;
    }
}
