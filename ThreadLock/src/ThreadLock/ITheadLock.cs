/*
 * Declares a lock contract where callers pair Lock with Unlock and can query IsLocked.
 */
namespace ThreadLock
{
    public interface ITheadLock
    {
        bool IsLocked { get; }
        void Lock();

        void Unlock();
        bool AddSleepTime { get; }
    }
}
