// RTUModel, the row model UC_GenericForm names its special rows by (nameof(RTUModel.DataSource),
// nameof(RTUModel.Remark)); defined nowhere in the first commit. Written from that caller.
namespace Renrano.Shinebus.UI.ModbusModual
{
    /// <summary>A Modbus RTU register row: its choice-list key and its remark.</summary>
    public class RTUModel
    {
        /// <summary>Key of the choice list the value is picked from (empty: a free value).</summary>
        public string DataSource { get; set; }

        /// <summary>Free text about the register.</summary>
        public string Remark { get; set; }
    }
}
