/*
 * Base channel config that knows one option, connectTimeoutMillis. SetOption returns false for any
 * other name, so subclasses can call the base first and then try their own names. SetOptions
 * passes each entry through the virtual SetOption and ignores the result.
 */
using System;
using System.Collections.Generic;

namespace Communication.Channel
{
    public class DefaultChannelConfig : ChannelConfig
    {
        public virtual bool SetOption(string name, object value)
        {
            if ("connectTimeoutMillis".Equals(name))
            {
                // The value must be a boxed int, or the cast throws InvalidCastException; a
                // negative int throws ArgumentException.
                SetConnectTimeoutMillis((int)value);
                return true;
            }
            return false;
        }

        public void SetOptions(IDictionary<string, object> options)
        {
            if (null == options)
            {
                throw new ArgumentNullException();
            }

            // Keys the config doesn't know are skipped without error.
            foreach (string key in options.Keys)
            {
                SetOption(key, options[key]);
            }
        }

        private int connectTimeoutMillis = 0;

        public void SetConnectTimeoutMillis(int connectTimeoutMillis)
        {
            if (connectTimeoutMillis < 0)
            {
                throw new ArgumentException();
            }
            this.connectTimeoutMillis = connectTimeoutMillis;
        }

        public int GetConnectTimeoutMillis()
        {
            return connectTimeoutMillis;
        }
    }
}
