/*
 * Defines the MpTvSync context and its seven table entities for movie data: actors, genres, file
 * paths, movie details, resume points and the link rows joining movies to actors and genres. Rows
 * refer to each other only through plain long id columns, with no navigation properties, so EF
 * neither loads related rows nor enforces the links. Code must keep those ids consistent itself.
 */
namespace Dorsavan.MediaDatabase.DataManager
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    
    /// <summary>
    /// Resolves its connection from the MpTvSync entry in the config file, and the model is built
    /// from the attributes below.
    /// </summary>
    public class MpTvSync : DbContext
    {
        public MpTvSync()
            : base("name=MpTvSync")
        {
        }

        public virtual DbSet<ActorData> ActorDatas { get; set; }
        public virtual DbSet<FilePath> FilePaths { get; set; }
        public virtual DbSet<GenreData> GenreDatas { get; set; }
        public virtual DbSet<MovieActor> MovieActors { get; set; }
        public virtual DbSet<MovieGenre> MovieGenres { get; set; }
        public virtual DbSet<MovieInformation> MovieInformations { get; set; }
        public virtual DbSet<ResumeData> ResumeDatas { get; set; }

        /// <summary>
        /// Left empty, so each entity's [Table], [Key], [Required] and [StringLength] attributes
        /// alone define the mapping.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    }

    [Table("ActorData")]
    public class ActorData
    {
        /// <summary>
        /// A single long [Key] is treated by EF as store-generated, so new rows can leave it at
        /// zero and read the assigned value after SaveChanges.
        /// </summary>
        [Key]
        public long idActorData { get; set; }
        /// <summary>
        /// [Required] on a string makes EF validation reject both null and empty text, and
        /// SaveChanges then throws DbEntityValidationException.
        /// </summary>
        [Required]
        [StringLength(int.MaxValue)]
        public string name { get; set; }
        /// <summary>
        /// StringLength(int.MaxValue) sets no practical length limit, and the missing [Required]
        /// lets this column be null.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string IMDBActorID { get; set; }
    }

    [Table("FilePath")]
    public class FilePath {
        [Key]
        public long idFilePath { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string path { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string filename { get; set; }
    }

    [Table("GenreData")]
    public class GenreData {
        [Key]
        public long idGenre { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string name { get; set; }
    }


    [Table("MovieActor")]
    public class MovieActor {
        [Key]
        public long idMovieActor { get; set; }
        /// <summary>
        /// Holds the idMovie value of a MovieInformation row, so deleting that movie leaves this
        /// row unless it is removed separately.
        /// </summary>
        public long idMovie { get; set; }
        /// <summary>
        /// Holds the idActorData value of an ActorData row.
        /// </summary>
        public long idActorData { get; set; }
        [Required]
        [StringLength(int.MaxValue)]
        public string role { get; set; }
    }

    [Table("MovieGenre")]
    public class MovieGenre {
        [Key]
        public long idMovieGenre { get; set; }
        public long idMovie { get; set; }
        /// <summary>
        /// Holds the idGenre value of a GenreData row, even though the property names differ.
        /// </summary>
        public long idGenreData { get; set; }
    }


    [Table("MovieInformation")]
    public class MovieInformation {
        [Key]
        public long idMovie { get; set; }
        /// <summary>
        /// Non-nullable, so a movie saved without a path stores zero here instead of null.
        /// </summary>
        public long idFilePath { get; set; }

        public long idDirector { get; set; }
        [StringLength(int.MaxValue)]
        public string director { get; set; }
        [StringLength(int.MaxValue)]
        public string plotoutline { get; set; }
        [StringLength(int.MaxValue)]
        public string plot { get; set; }
        [StringLength(int.MaxValue)]
        public string tagline { get; set; }
        [StringLength(int.MaxValue)]
        public string votes { get; set; }
        [StringLength(int.MaxValue)]
        public string rating { get; set; }
        [StringLength(int.MaxValue)]
        public string cast { get; set; }
        [StringLength(int.MaxValue)]
        public string credits { get; set; }
        /// <summary>
        /// Nullable columns such as this one stay null until set, unlike the long id fields, which
        /// default to zero.
        /// </summary>
        public long? year { get; set; }
        [StringLength(int.MaxValue)]
        public string genre { get; set; }
        [StringLength(int.MaxValue)]
        public string pictureURL { get; set; }
        [StringLength(int.MaxValue)]
        public string title { get; set; }
        [StringLength(int.MaxValue)]
        public string IMDBID { get; set; }
        [StringLength(int.MaxValue)]
        public string mpaa { get; set; }
        public long? runtime { get; set; }
        /// <summary>
        /// Stored as a nullable long rather than a bool, so code reading it must compare numbers.
        /// </summary>
        public long? iswatched { get; set; }
        [StringLength(int.MaxValue)]
        public string userreview { get; set; }
        [StringLength(int.MaxValue)]
        public string fanartURL { get; set; }
        /// <summary>
        /// EF maps nullable DateTime to a nullable date column, so an unset value is stored as null
        /// and not as DateTime.MinValue.
        /// </summary>
        public System.DateTime? dateadded { get; set; }
        public System.DateTime? datewatched { get; set; }
        [StringLength(int.MaxValue)]
        public string studios { get; set; }
        [StringLength(int.MaxValue)]
        public string country { get; set; }
        [StringLength(int.MaxValue)]
        public string language { get; set; }
        public System.DateTime? lastupdate { get; set; }
        [StringLength(int.MaxValue)]
        public string sorttitle { get; set; }
    }

    [Table("ResumeData")]
    public class ResumeData {
        [Key]
        public long idResumeData { get; set; }
        /// <summary>
        /// Holds the idFilePath value of a FilePath row, so the resume point belongs to the file
        /// and not to a movie.
        /// </summary>
        public long idFilePath { get; set; }
        /// <summary>
        /// All four numbers are non-nullable and are saved as zero when left unset.
        /// </summary>
        public long stoptime { get; set; }
        public long duration { get; set; }
        public long percentagewatched { get; set; }
    }
}
