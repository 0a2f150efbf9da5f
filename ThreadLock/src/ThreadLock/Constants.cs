// Missing from the first commit: a constant that CAutoResetEventLock.Lock reads; true would make
// Lock return without locking. It is false, so Lock always locks.
namespace ThreadLock
{
    internal static class Constants
    {
        internal static bool xLFPTvZqy()
        {
            return false;
        }
    }
}
