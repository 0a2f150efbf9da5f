/*
 * Pairs a plain three-field record (an unsigned id, a name and a value text) with a view model
 * that exposes those fields as change-notifying properties over one shared record instance.
 */
using Renrano.DuiHelpers.MVVM;


namespace Renrano.Shinebus.UI.AutoCal
{
    public class PcanModel
    {
        public uint mainid;
        public string fullname;

        public string value;
    }


    public class PcanModelMVVM : ViewModelBase
    {

        public override object DataModel
        {
            get => _DataModel;
            set
            {
                // A null assignment is replaced with a fresh empty record, so this setter never
                // stores null.
                if (value == null)
                {
                    value = new PcanModel();
                }
                Set(ref _DataModel, (PcanModel)value);
                // This raises a change only for "value", even though mainid and fullname also read
                // from the new record.
                RaisePropertyChanged("value");
            }
        }

        public PcanModel _DataModel = new PcanModel();

        public PcanModelMVVM()
        {
            _DataModel = new PcanModel();
        }

        /// <summary>
        /// Each field is passed to Set by ref, so the write lands in the record that _DataModel
        /// holds.
        /// </summary>
        public uint mainid { get => _DataModel.mainid; set => Set(ref _DataModel.mainid, value); }

        public string fullname { get => _DataModel.fullname; set => Set(ref _DataModel.fullname, value); }

        public string value { get => _DataModel.value; set => Set(ref _DataModel.value, value); }





    }
}
