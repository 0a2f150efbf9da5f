/*
 * Settings contract for a channel: named options, set singly or from a map, plus a connect
 * timeout.
 */
using System;
using System.Collections.Generic;

namespace Communication.Channel
{
    public interface ChannelConfig
    {
        bool SetOption(string name, Object value);

        void SetOptions(IDictionary<string, object> options);

        void SetConnectTimeoutMillis(int connectTimeoutMillis);

        int GetConnectTimeoutMillis();
    }
}
