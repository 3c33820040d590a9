/*
 * Entity Framework code-first model of the music database: MusicDatabaseV13 exposes one DbSet per
 * table, and the entity classes below map to those tables through data annotations.
 */
namespace Dorsavan.MediaDatabase.DataManager
{
    using System.Data.Entity;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [DbConfigurationType(typeof(SQLiteDatabaseConfiguration))]
    public partial class MusicDatabaseV13 : DbContext
    {
        /// <summary>
        /// Reads the connection string named MusicDatabaseV13 from the application configuration;
        /// the DbConfigurationType attribute makes EF use SQLiteDatabaseConfiguration for this
        /// context.
        /// </summary>
        public MusicDatabaseV13()
            : base("name=MusicDatabaseV13")
        {
        }
        /// <summary>
        /// Each DbSet maps to the table named in its entity's Table attribute, so genremusics reads
        /// the table genre.
        /// </summary>
        public virtual DbSet<albumartist> albumartists { get; set; }
        public virtual DbSet<albuminfo> albuminfos { get; set; }
        public virtual DbSet<artist> artists { get; set; }
        public virtual DbSet<artistinfo> artistinfos { get; set; }
        public virtual DbSet<composer> composers { get; set; }
        public virtual DbSet<genremusic> genremusics { get; set; }
        public virtual DbSet<lastfmuser> lastfmusers { get; set; }
        public virtual DbSet<track> tracks { get; set; }

        /// <summary>
        /// Left empty, so all mapping comes from the attributes on the entity classes plus EF
        /// conventions.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    }

    [Table("albumartist")]
    public partial class albumartist
    {

        /// <summary>
        /// Key plus Identity means the database assigns idAlbumArtist on insert, and EF writes the
        /// generated value back into the entity after SaveChanges.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idAlbumArtist { get; set; }
        /// <summary>
        /// A length of int.MaxValue puts no practical limit on the string during EF validation.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string strAlbumArtist { get; set; }
    }

    [Table("albuminfo")]
    public partial class albuminfo
    {

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idAlbumInfo { get; set; }
        [StringLength(int.MaxValue)]
        public string strAlbum { get; set; }
        [StringLength(int.MaxValue)]
        public string strArtist { get; set; }
        [StringLength(int.MaxValue)]
        public string strAlbumArtist { get; set; }
        public long iYear { get; set; }
        /// <summary>
        /// idGenre is a plain column; no navigation property or foreign key to genremusic is
        /// declared.
        /// </summary>
        public long idGenre { get; set; }
        [StringLength(int.MaxValue)]
        public string strTones { get; set; }
        [StringLength(int.MaxValue)]
        public string strStyles { get; set; }
        [StringLength(int.MaxValue)]
        public string strReview { get; set; }
        [StringLength(int.MaxValue)]
        public string strImage { get; set; }
        [StringLength(int.MaxValue)]
        public string strTracks { get; set; }
        public long iRating { get; set; }
    }

    [Table("artist")]
    public partial class artist
    {

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idArtist { get; set; }
        [StringLength(int.MaxValue)]
        public string strArtist { get; set; }
    }

    [Table("composer")]
    public partial class composer
    {

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idComposer { get; set; }
        [StringLength(int.MaxValue)]
        public string strComposer { get; set; }
    }

    /// <summary>
    /// The genre table of the music database; named genremusic apart from the video genre type.
    /// </summary>
    [Table("genre")]
    public partial class genremusic
    {

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idGenre { get; set; }
        [StringLength(int.MaxValue)]
        public string strGenre { get; set; }
    }
}
