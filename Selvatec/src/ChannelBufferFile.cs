using System.IO;

namespace Selvatec
{
    /// <summary>
    /// A channel data file split out of a saved data file: the channel it is shown on, its path,
    /// and the stream open while it is written.
    /// </summary>
    internal class ChannelBufferFile
    {
        public int ChSN;
        public string Filepath;
        public FileStream Filestream;
    }
}
