// HandleResult: what a socket receive handler returns (FileName.OnReceive). Missing from the first
// commit, which names it without a using; written from its caller.
namespace Renrano.Shinebus.Model
{
    public enum HandleResult
    {
        Ok,
        Ignore,
        Error,
    }
}
