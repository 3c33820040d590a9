/*
 * Checks the string and int type converters: which standard value lists they offer, which source
 * types they accept, and how they convert or reject text.
 */
using System;
using System.Linq;
using Dorsavan.Xaml.TypeConverter;
using Xunit;

namespace Backend.Tests.Xaml
{
    public class TypeConverterTests
    {
        [Fact]
        public void StringConverterListsItsValuesAndPassesAnyValueThrough()
        {
            var converter = new TypeConverterOperatorClass();

            // A null context is passed throughout, so these converters are expected to work
            // without one.
            Assert.True(converter.GetStandardValuesSupported(null));
            var values = converter.GetStandardValues(null).Cast<string>().ToArray();
            Assert.Equal("None", values[0]);
            Assert.Contains("GreaterThanEqual", values);
            // CanConvertFrom accepts int as well, and ConvertFrom returns text outside the listed
            // values unchanged, so the list only suggests values.
            Assert.True(converter.CanConvertFrom(null, typeof(int)));
            Assert.Equal("free text", converter.ConvertFrom(null, null, "free text"));
        }

        [Fact]
        public void EachListConverterOffersItsOwnValues()
        {
            Assert.Equal(new[] { "None", "left", "center", "right" }, new TypeConverterAlignClass().GetStandardValues(null).Cast<string>());
            // Each list starts with None except the typed one, which offers only its two type
            // names.
            Assert.Equal(new[] { "Integer", "SmallInteger" }, new TypeConverterTypedClass().GetStandardValues(null).Cast<string>());
            Assert.Equal(new[] { "None", "top", "middle", "bottom", "baseline" }, new TypeConverterVAlignClass().GetStandardValues(null).Cast<string>());
        }

        [Fact]
        public void IntConverterParsesTextAndHasNoValueList()
        {
            var converter = new TypeConverterIntClass();

            Assert.True(converter.CanConvertFrom(null, typeof(string)));
            Assert.False(converter.CanConvertFrom(null, typeof(DateTime)));
            Assert.Equal(42, converter.ConvertFrom(null, null, "42"));
            Assert.Throws<FormatException>(() => converter.ConvertFrom(null, null, "forty"));
            // An empty standard values collection, not null, is expected when the converter has no
            // list.
            Assert.Empty(converter.GetStandardValues(null));
        }

        [Fact]
        public void ValidateIntConverterNormalisesNumbersAndKeepsBlankText()
        {
            var converter = new TypeConverterStringValidateIntClass();

            // Strings are parsed as int and written back, so leading zeros vanish and 007 becomes
            // 7.
            Assert.Equal("7", converter.ConvertFrom(null, null, "007"));
            Assert.Equal("-12", converter.ConvertFrom(null, null, "-12"));
            // Blank text is kept and a non-string value is returned as is, while text that is not
            // a whole number throws.
            Assert.Equal("", converter.ConvertFrom(null, null, ""));
            Assert.Equal(5, converter.ConvertFrom(null, null, 5));
            Assert.Throws<FormatException>(() => converter.ConvertFrom(null, null, "1a"));
        }
    }
}
