/*
 * Models one CAN signal for display and editing. Symbols is a plain bag of public fields holding
 * the signal's layout, scaling, limits, IDs and latest value. VM_Symbols wraps one Symbols in
 * _DataModel and exposes each field as a property, most of which write through the base class Set
 * helper on a ref to that field. The parsers fill VM_Symbols through these properties, so
 * replacing DataModel swaps the backing data of every property at once.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Renrano.DuiHelpers;
using Renrano.DuiHelpers.MVVM;

namespace Renrano.CANBasic.Models
{
    public class SymbolValue
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
    /// <summary>
    /// The defaults matter: codeType and factor both start at 1, so a signal parsed without -m or
    /// /f keeps them. dateTime is taken when the instance is created.
    /// </summary>
    public class Symbols
    {
        public string name = "";
        public DateTime dateTime=DateTime.Now;
        public string chinesename = "";
        public uint id=0;
        public int startBit = 0;
        public double maxValue = 0;
        public string unit = "";
        public double minValue = 0;
        public uint minID = 0;
        public uint maxID = 0;
        public double offset =0;
        public int length = 0;
        public string IDHex="";
        public string dataType = "";
        public int codeType = 1;
        public double factor = 1;
        public string comment = "";
        public ulong dataValue;
        public string enumstring;
        public string finalValue="";
        public int ownerName=0;
        public bool multiCanID = false;

        public string dataHexString="";
        public string TimeString = "";
        public int Count = 0;
    }

   public class VM_Symbols:ViewModelBase
    {
        public static Action<string,string,string> stateChange;
        public DateTime GetDate
        {
            get { return _DataModel.dateTime; }
            set
            {
                Set(ref _DataModel.dateTime, value);
            }
        }

        /// <summary>
        /// A null assignment is replaced with a new Symbols, and a value of any other type throws
        /// InvalidCastException on the cast. After the swap, only Name is raised by name here,
        /// while every property reads from the new instance.
        /// </summary>
        public override object DataModel { get => _DataModel; set { if (value == null) value = new Symbols(); Set(ref _DataModel, (Symbols)value); RaisePropertyChanged("Name"); } }
        /// <summary>
        /// Public backing store; every property below reads and writes fields of this one instance.
        /// </summary>
        public Symbols _DataModel = new Symbols();

       
        public VM_Symbols()
        {
            this._DataModel = new Symbols();
        }
        public string Name
        {
            get
            {
                return _DataModel.name;
            }
            set
            {
                Set(ref _DataModel.name, value);
            }
        }
        public int OwnerName
        {
            get
            {
                return _DataModel.ownerName;
            }
            set
            {
                Set(ref _DataModel.ownerName, value);
            }
        }
        public string ChineseName
        {
            get
            {
                return _DataModel.chinesename;
            }
            set
            {
                Set(ref _DataModel.chinesename, value);
            }
        }
        /// <summary>
        /// ID is written directly and announced with RaisePropertyChanged("ID") rather than through
        /// Set.
        /// </summary>
        public uint ID
        {
            get
            {
                return _DataModel.id;
            }
            set
            {
                _DataModel.id = value;
                RaisePropertyChanged("ID");
            }
        }

        public int StartBit
        {
            get
            {
                return _DataModel.startBit;
            }
            // Recreates a null _DataModel, then writes the field without calling Set or
            // RaisePropertyChanged.
            set
            {
                if (_DataModel == null)
                    _DataModel = new Symbols();
                _DataModel.startBit = value;
            }
        }
        public string IDHex
        {
            // Recomputed from id on every read, overwriting the stored text, so a value given to
            // the setter lasts only until the next get. Convert.ToString(id, 16) gives lowercase
            // hex without prefix or padding: id 0x10010304 gives 10010304, and id 255 gives ff.
            get
            {
                _DataModel.IDHex = Convert.ToString(_DataModel.id, 16);
                return _DataModel.IDHex;
            }
            set
            {
                _DataModel.IDHex = value;
            }
        }
        public int Length
        {
            get
            {
                return _DataModel.length;
            }
            set
            {
                Set(ref _DataModel.length, value);
            }
        }
        public ulong DataValue
        {
            get
            {
                return _DataModel.dataValue;
            }
            set
            {
                Set(ref _DataModel.dataValue, value);
            }
        }
        public string FinalValue
        {
            get
            {
                return _DataModel.finalValue;
            }
            set
            {
                Set(ref _DataModel.finalValue, value);
            }
        }
        public string Unit
        {
            // Quotes are removed on read, so a DBC unit stored with quote marks around V shows as
            // V, while the stored value keeps them.
            get => _DataModel.unit?.Replace("\"", "");
            set
            {
                Set(ref _DataModel.unit, value);
            }
        }
        /// <summary>
        /// For a range message such as ID=100h-104h, the copies carry MinID 0x100 and MaxID 0x104;
        /// plain signals have MinID and MaxID both equal to ID.
        /// </summary>
        public uint MinID
        {
            get
            {
                return _DataModel.minID;
            }
            set
            {
                Set(ref _DataModel.minID, value);
            }
        }
        public double MaxValue
        {
            get
            {
                return _DataModel.maxValue;
            }
            set
            {
                Set(ref _DataModel.maxValue, value);
            }
        }
        public double MinValue
        {
            get
            {
                return _DataModel.minValue;
            }
            set
            {
                Set(ref _DataModel.minValue, value);
            }
        }
        public uint MaxID
        {
            get
            {
                return _DataModel.maxID;
            }
            set
            {
                Set(ref _DataModel.maxID, value);
            }
        }
        public string DataType
        {
            get
            {
                return _DataModel.dataType;
            }
            set
            {
                Set(ref _DataModel.dataType, value);
            }
        }
        public double Offset
        {
            get
            {
                return _DataModel.offset;
            }
            set
            {
                Set(ref _DataModel.offset, value);
            }
        }
        public int CodeType
        {
            get
            {
                return _DataModel.codeType;
            }
            set
            {
                Set(ref _DataModel.codeType, value);
            }
        }
        public double Factor
        {
            get
            {
                return _DataModel.factor;
            }
            set
            {
                Set(ref _DataModel.factor, value);
            }
        }
        public string Comment
        {
            get
            {
                return _DataModel.comment;
            }
            set
            {
                Set(ref _DataModel.comment, value);
            }
        }
        public string EnumString
        {
            get
            {
                return _DataModel.enumstring;
            }
            set
            {
                Set(ref _DataModel.enumstring, value);
            }
        }
        /// <summary>
        /// Set on the signals of messages expanded from an ID range.
        /// </summary>
        public bool MultiCanID
        {
            get
            {
                return _DataModel.multiCanID;
            }
            set
            {
                Set(ref _DataModel.multiCanID, value);
            }
        }

        public string DataHexString
        {
            get
            {
                return _DataModel.dataHexString;
            }
            set
            {
                Set(ref _DataModel.dataHexString, value);
            }
        }

        public string TimeString
        {
            get
            {
                return _DataModel.TimeString;
            }
            set
            {
                Set(ref _DataModel.TimeString, value);
            }
        }

        public int Count
        {
            get
            {
                return _DataModel.Count;
            }
            set
            {
                Set(ref _DataModel.Count, value);
            }
        }
    
    }

}
