/*
 * Defines three enumerations, and every member carries a Description attribute with display text.
 * Code that reads that attribute gets this text rather than the member name. Each member has an
 * explicit number, so reordering the members does not change the values that are stored.
 */
using System.ComponentModel;

namespace Dorsavan.MediaDatabase.Common
{
    public enum DataSourceType
    {
        [Description("SQL Server")]
        SQLServer = 1,
        [Description("MySQL")]
        MySQL = 2,
        [Description("SQLite")]
        SQLite = 3
    }

    public enum MediaDatabases
    {
        [Description("MpTvClient")]
        MpTvClient = 1,
        [Description("MpConsolidatedSchedule")]
        MpConsolidatedSchedule = 2,
        /// <summary>
        /// The description text for Library and Sync differs from the member name, so a lookup by
        /// name and a lookup by description give different strings.
        /// </summary>
        [Description("MpTvLibrary")]
        Library = 3,
        [Description("MpTvSync")]
        Sync = 4,
        [Description("MpTvDb")]
        MpTvDb = 5,
        [Description("VideoDatabaseV5")]
        Video = 6,
    }

    public enum ScheduleType
    {
        /// <summary>
        /// Only this enum starts at 0, so default(ScheduleType) is Once, while the default of the
        /// other two enums matches no named member.
        /// </summary>
        [Description("Once")]
        Once = 0,
        [Description("Every day at this time")]
        EveryDayAtThisTime = 1,
        [Description("Every week at this time")]
        EveryWeekAtThisTime = 2,
        [Description("Every time on this channel")]
        EveryTimeOnThisChannel = 3,
        [Description("Every time on every channel")]
        EveryTimeOnEveryChannel = 4,
        [Description("Weekends")]
        Weekends = 5,
        [Description("Workingdays")]
        WorkingDays = 6,
        [Description("Weekly every time on this channel")]
        WeeklyEveryTimeOnThisChannel = 7
    }
}
