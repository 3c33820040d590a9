/*
 * Maps rows of a media library database onto plain classes, one class per table, using data
 * annotation attributes for table names, keys and column details; none of the classes has
 * behavior. Rows refer to each other only through id numbers: files and movie carry idPath, files
 * carry idMovie, bookmark, duration and resume carry idFile, and the link tables pair an actor,
 * genre, collection or user group with a movie. No navigation properties or foreign key attributes
 * join these, so related rows must be found by matching ids in queries. Every single-column key is
 * marked as not generated by the database, so callers must assign ids before inserting.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorsavan.MediaDatabase.DataManager
{
    /// <summary>
    /// A row's identity is the whole triple of idActor, idMovie and strRole; the Column Order
    /// values fix the order of these key parts for frameworks that read a composite key from
    /// attributes.
    /// </summary>
    [Table("actorlinkmovie")]
    public class actorlinkmovie
    {
        [Key]
        [Column(Order = 0)]
        public long idActor { get; set; }

        [Key]
        [Column(Order = 1)]
        public long? idMovie { get; set; }

        /// <summary>
        /// Because the role text is part of the key, the same actor can be linked to the same movie
        /// more than once as long as each link names a different role; two links with equal role
        /// text collide.
        /// </summary>
        [StringLength(int.MaxValue)]
        [Key]
        [Column(Order = 2)]
        public string strRole { get; set; }
    }

    [Table("actors")]
    public class actor
    {
        /// <summary>
        /// With DatabaseGeneratedOption.None the database does not produce idActor, so the caller
        /// must choose a unique value; leaving it at the default 0 on two new rows would give
        /// duplicate keys.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idActor { get; set; }

        [StringLength(int.MaxValue)]
        public string strActor { get; set; }

        [StringLength(int.MaxValue)]
        public string IMDBActorID { get; set; }
    }

    [Table("bookmark")]
    public class bookmark
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idBookmark { get; set; }

        public long? idFile { get; set; }

        /// <summary>
        /// Kept as text rather than a number, so any arithmetic on it needs parsing by the caller.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string fPercentage { get; set; }
    }

    [Table("duration")]
    public class duration
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idDuration { get; set; }

        public long? idFile { get; set; }

        /// <summary>
        /// The property cannot be named duration because a C# member may not share its enclosing
        /// class's name, so the Column attribute maps the renamed property back to the duration
        /// column.
        /// </summary>
        [Column("duration")]
        public long? duration1 { get; set; }
    }

    [Table("files")]
    public class file
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idFile { get; set; }

        public long? idPath { get; set; }

        /// <summary>
        /// Together with idPath this lets a file row point at both its folder row in path and its
        /// movie row.
        /// </summary>
        public long? idMovie { get; set; }

        [StringLength(int.MaxValue)]
        public string strFilename { get; set; }
    }

    [Table("filesmediainfo")]
    public class filesmediainfo
    {
        /// <summary>
        /// The key is idFile itself, so the table holds at most one media info row per idFile
        /// value.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idFile { get; set; }

        [StringLength(int.MaxValue)]
        public string videoCodec { get; set; }

        [StringLength(int.MaxValue)]
        public string videoResolution { get; set; }

        [StringLength(int.MaxValue)]
        public string aspectRatio { get; set; }

        public bool? hasSubtitles { get; set; }

        [StringLength(int.MaxValue)]
        public string audioCodec { get; set; }

        [StringLength(int.MaxValue)]
        public string audioChannels { get; set; }

        /// <summary>
        /// Unlike hasSubtitles these two are non-nullable, so a new instance holds false for each
        /// unless set, and an insert stores that false rather than an unknown value.
        /// </summary>
        public bool is3D { get; set; }

        public bool isHDR { get; set; }
    }

    [Table("genre")]
    public class genre
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idGenre { get; set; }

        [StringLength(int.MaxValue)]
        public string strGenre { get; set; }

    }

    [Table("genrelinkmovie")]
    public class genrelinkmovie
    {
        /// <summary>
        /// Both key parts are non-nullable here, unlike the other link tables whose idMovie is
        /// long?; each pair of idGenre and idMovie can appear only once.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public long idGenre { get; set; }

        [Key]
        [Column(Order = 1)]
        public long idMovie { get; set; }
    }

    [Table("movie")]
    public class movie
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idMovie { get; set; }

        public long? idPath { get; set; }

        /// <summary>
        /// Held as a number, while filesmediainfo keeps hasSubtitles as bool?, so code comparing
        /// the two must convert between them.
        /// </summary>
        public long? hasSubtitles { get; set; }

        [StringLength(int.MaxValue)]
        public string discid { get; set; }

        public bool? watched { get; set; }

        public long? timeswatched { get; set; }

        public long? iduration { get; set; }

        public long? iwatchedPercent { get; set; }
    }

    [Table("moviecollection")]
    public class moviecollection
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idCollection { get; set; }

        [StringLength(int.MaxValue)]
        public string strCollection { get; set; }

        [StringLength(int.MaxValue)]
        public string strCollectionDescription { get; set; }
    }

    [Table("moviecollectionlinkmovie")]
    public class moviecollectionlinkmovie
    {
        /// <summary>
        /// A collection can hold a given movie only once, since the pair of idCollection and
        /// idMovie forms the key.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public long idCollection { get; set; }

        [Key]
        [Column(Order = 1)]
        public long? idMovie { get; set; }
    }
    
    [Table("movieinfo")]
    public class movieinfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idMovie { get; set; }

        /// <summary>
        /// Non-nullable, so a movieinfo instance created without a director id stores 0.
        /// </summary>
        public long idDirector { get; set; }

        [StringLength(int.MaxValue)]
        public string strDirector { get; set; }

        [StringLength(int.MaxValue)]
        public string strPlotOutline { get; set; }

        [StringLength(int.MaxValue)]
        public string strPlot { get; set; }

        [StringLength(int.MaxValue)]
        public string strTagLine { get; set; }

        [StringLength(int.MaxValue)]
        public string strVotes { get; set; }

        /// <summary>
        /// Rating and votes are stored as strings, so sorting by them compares text: "10" comes
        /// before "9".
        /// </summary>
        [StringLength(int.MaxValue)]
        public string fRating { get; set; }

        [StringLength(int.MaxValue)]
        public string strCast { get; set; }

        [StringLength(int.MaxValue)]
        public string strCredits { get; set; }

        public long? iYear { get; set; }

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

        /// <summary>
        /// Non-nullable, so a missing runtime is stored as 0 rather than null.
        /// </summary>
        public long runtime { get; set; }

        public bool iswatched { get; set; }

        [StringLength(int.MaxValue)]
        public string strUserReview { get; set; }

        [StringLength(int.MaxValue)]
        public string strFanartURL { get; set; }

        /// <summary>
        /// Dates are plain strings whose format depends on whatever writes them; comparing them as
        /// text orders them correctly only if every writer uses the same sortable layout.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string dateAdded { get; set; }

        [StringLength(int.MaxValue)]
        public string dateWatched { get; set; }

        [StringLength(int.MaxValue)]
        public string studios { get; set; }

        [StringLength(int.MaxValue)]
        public string country { get; set; }

        [StringLength(int.MaxValue)]
        public string language { get; set; }

        [StringLength(int.MaxValue)]
        public string lastupdate { get; set; }

        [StringLength(int.MaxValue)]
        public string strSortTitle { get; set; }

        [StringLength(int.MaxValue)]
        public string TMDBNumber { get; set; }

        [StringLength(int.MaxValue)]
        public string LocalDBNumber { get; set; }

        public long? iUserRating { get; set; }

        [StringLength(int.MaxValue)]
        public string MPAAText { get; set; }

        [StringLength(int.MaxValue)]
        public string Awards { get; set; }
    }

    [Table("path")]
    public class path
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idPath { get; set; }

        [StringLength(int.MaxValue)]
        public string strPath { get; set; }

        [StringLength(int.MaxValue)]
        public string cdlabel { get; set; }
    }

    [Table("resume")]
    public class resume
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idResume { get; set; }

        public long? idFile { get; set; }

        public long? stoptime { get; set; }

        /// <summary>
        /// MaxLength with int.MaxValue marks the binary column as having no practical size limit,
        /// the byte array counterpart of StringLength on the text columns.
        /// </summary>
        [MaxLength(int.MaxValue)]
        public byte[] resumeData { get; set; }

        public long? bdtitle { get; set; }
    }

    [Table("usergroup")]
    public class usergroup
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idGroup { get; set; }

        [StringLength(int.MaxValue)]
        public string strGroup { get; set; }

        [StringLength(int.MaxValue)]
        public string strRule { get; set; }
    }

    [Table("usergrouplinkmovie")]
    public class usergrouplinkmovie
    {
        /// <summary>
        /// A group can be linked to a given movie only once, since the pair of idGroup and idMovie
        /// forms the key.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public long idGroup { get; set; }

        [Key]
        [Column(Order = 1)]
        public long? idMovie { get; set; }
    }
}
