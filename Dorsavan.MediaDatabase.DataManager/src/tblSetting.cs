using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorsavan.MediaDatabase.DataManager
{
    /// <summary>
    /// Name/value pair linked to a path by idPath; both strings are required, so null fails
    /// validation on save.
    /// </summary>
    [Table("tblSetting")]
    public  class tblSetting
    {
        /// <summary>
        /// Not store-generated: the caller must assign a unique id before insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idSetting { get; set; }
        public long idPath { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string tagName { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string tagValue { get; set; }
    }

    /// <summary>
    /// A folder path; tblSetting rows link to it by idPath, so the sync keeps the id it copies.
    /// </summary>
    [Table("tblPath")]
    public  class tblPath
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idPath { get; set; }
        [StringLength(int.MaxValue)]
        public string strPath { get; set; }
    }

}
