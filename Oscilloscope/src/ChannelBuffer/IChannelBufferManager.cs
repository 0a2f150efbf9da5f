/*
 * Declares a registry of channel buffers keyed by channelSN, with a shared lock object for reads
 * and writes, and frame intake as nullable-short arrays that can be stopped and resumed.
 */
using System.Collections.Generic;

namespace Oscilloscope.ChannelBuffer
{
    public interface IChannelBufferManager
    {
        IChannelBuffer GetChannelBuffer(int channelSN);
        void SetChannelBuffer(int channelSN, IChannelBuffer channelBuffer);
        void SetChannelBuffer(IDictionary<int, IChannelBuffer> channelBuffers);

        object GetReadWriteLocker();

        void AddChannelData(short?[] sampleFrameData);
        void StopAddChannelData();
        void RecoverAddChannelData();
    }
}
