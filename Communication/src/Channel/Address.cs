/*
 * Marker for a channel's remote endpoint; implementations carry the connection details.
 */
namespace Communication.Channel
{
    public interface Address
    {
    }
}
