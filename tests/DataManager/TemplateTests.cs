using System;
using System.IO;
using Xunit;

namespace Backend.Tests.DataManager
{
    public class TemplateTests : DbTest
    {
        /// <summary>
        /// The template databases the configuration program copies are copied to the output, and
        /// hold exactly the tables of the shipped schema.
        /// </summary>
        [Theory]
        [InlineData("MpTvClient")]
        [InlineData("MpConsolidatedSchedule")]
        [InlineData("MpTvLibrary")]
        [InlineData("VideoDatabaseV5")]
        public void Template_database_matches_its_schema(string database)
        {
            const string sql = "SELECT sql FROM sqlite_master ORDER BY name";
            string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, database + ".db3");
            Assert.Equal(Column(Create(database), sql), Column(template, sql));
        }
    }
}
