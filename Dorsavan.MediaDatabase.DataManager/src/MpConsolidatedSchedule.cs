/*
 * Entities for the consolidated-schedule database. A [Key] on a single integral property with no
 * DatabaseGenerated attribute is treated by EF as an identity column, so each of these keys is
 * assigned by the database.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorsavan.MediaDatabase.DataManager
{
    [Table("consolidatedSchedule")]
    public  class consolidatedSchedule
    {
        [Key]
        public long idConsoldatedSchedule { get; set; }
        /// <summary>
        /// A plain number with no navigation property, so EF enforces no link to any schedule row.
        /// </summary>
        public long idSchedule { get; set; }
        /// <summary>
        /// Required makes EF validation reject null, empty or whitespace-only names at SaveChanges.
        /// </summary>
        [Required]
        [StringLength(int.MaxValue)]
        public string nameToMatch { get; set; }
    }

    [Table("favoriteChannel")]
    public  class favoriteChannel
    {
        [Key]
        public long idFavoriteChannel { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string channelName { get; set; }

    }

    /// <summary>
    /// The position reached in a recording, by file name.
    /// </summary>
    [Table("timeshift")]
    public  class timeshift
    {
        [Key]
        public long idTimeshift { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string fileName { get; set; }
        public double currentPosition { get; set; }
    }

}
