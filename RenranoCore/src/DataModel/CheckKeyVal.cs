/*
 * Simple record pairing a check flag with name, key and value strings; the empty constructor
 * leaves them at false and null.
 */
namespace Renrano.Core.DataModel
{
    public class CheckKeyVal
    {
        public bool IsCheck { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public string Val { get; set; }

        public CheckKeyVal()
        {

        }

        public CheckKeyVal(bool ischeck, string name, string key, string val)
        {
            IsCheck = ischeck;
            this.Name = name;
            this.Key = key;
            this.Val = val;
        }

    }
}
