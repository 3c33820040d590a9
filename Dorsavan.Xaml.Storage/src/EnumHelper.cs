/*
 * Lists the members of an enum type by reflection, once as a typed array and once as boxed
 * objects. Both methods throw ArgumentException for a non-enum type. They then keep only the
 * literal fields, which are the named constants. The instance field that holds an enum's
 * underlying value is not literal, so it drops out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorsavan.Xaml.Storage
{
    public static class EnumHelper
    {
        public static T[] GetValues<T>()
        {
            var enumType = typeof(T);

            if (!enumType.IsEnum) { throw new ArgumentException(String.Format("Type '{0}' is not an enum", enumType.Name)); }

            List<T> list = new List<T>();

            var fields = from field in enumType.GetFields()
                         where field.IsLiteral
                         select field;

            foreach (var field in fields)
            {
                // Literal fields are static, so the object passed to GetValue is ignored; the
                // result is the boxed member, which the (T) cast unboxes.
                var value = field.GetValue(enumType);
                list.Add((T)value);
            }

            return list.ToArray();
        }

        public static object[] GetValues(Type enumType)
        {
            if (!enumType.IsEnum) { throw new ArgumentException(String.Format("Type '{0}' is not an enum", enumType.Name)); }

            List<object> list = new List<object>();

            var fields = from field in enumType.GetFields()
                         where field.IsLiteral
                         select field;

            foreach (var field in fields)
            {
                var value = field.GetValue(enumType);
                list.Add(value);
            }

            return list.ToArray();
        }
    }
}
