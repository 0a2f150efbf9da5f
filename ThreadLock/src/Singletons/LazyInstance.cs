using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Singletons
{
    /// <summary>
    /// Represents a single instance that is created on first request
    /// </summary>
    internal sealed class LazyInstance 
    {
        /// <summary>
        /// Synchronization object
        /// </summary>
        private static readonly Object syncRoot = new object();

        /// <summary>
        /// Current instance
        /// </summary>
        private static LazyInstance instance = null;

        /// <summary>
        /// Private constructor
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private LazyInstance()
        {
        }

        /// <summary>
        /// Gets the current instance
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static LazyInstance GetInstance()
        {
            // get the cached instance of the object
            LazyInstance current = instance;
            // The unlocked read lets every call after the first return without taking the lock.
            if (current == null)
            {
                // cached object is null, lock the sync object to create it
                Monitor.Enter(syncRoot);
                try
                {
                    // double check the cached object is null
                    current = instance;
                    // Re-read under the lock because another thread may have created the instance
                    // between the first check and Monitor.Enter.
                    if (current == null)
                    {
                        // create the cached object
                        current = new LazyInstance();
                        // Published only after construction, so a reader outside the lock never
                        // sees a half-built instance through this field.
                        instance = current;
                    }
                }
                finally
                {
                    // unlock the sync object
                    Monitor.Exit(syncRoot);
                }
            }

            // return the cached object
            return current;
        }
    }
}
