/*
 * Reads the video database in two ways: it fetches whole tables, or only the rows above a stored
 * high-water ID, and it finds the current largest ID of a table. Each method picks its context the
 * same way. Outside batch processing it opens a new context with ConnectVideo, stores it in the
 * shared videoDatabaseV5 field and disposes it when the using block ends. During batch processing
 * it reuses whatever context videoDatabaseV5 already holds, so that field must be connected before
 * any batch-mode call. The max-ID methods return 0 for an empty table, and every method rethrows
 * any failure as a plain Exception with a text label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;


namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Returns the paths whose idPath is greater than the pathMaxID field, in ascending idPath
        /// order. pathMaxID is only read here and must be set before the call. For example, with
        /// pathMaxID 5 and stored ids 3, 7 and 6, the result is [6, 7].
        /// </summary>
        public List<path> GetPathsMaxID()
        {
            // Starts as an empty list; when no row passes the filter, the query result is also an
            // empty list, not null.
            List<path> ListPaths = new List<path>();
            try
            {
                // Non-batch calls get their own short-lived context. After the using block,
                // videoDatabaseV5 still refers to that disposed context, so a later batch-mode
                // call cannot depend on a context left behind by a non-batch call.
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        // ToList runs the query inside the using block. A deferred query evaluated
                        // after the context is disposed would no longer have an open context to
                        // read from.
                        ListPaths = context.paths.Where(p => p.idPath > pathMaxID).OrderBy(o => o.idPath).ToList();
                    }
                }
                else
                {
                    // Batch mode reads through the shared context and does not dispose it, so its
                    // lifetime belongs to whoever set videoDatabaseV5.
                    ListPaths = videoDatabaseV5.paths.Where(p => p.idPath > pathMaxID).OrderBy(o => o.idPath).ToList();
                }
                
            }
            catch (Exception ex)
            {
                ListPaths = null;
                // The new exception keeps only the text of the original message and of its
                // InnerException (an empty string when that is null). The original exception
                // object is not attached, so its type and stack trace are not available to
                // callers.
                throw new Exception("GetPaths: error " + ex.Message + " " + ex.InnerException);
            }

            return ListPaths;

        }

        /// <summary>
        /// Returns every resume row ordered by idResume. Unlike GetPathsMaxID and
        /// GetUserGroupsMaxID, it applies no ID filter, so the list grows with the whole table.
        /// </summary>
        public List<resume> GetResumesMaxID()
        {
            List<resume> ListResumes = new List<resume>();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        // Select(p => p) passes each row through unchanged; only the ordering
                        // shapes the result.
                        ListResumes = context.resumes.Select(p => p).OrderBy(o => o.idResume).ToList();
                    }
                }
                else
                {
                    // Same query through the shared batch context, which stays open afterwards.
                    ListResumes = videoDatabaseV5.resumes.Select(p => p).OrderBy(o => o.idResume).ToList();
                }
               
            }
            catch (Exception ex)
            {
                ListResumes = null;
                // The label matches the method name, so a caught message can be traced back to
                // this call.
                throw new Exception("GetResumesMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return ListResumes;

        }
        /// <summary>
        /// Returns the user groups whose idGroup is greater than the userGroupMaxID field,
        /// ascending by idGroup. With userGroupMaxID 0 and ids starting at 1, every group is
        /// returned.
        /// </summary>
        public List<usergroup> GetUserGroupsMaxID()
        {
            List<usergroup> ListUserGroup = new List<usergroup>();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        // The filter and ordering run inside the using block, before the context
                        // is disposed.
                        ListUserGroup = context.usergroups.Where(p => p.idGroup > userGroupMaxID).OrderBy(o => o.idGroup).ToList();
                    }
                }
                else
                {
                    // Batch mode filters against the same userGroupMaxID field through the shared
                    // context.
                    ListUserGroup = videoDatabaseV5.usergroups.Where(p => p.idGroup > userGroupMaxID).OrderBy(o => o.idGroup).ToList();
                }
               
            }
            catch (Exception ex)
            {
                ListUserGroup = null;
                throw new Exception("GetUserGroupsMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return ListUserGroup;

        }
        /// <summary>
        /// Returns every group-to-movie link, with no ID filter, sorted by idGroup and then by
        /// idMovie within each group. For example, the pairs (2,5), (1,9) and (1,3) come back as
        /// (1,3), (1,9), (2,5).
        /// </summary>
        public List<usergrouplinkmovie> GetUserGroupLinkMoviesMaxID()
        {
            List<usergrouplinkmovie> ListUserGroupLinkMovies = new List<usergrouplinkmovie>();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        // ThenBy only breaks ties among rows with the same idGroup, so links
                        // within one group appear in ascending movie order.
                        ListUserGroupLinkMovies = context.usergrouplinkmovies.Select(p => p).OrderBy(o => o.idGroup).ThenBy(o => o.idMovie).ToList();
                    }
                }
                else
                {
                    ListUserGroupLinkMovies = videoDatabaseV5.usergrouplinkmovies.Select(p => p).OrderBy(o => o.idGroup).ThenBy(o => o.idMovie).ToList();
                }
                
            }
            catch (Exception ex)
            {
                ListUserGroupLinkMovies = null;
                throw new Exception("GetUserGroupLinkMoviesMaxID: error " + ex.Message + " " + ex.InnerException);
            }

            return ListUserGroupLinkMovies;

        }

        /// <summary>
        /// Returns the largest idActor in actorinfos, or 0 when the table has no rows. Any is
        /// checked first because Max over an empty sequence of a non-nullable type fails instead of
        /// returning a default. This costs two queries: one for Any and one for Max.
        /// </summary>
        public long GetActorInfoMaxID()
        {
            // Stays 0 when the table is empty, because the Max branch is then never taken.
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        // With idActor values 4, 9 and 2, Any is true and Max gives 9. With no
                        // rows, the result is 0.
                        ID = (context.actorinfos.Any() == true) ? context.actorinfos.Max(q => q.idActor) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.actorinfos.Any() == true) ? videoDatabaseV5.actorinfos.Max(q => q.idActor) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetActorInfoMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Reads idActor from actorinfomovies, so the result is the largest actor ID referenced in
        /// that table. Its row count has no bearing on the value.
        /// </summary>
        public long GetActorInfoMovieMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.actorinfomovies.Any() == true) ? context.actorinfomovies.Max(q => q.idActor) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.actorinfomovies.Any() == true) ? videoDatabaseV5.actorinfomovies.Max(q => q.idActor) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetActorInfoMovieMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Same scheme on actorlinkmovies: the largest idActor found among the links, or 0 when
        /// there are none.
        /// </summary>
        public long GetActorLinkMovieMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.actorlinkmovies.Any() == true) ? context.actorlinkmovies.Max(q => q.idActor) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.actorlinkmovies.Any() == true) ? videoDatabaseV5.actorlinkmovies.Max(q => q.idActor) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetActorLinkMovieMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Largest idActor in the actors table itself, or 0 when it is empty.
        /// </summary>
        public long GetActorMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.actors.Any() == true) ? context.actors.Max(q => q.idActor) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.actors.Any() == true) ? videoDatabaseV5.actors.Max(q => q.idActor) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetActorMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Largest idBookmark among the bookmarks, or 0 for an empty table. Both the batch and
        /// non-batch branches run the same Any-then-Max pair.
        /// </summary>
        public long GetBookmarkMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.bookmarks.Any() == true) ? context.bookmarks.Max(q => q.idBookmark) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.bookmarks.Any() == true) ? videoDatabaseV5.bookmarks.Max(q => q.idBookmark) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetBookmarkMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Largest idDuration, or 0 when durations has no rows.
        /// </summary>
        public long GetDurationMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.durations.Any() == true) ? context.durations.Max(q => q.idDuration) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.durations.Any() == true) ? videoDatabaseV5.durations.Max(q => q.idDuration) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetDurationMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Largest idFile in files, or 0 when it is empty.
        /// </summary>
        public long GetFileMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.files.Any() == true) ? context.files.Max(q => q.idFile) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.files.Any() == true) ? videoDatabaseV5.files.Max(q => q.idFile) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetFileMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Reads idFile from filesmediainfos, giving the highest file ID that has a row in that
        /// table. This can be lower than the GetFileMaxID result when some files have no entry
        /// here.
        /// </summary>
        public long GetFilesMediaInfoMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.filesmediainfos.Any() == true) ? context.filesmediainfos.Max(q => q.idFile) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.filesmediainfos.Any() == true) ? videoDatabaseV5.filesmediainfos.Max(q => q.idFile) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetFilesMediaInfoMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        

        /// <summary>
        /// Largest idGenre, or 0 when genres is empty.
        /// </summary>
        public long GetGenreMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.genres.Any() == true) ? context.genres.Max(q => q.idGenre) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.genres.Any() == true) ? videoDatabaseV5.genres.Max(q => q.idGenre) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetGenreMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Largest idMovie in movies, or 0 when the table is empty.
        /// </summary>
        public long GetMovieMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.movies.Any() == true) ? context.movies.Max(q => q.idMovie) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.movies.Any() == true) ? videoDatabaseV5.movies.Max(q => q.idMovie) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetMovieMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Largest idCollection in moviecollections, or 0 when the table is empty.
        /// </summary>
        public long GetMovieCollectionMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.moviecollections.Any() == true) ? context.moviecollections.Max(q => q.idCollection) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.moviecollections.Any() == true) ? videoDatabaseV5.moviecollections.Max(q => q.idCollection) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetMovieCollectionMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Reads idCollection from the link table, giving the highest collection ID that has at
        /// least one linked movie. It returns 0 when no links exist.
        /// </summary>
        public long GetMovieCollectionLinkMovieMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.moviecollectionlinkmovies.Any() == true) ? context.moviecollectionlinkmovies.Max(q => q.idCollection) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.moviecollectionlinkmovies.Any() == true) ? videoDatabaseV5.moviecollectionlinkmovies.Max(q => q.idCollection) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetMovieCollectionLinkMovieMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Reads idMovie from movieinfos, giving the highest movie ID that has a row there. It
        /// returns 0 for an empty table.
        /// </summary>
        public long GetMovieInfoMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.movieinfos.Any() == true) ? context.movieinfos.Max(q => q.idMovie) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.movieinfos.Any() == true) ? videoDatabaseV5.movieinfos.Max(q => q.idMovie) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetMovieInfoMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Largest idPath, or 0 when paths is empty. If pathMaxID held this value, GetPathsMaxID
        /// would return an empty list until a row with a higher idPath is added.
        /// </summary>
        public long GetPathMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.paths.Any() == true) ? context.paths.Max(q => q.idPath) : 0;
                    }
                }
                else
                {
                    // In batch mode this reads through the same shared context that GetPathsMaxID
                    // uses, so both see the same data.
                    ID = (videoDatabaseV5.paths.Any() == true) ? videoDatabaseV5.paths.Max(q => q.idPath) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetPathMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }
        /// <summary>
        /// Largest idResume, or 0 when resumes is empty. GetResumesMaxID ignores this value because
        /// it applies no filter.
        /// </summary>
        public long GetResumeMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.resumes.Any() == true) ? context.resumes.Max(q => q.idResume) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.resumes.Any() == true) ? videoDatabaseV5.resumes.Max(q => q.idResume) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                throw new Exception("GetResumeMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }

        /// <summary>
        /// Largest idGroup, or 0 when usergroups is empty. If userGroupMaxID held this value,
        /// GetUserGroupsMaxID would return an empty list until a higher idGroup is stored.
        /// </summary>
        public long GetUserGroupMaxID()
        {
            long ID = 0;
            try
            {
                if (!StorageHelper.IsBatchProcess)
                { using (VideoDatabaseV5 context = videoDatabaseV5 = ConnectVideo())
                    {
                        ID = (context.usergroups.Any() == true) ? context.usergroups.Max(q => q.idGroup) : 0;
                    }
                }
                else
                {
                    ID = (videoDatabaseV5.usergroups.Any() == true) ? videoDatabaseV5.usergroups.Max(q => q.idGroup) : 0;
                }
                
            }
            catch (Exception ex)
            {
                ID = 0;
                // As in the other methods, the rethrown message keeps only the original text,
                // labelled with this method's name.
                throw new Exception("GetUserGroupMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            return ID;
        }
    }
}
