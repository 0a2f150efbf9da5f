using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrano.Core
{
    /// <summary>
    /// The program's container: interfaces registered with their classes, one shared instance per
    /// interface (and per key).
    /// </summary>
    public class IOC
    {
        public static IOC Default { get; } = new IOC();

        private readonly object sync = new object();
        private readonly Dictionary<Type, List<Type>> registrations = new Dictionary<Type, List<Type>>();
        private readonly Dictionary<(Type, string), object> instances = new Dictionary<(Type, string), object>();

        /// <summary>
        /// Registers TClass for TInterface; an interface may have several classes (the views).
        /// </summary>
        public void Register<TInterface, TClass>() where TClass : TInterface
        {
            lock (sync)
            {
                if (!registrations.TryGetValue(typeof(TInterface), out var list))
                    registrations[typeof(TInterface)] = list = new List<Type>();
                if (!list.Contains(typeof(TClass)))
                    list.Add(typeof(TClass));
            }
        }

        /// <summary>
        /// The shared instance of the first class registered for T, made on first call; null (default)
        /// when nothing is registered for T, as its callers (TCPClient, SafetyParamService) expect.
        /// </summary>
        public T GetInstance<T>()
        {
            return GetInstance<T>(null);
        }

        /// <summary>
        /// The instance for key, made on the first call with that key.
        /// </summary>
        public T GetInstance<T>(string key)
        {
            lock (sync)
            {
                if (instances.TryGetValue((typeof(T), key), out var existing))
                    return (T)existing;
                if (!registrations.TryGetValue(typeof(T), out var list) || list.Count == 0)
                    return default(T);
                var instance = Activator.CreateInstance(list[0]);
                instances[(typeof(T), key)] = instance;
                return (T)instance;
            }
        }

        /// <summary>
        /// The class registered for T whose full name is given, or null.
        /// </summary>
        public Type GetInterface<T>(string fullName)
        {
            lock (sync)
            {
                if (!registrations.TryGetValue(typeof(T), out var list))
                    return null;
                return list.FirstOrDefault(t => t.FullName == fullName);
            }
        }
    }
}
