/*
 * Holds the CAN tool's default settings as plain string fields and exposes them to the UI through
 * a view model. VM_CANDefaultSystemSetting keeps one CANDefaultSystemSetting in _DataModel. Each
 * forwarding property reads that object's field and writes it through the base Set, passing the
 * field by ref, so the model object is the only storage. Four properties carry UIHelp attributes
 * for the settings UI; the others have none.
 */
using Renrano.Core.Base;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers.MVVM; 
using System;
using System.Collections.Generic; 
using System.IO; 

namespace Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN
{ 
    public class CANDefaultSystemSetting:ViewModelBase
    {
        /// <summary>
        /// This is evaluated for each new instance: the current user's Desktop folder joined with a
        /// CANLogFiles subfolder. Path.Combine only builds the text and does not create the folder.
        /// </summary>
        public string CANSaveFilePath =System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "CANLogFiles");
        /// <summary>
        /// Flags are stored as text, with "false" as the default, rather than as bool.
        /// </summary>
        public string IsUseCustomLog = "false";
        public string IsStartAutoLog = "false";
        public string CANVisualParameterStylePCS = "";
        public string CANVisualParameterStyleBMS = "";
        public string CANParameterProfile = "PCS&BMS_CAN.sym";
        public string CANDeviceName = "SPH/A_TL";
    }
    public class VM_CANDefaultSystemSetting : ViewModelBase
    {
        public override object DataModel
        {
            get
            {
                return _DataModel;
            }
            set
            {
                // Null is replaced with a fresh default model, so this setter never stores null. A
                // non-null value of another type makes the cast throw InvalidCastException.
                if (value == null)
                {
                    value = new CANDefaultSystemSetting();
                }
                Set(ref _DataModel, (CANDefaultSystemSetting)value);
                // After the model is swapped, only CANVisualParameterStylePCS is announced by name
                // here. The other forwarding properties get no separate notice from this setter.
                RaisePropertyChanged("CANVisualParameterStylePCS");
            }
        }
        /// <summary>
        /// 系统数据 
        /// </summary>
        public CANDefaultSystemSetting _DataModel = null;

        public List<Model.CANDevciceNameProtocolNameModel> CANDevciceNameProtocolNameModellist  {get;set;} =new List<Model.CANDevciceNameProtocolNameModel>();
       
        public string ProtocolName {get;set;}=string.Empty;
        /// <summary>
        /// The default is a single string of five hex IDs separated by comma and space, not a
        /// parsed list.
        /// </summary>
        public string FixedCANID{get;set;} = "1AC3F1F3, 1AC4F1F3, 1AC5F1F3, 1AC6F1F3, 1AC7F1F3"; 
        /// <summary>
        ///  默认构造
        /// </summary>
        public VM_CANDefaultSystemSetting()
        {
            _DataModel = new CANDefaultSystemSetting();
        }

        /// <summary>
        /// 带参数构造
        /// </summary>
        /// <param name="n3608model"></param>
        public VM_CANDefaultSystemSetting(CANDefaultSystemSetting n3608model)
        {
            // The given model is stored as-is; unlike the DataModel setter, this path does not
            // replace null.
            _DataModel = n3608model;
        }

        #region UI_Pcs
        public string CANVisualParameterStylePCS
        {
            get { return _DataModel.CANVisualParameterStylePCS; }
            // The model's field is passed by ref, so whatever Set assigns lands in _DataModel
            // itself, and the getter reads it back from there.
            set { Set(ref _DataModel.CANVisualParameterStylePCS, value); }
        }

        public string CANVisualParameterStyleBMS
        {
            get { return _DataModel.CANVisualParameterStyleBMS; }
            set { Set(ref _DataModel.CANVisualParameterStyleBMS, value);}
        }


        /// <summary>
        /// The named arguments give the English group title and entry name and lay the entries out
        /// in three columns.
        /// </summary>
        [UIHelp("CAN系统信息", "  CAN参数配置文件", 1000f, 0f, 0f, null, CtrlType.硬件, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "CANParameterProfile", ColumnCount = 3)]
        public string CANParameterProfile
        {
            get { return _DataModel.CANParameterProfile; }
            set { Set(ref _DataModel.CANParameterProfile, value); }
        }
        public string CANDeviceName
        {
            get { return _DataModel.CANDeviceName; }
            set { Set(ref _DataModel.CANDeviceName, value); }
        }


        [UIHelp("CAN系统信息", "  是否采用自定义报文保存路径", 1000f, 0f, 0f, null, CtrlType.硬件, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "IsUseCustomLog", ColumnCount = 3)]
        public string IsUseCustomLog
        {
            get { return _DataModel.IsUseCustomLog; }
            set { Set(ref _DataModel.IsUseCustomLog, value); }
        }
         

        [UIHelp("CAN系统信息", "  是否保存数据", 1000f, 0f, 0f, null, CtrlType.硬件, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "IsStartAutoLog", ColumnCount = 3)]
        public string IsStartAutoLog
        {
            get { return _DataModel.IsStartAutoLog; }
            set { Set(ref _DataModel.IsStartAutoLog, value); }
        }


        /// <summary>
        /// Unlike the other attributed entries, this one uses the folder control kind instead of
        /// CtrlType.硬件.
        /// </summary>
        [UIHelp("CAN系统信息", "  CAN报文保存文件路径", 1000f, 0f, 0f, null, CtrlType.文件夹, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "CANSaveFilePath", ColumnCount = 3)]
        public string CANSaveFilePath
        {
            get { return _DataModel.CANSaveFilePath; }
            set { Set(ref _DataModel.CANSaveFilePath, value); }
        }

        #endregion
    }
}
