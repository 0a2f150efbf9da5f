/*
 * Keeps the settings shared by bootstraps built on it: a channel factory that may be set only
 * once, and a string-keyed option map. Callers read the map as a copy. The constructor that takes
 * a factory goes through SetFactory, so it gets the same null and set-once checks.
 */
using System;
using System.Collections.Generic;
using Communication.Channel;

namespace Communication.Bootstrap
{
    public class Bootstrap
    {

        /// <summary>
        /// SetOption changes this map in place, while SetOptions swaps in a new copy. GetOptions
        /// hands out a copy, so callers can't change the map through what they receive.
        /// </summary>
        private volatile Dictionary<String, Object> options = new Dictionary<string, object>();
        private volatile ChannelFactory factory = null;

        protected Bootstrap() { }
        protected Bootstrap(ChannelFactory channelFactory)
        {
            SetFactory(channelFactory);
        }

        public ChannelFactory GetFactory()
        {
            // Reads the volatile field once, so the null check and the returned value use the same
            // reference.
            ChannelFactory factory = this.factory;
            if (null == factory)
            {
                throw new InvalidOperationException("factory is not set yet.");
            }
            return factory;
        }

        public void SetFactory(ChannelFactory factory)
        {
            if (null == factory)
            {
                throw new ArgumentNullException("factory");
            }
            if (null != this.factory)
            {
                throw new InvalidOperationException("factory can't change once set.");
            }
            this.factory = factory;
        }

        public Dictionary<String, Object> GetOptions()
        { 
            return new Dictionary<String, Object>(options);
        }

        public void SetOptions(IDictionary<String, Object> options)
        {
            if (null == options)
            {
                throw new ArgumentNullException("options");
            }
            this.options = new Dictionary<string, object>(options);
        }

        public Object GetOption(String key)
        {
            if (null == key)
            {
                throw new ArgumentNullException("key");
            }

            // The Dictionary indexer throws KeyNotFoundException when the key is absent.
            return options[key];
        }

        public void SetOption(String key, Object value)
        {
            if (null == key)
            {
                throw new ArgumentNullException("key");
            }
            if (null == value)
            {
                // A null value means "unset": the key is dropped rather than stored.
                options.Remove(key);
            }
            else
            {
                // Removing first keeps Add from throwing on an existing key; setting "baudRate"
                // twice keeps only the second value.
                options.Remove(key);
                options.Add(key, value);
            }
        }
    }
}
