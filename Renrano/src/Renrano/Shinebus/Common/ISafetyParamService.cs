// The interface SafetyParamService implements.
using System;
using System.Collections.Generic;

namespace Renrano.Shinebus.Common
{
    public interface ISafetyParamService
    {
        /// <summary>
        /// Assignable producer that returns the byte frames as a list of arrays.
        /// </summary>
        Func<List<byte[]>> SendByte { get; set; }

        Action<string> PublicMessage { get; set; }

        void SendSetBytes();
    }
}
