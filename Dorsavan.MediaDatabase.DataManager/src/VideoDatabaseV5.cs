/*
 * Maps Entity Framework 6 entities for a video database held in SQLite: movie details keyed by
 * idIMDB, thumbnail path entries, actor details and per-actor movie entries. It adds a
 * VideoDatabaseV5 context that exposes these sets beside the file, path, genre, collection and
 * link tables. The context reads its connection string from the configuration entry
 * VideoDatabaseV5. The single-column keys here carry DatabaseGeneratedOption.None, and
 * OnModelCreating gives the four link tables their composite keys.
 */
using System.Data.Entity;
using System.Data.SQLite;
using System.Data.Entity.Infrastructure;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorsavan.MediaDatabase.DataManager
{
    [Table("IMDBmovies")]
    public class IMDBmovie
    {
        /// <summary>
        /// With DatabaseGeneratedOption.None the database never fills in the key, so the caller
        /// must set idIMDB before adding the entity. Two entities with the same value cannot be
        /// tracked or stored together.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [StringLength(int.MaxValue)]
        public string idIMDB { get; set; }

        [StringLength(int.MaxValue)]
        public string idTmdb { get; set; }

        [StringLength(int.MaxValue)]
        public string strPlot { get; set; }

        [StringLength(int.MaxValue)]
        public string strCast { get; set; }

        [StringLength(int.MaxValue)]
        public string strCredits { get; set; }

        public long iYear { get; set; }

        [StringLength(int.MaxValue)]
        public string strGenre { get; set; }

        [StringLength(int.MaxValue)]
        public string strPictureURL { get; set; }

        [StringLength(int.MaxValue)]
        public string strTitle { get; set; }

        [StringLength(int.MaxValue)]
        public string mpaa { get; set; }
    }

    [Table("VideoThumbBList")]
    public class VideoThumbBList
    {
        /// <summary>
        /// A plain long key would be store-generated by convention, but None makes the caller
        /// supply idVideoThumbBList. A value left at 0 is inserted as 0, so a second unset row
        /// collides with the first.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idVideoThumbBList { get; set; }

        /// <summary>
        /// The path, expiry, file date and file size are all held as unbounded text, and these
        /// classes do no conversion into dates or numbers.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string strPath { get; set; }

        [StringLength(int.MaxValue)]
        public string strExpires { get; set; }

        [StringLength(int.MaxValue)]
        public string strFileDate { get; set; }

        [StringLength(int.MaxValue)]
        public string strFileSize { get; set; }
    }

    [Table("actorinfo")]
    public class actorinfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idActor { get; set; }

        [StringLength(int.MaxValue)]
        public string dateofbirth { get; set; }

        [StringLength(int.MaxValue)]
        public string placeofbirth { get; set; }

        [StringLength(int.MaxValue)]
        public string minibio { get; set; }

        [StringLength(int.MaxValue)]
        public string biography { get; set; }

        [StringLength(int.MaxValue)]
        public string thumbURL { get; set; }

        [StringLength(int.MaxValue)]
        public string IMDBActorID { get; set; }

        [StringLength(int.MaxValue)]
        public string dateofdeath { get; set; }

        [StringLength(int.MaxValue)]
        public string placeofdeath { get; set; }

        [StringLength(int.MaxValue)]
        public string lastupdate { get; set; }
    }

    [Table("actorinfomovies")]
    public class actorinfomovie
    {
        /// <summary>
        /// idActor alone is the key, so the table holds at most one entry per actor id, and a
        /// second entry for the same actor conflicts on save.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idActor { get; set; }

        public long? idDirector { get; set; }

        [StringLength(int.MaxValue)]
        public string strPlotOutline { get; set; }

        [StringLength(int.MaxValue)]
        public string strPlot { get; set; }

        [StringLength(int.MaxValue)]
        public string strTagLine { get; set; }

        [StringLength(int.MaxValue)]
        public string strVotes { get; set; }

        /// <summary>
        /// fRating and strVotes are text, while iYear, runtime, iswatched and iUserRating are
        /// non-nullable longs that are saved as 0 when unset.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string fRating { get; set; }

        [StringLength(int.MaxValue)]
        public string strCast { get; set; }

        [StringLength(int.MaxValue)]
        public string strCredits { get; set; }

        public long iYear { get; set; }

        [StringLength(int.MaxValue)]
        public string strGenre { get; set; }

        [StringLength(int.MaxValue)]
        public string strPictureURL { get; set; }

        [StringLength(int.MaxValue)]
        public string strTitle { get; set; }

        [StringLength(int.MaxValue)]
        public string IMDBID { get; set; }

        [StringLength(int.MaxValue)]
        public string mpaa { get; set; }

        public long runtime { get; set; }

        public long iswatched { get; set; }

        [StringLength(int.MaxValue)]
        public string role { get; set; }

        public long iUserRating { get; set; }
    }

    [DbConfigurationType(typeof(SQLiteDatabaseConfiguration))]
    public class VideoDatabaseV5 : DbContext
    {
        public VideoDatabaseV5() : base("name=VideoDatabaseV5")
        {
        }

        public virtual DbSet<IMDBmovie> IMDBmovies { get; set; }
        public virtual DbSet<VideoThumbBList> VideoThumbBLists { get; set; }
        public virtual DbSet<actorinfo> actorinfos { get; set; }
        public virtual DbSet<actorinfomovie> actorinfomovies { get; set; }
        public virtual DbSet<actorlinkmovie> actorlinkmovies { get; set; }
        public virtual DbSet<actor> actors { get; set; }
        public virtual DbSet<bookmark> bookmarks { get; set; }
        public virtual DbSet<duration> durations { get; set; }
        public virtual DbSet<file> files { get; set; }
        public virtual DbSet<filesmediainfo> filesmediainfos { get; set; }
        public virtual DbSet<genre> genres { get; set; }
        public virtual DbSet<genrelinkmovie> genrelinkmovies { get; set; }
        public virtual DbSet<movie> movies { get; set; }
        public virtual DbSet<moviecollection> moviecollections { get; set; }
        public virtual DbSet<moviecollectionlinkmovie> moviecollectionlinkmovies { get; set; }
        public virtual DbSet<movieinfo> movieinfos { get; set; }
        public virtual DbSet<path> paths { get; set; }
        public virtual DbSet<resume> resumes { get; set; }
        public virtual DbSet<usergroup> usergroups { get; set; }
        public virtual DbSet<usergrouplinkmovie> usergrouplinkmovies { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The key lets an actor link to the same movie once per strRole, so one actor listed
            // under two roles gives two rows. The order idActor, idMovie, strRole is the order
            // Find takes.
            modelBuilder.Entity<actorlinkmovie>()
                .HasKey(e => new { e.idActor, e.idMovie, e.strRole });

            // Genre, collection and user group links are keyed by the pair itself, so each pair is
            // stored once and adding an existing pair fails on save.
            modelBuilder.Entity<genrelinkmovie>()
                .HasKey(e => new { e.idGenre, e.idMovie });

            modelBuilder.Entity<moviecollectionlinkmovie>()
                .HasKey(e => new { e.idCollection, e.idMovie });

            modelBuilder.Entity<usergrouplinkmovie>()
                .HasKey(e => new { e.idGroup, e.idMovie });
        }
    }
}
