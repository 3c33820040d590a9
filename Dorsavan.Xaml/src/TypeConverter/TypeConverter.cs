/*
 * Design-time type converters for string and int properties. Each list subclass of the string
 * converter fills the protected saValues array in its constructor, and the abstract base hands
 * that array to the property grid as a drop-down of standard values. The standard-values exclusive
 * check is not overridden, so the drop-down only suggests values: the string converter returns
 * whatever the user types unchanged. The int converter turns typed text into an int, and the
 * validating converter parses text as an int and stores it back as a string.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace Dorsavan.Xaml.TypeConverter
{
    /// <summary>
    /// "None" is an ordinary entry in the list; nothing here gives it a special meaning, and it is
    /// passed through like any other text.
    /// </summary>
    public class TypeConverterAlignClass : TypeConverterStringClass
    {
        public TypeConverterAlignClass()
        {
            saValues = new string[] { "None", "left", "center", "right" };
        }
    }

    public class TypeConverterAsteriskAlignClass : TypeConverterStringClass
    {
        public TypeConverterAsteriskAlignClass()
        {
            saValues = new string[] { "None", "left", "right" };
        }
    }

    /// <summary>
    /// Base for design-time drop-down lists: each subclass fills saValues in its constructor. If
    /// saValues is left null, StandardValuesCollection gets null.
    /// </summary>
    public abstract class TypeConverterBaseClass : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Each subclass constructor writes this array, and GetStandardValues reads it on every
        /// call, so whatever the constructor left here is what the drop-down shows.
        /// </summary>
        protected string[] saValues;

        /// <summary>
        /// Returning true for every context makes the designer offer a drop-down for every property
        /// that uses one of these converters.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext pContext)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext pContext)
        {
            // A new collection is built on each call from the current array, so no copy is cached
            // between calls.
            return new StandardValuesCollection(saValues);
        }
    }

    public class TypeConverterBooleanClass : TypeConverterStringClass
    {
        public TypeConverterBooleanClass()
        {
            saValues = new string[] { "None", "false", "true" };
        }
    }

    public class TypeConverterDataTypeClass : TypeConverterStringClass
    {
        public TypeConverterDataTypeClass()
        {
            saValues = new string[] { "None", "Boolean", "Currency", "Date", "Double", "Integer", "String" };
        }
    }

    public class TypeConverterFontClass : TypeConverterStringClass
    {
        public TypeConverterFontClass()
        {
            saValues = new string[] { "None", "Arial", "Courier New", "Helvetica", "Microsoft Sans Serif", "Times New Roman" };
        }
    }

    public class TypeConverterHAlignClass : TypeConverterStringClass
    {
        public TypeConverterHAlignClass()
        {
            saValues = new string[] { "None", "left", "right" };
        }
    }

    /// <summary>
    /// Sets no saValues, so its standard values list is built from null.
    /// </summary>
    public class TypeConverterIntClass : TypeConverterBaseClass
    {
        public override bool CanConvertFrom(ITypeDescriptorContext pContext, Type pSourceType)
        {
            if (pSourceType == typeof(string))
            {
                return true;
            }
            // Any source type other than string is left to the base TypeConverter's rules, and
            // ConvertFrom below mirrors that split.
            return base.CanConvertFrom(pContext, pSourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext pContext, CultureInfo pCulture, object pValue)
        {
            // A null pValue throws on GetType, and non-numeric text throws from int.Parse.
            if (pValue.GetType() == typeof(string))
            {
                return int.Parse((string)pValue);
            }
            return base.ConvertFrom(pContext, pCulture, pValue);
        }
    }

    public class TypeConverterLabelAlignClass : TypeConverterStringClass
    {
        public TypeConverterLabelAlignClass()
        {
            saValues = new string[] { "None", "left", "top" };
        }
    }

    public class TypeConverterMaskTypeMaintenanceClass : TypeConverterStringClass
    {
        public TypeConverterMaskTypeMaintenanceClass()
        {
            // Unlike most lists here, this one has no "None" entry, so the first choice is
            // "Integer".
            saValues = new string[] { "Integer", "Time", "TimeTotal" };
        }
    }

    public class TypeConverterNoWrapClass : TypeConverterStringClass
    {
        public TypeConverterNoWrapClass()
        {
            saValues = new string[] { "None", "nowrap" };
        }
    }

    public class TypeConverterOperatorClass : TypeConverterStringClass
    {
        public TypeConverterOperatorClass()
        {
            saValues = new string[] { "None", "Equal", "NotEqual", "GreaterThan", "GreaterThanEqual", "LessThan", "LessThanEqual", "DataTypeCheck" };
        }
    }

    /// <summary>
    /// Accepts any source type and passes the value through unchanged, so any string is allowed
    /// even when it is not in the list.
    /// </summary>
    public class TypeConverterStringClass : TypeConverterBaseClass
    {
        public override bool CanConvertFrom(ITypeDescriptorContext pContext, Type pSourceType)
        {
            // Returning true for every type, not just string, lets ConvertFrom receive any value
            // and hand it back as is.
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext pContext, CultureInfo pCulture, object pValue)
        {
            return pValue;
        }
    }

    public class TypeConverterStringValidateIntClass : TypeConverterStringClass
    {
        public override object ConvertFrom(ITypeDescriptorContext pContext, CultureInfo pCulture, object pValue)
        {
            // The type is checked before IsNullOrEmpty, so a null pValue throws a
            // NullReferenceException here instead of giving "".
            if (pValue.GetType() == typeof(string))
            {
                if (string.IsNullOrEmpty(pValue.ToString()))
                {
                    return "";
                }
                // The round trip through int checks and normalises the text; "007" becomes "7",
                // and non-numeric text throws.
                return int.Parse((string)pValue).ToString();
            }
            // Non-string values go to TypeConverterStringClass.ConvertFrom, which returns them
            // unchanged; a boxed int 5 stays an int, not "5".
            return base.ConvertFrom(pContext, pCulture, pValue);
        }
    }

    public class TypeConverterTypedClass : TypeConverterStringClass
    {
        public TypeConverterTypedClass()
        {
            // As with the mask-type list, there is no "None" choice, so the list has just two
            // entries.
            saValues = new string[] { "Integer", "SmallInteger" };
        }
    }

    public class TypeConverterVAlignClass : TypeConverterStringClass
    {
        public TypeConverterVAlignClass()
        {
            saValues = new string[] { "None", "top", "middle", "bottom", "baseline" };
        }
    }

    public class TypeValidateBaseClass : System.ComponentModel.TypeConverter
    {
        protected string sValue = "";
    }

    public class TypeValidateStringToIntClass : TypeValidateBaseClass
    {
    }
}
