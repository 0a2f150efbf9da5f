/*
 * A view model that exposes selected string fields of a PMModelcs as UI-bound properties. Each
 * property reads from and writes to whichever PMModelcs is currently held in _DataModel. The
 * UIHelpAttribute on each property carries Chinese and English labels, all under one shared title
 * and a four-column layout. A model is attached through a constructor, the DataModel property, or
 * the public _DataModel field. Only the DataModel setter replaces null and raises extra
 * notifications.
 */
using Renrano.Core.Base;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.DuiHelpers.MVVM;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Windows.Forms;

namespace ShineBus.Model
{
    public class PMModelUniform: VM_PMModelcs
    {
        #region PM内部信息
        /// <summary>
        /// All seven properties in this region share this attribute pattern and differ only in
        /// their Chinese label and EnString, so a new field should copy it and change just those
        /// two.
        /// </summary>
        [UIHelpAttribute("PM内部信息", " BCU告警1", 1000, 0, 0, null, CtrlType.TXT, null, null, CtrlLength.Auto, "", "",3,true,
            EnTitleString = "PMInternalInfo",
            EnString = "BCUWarn1", ColumnCount = 4)]
        private string BCUWarn1 {
            // The getter holds no state of its own, so after the model is swapped it returns the
            // new model's value.
            get { return _DataModel.BCUWarn1; }
            // Set, which is not defined in this class, gets the model's field by ref, so the new
            // value is written into the attached PMModelcs instance.
            set { Set(ref _DataModel.BCUWarn1, value); }
        }

        [UIHelpAttribute("PM内部信息", " BCU告警2", 1000, 0, 0, null, CtrlType.TXT, null, null, CtrlLength.Auto, "", "", 3, true,
            EnTitleString = "PMInternalInfo",
            EnString = "BCUWarn2", ColumnCount = 4)]
        private string BCUWarn2 {
            get { return _DataModel.BCUWarn2; }
            set { Set(ref _DataModel.BCUWarn2, value); }
        }
        [UIHelpAttribute("PM内部信息", " BCU告警3", 1000, 0,0,null, CtrlType.TXT, null, null, CtrlLength.Auto, "", "",3, true,
            EnTitleString = "PMInternalInfo",
            EnString = "BCUWarn3", ColumnCount = 4)]
        private string BCUWarn3 {
            get { return _DataModel.BCUWarn3; }
            set { Set(ref _DataModel.BCUWarn3, value); }
        }
        [UIHelpAttribute("PM内部信息", " BCU故障1", 1000, 0, 0, null, CtrlType.TXT, null, null, CtrlLength.Auto, "", "", 3, true,
            EnTitleString = "PMInternalInfo",
            EnString = "BCUError1", ColumnCount = 4)]
        private string BCUError1 {
            get { return _DataModel.BCUError1; }
            set { Set(ref _DataModel.BCUError1, value); }
        }
        [UIHelpAttribute("PM内部信息", " BCU故障2", 1000, 0, 0, null, CtrlType.TXT, null, null, CtrlLength.Auto, "", "", 3, true,
            EnTitleString = "PMInternalInfo",
            EnString = "BCUError2", ColumnCount = 4)]
        private string BCUError2 {
            get { return _DataModel.BCUError2; }
            set { Set(ref _DataModel.BCUError2, value); }
        }
        [UIHelpAttribute("PM内部信息", " CV电压", 1000, 0, 0, null, CtrlType.TXT, null, null, CtrlLength.Auto, "", "", 3, true,
            EnTitleString = "PMInternalInfo",
            EnString = "CVVoltage", ColumnCount = 4)]
        private string CVVoltage {
            get { return _DataModel.CVVoltage; }
            set { Set(ref _DataModel.CVVoltage, value); }
        }
        [UIHelpAttribute("PM内部信息", " LLC电流", 1000, 0, 0, null, CtrlType.TXT, null, null, CtrlLength.Auto, "", "", 3, true,
            EnTitleString = "PMInternalInfo",
            EnString = "LLCElectric", ColumnCount = 4)]
        private string LLCElectric {
            get { return _DataModel.LLCElectric; }
            set { Set(ref _DataModel.LLCElectric, value); }
        }

        #endregion

        #region 自定义参数

        /// <summary>
        /// Because it is static, one delegate is shared by every instance; it stays null until some
        /// caller assigns it.
        /// </summary>
        public static System.Action<string, string, string> stateChange;

        public object DataModel {
            get { return _DataModel; }
            set {
                // A null argument is replaced with a fresh model, so the property getters are not
                // left dereferencing null after this setter runs.
                if (value == null) value =new PMModelcs();
                // The cast throws InvalidCastException for any non-null object that is not a
                // PMModelcs.
                Set(ref _DataModel, (PMModelcs)value);
                // Listeners of "Version" are notified after each swap, in addition to whatever Set
                // raises.
                RaisePropertyChanged("Version");
            }
        }

        /// <summary>
        /// Assigning this field directly skips the DataModel setter, so no null replacement and no
        /// change notification take place.
        /// </summary>
        public PMModelcs _DataModel = null;

        public string Address = string.Empty;

        #endregion

        #region 构造函数
        public PMModelUniform() {
            _DataModel = new PMModelcs();
        }
        #endregion

        /// <summary>
        /// The reference is stored as given, so the caller and this wrapper share one model, and
        /// edits made through the properties appear in the caller's object.
        /// </summary>
        public PMModelUniform(PMModelcs n3608model) {
            _DataModel = n3608model;
        }

    }
}
