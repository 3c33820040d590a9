/*
 * Entities for a service error log. Each log row refers to a media server and an error type by
 * plain id only.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorsavan.MediaDatabase.DataManager
{
    [Table("tvServiceLog")]
    public  class tvServiceLog
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idTvServerLog { get; set; }
        /// <summary>
        /// These ids have no navigation properties, so EF enforces no link to mediaServer or
        /// errorType rows.
        /// </summary>
        public long idMediaServer { get; set; }
        public long idErrorType { get; set; }
        /// <summary>
        /// Stored as text, so EF does no date conversion, and ordering depends on the written
        /// format.
        /// </summary>
        public string errorTime { get; set; }
        public bool isAcknowledged { get; set; }
    }

    [Table("errorType")]
    public  class errorType
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idErrorType { get; set; }
        public string name { get; set; }
    }

    [Table("mediaServer")]
    public  class mediaServer
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idMediaServer { get; set; }
        public string name { get; set; }
    }
}
