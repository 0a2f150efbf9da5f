// The register readers the MainForm parts call on the form itself. Missing from the first commit; they read the
// reply text as ShinebusResolveHelper does, the one-argument forms from the field a (the data characters of the
// last reply).
using Renrano.Shinebus.Helper;

namespace ShineBus
{
    public partial class MainForm
    {
        public int getInt16Data(byte i, string RecvDataText)
        {
            return ShinebusResolveHelper.getInt16Data(i, RecvDataText);
        }

        public int getInt16Data(byte i)
        {
            return ShinebusResolveHelper.getInt16Data(i, a);
        }

        public int getUInt16Data(byte i, string RecvDataText)
        {
            return ShinebusResolveHelper.getUInt16Data(i, RecvDataText);
        }

        public uint ReUInt16Data(byte i, string RecvDataText)
        {
            return ShinebusResolveHelper.ReUInt16Data(i, RecvDataText);
        }
    }
}
