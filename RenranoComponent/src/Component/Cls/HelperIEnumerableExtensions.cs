using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;

namespace Renrano.Component.Cls
{
    public static class HelperIEnumerableExtensions
    {
        /// <summary>
        /// 索引器处理 返回对象动态类型
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="source"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static IEnumerable<ExpandoObject> ShapeData<TSource>(
   this IEnumerable<TSource> source, string fields)
        {
            if (source == null)
            {
                // The list is built eagerly, so this argument check fires at the call, not on
                // first enumeration.
                throw new ArgumentNullException("source");
            }

            var expandoObjectList = new List<ExpandoObject>();
            // create a list<PropertyInfo> object (properties are retrieved using reflection)
            var propertyInfoList = new List<PropertyInfo>();
            // An empty or whitespace field list selects every public instance property in
            // declaration order.
            if (string.IsNullOrWhiteSpace(fields))
            {
                // all public properties should be in the ExpandoObject 
                var propertyInfos = typeof(TSource)
                    .GetProperties(BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);

                propertyInfoList.AddRange(propertyInfos);
            }
            else
            {
                // the field are separated by ",", so we split it.
                var fieldsAfterSplit = fields.Split(',');

                foreach (var field in fieldsAfterSplit)
                {
                    // trim each field, as it might contain leading 
                    // or trailing spaces. Can't trim the var in foreach,
                    // so use another var.
                    var propertyName = field.Trim();

                    // use reflection to get the property on the source object
                    // we need to include public and instance, b/c specifying a binding flag overwrites the
                    // already-existing binding flags.
                    var propertyInfo = typeof(TSource)
                     .GetProperty(propertyName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);

                    // Unknown names fail the whole call before any object is read, with the
                    // message naming the property and the type.
                    if (propertyInfo == null)
                    {
                        throw new Exception($"属性 {propertyName} 找不到" + $" {typeof(TSource)}");
                    }

                    // A duplicate name adds the same property twice, and the dictionary Add below
                    // then throws for the first source object.
                    propertyInfoList.Add(propertyInfo);
                }
            }


            // run through the source objects
            foreach (TSource sourceObject in source)
            {
                // create an ExpandoObject that will hold the 
                // selected properties & values
                var dataShapedObject = new ExpandoObject();

                // Get the value of each property we have to return.  For that,
                // we run through the list
                foreach (var propertyInfo in propertyInfoList)
                {
                    // GetValue returns the value of the property on the source object
                    var propertyValue = propertyInfo.GetValue(sourceObject);

                    // add the field to the ExpandoObject
                    ((IDictionary<string, object>)dataShapedObject).Add(propertyInfo.Name, propertyValue);
                }

                // add the ExpandoObject to the list
                expandoObjectList.Add(dataShapedObject);
            }


            return expandoObjectList;
        }
    }
}
