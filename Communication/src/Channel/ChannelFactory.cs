/*
 * Produces a new channel on each call; bootstraps obtain their channels here.
 */
namespace Communication.Channel
{
    public interface ChannelFactory
    {
        Channel NewChannel();
    }
}
