/*
 * Saves a serial-port settings object as indented JSON in one fixed file under the program
 * directory, and reads it back, falling back to default values when the file is absent.
 */
using System.IO;
using Newtonsoft.Json;
using Renrano.Core;

namespace Renrano.Shinebus.Helper
{
    public class ConfigHelper
    {
        private static string configFilePath = Service.ProgramDir + @"\Config\AutoUpdateVerSecDirectory\config.json";

        public static void SaveConfig(SerialPortConfig config)
        {
            var json = JsonConvert.SerializeObject(config, Formatting.Indented);
            // Overwrites the whole file; File.WriteAllText throws if the
            // Config\AutoUpdateVerSecDirectory folder does not exist.
            File.WriteAllText(configFilePath, json);
        }

        public static SerialPortConfig LoadConfig()
        {
            if (File.Exists(configFilePath))
            {
                var json = File.ReadAllText(configFilePath);
                return JsonConvert.DeserializeObject<SerialPortConfig>(json);
            }
            // With no file, the result has an empty port name, 9600 baud, both flags false and a
            // null table name.
            return new SerialPortConfig { PortName = string.Empty, BaudRate = 9600 };
        }
    }

    public class SerialPortConfig
    {
        /// <summary>
        /// The JSON keys come from these attributes, so renaming a property leaves the file format
        /// unchanged.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("portName")]
        public string PortName { get; set; }

        [Newtonsoft.Json.JsonProperty("baudRate")]
        public int BaudRate { get; set; }

        [Newtonsoft.Json.JsonProperty("AutoStart")]
        public bool AutoStart { get; set; }

        [Newtonsoft.Json.JsonProperty("create_shortcut")]
        public bool create_shortcut { get; set; }

        [Newtonsoft.Json.JsonProperty("RS485_TableName")]
        public string RS485_TableName { get; set; }
    }
}
