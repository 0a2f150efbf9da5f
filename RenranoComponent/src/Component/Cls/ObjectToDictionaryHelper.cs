/*
 * Turns the public properties of an object into a name-to-text map by reflection, calling ToString
 * on each value. A null argument fails at GetType, and a property whose value is null is stored
 * with a null entry.
 */
using System;
using System.Collections.Generic;

namespace Renrano.Component.Cls
{
    /// <summary>
    /// 将对象转成Dictionary<string,string>
    /// </summary>
    public class ObjectToDictionaryHelper
    {
        /// <summary>
        /// 将对象转换成字典（Dictionary<string,string>）
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Dictionary<string, string> ObjectToDictionary(object obj)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            // 使用反射获取对象的属性信息
            Type type = obj.GetType();
            // GetProperties with no arguments returns public properties, both instance and static.
            System.Reflection.PropertyInfo[] properties = type.GetProperties();

            // Values go in through the indexer rather than Add, so a repeated property name
            // overwrites the earlier entry instead of throwing.
            foreach (var property in properties)
            {
                // 获取属性名
                string propertyName = property.Name;

                // 获取属性值
                string propertyValue = property.GetValue(obj)?.ToString();

                // 将属性名和属性值存放到字典中
                dic[propertyName] = propertyValue;
            }

            return dic;
        }
    }

}
