// CANFrameDefaultModels / VM_CANFrameDefaultModels: one signal of a CAN protocol file (.sym or .dbc),
// its place in the frame and its scaling, and the decoded value shown in the CAN data panels; dataTypes:
// the DBC SIG_VALTYPE_ names. Missing from the first commit; written from their callers (CANHelper).
using Renrano.DuiHelpers.MVVM;

namespace Renrano.ChuangXinCAN
{
    /// <summary>
    /// SIG_VALTYPE_ of a DBC signal, less one: 1 is a float, 2 a double.
    /// </summary>
    public enum dataTypes
    {
        _float,
        _double,
    }

    /// <summary>
    /// Members are public fields, not properties, so the view model can pass each one by ref to Set
    /// and write into the model in place.
    /// </summary>
    public class CANFrameDefaultModels
    {
        /// <summary>
        /// Text members start empty rather than null, so a new model's view-model getters never
        /// hand back null strings.
        /// </summary>
        public string ID = "";
        public string Type = "";
        /// <summary>
        /// A new signal assumes a full 8-byte frame until DLC is set otherwise.
        /// </summary>
        public int DLC = 8;
        public string VariableName = "";
        public string LongName = "";
        public string DataType = "";
        public int Startbit;
        public int Length;
        /// <summary>
        /// 1 Intel, 0 Motorola
        /// </summary>
        public int DataFormat = 1;
        public double MultiplyingPower = 1;
        public double Offset;
        public double Min;
        public double Max;
        public string Unit = "";
        public string Value = "";
    }

    public class VM_CANFrameDefaultModels : ViewModelBase
    {
        /// <summary>
        /// Every wrapper property below reads and writes through this reference, so it must not be
        /// null when they are used.
        /// </summary>
        public CANFrameDefaultModels _DataModel = null;

        public override object DataModel
        {
            get { return _DataModel; }
            set
            {
                // Null is swapped for a fresh model so the wrapper properties never read through a
                // null reference; any other type fails the cast below with InvalidCastException.
                if (value == null) { value = new CANFrameDefaultModels(); }
                Set(ref _DataModel, (CANFrameDefaultModels)value);
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// Starts with its own model, so the properties work before DataModel is ever assigned.
        /// </summary>
        public VM_CANFrameDefaultModels()
        {
            _DataModel = new CANFrameDefaultModels();
        }

        /// <summary>
        /// Keeps the caller's model object itself, not a copy, so edits made through this view
        /// model show up in that same object.
        /// </summary>
        public VM_CANFrameDefaultModels(CANFrameDefaultModels model)
        {
            _DataModel = model;
        }

        /// <summary>
        /// Set receives the model's field by ref, so the new value lands directly in the wrapped
        /// model; each property below follows this pattern.
        /// </summary>
        public string ID { get { return _DataModel.ID; } set { Set(ref _DataModel.ID, value); } }
        public string Type { get { return _DataModel.Type; } set { Set(ref _DataModel.Type, value); } }
        public int DLC { get { return _DataModel.DLC; } set { Set(ref _DataModel.DLC, value); } }
        public string VariableName { get { return _DataModel.VariableName; } set { Set(ref _DataModel.VariableName, value); } }
        public string LongName { get { return _DataModel.LongName; } set { Set(ref _DataModel.LongName, value); } }
        public string DataType { get { return _DataModel.DataType; } set { Set(ref _DataModel.DataType, value); } }
        public int Startbit { get { return _DataModel.Startbit; } set { Set(ref _DataModel.Startbit, value); } }
        public int Length { get { return _DataModel.Length; } set { Set(ref _DataModel.Length, value); } }
        public int DataFormat { get { return _DataModel.DataFormat; } set { Set(ref _DataModel.DataFormat, value); } }
        public double MultiplyingPower { get { return _DataModel.MultiplyingPower; } set { Set(ref _DataModel.MultiplyingPower, value); } }
        public double Offset { get { return _DataModel.Offset; } set { Set(ref _DataModel.Offset, value); } }
        public double Min { get { return _DataModel.Min; } set { Set(ref _DataModel.Min, value); } }
        public double Max { get { return _DataModel.Max; } set { Set(ref _DataModel.Max, value); } }
        public string Unit { get { return _DataModel.Unit; } set { Set(ref _DataModel.Unit, value); } }
        public string Value { get { return _DataModel.Value; } set { Set(ref _DataModel.Value, value); } }
    }
}
