/*
 * Lists two lock kinds, with explicit numeric values zero and one.
 */
namespace ThreadLock
{
    public enum LockerType
    {
        AutoResetEventLock = 0, ExchangeLock = 1
    }
}
