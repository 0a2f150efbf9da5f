// CustomParaSetting: one row of the custom parameter table (UC_CustomParameter). Missing from the first
// commit; properties as the grid columns and the view use them.
namespace ShineBus.Model
{
    /// <summary>
    /// 自定义参数
    /// </summary>
    public class CustomParaSetting
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string DataType { get; set; }
        public string Scale { get; set; }
        public string Offset { get; set; }
        public string Unit { get; set; }
        public string Description { get; set; }
        public string SetValue { get; set; }
        public string RealValue { get; set; }
        public string Hex { get; set; }
        public string Binary { get; set; }
        public string ASCII { get; set; }
    }
}
