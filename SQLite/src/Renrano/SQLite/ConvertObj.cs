/*
 * Reflection helpers that copy values between objects by property name, insert a value into an
 * object array, and flatten a model into an object array headed by its type name.
 */
using System;
using System.Reflection;
using System.Data;


namespace Renrano.SQLite
{
    class ConvertObj
    {


        /// <summary>
        /// Returns a new T whose writable properties take the value of the same-named property on
        /// asObject. Properties with no match or a null value keep their defaults.
        /// </summary>
        public static T ConvertObject<T>(object asObject) where T : new()
        {
            //如果 asObject为空 那么就 返回一个 默认的T对象

            //此处就不用判断 是否为空了
            T ato = new T();
            if (asObject != null)
            {
                Type ot = asObject.GetType();//获取asObject的类型

                PropertyInfo[] toFieldInfos = typeof(T).GetProperties();//获取to类型的属性


                foreach (PropertyInfo pToSet in toFieldInfos)
                {
                    object ovalue = null;
                    ///获取 asObject 对象中 名字为pToSet.Name的属性值，如果没有返回空
                    object asValue = ot.GetProperty(pToSet.Name)?.GetValue(asObject);
                    //如果获取到的属性 为null 那么就不进行任何操作 保持默认值
                    if (asValue != null && pToSet.CanWrite)
                    {
                        //如果它 不是 泛型 
                        if (!pToSet.PropertyType.IsGenericType)
                        {
                            // Convert.ChangeType throws when the value cannot be converted, and
                            // the exception leaves the method uncaught.
                            ovalue = Convert.ChangeType(asValue, pToSet.PropertyType);

                        }
                        else//如果它是个泛型
                        {
                            //泛型类型定义
                            Type genericTypeDefinition = pToSet.PropertyType.GetGenericTypeDefinition();
                            //判断 pToSet是否是 可空类型 因为 可空类型是泛型类型的
                            if (genericTypeDefinition == typeof(Nullable<>))
                            {
                                // For a Nullable target the value is converted to the underlying
                                // type; for example, a long 5 becomes an int 5, which is then
                                // stored in the int? property.
                                ovalue = Convert.ChangeType(asValue, Nullable.GetUnderlyingType(pToSet.PropertyType));
                            }
                            else
                            {
                                // For other generic types the conversion works only if the value
                                // already has that type or IConvertible supports the conversion.
                                ovalue = Convert.ChangeType(asValue, pToSet.PropertyType);
                            }
                        }

                        pToSet.SetValue(ato, ovalue, null);
                    }
                }

            }

            return ato;
        }

        /// <summary>
        /// 数组中添加数据
        /// </summary>
        /// <param name="arrayBorn"></param>
        /// <param name="index">数据添加的索引位置，小于0则添加在头部，等于数组长度则添加在数组最后，大于数据长度则为数组最后追加</param>
        /// <param name="value">被添加的数据</param>
        /// <returns></returns>
        public static object[] AddNewEle(object[] arrayBorn, int index, object value)
        {
            // Clamps any index past the end to Length, which appends; a negative index takes the
            // branch that puts the value first.
            if (index >= arrayBorn.Length)
            {
                index = arrayBorn.Length;
            }
            object[] arrNew = new object[arrayBorn.Length + 1];
            // Copies the elements before the index, places the value, then shifts the rest up one.
            // For example, [a,b,c] with index 1 gives [a,x,b,c], with -2 gives [x,a,b,c] and with
            // 9 gives [a,b,c,x].
            for (int i = 0; i < arrNew.Length; i++)
            {
                if (index >= 0)
                {
                    if (i < index)
                    {
                        arrNew[i] = arrayBorn[i];
                    }
                    else if (i == index)
                    {
                        arrNew[i] = value;
                    }
                    else
                    {
                        arrNew[i] = arrayBorn[i - 1];
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        arrNew[i] = value;
                    }
                    else
                    {
                        arrNew[i] = arrayBorn[i - 1];
                    }
                }
            }
            return arrNew;
        }
        /// <summary>
        /// Uses the runtime type of model, so a null model throws at GetType.
        /// </summary>
        public static object[] ModelCvObjArr<T>(T model)
        {
            Type type = model.GetType();
            PropertyInfo[] infos = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            int length = infos.Length;
            object[] objs = new object[length + 1];
            // Slot 0 holds the type name; property values follow from slot 1 in the order
            // GetProperties returns them.
            objs[0] = type.Name;
            for (int i = 0; i < length; i++)
            {
                PropertyInfo info = infos[i];
                // Only DateTime itself is formatted, to millisecond text; a DateTime? property is
                // stored unchanged.
                if (info.PropertyType == typeof(DateTime))
                {
                    objs[i + 1] = ((DateTime)info.GetValue(model)).ToString("yyyy-MM-dd HH:mm:ss.fff");
                }
                else
                {
                    objs[i + 1] = info.GetValue(model);
                }
            }
            return objs;
        }


    }
}
