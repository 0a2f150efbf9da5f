// Missing from the first commit: how a DeferredCallback ended, written from its callers.
namespace Callbacks
{
    internal enum Phase
    {
        Completed = 0,
        TimedOut = 1,
        Aborted = 2
    }
}
