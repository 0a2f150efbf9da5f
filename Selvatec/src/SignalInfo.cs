namespace Selvatec
{
    /// <summary>
    /// One signal named in the header of a saved data file: its address and type.
    /// </summary>
    internal class SignalInfo
    {
        public int Address;
        public CurveDataType Type;
    }
}
