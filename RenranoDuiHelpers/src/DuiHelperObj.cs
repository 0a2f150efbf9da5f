namespace Renrano.DuiHelpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class DuiHelperObj
    {
        /// <summary>
        /// IEnumerable类的扩展方法
        /// </summary>
        public static IEnumerable<(int, T)> Enumrable<T>(this IEnumerable<T> list, int start = 0)
        {
            // Lazy: numbering restarts at start each time the sequence is enumerated.
            int i = start;
            foreach (var item in list)
                yield return (i++, item);
        }

        /// <summary>
        /// The public instance properties of a type, those of its base types included.
        /// </summary>
        public static System.Reflection.PropertyInfo[] GetAllProperties(this Type type)
        {
            return type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
        }

        /// <summary>
        /// 克隆一个类 , 性能较差
        /// </summary>
        public static T JClone<T>(this T obj)
        {
            // Copies only what Json.NET serializes, so ignored and non-public members keep their
            // defaults.
            string json = DuiHelperJson.ObjectToJson(obj);
            return DuiHelperJson.JsonToObject<T>(json);
        }

        /// <summary>
        /// 根节递归获取树子孙节点
        /// </summary>
        /// <typeparam name="T">节点类</typeparam>
        /// <param name="obj">起始节</param>
        /// <param name="selectChildFunc">选择子节委托</param>
        /// <returns>子孙节点</returns>
        public static IEnumerable<T> SelectMany<T>(this T obj, Func<T, IEnumerable<T>> selectChildFunc)
        {
            // Depth-first, root first. The whole result is built eagerly, and a cycle in the
            // children recurses without end.
            var childrenlist = new List<T>() { obj };
            foreach (var item in selectChildFunc(obj))
            {
                childrenlist.AddRange(item.SelectMany(selectChildFunc));
            }
            return childrenlist;
        }
    }
}
