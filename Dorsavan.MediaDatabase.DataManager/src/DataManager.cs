/*
 * Declares three Entity Framework code-first entity classes that map by attribute to the
 * artistinfo, lastfmusers and tracks tables. Each class is a flat row with no navigation
 * properties, so EF tracks no links between the tables. String columns carry
 * StringLength(int.MaxValue), which sets no practical limit. Numbers are stored as long, and the
 * two track dates are stored as text.
 */
using Dorsavan.MediaDatabase.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.SQLite;

namespace Dorsavan.MediaDatabase.DataManager
{
    /// <summary>
    /// One row of artist details. Everything except the key is free text.
    /// </summary>
    [Table("artistinfo")]
    public class artistinfo
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idArtistInfo { get; set; }
        [StringLength(int.MaxValue)]
        public string strArtist { get; set; }
        [StringLength(int.MaxValue)]
        public string strBorn { get; set; }
        [StringLength(int.MaxValue)]
        public string strYearsActive { get; set; }
        [StringLength(int.MaxValue)]
        public string strGenres { get; set; }
        [StringLength(int.MaxValue)]
        public string strTones { get; set; }
        [StringLength(int.MaxValue)]
        public string strStyles { get; set; }
        [StringLength(int.MaxValue)]
        public string strInstruments { get; set; }
        [StringLength(int.MaxValue)]
        public string strImage { get; set; }
        [StringLength(int.MaxValue)]
        public string strAMGBio { get; set; }
        [StringLength(int.MaxValue)]
        public string strAlbums { get; set; }
        [StringLength(int.MaxValue)]
        public string strCompilations { get; set; }
        [StringLength(int.MaxValue)]
        public string strSingles { get; set; }
        [StringLength(int.MaxValue)]
        public string strMisc { get; set; }
    }

    /// <summary>
    /// One stored user per row, holding a user name and an strSK string.
    /// </summary>
    [Table("lastfmusers")]
    public class lastfmuser
    {
        /// <summary>
        /// With DatabaseGeneratedOption.None the caller must supply the id. Inserting two users
        /// with the same id fails on the primary key.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long idLastFMUser { get; set; }
        [StringLength(int.MaxValue)]
        public string strUserName { get; set; }
        [StringLength(int.MaxValue)]
        public string strSK { get; set; }
    }

    /// <summary>
    /// One audio file's tags, play statistics and stream details, keyed by a database-generated id.
    /// </summary>
    [Table("tracks")]
    public class track
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long idTrack { get; set; }
        [StringLength(int.MaxValue)]
        public string strPath { get; set; }
        [StringLength(int.MaxValue)]
        public string strArtist { get; set; }
        [StringLength(int.MaxValue)]
        public string strAlbumArtist { get; set; }
        [StringLength(int.MaxValue)]
        public string strAlbum { get; set; }
        [StringLength(int.MaxValue)]
        public string strGenre { get; set; }
        [StringLength(int.MaxValue)]
        public string strComposer { get; set; }
        [StringLength(int.MaxValue)]
        public string strConductor { get; set; }
        [StringLength(int.MaxValue)]
        public string strTitle { get; set; }
        /// <summary>
        /// These long columns are non-nullable, so an unset value saves as 0 rather than NULL.
        /// </summary>
        public long iTrack { get; set; }
        public long iNumTracks { get; set; }
        public long iDuration { get; set; }
        public long iYear { get; set; }
        public long iTimesPlayed { get; set; }
        public long iRating { get; set; }
        public long iFavorite { get; set; }
        public long iResumeAt { get; set; }
        public long iDisc { get; set; }
        public long iNumDisc { get; set; }
        [StringLength(int.MaxValue)]
        public string strLyrics { get; set; }
        [StringLength(int.MaxValue)]
        public string strComment { get; set; }
        [StringLength(int.MaxValue)]
        public string strFileType { get; set; }
        [StringLength(int.MaxValue)]
        public string strFullCodec { get; set; }
        [StringLength(int.MaxValue)]
        public string strBitRateMode { get; set; }
        public long iBPM { get; set; }
        public long iBitRate { get; set; }
        public long iChannels { get; set; }
        public long iSampleRate { get; set; }
        [StringLength(int.MaxValue)]
        public string dateLastPlayed { get; set; }
        [StringLength(int.MaxValue)]
        public string dateAdded { get; set; }
    }
}
