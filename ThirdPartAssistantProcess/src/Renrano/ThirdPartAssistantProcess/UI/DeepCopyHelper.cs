/*
 * Copies an object by serializing it to JSON with Newtonsoft.Json and deserializing a new T; null
 * input and any exception during either step both return default(T).
 */
using System;
using Newtonsoft.Json;

namespace Renrano.ThirdPartAssistantProcess.UI
{
    public static class DeepCopyHelper
    {
        public static T DeepCopy<T>(T obj)
        {
            try
            {
                if (obj == null)
                {
                    return default(T);
                }

                string json = JsonConvert.SerializeObject(obj);
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception)
            {
                // 处理序列化异常
                return default(T);
            }
        }
    }
}
