// IAddLogHelper: what an updater window offers the update steps (log, CAN frame write/read, adapter
// start and release, raw frame log). Missing from the first commit; its members are the ones
// FrmUpdater implements in its "IAddLogHelper" region and ShinebusUpdater calls.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CustomPeak.Can.Basic;

namespace Renrano.ForWinform
{
    public interface IAddLogHelper
    {
        void AddLog(string message);
        Task<bool> WriteFrameAsync(byte[] bytesToWrite, string CANID);
        Task<(TPCANStatus, TPCANMsgFD)> ReadMessageWithTPCANStatusAsync(CancellationToken cancellationToken);
        void Initial();
        void Release();
        void WriteMessage(string message);
        void WriteMessage(List<byte> message);
    }
}
