/*
 * A flat record of movie metadata made only of auto-properties. The parameterless constructor
 * leaves every member at its type's default.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
    public class TypeMovieInformation
    {
        public long idMovie { get; set; }
        public long idDirector { get; set; }
        public string strDirector { get; set; }
        public string strPlotOutline { get; set; }
        public string strPlot { get; set; }
        public string strTagLine { get; set; }
        public string strVotes { get; set; }
        /// <summary>
        /// Although the name has an f prefix, the rating is stored as a string, and no numeric
        /// parsing happens here.
        /// </summary>
        public string fRating { get; set; }
        public string strCast { get; set; }
        public string strCredits { get; set; }
        /// <summary>
        /// iYear is the only nullable number, so an unknown year can be null while idMovie,
        /// idDirector and runtime default to 0.
        /// </summary>
        public Nullable<long> iYear { get; set; }
        public string strGenre { get; set; }
        public string strPictureURL { get; set; }
        public string strTitle { get; set; }
        public string IMDBID { get; set; }
        public string mpaa { get; set; }
        public long runtime { get; set; }
        public bool iswatched { get; set; }
        public string strUserReview { get; set; }
        public string strFanartURL { get; set; }
        /// <summary>
        /// Dates are kept as strings, so their format is neither checked nor parsed here.
        /// </summary>
        public string dateAdded { get; set; }
        public string dateWatched { get; set; }
        public string studios { get; set; }
        public string country { get; set; }
        public string language { get; set; }
        public string lastupdate { get; set; }
        public string strSortTitle { get; set; }

        public TypeMovieInformation() { }
    }
}
