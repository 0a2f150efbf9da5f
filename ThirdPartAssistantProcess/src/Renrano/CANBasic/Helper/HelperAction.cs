/*
 * Static hub shared by the CAN helpers and the UI. It holds delegate hooks for received messages,
 * status and symbol display, the lists of loaded definition files and CAN types with their
 * BindingList views, and a few global flags.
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
        //保存包的内容
        public static Func<List<VM_Symbols>> ActionSavePackLstVMModel;
        public static Func<List<VM_Symbols>> ActionGetSystemLstVMModel;
        public static Func<List<VM_Symbols>> OnAgingPackReceivedMessage;
       
        public static List<ModelSetting> FileNameList =new List<ModelSetting>();
        /// <summary>
        /// Two fixed entries, with Value 1 and 2.
        /// </summary>
        public static List<ModelSetting> Lst_CanType = new List<ModelSetting>()
        {
            new ModelSetting(){CN="Pcan",Key="Pcan",Value="1" },
              new ModelSetting(){CN="CXcan",Key="CXcan",Value="2"
        }
        };
        /// <summary>
        /// The BindingList wraps the FileNameList instance itself, so it holds the entries that
        /// InitialConfigFile adds directly to that list.
        /// </summary>
        public static BindingList<ModelSetting> Binding_FileNameList = new BindingList<ModelSetting>(FileNameList);
        public static BindingList<ModelSetting> Binding_CanType = new BindingList<ModelSetting>(Lst_CanType);
        
        public static string FileName;
        public static bool IsCanEdited = false;
        public static bool IsInitialPower = false;

        public static  Action<List<VM_Symbols>, string> OnGetReceivedMessage;
        public static Action<bool> OnCommunicationStatus;
        public static Action<int> OnErrorStatus;
        public static Action<VM_Symbols> OnShowSymbolList;
        
        public static int SaveFileNum = 1000;
    }
}
