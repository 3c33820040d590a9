/*
 * Checks the enum helpers of two separate StorageHelper classes, aliased so they can be used side
 * by side. ToCollection lists an enum's members as name and value pairs. GetDescription gives a
 * member's description, falls back to the member name, and returns the number as text for a value
 * with no member. GetEnumValue turns text into a value and gives 0 when nothing matches.
 */
using System.Collections.Generic;
using Dorsavan.Logging;
using Dorsavan.MediaDatabase.Common;
using Xunit;
using MediaStorage = Dorsavan.MediaDatabase.Storage.StorageHelper;
using Storage = Dorsavan.Storage.StorageHelper;

namespace Backend.Tests.Core
{
    public class StorageHelperTests
    {
        [Fact]
        public void Storage_EnumNamesValuesAndDescriptions()
        {
            // These three pairs are the whole list, so DataSourceType has no member with the value
            // 0.
            Assert.Equal(new[] { new KeyValuePair<string, int>("SQLServer", 1), new KeyValuePair<string, int>("MySQL", 2), new KeyValuePair<string, int>("SQLite", 3) },
                Storage.ToCollection<DataSourceType>());
            // The description, with its space, comes back instead of the member name SQLServer.
            Assert.Equal("SQL Server", Storage.GetDescription(DataSourceType.SQLServer));
            Assert.Equal(3, Storage.GetEnumValue<DataSourceType>("SQLite"));
        }

        [Fact]
        public void Storage_WithoutADescriptionTheNameIsUsedAndAMissIsZero()
        {
            Assert.Equal("Warning", Storage.GetDescription(LoggingLevel.Warning));
            // 9 is no member of DataSourceType, so the number itself comes back as text.
            Assert.Equal("9", Storage.GetDescription((DataSourceType)9));
            Assert.Equal(6, Storage.GetEnumValue<LoggingLevel>("Fatal"));
            // An unknown name gives 0 instead of throwing, and 0 is no member of this enum.
            Assert.Equal(0, Storage.GetEnumValue<DataSourceType>("Oracle"));
        }

        [Fact]
        public void MediaStorage_EnumNamesValuesAndDescriptions()
        {
            // Index 5 is the sixth member listed, Video with value 6.
            Assert.Equal(new KeyValuePair<string, int>("Video", 6), MediaStorage.ToCollection<MediaDatabases>()[5]);
            Assert.Equal("MpTvLibrary", MediaStorage.GetDescription(MediaDatabases.Library));
            Assert.Equal(4, MediaStorage.GetEnumValue<MediaDatabases>("MpTvSync"));
        }

        [Fact]
        public void MediaStorage_WithoutADescriptionTheNameIsUsedAndAMissIsZero()
        {
            Assert.Equal("Error", MediaStorage.GetDescription(LoggingLevel.Error));
            // 0 is no member of MediaDatabases, so its number comes back as text.
            Assert.Equal("0", MediaStorage.GetDescription((MediaDatabases)0));
            Assert.Equal(5, MediaStorage.GetEnumValue<LoggingLevel>("Diagnostic"));
            // Library is a member name yet gives 0, while the description text above gives 4, so
            // this GetEnumValue matches descriptions; enums without them, like LoggingLevel, fall
            // back to the name.
            Assert.Equal(0, MediaStorage.GetEnumValue<MediaDatabases>("Library"));
        }
    }
}
