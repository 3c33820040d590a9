/*
 * Maps the ClientVideoDatabase table to an entity with a long key and a required fullName.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Dorsavan.MediaDatabase.DataManager
{
    [Table("ClientVideoDatabase")]
    public class ClientVideoDatabase
    {
        [Key]
        public long idClientVideoDatabase { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string fullName { get; set; }
    }
}
