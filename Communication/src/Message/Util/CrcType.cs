/*
 * Selects one of two CRC orderings: High_Low (0) or Low_High (1).
 */
namespace Communication.Message.Util
{
    public enum CrcType
    {
        High_Low = 0,
        Low_High = 1,
    }
}
