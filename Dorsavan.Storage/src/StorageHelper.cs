/*
 * Converts between enum members, their numeric values and the text of their Description
 * attributes, and stores a process-wide Windows version setting. GetEnumValue reuses
 * GetDescription to match text back to a member, so a member with no attribute is matched by its
 * name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;

namespace Dorsavan.Storage
{
    public static class StorageHelper
    {
        private static Global.TypeWindowsVersion operatingSystemInfo;
        public static Global.TypeWindowsVersion PropOperatingSystemInfo
        {
            get { return operatingSystemInfo; }
            set { operatingSystemInfo = value; }
        }

        public static Collection<KeyValuePair<string, int>> ToCollection<T>()
        {
            Collection<KeyValuePair<string, int>> nameAndValueCollection = new Collection<KeyValuePair<string, int>>();

            // T must be an enum whose underlying type is int, because each boxed member is unboxed
            // straight to int.
            foreach (int value in Enum.GetValues(typeof(T)))
            {
                nameAndValueCollection.Add(new KeyValuePair<string, int>(Enum.GetName(typeof(T), value), value));
            }

            return nameAndValueCollection;
        }

        public static string GetDescription(Enum en)
        {            
            // Combined or undefined values format as "A, B" or a bare number, match no member, and
            // fall back to ToString.
            MemberInfo[] memberInfo = en.GetType().GetMember(en.ToString());

            if (memberInfo != null && memberInfo.Length > 0)
            {
                object[] attrib = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrib != null && attrib.Length > 0)
                    return ((DescriptionAttribute)attrib[0]).Description;
            }

            return en.ToString();
        }

        public static int GetEnumValue<T>(string pDescription)
        {
            var value = 0;

            // The first member whose description matches wins; with no match, 0 is returned, the
            // same as a member valued 0.
            foreach (Enum list in Enum.GetValues(typeof(T)))
            {
                if (GetDescription(list) == pDescription)
                {
                    value = list.GetHashCode();
                    break;
                }
            }

            return value;
        }
    }
}
