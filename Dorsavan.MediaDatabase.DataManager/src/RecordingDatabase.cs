/*
 * Declares Entity Framework 6 mappings for recordings, schedules, settings, client databases and
 * client folders, plus an MpTvLibrary context on SQLite whose sets cover library categories,
 * library recordings, recording categories and recording types. The context takes its connection
 * string from the configuration entry MpTvLibrary. OnModelCreating adds nothing, so [Key], length
 * and Required attributes plus Entity Framework conventions alone shape the model.
 */
using System;
using System.Data.Entity;
using System.Data.SQLite;
using System.Data.Entity.Infrastructure;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorsavan.MediaDatabase.DataManager
{
    [Table("recording")]
    public class recording
    {
        /// <summary>
        /// By Entity Framework convention, a single integer key with no DatabaseGenerated attribute
        /// is store-generated, so a value set before insert is not sent and the stored one is read
        /// back after SaveChanges. The same holds for the other plain long keys here.
        /// </summary>
        [Key]
        public long idRecording { get; set; }

        public int idChannel { get; set; }

        public DateTime startTime { get; set; }

        public DateTime endTime { get; set; }

        /// <summary>
        /// Required and StringLength are checked when SaveChanges validates the entity. A null,
        /// empty or whitespace-only title, or one of 2001 characters, makes the save fail before
        /// anything reaches the database.
        /// </summary>
        [Required]
        [StringLength(2000)]
        public string title { get; set; }

        [Required]
        [StringLength(8000)]
        public string description { get; set; }

        [StringLength(200)]
        public string genre { get; set; }

        /// <summary>
        /// fileName is capped at 260 characters, so a 261-character name fails validation on save.
        /// </summary>
        [Required]
        [StringLength(260)]
        public string fileName { get; set; }

        public int keepUntil { get; set; }

        /// <summary>
        /// The DateTime fields are non-nullable, so one left unset is saved as DateTime.MinValue
        /// rather than as a missing value.
        /// </summary>
        public DateTime keepUntilDate { get; set; }

        public int timesWatched { get; set; }

        public int idServer { get; set; }

        public int stopTime { get; set; }

        [StringLength(int.MaxValue)]
        public string episodeName { get; set; }

        [StringLength(200)]
        public string seriesNum { get; set; }

        [StringLength(200)]
        public string episodeNum { get; set; }

        [StringLength(int.MaxValue)]
        public string episodePart { get; set; }

        public bool isRecording { get; set; }

        public int idSchedule { get; set; }
    }

    [Table("schedule")]
    public class schedule
    {
        [Key]
        public long id_Schedule { get; set; }

        public int idChannel { get; set; }

        public int scheduleType { get; set; }

        [Required]
        [StringLength(256)]
        public string programName { get; set; }

        public DateTime startTime { get; set; }

        public DateTime endTime { get; set; }

        public int maxAirings { get; set; }

        public int priority { get; set; }

        [StringLength(1024)]
        public string directory { get; set; }

        public int quality { get; set; }

        public int keepMethod { get; set; }

        public DateTime keepDate { get; set; }

        public int preRecordInterval { get; set; }

        public int postRecordInterval { get; set; }

        public DateTime canceled { get; set; }

        public int recommendedCard { get; set; }

        public bool series { get; set; }

        public int idParentSchedule { get; set; }
    }

    [Table("setting")]
    public class setting
    {
        [Key]
        public long idSetting { get; set; }

        [Required]
        [StringLength(200)]
        public string tag { get; set; }

        [Required]
        [StringLength(4096)]
        public string value { get; set; }
    }

    [DbConfigurationType(typeof(SQLiteDatabaseConfiguration))]
    public class MpTvLibrary : DbContext
    {
        public MpTvLibrary() : base("name=MpTvLibrary")
        {
        }

        public virtual DbSet<libraryCategory> libraryCategories { get; set; }
        public virtual DbSet<libraryRecording> libraryRecordings { get; set; }
        public virtual DbSet<recordingCategory> recordingCategories { get; set; }
        public virtual DbSet<recordingType> recordingTypes { get; set; }

        /// <summary>
        /// Left empty, so nothing is added beyond what the attributes on the entity classes and the
        /// conventions give.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    }

    [Table("libraryCategory")]
    public class libraryCategory
    {
        /// <summary>
        /// Identity states outright what convention would give a single long key: the database
        /// assigns the value on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idLibraryCategory { get; set; }

        /// <summary>
        /// Both ids are nullable, so a row can be saved without either value.
        /// </summary>
        public long? idLibraryRecording { get; set; }

        public long? idRecordingCategory { get; set; }

        public long Level { get; set; }
    }

    [Table("libraryRecording")]
    public class libraryRecording
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idLibraryRecording { get; set; }

        public long? idRecordingType { get; set; }

        [StringLength(int.MaxValue)]
        public string fileName { get; set; }

        [StringLength(int.MaxValue)]
        public string filePath { get; set; }

        /// <summary>
        /// isSynchronized is a non-nullable long, so every row carries a value, 0 when unset.
        /// </summary>
        public long isSynchronized { get; set; }
    }

    [Table("recordingCategory")]
    public class recordingCategory
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idRecordingCategory { get; set; }

        [StringLength(int.MaxValue)]
        public string Name { get; set; }
    }

    [Table("recordingType")]
    public class recordingType
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idRecordingType { get; set; }

        [StringLength(int.MaxValue)]
        public string Name { get; set; }
    }

    [Table("ClientDatabase")]
    public class ClientDatabase
    {
        [Key]
        public long idClientDatabase { get; set; }

        /// <summary>
        /// Required rejects null and empty text at save time, while int.MaxValue as the length sets
        /// no practical limit.
        /// </summary>
        [Required]
        [StringLength(int.MaxValue)]
        public string databaseName { get; set; }

        public long isPrimary { get; set; }
    }

    [Table("ClientFolder")]
    public class ClientFolder
    {
        [Key]
        public long idClientFolder { get; set; }

        [Required]
        [StringLength(int.MaxValue)]
        public string folderName { get; set; }
    }
}
