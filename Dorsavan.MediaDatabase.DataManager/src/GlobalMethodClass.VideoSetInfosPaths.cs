/*
 * Writes lists of video-library records (movie collections and their movie links, movie info,
 * paths, resumes, user groups and their movie links) through an Entity Framework context, saving
 * each list with one SaveChanges. Every method chooses its context the same way. Outside a batch
 * it opens one with ConnectVideo, stores it in the shared videoDatabaseV5 field and disposes it
 * when the using block ends. When StorageHelper.IsBatchProcess is set, it uses whatever context
 * that field already holds. Movie info and resumes are upserted by id, the other lists are only
 * inserted, and any failure is rethrown as a plain Exception prefixed with the method name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;

namespace Dorsavan.MediaDatabase.DataManager

{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Inserts every item of pList as a new moviecollection row; no lookup for an existing row
        /// is made. The method returns true whenever it returns at all, and failures reach the
        /// caller only as the wrapped exception.
        /// </summary>
        public bool SetMovieCollections(List<moviecollection> pList)
        {
            var vResult = true;
            try
            {
                // An empty list returns true without opening a connection; a null list throws
                // NullReferenceException here, which the catch below rewraps. The else further
                // down pairs with the IsBatchProcess test, not with this count test.
                if (pList.Count > 0)
                    if (!StorageHelper.IsBatchProcess)
                        using (videoDatabaseV5 = ConnectVideo())
                        {
                            // Add only queues the entities in the context; nothing reaches the
                            // database until SaveChanges, so the whole list is written by that one
                            // call, which EF runs in a single transaction.
                            foreach (var moviecollection in pList)
                                videoDatabaseV5.moviecollections.Add(moviecollection);
                            videoDatabaseV5.SaveChanges();
                        }
                    else
                    {
                        // Batch path: needs videoDatabaseV5 to already hold an open context and
                        // leaves it open afterwards; SaveChanges here also writes any other
                        // pending changes that context is tracking.
                        foreach (var moviecollection in pList)
                            videoDatabaseV5.moviecollections.Add(moviecollection);
                        videoDatabaseV5.SaveChanges();
                    }
            }
            catch (Exception ex)
            {
                vResult = false;
                // Concatenating InnerException inserts its ToString() text, or nothing when it is
                // null; the new exception carries only this message text.
                throw new Exception("SetMovieCollections: error " + ex.Message + " " + ex.InnerException);
            }
            return vResult;
        }

        /// <summary>
        /// Same insert-only flow as SetMovieCollections, applied to moviecollectionlinkmovie rows.
        /// </summary>
        public bool SetMovieCollectionLinkMovies(List<moviecollectionlinkmovie> pList)
        {
            var vResult = true;
            try
            {
                if (pList.Count > 0)
                    if (!StorageHelper.IsBatchProcess)
                        using (videoDatabaseV5 = ConnectVideo())
                        {
                            foreach (var moviecollectionlinkmovie in pList)
                                videoDatabaseV5.moviecollectionlinkmovies.Add(moviecollectionlinkmovie);
                            videoDatabaseV5.SaveChanges();
                        }
                    else
                    {
                        foreach (var moviecollectionlinkmovie in pList)
                            videoDatabaseV5.moviecollectionlinkmovies.Add(moviecollectionlinkmovie);
                        videoDatabaseV5.SaveChanges();
                    }
            }
            catch (Exception ex)
            {
                vResult = false;
                throw new Exception("SetMovieCollectionLinkMovies: error " + ex.Message + " "
                                    + ex.InnerException);
            }
            return vResult;
        }

        /// <summary>
        /// Upserts movie info. Each item is matched to a stored row by idMovie; a match gets the
        /// listed columns overwritten from the item, otherwise the item itself is added. The
        /// matched row's idMovie is never changed.
        /// </summary>
        public bool SetMovieInfos(List<movieinfo> pList)
        {
            var vResult = true;
            var movieinfos = new List<movieinfo>();
            try
            {
                if (pList.Count > 0)
                    if (!StorageHelper.IsBatchProcess)
                        using (videoDatabaseV5 = ConnectVideo())
                        {
                            foreach (var movieinfo in pList)
                            {
                                // The query runs against the database, so an item added earlier in
                                // this same loop is not yet visible; two entries in pList with the
                                // same idMovie both go to Add.
                                movieinfos =
                                    videoDatabaseV5.movieinfos.Where(p => p.idMovie == movieinfo.idMovie).ToList();
                                if (movieinfos.Count > 0)
                                {
                                    // If several stored rows share one idMovie, only the first
                                    // returned is updated. The entity is tracked, so these
                                    // assignments become an UPDATE at SaveChanges. Each value is
                                    // copied as is, nulls included, so the item's values fully
                                    // replace the stored ones for these columns.
                                    var m = movieinfos.First();
                                    m.idDirector = movieinfo.idDirector;
                                    m.strDirector = movieinfo.strDirector;
                                    m.strPlotOutline = movieinfo.strPlotOutline;
                                    m.strPlot = movieinfo.strPlot;
                                    m.strTagLine = movieinfo.strTagLine;
                                    m.strVotes = movieinfo.strVotes;
                                    m.fRating = movieinfo.fRating;
                                    m.strCast = movieinfo.strCast;
                                    m.strCredits = movieinfo.strCredits;
                                    m.iYear = movieinfo.iYear;
                                    m.strGenre = movieinfo.strGenre;
                                    m.strPictureURL = movieinfo.strPictureURL;
                                    m.strTitle = movieinfo.strTitle;
                                    m.IMDBID = movieinfo.IMDBID;
                                    m.mpaa = movieinfo.mpaa;
                                    m.runtime = movieinfo.runtime;
                                    m.iswatched = movieinfo.iswatched;
                                    m.strUserReview = movieinfo.strUserReview;
                                    m.strFanartURL = movieinfo.strFanartURL;
                                    m.dateAdded = movieinfo.dateAdded;
                                    m.dateWatched = movieinfo.dateWatched;
                                    m.studios = movieinfo.studios;
                                    m.country = movieinfo.country;
                                    m.language = movieinfo.language;
                                    m.lastupdate = movieinfo.lastupdate;
                                    m.strSortTitle = movieinfo.strSortTitle;
                                    m.TMDBNumber = movieinfo.TMDBNumber;
                                    m.LocalDBNumber = movieinfo.LocalDBNumber;
                                    m.iUserRating = movieinfo.iUserRating;
                                    m.MPAAText = movieinfo.MPAAText;
                                    m.Awards = movieinfo.Awards;
                                }
                                // Insert new record
                                else
                                    videoDatabaseV5.movieinfos.Add(movieinfo);
                            }
                            // This single SaveChanges writes all the updates and inserts queued by
                            // the loop.
                            videoDatabaseV5.SaveChanges();
                        }
                    else
                    {
                        foreach (var movieinfo in pList)
                        {
                            movieinfos = videoDatabaseV5.movieinfos.Where(p => p.idMovie == movieinfo.idMovie).ToList();
                            if (movieinfos.Count > 0)
                            {
                                var m = movieinfos.First();
                                m.idDirector = movieinfo.idDirector;
                                m.strDirector = movieinfo.strDirector;
                                m.strPlotOutline = movieinfo.strPlotOutline;
                                m.strPlot = movieinfo.strPlot;
                                m.strTagLine = movieinfo.strTagLine;
                                m.strVotes = movieinfo.strVotes;
                                m.fRating = movieinfo.fRating;
                                m.strCast = movieinfo.strCast;
                                m.strCredits = movieinfo.strCredits;
                                m.iYear = movieinfo.iYear;
                                m.strGenre = movieinfo.strGenre;
                                m.strPictureURL = movieinfo.strPictureURL;
                                m.strTitle = movieinfo.strTitle;
                                m.IMDBID = movieinfo.IMDBID;
                                m.mpaa = movieinfo.mpaa;
                                m.runtime = movieinfo.runtime;
                                m.iswatched = movieinfo.iswatched;
                                m.strUserReview = movieinfo.strUserReview;
                                m.strFanartURL = movieinfo.strFanartURL;
                                m.dateAdded = movieinfo.dateAdded;
                                m.dateWatched = movieinfo.dateWatched;
                                m.studios = movieinfo.studios;
                                m.country = movieinfo.country;
                                m.language = movieinfo.language;
                                m.lastupdate = movieinfo.lastupdate;
                                m.strSortTitle = movieinfo.strSortTitle;
                                m.TMDBNumber = movieinfo.TMDBNumber;
                                m.LocalDBNumber = movieinfo.LocalDBNumber;
                                m.iUserRating = movieinfo.iUserRating;
                                m.MPAAText = movieinfo.MPAAText;
                                m.Awards = movieinfo.Awards;
                            }
                            // Insert new record
                            else
                                videoDatabaseV5.movieinfos.Add(movieinfo);
                        }
                        videoDatabaseV5.SaveChanges();
                    }
            }
            catch (Exception ex)
            {
                vResult = false;
                throw new Exception("SetMovieInfos: error " + ex.Message + " " + ex.InnerException);
            }
            return vResult;
        }

        /// <summary>
        /// Insert-only, like SetMovieCollections: every path in pList is added without checking for
        /// an existing row.
        /// </summary>
        public bool SetPaths(List<path> pList)
        {
            var vResult = true;
            try
            {
                if (pList.Count > 0)
                    if (!StorageHelper.IsBatchProcess)
                        using (videoDatabaseV5 = ConnectVideo())
                        {
                            foreach (var path in pList)
                                videoDatabaseV5.paths.Add(path);
                            videoDatabaseV5.SaveChanges();
                        }
                    else
                    {
                        foreach (var path in pList)
                            videoDatabaseV5.paths.Add(path);
                        videoDatabaseV5.SaveChanges();
                    }
            }
            catch (Exception ex)
            {
                vResult = false;
                throw new Exception("SetPaths: error " + ex.Message + " " + ex.InnerException);
            }
            return vResult;
        }

        /// <summary>
        /// Loads every path row, sets cdlabel to "unknown" where it is null or empty, and saves;
        /// rows that already have a label keep it. It returns nothing, so failures surface only
        /// through the wrapped exception.
        /// </summary>
        public void SetPathsCDLabel()
        {
            var paths = new List<path>();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                {
                    // The using assigns the shared field, so after this block videoDatabaseV5
                    // refers to a disposed context until something assigns it again.
                    using (videoDatabaseV5 = ConnectVideo())
                    {
                        // Reads the whole table into memory as tracked entities; SaveChanges then
                        // updates only the rows whose label was filled.
                        paths = videoDatabaseV5.paths.Select(p => p).ToList();
                        foreach (var path in paths)
                        {
                            if (string.IsNullOrEmpty(path.cdlabel))
                                path.cdlabel = "unknown";
                        }
                        videoDatabaseV5.SaveChanges();
                    }
                }
                else
                {
                    paths = videoDatabaseV5.paths.Select(p => p).ToList();
                    foreach (var path in paths)
                    {
                        if (string.IsNullOrEmpty(path.cdlabel))
                            path.cdlabel = "unknown";
                    }
                    videoDatabaseV5.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods there is no result flag; the caller learns of a failure
                // only through this exception.
                throw new Exception("SetPathsCDLabel: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Upserts resume rows matched by idResume. An existing row gets only its stoptime updated
        /// and every other value of the incoming item is ignored; an unmatched item is added as is.
        /// Example: stored idResume 5 with stoptime 100 plus incoming idResume 5 with stoptime 250
        /// leaves that one row with stoptime 250.
        /// </summary>
        public bool SetResumes(List<resume> pList)
        {
            var vResult = true;
            var resumes = new List<resume>();
            var resume = new resume();
            try
            {
                if (pList.Count > 0)
                    if (!StorageHelper.IsBatchProcess)
                        using (videoDatabaseV5 = ConnectVideo())
                        {
                            foreach (var pL in pList)
                            {
                                // As in SetMovieInfos, the lookup hits the database, so duplicates
                                // within pList that are not yet stored are each added.
                                resumes = videoDatabaseV5.resumes.Where(p => p.idResume == pL.idResume).ToList();
                                if (resumes.Count > 0)
                                {
                                    resume = resumes.First();
                                    // The comparison skips the assignment when stoptime already
                                    // matches, so rows with unchanged values are not marked
                                    // modified.
                                    if (resume.stoptime != pL.stoptime)
                                        resume.stoptime = pL.stoptime;
                                }
                                else
                                    videoDatabaseV5.resumes.Add(pL);
                            }
                            // New rows and changed stoptimes are written together by this single
                            // SaveChanges.
                            videoDatabaseV5.SaveChanges();
                        }
                    else
                    {
                        foreach (var pL in pList)
                        {
                            resumes = videoDatabaseV5.resumes.Where(p => p.idResume == pL.idResume).ToList();
                            if (resumes.Count > 0)
                            {
                                resume = resumes.First();
                                if (resume.stoptime != pL.stoptime)
                                    resume.stoptime = pL.stoptime;
                            }
                            else
                                videoDatabaseV5.resumes.Add(pL);
                        }
                        videoDatabaseV5.SaveChanges();
                    }
            }
            catch (Exception ex)
            {
                vResult = false;
                throw new Exception("SetResumes: error " + ex.Message + " " + ex.InnerException);
            }
            return vResult;
        }

        /// <summary>
        /// Insert-only, same flow as SetMovieCollections, for usergroup rows.
        /// </summary>
        public bool SetUserGroups(List<usergroup> pList)
        {
            var vResult = true;
            try
            {
                if (pList.Count > 0)
                    if (!StorageHelper.IsBatchProcess)
                        using (videoDatabaseV5 = ConnectVideo())
                        {
                            foreach (var usergroup in pList)
                                videoDatabaseV5.usergroups.Add(usergroup);
                            videoDatabaseV5.SaveChanges();
                        }
                    else
                    {
                        foreach (var usergroup in pList)
                            videoDatabaseV5.usergroups.Add(usergroup);
                        videoDatabaseV5.SaveChanges();
                    }
            }
            catch (Exception ex)
            {
                vResult = false;
                throw new Exception("SetUserGroups: error " + ex.Message + " " + ex.InnerException);
            }
            return vResult;
        }

        /// <summary>
        /// Insert-only, same flow as SetMovieCollections, for usergrouplinkmovie rows.
        /// </summary>
        public bool SetUserGroupLinkMovies(List<usergrouplinkmovie> pList)
        {
            var vResult = true;
            try
            {
                if (pList.Count > 0)
                    if (!StorageHelper.IsBatchProcess)
                        using (videoDatabaseV5 = ConnectVideo())
                        {
                            foreach (var usergrouplinkmovie in pList)
                                videoDatabaseV5.usergrouplinkmovies.Add(usergrouplinkmovie);
                            videoDatabaseV5.SaveChanges();
                        }
                    else
                    {
                        foreach (var usergrouplinkmovie in pList)
                            videoDatabaseV5.usergrouplinkmovies.Add(usergrouplinkmovie);
                        videoDatabaseV5.SaveChanges();
                    }
            }
            catch (Exception ex)
            {
                vResult = false;
                throw new Exception("SetUserGroupLinkMovies: error " + ex.Message + " " + ex.InnerException);
            }
            return vResult;
        }
    }
}
