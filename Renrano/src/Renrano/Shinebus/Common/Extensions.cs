using Renrano.DuiHelpers;

namespace Renrano.Shinebus.Common
{
	public static class Extensions
	{
        /// <summary>
        /// 将一个厘米数值转换为点
        /// </summary>
        /// <param name="centimeter"></param>
        /// <returns></returns>
        public static float ToDpi(this float centimeter)
        {
            //英寸 —— 点

            double inch = centimeter / 2.54;
            // Centimetres become points through inches at 72 points per inch, so 2.54 cm gives 72
            // points.
            return (float)(inch * 72);
        }
	} 
}
