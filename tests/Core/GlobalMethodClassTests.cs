/*
 * Tests of the string, date and connection-string helpers of Dorsavan.Global.GlobalMethodClass.
 * They read and replace text between two delimiters, form plurals and proper case, encode XML
 * names, and convert passwords to and from base64. The connection-string tests write a temporary
 * profile file and build the string from it; the database brand chooses the format.
 */
using System;
using System.IO;
using Dorsavan.Global;
using Xunit;

namespace Backend.Tests.Core
{
    public class GlobalMethodClassTests
    {
        private readonly GlobalMethodClass g = new GlobalMethodClass();
        private readonly ConstantClass c = new ConstantClass();

        [Fact]
        public void DelimitedValues_ReadAndReplacedInAConnectionString()
        {
            string cs = g.ConnectionStringBuild("srv", "media", "sa", "pw", "30");

            // The five-argument overload writes lower-case keys in this order.
            Assert.Equal("data source=srv;initial catalog=media;persist security info = True;;connect timeout=30;user id=sa;password=pw;", cs);
            // The opening delimiter is found regardless of case: "INITIAL CATALOG=" matches
            // "initial catalog=".
            Assert.Equal("media", g.StringQueryDelimited(cs, "INITIAL CATALOG=", ";"));

            // Only the text between the delimiters is replaced; the rest of the string is kept.
            cs = g.StringSubstituteDelimited(cs, "tv", "initial catalog=", ";");

            Assert.Equal("data source=srv;initial catalog=tv;persist security info = True;;connect timeout=30;user id=sa;password=pw;", cs);
        }

        [Fact]
        public void DelimitedValues_WithoutTheDelimiters()
        {
            // With no opening delimiter the query gives "" and the substitution returns the input
            // unchanged.
            Assert.Equal("", g.StringQueryDelimited("a=1", "b=", ";"));
            // When no closing delimiter follows the opening one, the value runs to the end of the
            // string; the earlier ";" is not used.
            Assert.Equal("1", g.StringQueryDelimited("x;a=1", "a=", ";"));
            Assert.Equal("a=1", g.StringSubstituteDelimited("a=1", "2", "b=", ";"));
            Assert.Equal("x;a=2", g.StringSubstituteDelimited("x;a=1", "2", "a=", ";"));
        }

        [Fact]
        public void DelimitedValues_TheClosingDelimiterIsSoughtAfterTheOpeningOne()
        {
            // The closing delimiter is sought only after the opening one, so an identical pair
            // encloses "abc".
            Assert.Equal("abc", g.StringQueryDelimited("name='abc' x", "'", "'"));
            Assert.Equal("name='xyz' x", g.StringSubstituteDelimited("name='abc' x", "xyz", "'", "'"));
        }

        [Theory]
        [InlineData("Category", "Categories")]
        [InlineData("Match", "Matches")]
        [InlineData("Schedule", "Schedules")]
        [InlineData("", "")]
        public void StringQueryPlural(string noun, string plural)
        {
            // The cases cover a final "y" becoming "ies", "ch" taking "es", other nouns taking
            // "s", and empty staying empty.
            Assert.Equal(plural, g.StringQueryPlural(noun));
        }

        [Fact]
        public void StringQueryProper_UpperFirstLowerRest()
        {
            Assert.Equal("Media server", g.StringQueryProper("mEDIA SERVER"));
            Assert.Equal("", g.StringQueryProper(null));
        }

        [Fact]
        public void StringEncode_XmlNamesEncodeOnceAndDecode()
        {
            string encoded = g.StringEncode("New York", c.PropEncodingTypeEncode);

            Assert.Equal("New_x0020_York", encoded);
            Assert.Equal(encoded, g.StringEncode(encoded, c.PropEncodingTypeEncode));
            Assert.Equal("New York", g.StringEncode(encoded, c.PropEncodingTypeDecode));
            // An encoding type other than the two ConstantClass values gives "".
            Assert.Equal("", g.StringEncode("New York", "other"));
        }

        [Fact]
        public void Base64_PasswordEncryptAndDecrypt()
        {
            // Surrounding spaces are trimmed before encoding, and text that is not base64 decodes
            // to null.
            Assert.Equal("c2VjcmV0", g.PasswordEncrypt(" secret "));
            Assert.Equal("secret", g.PasswordDecrypt("c2VjcmV0"));
            Assert.Null(g.PasswordDecrypt("not base64!"));
        }

        [Fact]
        public void IsToday_ComparesYearMonthAndDay()
        {
            DateTime now = DateTime.Now;

            // Midnight today still counts, since only year, month and day are compared.
            Assert.True(g.IsToday(now.Date));
            Assert.False(g.IsToday(now.AddDays(-1)));
            Assert.False(g.IsToday(now.AddYears(-1)));
        }

        [Fact]
        public void DatesAndTimes_Formatting()
        {
            Assert.Equal("05 Mar 2024", g.FormatDateTime("2024-03-05", "en-GB", "dd MMM yyyy"));
            Assert.Equal("07:05", g.GetTime(new DateTime(2024, 3, 5, 7, 5, 0)));
            Assert.Equal(new TimeSpan(7, 5, 0), g.GetTime("07:05").TimeOfDay);
            // A two-digit year "24" gives 2024.
            Assert.Equal(new DateTime(2024, 3, 5, 7, 5, 9), g.GetDateTime("24", "3", "5", "7", "5", "9"));
        }

        [Theory]
        [InlineData("OLEDB", false, "server=srv;database=db;uid=usr;pwd=pw;connect timeout=30;")]
        [InlineData("SQL", true, "Server=srv;Initial Catalog=db;Integrated Security=SSPI;")]
        [InlineData("SQL", false, "Server=srv;Initial Catalog=db;Uid=usr;Pwd=pw;Connect timeout=30;Persist Security Info=True;")]
        [InlineData("MySQL", false, "Server=srv;Database=db;Uid=usr;Pwd=pw;Connect timeout=30;")]
        public void ConnectionStringBuild_FromTheLogonProfileByBrand(string brand, bool trusted, string expected)
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "<Profile>\n\t<Logon>\n\t\t<DatabaseBrand>" + brand + "</DatabaseBrand>\n"
                    + "\t\t<DatabaseServerName>srv</DatabaseServerName>\n\t\t<Database>db</Database>\n\t\t<Username>usr</Username>\n"
                    + "\t\t<Password>cHc=</Password>\n\t\t<Timeout>30</Timeout>\n\t</Logon>\n</Profile>");

                // With no values passed, every part comes from the Logon section; trusted changes
                // only the SQL format, to SSPI.
                Assert.Equal(expected, g.ConnectionStringBuild(path, null, null, null, null, null, null, trusted));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void ConnectionStringBuild_GivenValuesWinOverTheLoginProfile()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "<Profile>\n\t<Login>\n\t\t<server>c3J2</server>\n\t\t<database>ZGI=</database>\n"
                    + "\t\t<username>dXNy</username>\n\t\t<password>cHc=</password>\n\t\t<timeout>MzA=</timeout>\n\t</Login>\n</Profile>");

                // The database passed in, "tv", replaces the profile's database; the other values
                // come from the Login section.
                Assert.Equal("Server=srv;Initial Catalog=tv;Uid=usr;Pwd=pw;Connect timeout=30;Persist Security Info=True;",
                    g.ConnectionStringBuild(path, null, "tv", null, null, null, false));
            }
            finally { File.Delete(path); }
        }
    }
}
