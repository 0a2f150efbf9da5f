/*
 * Bindable model for one CAN message type definition: a name and display name, message ID and
 * length, a collection of VM_Symbols sub-items, a remark, and two multi-ID parsing flags. Each
 * setter stores the new value and then calls the base class's RaisePropertyChanged, so bound views
 * refresh; it does so even when the value has not changed.
 */
namespace Renrano.CANBasic.Models
{
    using Renrano.DuiHelpers.MVVM;
    using System.Collections.ObjectModel;

    public class TypedefBO : ViewModelBase
    {
        string name;
        /// <summary>
        /// Typedef名称
        /// </summary>
        public string Name {
            get => name;
            set { name = value; this.RaisePropertyChanged(); }
        }

        string chinesename;

        public string ChineseName {
            get => chinesename;
            set { chinesename = value; this.RaisePropertyChanged(); }
        }


        /// <summary>
        /// CAN报文ID
        /// </summary>
        uint id;
        public uint ID {
            get => id;
            set { id = value; this.RaisePropertyChanged(); }
        }

        /// <summary>
        /// CAN报文长度
        /// </summary>
        uint length;
        public uint Length {
            get => length;
            set { length = value; this.RaisePropertyChanged(); }
        }

        /// <summary>
        /// Status子项
        /// </summary>
        ObservableCollection<VM_Symbols> sG = new ObservableCollection<VM_Symbols>();
        /// <summary>
        /// The backing collection starts empty rather than null. Assigning a new collection raises
        /// a change for this property, while items added to the existing collection are announced
        /// by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<VM_Symbols> SG
        {
            get => sG;
            set { sG = value; this.RaisePropertyChanged(); }
        }

        /// <summary>
        /// Typedef备注
        /// </summary>
        string comment;
        public string Comment {
            get => comment;
            set { comment = value; this.RaisePropertyChanged(); }
        }
        /// <summary>
        /// 是否多CANID解析模式
        /// </summary>
        bool multiCanID;
        /// <summary>
        /// Set when the definition is parsed across several CAN IDs rather than one.
        /// </summary>
        public bool MultiCanID {
            get => multiCanID;
            set {multiCanID=value;this.RaisePropertyChanged(); }
        }
        /// <summary>
        /// Explicitly starts false, which is the same as the bool default.
        /// </summary>
        bool firstMultiCanID = false;
        public bool FirstMultiCanID {
            get => firstMultiCanID;
            set { firstMultiCanID = value; this.RaisePropertyChanged(); }
        }
    }
}
