using Newtonsoft.Json;

namespace Renrano.DuiHelpers
{
    /// <summary>
    /// JSON text to objects and back (Json.NET).
    /// </summary>
    public static class DuiHelperJson
    {
        public static string ObjectToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T JsonToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
