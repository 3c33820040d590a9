/*
 * Declares the TV schema twice: a lowercase family and a PascalCase family. The lowercase classes
 * use long keys and are exposed by the SQLite and MySQL contexts. The PascalCase classes use int
 * keys and are exposed by the SQL Server context. Column sets match closely, but lengths and
 * nullability differ in places, so moving data between the two families needs per-column checks.
 * Every key is set by [Key], because the idX names do not match EF's Id naming convention.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorsavan.MediaDatabase.DataManager
{
    /// <summary>
    /// Records one cancelled occurrence of a schedule on a channel at cancelDateTime.
    /// </summary>
    [Table("canceledschedule")]
    public class canceledschedule
    {
        [Key]
        public long idCanceledSchedule { get; set; }
        /// <summary>
        /// The key is long but these ids are int, so a long id above int.MaxValue cannot be stored
        /// here.
        /// </summary>
        public int idSchedule { get; set; }
        public System.DateTime cancelDateTime { get; set; }
        public int idChannel { get; set; }
    }

    /// <summary>
    /// One channel row in the lowercase schema.
    /// </summary>
    [Table("channel")]
    public class channel
    {
        [Key]
        public long idChannel { get; set; }
        public bool isRadio { get; set; }
        public bool isTv { get; set; }
        public int timesWatched { get; set; }
        public System.DateTime totalTimeWatched { get; set; }
        public bool grabEpg { get; set; }
        public System.DateTime lastGrabTime { get; set; }
        public int sortOrder { get; set; }
        public bool visibleInGuide { get; set; }
        /// <summary>
        /// Optional, but StringLength(200) makes EF validation reject longer values at SaveChanges.
        /// </summary>
        [StringLength(200)]
        public string externalId { get; set; }
        [Required]
        [StringLength(200)]
        public string displayName { get; set; }
        /// <summary>
        /// Nullable here but non-nullable in Channel. A null copied across must be given a value
        /// first.
        /// </summary>
        public bool? epgHasGaps { get; set; }
        public int channelNumber { get; set; }
    }

    /// <summary>
    /// One past broadcast, by channel and time span.
    /// </summary>
    [Table("history")]
    public class history
    {
        [Key]
        public long idHistory { get; set; }
        public int idChannel { get; set; }
        public System.DateTime startTime { get; set; }
        public System.DateTime endTime { get; set; }
        [Required]
        [StringLength(1000)]
        public string title { get; set; }
        /// <summary>
        /// Unbounded here, whereas History caps the description at 1000 characters. Longer text
        /// fails validation when saved as History.
        /// </summary>
        [Required]
        [StringLength(int.MaxValue)]
        public string description { get; set; }
        [StringLength(1000)]
        public string genre { get; set; }
        public bool recorded { get; set; }
        public int watched { get; set; }
    }

    /// <summary>
    /// One guide entry in the lowercase schema.
    /// </summary>
    [Table("program")]
    public class program
    {
        [Key]
        public long idProgram { get; set; }
        public int idChannel { get; set; }
        public System.DateTime startTime { get; set; }
        public System.DateTime endTime { get; set; }
        /// <summary>
        /// The lowercase title allows 2000 characters and Program allows 900. A title of 1500
        /// passes here but fails validation as Program.
        /// </summary>
        [Required]
        [StringLength(2000)]
        public string title { get; set; }
        [StringLength(int.MaxValue)]
        public string description { get; set; }
        [StringLength(200)]
        public string seriesNum { get; set; }
        [StringLength(200)]
        public string episodeNum { get; set; }
        [StringLength(200)]
        public string genre { get; set; }
        /// <summary>
        /// Non-nullable, so an unknown air date saves as DateTime.MinValue rather than NULL.
        /// </summary>
        public System.DateTime originalAirDate { get; set; }
        [StringLength(200)]
        public string classification { get; set; }
        public int starRating { get; set; }
        public int parentalRating { get; set; }
        [StringLength(int.MaxValue)]
        public string episodeName { get; set; }
        [StringLength(int.MaxValue)]
        public string episodePart { get; set; }
        public int state { get; set; }
    }

    [Table("CanceledSchedule")]
    public class CanceledSchedule
    {
        /// <summary>
        /// The PascalCase family keys on int, which is the range limit when copying long ids in
        /// from the lowercase tables.
        /// </summary>
        [Key]
        public int idCanceledSchedule { get; set; }
        public int idSchedule { get; set; }
        public System.DateTime cancelDateTime { get; set; }
        public int idChannel { get; set; }
    }

    [Table("Channel")]
    public class Channel
    {
        [Key]
        public int idChannel { get; set; }
        public bool isRadio { get; set; }
        public bool isTv { get; set; }
        public int timesWatched { get; set; }
        public System.DateTime totalTimeWatched { get; set; }
        public bool grabEpg { get; set; }
        public System.DateTime lastGrabTime { get; set; }
        public int sortOrder { get; set; }
        public bool visibleInGuide { get; set; }
        [StringLength(200)]
        public string externalId { get; set; }
        [Required]
        [StringLength(200)]
        public string displayName { get; set; }
        public bool epgHasGaps { get; set; }
        public int channelNumber { get; set; }
    }

    [Table("History")]
    public class History
    {
        [Key]
        public int idHistory { get; set; }
        public int idChannel { get; set; }
        public System.DateTime startTime { get; set; }
        public System.DateTime endTime { get; set; }
        [Required]
        [StringLength(1000)]
        public string title { get; set; }
        [Required]
        [StringLength(1000)]
        public string description { get; set; }
        [StringLength(1000)]
        public string genre { get; set; }
        public bool recorded { get; set; }
        public int watched { get; set; }
    }

    /// <summary>
    /// The SQL Server counterpart of program.
    /// </summary>
    [Table("Program")]
    public class Program
    {
        [Key]
        public int idProgram { get; set; }
        public int idChannel { get; set; }
        public System.DateTime startTime { get; set; }
        public System.DateTime endTime { get; set; }
        [Required]
        [StringLength(900)]
        public string title { get; set; }
        /// <summary>
        /// With no StringLength, EF applies no length validation to these strings.
        /// </summary>
        public string description { get; set; }
        [StringLength(200)]
        public string seriesNum { get; set; }
        [StringLength(200)]
        public string episodeNum { get; set; }
        [StringLength(200)]
        public string genre { get; set; }
        public System.DateTime originalAirDate { get; set; }
        [StringLength(200)]
        public string classification { get; set; }
        public int starRating { get; set; }
        public int parentalRating { get; set; }
        public string episodeName { get; set; }
        public string episodePart { get; set; }
        public int state { get; set; }
    }

    /// <summary>
    /// One recording. Required fields must be non-empty before SaveChanges.
    /// </summary>
    [Table("Recording")]
    public class Recording
    {
        [Key]
        public int idRecording { get; set; }
        public int idChannel { get; set; }
        public System.DateTime startTime { get; set; }
        public System.DateTime endTime { get; set; }
        [Required]
        [StringLength(2000)]
        public string title { get; set; }
        [Required]
        [StringLength(8000)]
        public string description { get; set; }
        [StringLength(200)]
        public string genre { get; set; }
        /// <summary>
        /// Capped at 260 characters by validation, so a longer file path is rejected on save.
        /// </summary>
        [Required]
        [StringLength(260)]
        public string fileName { get; set; }
        public int keepUntil { get; set; }
        public System.DateTime keepUntilDate { get; set; }
        public int timesWatched { get; set; }
        public int idServer { get; set; }
        public int stopTime { get; set; }
        public string episodeName { get; set; }
        [StringLength(200)]
        public string seriesNum { get; set; }
        [StringLength(200)]
        public string episodeNum { get; set; }
        public string episodePart { get; set; }
        public bool isRecording { get; set; }
        public int idSchedule { get; set; }
    }

    [Table("Schedule")]
    public class Schedule
    {
        /// <summary>
        /// The underscore name is still the primary key because [Key] marks it.
        /// </summary>
        [Key]
        public int id_Schedule { get; set; }
        public int idChannel { get; set; }
        public int scheduleType { get; set; }
        [Required]
        [StringLength(256)]
        public string programName { get; set; }
        public System.DateTime startTime { get; set; }
        public System.DateTime endTime { get; set; }
        public int maxAirings { get; set; }
        public int priority { get; set; }
        public string directory { get; set; }
        public int quality { get; set; }
        public int keepMethod { get; set; }
        public System.DateTime keepDate { get; set; }
        public int preRecordInterval { get; set; }
        public int postRecordInterval { get; set; }
        public System.DateTime canceled { get; set; }
        public int recommendedCard { get; set; }
        public bool series { get; set; }
        public int idParentSchedule { get; set; }
    }

    /// <summary>
    /// A tag and value pair. Both are Required, so neither may be empty.
    /// </summary>
    [Table("Setting")]
    public class Setting
    {
        [Key]
        public int idSetting { get; set; }
        [Required]
        [StringLength(200)]
        public string tag { get; set; }
        /// <summary>
        /// Values over 4096 characters fail validation at SaveChanges.
        /// </summary>
        [Required]
        [StringLength(4096)]
        public string value { get; set; }
    }
}
