/*
 * Holds one record's name, Chinese name, ID, length, comment, two flags and a collection of
 * VM_Symbols as bindable properties. Each setter stores the value and then calls
 * RaisePropertyChanged with its own property name, so bound views refresh on every assignment,
 * even when the new value equals the old one. No setter validates its input.
 */
using Renrano.DuiHelpers.MVVM;
using System.Collections.ObjectModel;

namespace Renrano.CANBasic.Models
{
    public class TypedefBO : ViewModelBase
    {
        private string name;
        public string ChineseName
        {
            get { return chinesename; }
            // The notification comes after the store, so a handler that reads ChineseName sees the
            // new value.
            set
            {
                chinesename = value;
                RaisePropertyChanged(nameof(ChineseName));
            }
        }

        private string chinesename;
        public uint ID
        {
            get { return id; }
            set
            {
                id = value;
                RaisePropertyChanged(nameof(ID));
            }
        }

        private uint id;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public uint Length
        {
            get { return length; }
            set
            {
                length = value;
                RaisePropertyChanged(nameof(Length));
            }
        }

        /// <summary>
        /// Assigning SG raises a notification only for the swap of the whole collection; items
        /// added to or removed from it are reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<VM_Symbols> SG
        {
            get { return sG; }
            set
            {
                sG = value;
                RaisePropertyChanged(nameof(SG));
            }
        }

        private uint length;
        public string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                RaisePropertyChanged(nameof(Comment));
            }
        }
        private string comment;
        public bool MultiCanID
        {
            get { return multiCanID; }
            set
            {
                multiCanID = value;
                RaisePropertyChanged(nameof(MultiCanID));
            }
        }
        private bool multiCanID;
        public bool FirstMultiCanID
        {
            get { return firstMultiCanID; }
            set
            {
                firstMultiCanID = value;
                RaisePropertyChanged(nameof(FirstMultiCanID));
            }
        }

        private bool firstMultiCanID = false;
        /// <summary>
        /// Starts as an empty collection, so SG is non-null until a caller assigns null.
        /// </summary>
        private ObservableCollection<VM_Symbols> sG = new ObservableCollection<VM_Symbols>();
    }
}
