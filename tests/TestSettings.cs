// The parts' tests share the working folder's settings files, the display and the stand-ins' ports:
// they run one class at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
