/*
 * Declares a callback that receives a batch of frames, each a short array, and the status codes
 * for Osc messages.
 */
using Communication.Message.Util;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Communication.Message.Osc
{
    public delegate void DataReceivedEventHandler(List<short[]> frames);

    public enum OscErrorCode : uint
    {
        ERROR_CMD = 0xE2,    //no cmd
        ERROR_CRC = 0xE1,    //check sum error
        SUCCESS = 0x200,    // ok
        UNKNOWN = 0x400,    //unkonwn
    }
}
