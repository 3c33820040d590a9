/*
 * Deletes and inserts rows in the video database through a data context held in the shared
 * videoDatabaseV5 field. Every method checks StorageHelper.IsBatchProcess. When it is false, the
 * method opens its own context with ConnectVideo, saves, and disposes the context at the end of
 * the using block. When it is true, the method works on whatever context the field already holds,
 * and the Remove methods only mark rows, so nothing persists until SaveChangesVideo or any Set
 * method calls SaveChanges on that context. RemovePath hands each of its files to RemoveFile.
 * SetMovies updates the watched state of movies already stored instead of inserting them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorsavan.MediaDatabase.Storage;


namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Removes every file row whose idFile equals pFileID, together with its bookmark,
        /// duration, filesmediainfo and resume rows. An id with no match removes nothing, though in
        /// non-batch mode SaveChanges still runs and simply writes nothing.
        /// </summary>
        public Boolean RemoveFile(long pFileID)
        {

            // ok is set to false only just before the rethrow, so a normal return always yields
            // true and callers learn of a failure only through the exception.
            Boolean ok = true;
            try
            {

                // False means this call owns its connection and opens, saves and disposes a
                // context itself. True means a batch is in progress and the context already stored
                // in the field is reused.
                if (StorageHelper.IsBatchProcess == false)
                {
                    // The new context is also stored in the shared field. The using disposes it on
                    // exit, but the field keeps referencing it until the next assignment.
                    using (videoDatabaseV5 = ConnectVideo())
                    {
                        // ToList materializes the matches before the loop, so the nested queries
                        // and Remove calls do not run while this query is still being read.
                        foreach (file file in videoDatabaseV5.files.Where(p => p.idFile == pFileID).ToList())
                        {
                            // Dependent rows keyed by the same idFile are marked for deletion
                            // alongside the file, so one SaveChanges removes the whole group.
                            foreach (bookmark bookmark in videoDatabaseV5.bookmarks.Where(p => p.idFile == file.idFile).ToList())
                            {
                                videoDatabaseV5.bookmarks.Remove(bookmark);
                            }
                            foreach (duration duration in videoDatabaseV5.durations.Where(p => p.idFile == file.idFile).ToList())
                            {
                                videoDatabaseV5.durations.Remove(duration);
                            }
                            foreach (filesmediainfo filesmediainfo in videoDatabaseV5.filesmediainfos.Where(p => p.idFile == file.idFile).ToList())
                            {
                                videoDatabaseV5.filesmediainfos.Remove(filesmediainfo);
                            }
                            foreach (resume resume in videoDatabaseV5.resumes.Where(p => p.idFile == file.idFile).ToList())
                            {
                                videoDatabaseV5.resumes.Remove(resume);
                            }
                            // The file row is marked last, after everything keyed to its idFile.
                            videoDatabaseV5.files.Remove(file);
                        }
                        // Commits every pending deletion in one call. If it throws, the catch
                        // below wraps the error and the using still disposes the context.
                        videoDatabaseV5.SaveChanges();
                    }
                }
                else
                {
                    // Batch branch: the same rows are only marked on the shared context and
                    // nothing is saved here. They persist when SaveChangesVideo or a Set method
                    // next saves that context. The field must already hold an open context,
                    // otherwise the access throws and is wrapped by the catch.
                    foreach (file file in videoDatabaseV5.files.Where(p => p.idFile == pFileID).ToList())
                    {
                        foreach (bookmark bookmark in videoDatabaseV5.bookmarks.Where(p => p.idFile == file.idFile).ToList())
                        {
                            videoDatabaseV5.bookmarks.Remove(bookmark);
                        }
                        foreach (duration duration in videoDatabaseV5.durations.Where(p => p.idFile == file.idFile).ToList())
                        {
                            videoDatabaseV5.durations.Remove(duration);
                        }
                        foreach (filesmediainfo filesmediainfo in videoDatabaseV5.filesmediainfos.Where(p => p.idFile == file.idFile).ToList())
                        {
                            videoDatabaseV5.filesmediainfos.Remove(filesmediainfo);
                        }
                        foreach (resume resume in videoDatabaseV5.resumes.Where(p => p.idFile == file.idFile).ToList())
                        {
                            videoDatabaseV5.resumes.Remove(resume);
                        }
                        videoDatabaseV5.files.Remove(file);
                    }

                }
            }
            catch (Exception ex)
            {
                ok = false;
                // The original exception is not chained as InnerException. Only its Message and
                // the string form of its own InnerException survive, inside the new message text.
                throw new Exception("RemoveFile: error " + ex.Message + " " + ex.InnerException);

            }
            finally
            {
            }
            return ok;

        }
        /// <summary>
        /// Removes the movie rows whose idMovie equals pMovieID, after first marking their genre,
        /// actor and user-group link rows and their movieinfo rows. The nullable pMovieID is
        /// compared directly in each filter.
        /// </summary>
        public Boolean RemoveMovie(long? pMovieID)
        {
            Boolean ok = true;
            try
            {

                if (StorageHelper.IsBatchProcess == false)
                {
                    using (videoDatabaseV5 = ConnectVideo())
                    {

                        // Link rows are gathered by idMovie and marked in the same pass as the
                        // movie, so the saved result keeps no link row for that movie.
                        foreach (genrelinkmovie genreLinkmovie in videoDatabaseV5.genrelinkmovies.Where(p => p.idMovie == pMovieID).ToList())
                        {
                            videoDatabaseV5.genrelinkmovies.Remove(genreLinkmovie);
                        }
                        foreach (actorlinkmovie actorlinkmovie in videoDatabaseV5.actorlinkmovies.Where(p => p.idMovie == pMovieID).ToList())
                        {
                            videoDatabaseV5.actorlinkmovies.Remove(actorlinkmovie);
                        }
                        foreach (usergrouplinkmovie usergrouplinkmovie in videoDatabaseV5.usergrouplinkmovies.Where(p => p.idMovie == pMovieID).ToList())
                        {
                            videoDatabaseV5.usergrouplinkmovies.Remove(usergrouplinkmovie);
                        }
                        foreach (movieinfo movieinfo in videoDatabaseV5.movieinfos.Where(p => p.idMovie == pMovieID).ToList())
                        {
                            // Called with each movieinfo's IMDBID before that row is marked for
                            // deletion. It runs inside this using block, while the shared field
                            // holds this call's context.
                            RemoveMovieCollection(movieinfo.IMDBID); 
                            videoDatabaseV5.movieinfos.Remove(movieinfo);
                        }
                        // movieList is reset here and set to null again in the finally block, so
                        // after the call it is null whether or not the removal succeeded.
                        movieList = new List<movie>();
                        foreach (movie movie in videoDatabaseV5.movies.Where(p => p.idMovie == pMovieID).ToList())
                        {
                            videoDatabaseV5.movies.Remove(movie);
                        }
                        // A single save commits the links, movieinfo rows and movie rows together.
                        videoDatabaseV5.SaveChanges();
                    }
                }
                else
                {
                    // Batch branch: the same rows are marked on the shared context without saving.
                    foreach (genrelinkmovie genreLinkmovie in videoDatabaseV5.genrelinkmovies.Where(p => p.idMovie == pMovieID).ToList())
                    {
                        videoDatabaseV5.genrelinkmovies.Remove(genreLinkmovie);
                    }
                    foreach (actorlinkmovie actorlinkmovie in videoDatabaseV5.actorlinkmovies.Where(p => p.idMovie == pMovieID).ToList())
                    {
                        videoDatabaseV5.actorlinkmovies.Remove(actorlinkmovie);
                    }
                    foreach (usergrouplinkmovie usergrouplinkmovie in videoDatabaseV5.usergrouplinkmovies.Where(p => p.idMovie == pMovieID).ToList())
                    {
                        videoDatabaseV5.usergrouplinkmovies.Remove(usergrouplinkmovie);
                    }
                    // Unlike the non-batch branch, movieinfo rows are removed here without calling
                    // RemoveMovieCollection.
                    foreach (movieinfo movieinfo in videoDatabaseV5.movieinfos.Where(p => p.idMovie == pMovieID).ToList())
                    {
                        videoDatabaseV5.movieinfos.Remove(movieinfo);
                    }
                    movieList = new List<movie>();
                    foreach (movie movie in videoDatabaseV5.movies.Where(p => p.idMovie == pMovieID).ToList())
                    {
                        videoDatabaseV5.movies.Remove(movie);
                    }
                }
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("RemoveMovie: error " + ex.Message + " " + ex.InnerException);

            }
            finally
            {
                // Runs on success and on failure, so movieList and fileList are both null after
                // every call, including when the wrapped exception propagates.
                movieList = null;
                fileList = null;
            }
            return ok;
        }
        /// <summary>
        /// Removes the path row whose idPath equals pPathID, after first passing each file under
        /// that path to RemoveFile. Files are looked up only while a matching path row exists, so
        /// an unknown id removes neither files nor paths.
        /// </summary>
        public Boolean RemovePath(long pPathID)
        {

            Boolean ok = true;
            try
            {

                if (StorageHelper.IsBatchProcess == false)
                {
                    using (videoDatabaseV5 = ConnectVideo())
                    {


                        // ToList lets RemoveFile and Remove run while this loop is still iterating
                        // the matched paths.
                        foreach (path path in videoDatabaseV5.paths.Where(p => p.idPath == pPathID).ToList())
                        {
                            // Files are selected by idPath and then deleted one by one through
                            // RemoveFile, which checks IsBatchProcess again to choose between its
                            // own context and the shared one.
                            foreach (file file in videoDatabaseV5.files.Where(p => p.idPath == pPathID).ToList())
                            {
                                RemoveFile(file.idFile);
                            }
                            // The path row is marked only after all of its files have been handed
                            // to RemoveFile.
                            videoDatabaseV5.paths.Remove(path);
                        }
                        videoDatabaseV5.SaveChanges();
                    }
                }
                else
                {
                    // Batch branch: RemoveFile also takes its batch branch here, so the files,
                    // their dependent rows and the path are all marked on the one shared context
                    // and saved together later.
                    foreach (path path in videoDatabaseV5.paths.Where(p => p.idPath == pPathID).ToList())
                    {
                        foreach (file file in videoDatabaseV5.files.Where(p => p.idPath == pPathID).ToList())
                        {
                            RemoveFile(file.idFile);
                        }
                        videoDatabaseV5.paths.Remove(path);
                    }
                }
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("RemovePath: error " + ex.Message + " " + ex.InnerException);

            }
            finally
            {
            }
            return ok;
        }
        /// <summary>
        /// Commits pending changes. In batch mode this is the step that persists the deletions
        /// marked by RemoveFile, RemoveMovie and RemovePath. In non-batch mode it saves whatever
        /// the context returned by ConnectVideo is tracking and then disposes that context.
        /// </summary>
        public Boolean SaveChangesVideo()
        {
            Boolean ok = true;
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (videoDatabaseV5 = ConnectVideo())
                    {
                        videoDatabaseV5.SaveChanges();
                    }
                }
                else
                {
                    // Saves the shared context without disposing it, so the batch can keep using
                    // it afterwards.
                    videoDatabaseV5.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SaveChangesFolder: error " + ex.Message + " " + ex.InnerException);

            }
            return ok;
        }

        

        
       
       

     
        /// <summary>
        /// Inserts each IMDBmovie in pList as a new entity and saves, without checking for rows
        /// already stored. If the store rejects a row, for example on a duplicate key, SaveChanges
        /// throws and the error is rethrown wrapped.
        /// </summary>
        public Boolean SetIMDBMovies(List<IMDBmovie> pList)
        {
            Boolean ok = true;
            try
            {
                
                    // An empty list returns true without opening a context or saving. A null list
                    // throws inside the try and is rethrown wrapped like any other error.
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (IMDBmovie _item in pList)
                                {
                                    // The caller's objects themselves are added to the context,
                                    // not copies of them.
                                    videoDatabaseV5.IMDBmovies.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (IMDBmovie _item in pList)
                            {
                                videoDatabaseV5.IMDBmovies.Add(_item);
                            }
                            // Unlike the Remove methods, the batch branch saves immediately, so
                            // this call also commits any deletions or additions already pending on
                            // the shared context.
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetIMDBMovies: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }




        /// <summary>
        /// Inserts each VideoThumbBList and saves, following the same empty-list, batch-save and
        /// error rules as SetIMDBMovies.
        /// </summary>
        public Boolean SetVideoThumbBLists (List<VideoThumbBList> pList)
        {
            Boolean ok = true;
            try
            {
                
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (VideoThumbBList _item in pList)
                                {
                                    videoDatabaseV5.VideoThumbBLists.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (VideoThumbBList _item in pList)
                            {
                                videoDatabaseV5.VideoThumbBLists.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("VideoThumbBLists: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }
        /// <summary>
        /// Inserts each actorinfo and saves. As with the other Set methods, in batch mode this also
        /// flushes everything else pending on the shared context.
        /// </summary>
        public Boolean SetActorInfos(List<actorinfo> pList)
        {
            Boolean ok = true;
            try
            {
              
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (actorinfo _item in pList)
                                {
                                    videoDatabaseV5.actorinfos.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (actorinfo _item in pList)
                            {
                                videoDatabaseV5.actorinfos.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetActorInfos: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }
        /// <summary>
        /// Inserts each actorinfomovie and saves. Existing rows are not checked, so conflicts
        /// surface only when SaveChanges runs.
        /// </summary>
        public Boolean SetActorInfoMovies(List<actorinfomovie> pList)
        {
            Boolean ok = true;
            try
            {
                
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (actorinfomovie _item in pList)
                                {
                                    videoDatabaseV5.actorinfomovies.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (actorinfomovie _item in pList)
                            {
                                videoDatabaseV5.actorinfomovies.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetActorInfoMovies: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }
        /// <summary>
        /// Inserts actorlinkmovie rows, which RemoveMovie later deletes by idMovie. Saving follows
        /// the shared batch rule.
        /// </summary>
        public Boolean SetActorLinkMovies(List<actorlinkmovie> pList)
        {
            Boolean ok = true;
            try
            {
               
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (actorlinkmovie _item in pList)
                                {
                                    videoDatabaseV5.actorlinkmovies.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (actorlinkmovie _item in pList)
                            {
                                videoDatabaseV5.actorlinkmovies.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetActorLinkMovies: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }

        /// <summary>
        /// Inserts each actor and saves. An empty list opens no context.
        /// </summary>
        public Boolean SetActors(List<actor> pList)
        {
            Boolean ok = true;
            try
            {
                
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (actor _item in pList)
                                {
                                    videoDatabaseV5.actors.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (actor _item in pList)
                            {
                                videoDatabaseV5.actors.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetActors: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }

        /// <summary>
        /// Inserts bookmark rows, which RemoveFile deletes together with their file through idFile.
        /// </summary>
        public Boolean SetBookmarks(List<bookmark> pList)
        {
            Boolean ok = true;
            try
            {
                
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (bookmark _item in pList)
                                {
                                    videoDatabaseV5.bookmarks.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (bookmark _item in pList)
                            {
                                videoDatabaseV5.bookmarks.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetBookmarks: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }
        /// <summary>
        /// Inserts duration rows, which RemoveFile deletes together with their file through idFile.
        /// </summary>
        public Boolean SetDurations(List<duration> pList)
        {
            Boolean ok = true;
            try
            {
                
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (duration _item in pList)
                                {
                                    videoDatabaseV5.durations.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (duration _item in pList)
                            {
                                videoDatabaseV5.durations.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetDurations: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }

        /// <summary>
        /// Inserts file rows, which RemoveFile removes by idFile and RemovePath removes by idPath.
        /// </summary>
        public Boolean SetFiles(List<file> pList)
        {
            Boolean ok = true;
            try
            {
                
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (file _item in pList)
                                {
                                    videoDatabaseV5.files.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (file _item in pList)
                            {
                                videoDatabaseV5.files.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetFiles: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }
        /// <summary>
        /// Inserts filesmediainfo rows, which RemoveFile deletes together with their file through
        /// idFile.
        /// </summary>
        public Boolean SetFilesMediaInfos(List<filesmediainfo> pList)
        {
            Boolean ok = true;
            try
            {
               
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (filesmediainfo _item in pList)
                                {
                                    videoDatabaseV5.filesmediainfos.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (filesmediainfo _item in pList)
                            {
                                videoDatabaseV5.filesmediainfos.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetFilesMediaInfos: error " + ex.Message + " " + ex.InnerException);
            }
            return ok;
        }
        /// <summary>
        /// Inserts each genre and saves, using the same batch and error handling as the other Set
        /// methods.
        /// </summary>
        public Boolean SetGenres(List<genre> pList)
        {
            Boolean ok = true;
            try
            {
                
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (genre _item in pList)
                                {
                                    videoDatabaseV5.genres.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (genre _item in pList)
                            {
                                videoDatabaseV5.genres.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetGenres: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }
        
        /// <summary>
        /// Inserts genrelinkmovie rows, which RemoveMovie later deletes by idMovie.
        /// </summary>
        public Boolean SetGenreLinkMovies(List<genrelinkmovie> pList)
        {
            Boolean ok = true;
            try
            {
                
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (genrelinkmovie _item in pList)
                                {
                                    videoDatabaseV5.genrelinkmovies.Add(_item);
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            foreach (genrelinkmovie _item in pList)
                            {
                                videoDatabaseV5.genrelinkmovies.Add(_item);
                            }
                            videoDatabaseV5.SaveChanges();
                        }
                    }
                
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetGenreLinkmovies: error " + ex.Message + " " + ex.InnerException);

            }

            return ok;
        }

        /// <summary>
        /// Upserts movies by idMovie. An existing row gets only its iwatchedPercent and watched
        /// values copied from the list item, every other stored field stays as it was, and a
        /// missing id is inserted. Example: the store holds idMovie 5 at 40 percent, not watched,
        /// and the list holds idMovie 5 at 100 and watched, plus idMovie 9. Row 5 becomes 100 and
        /// watched, row 9 is added, and one SaveChanges writes both.
        /// </summary>
        public Boolean SetMovies(List<movie> pList)
        {
            Boolean ok = true;
            List<movie> _list = new List<movie>();
            movie _movie = new movie();
            try
            {
               
                    if (pList.Count > 0)
                    {
                        if (StorageHelper.IsBatchProcess == false)
                        {
                            using (videoDatabaseV5 = ConnectVideo())
                            {
                                foreach (movie _item in pList)
                                {
                                    // Each item runs its own query against the store. Such a query
                                    // does not return entities added earlier in this loop, so two
                                    // list items sharing a new idMovie are both added.
                                    _list = videoDatabaseV5.movies.Where(p => p.idMovie == _item.idMovie).ToList();
                                    if (_list.Count > 0)
                                    {
                                        // If several rows matched, only the first one is updated.
                                        _movie = _list.First();
                                        // Each value is assigned only when it differs from the
                                        // stored one, so matching rows are left untouched.
                                        if (_movie.iwatchedPercent != _item.iwatchedPercent)
                                        { 
                                            _movie.iwatchedPercent = _item.iwatchedPercent; 
                                        }
                                        if (_movie.watched != _item.watched)
                                        {
                                            _movie.watched = _item.watched;
                                        }
                                    }
                                    else
                                    {
                                        // The caller's object itself becomes the tracked entity
                                        // for the insert.
                                        videoDatabaseV5.movies.Add(_item);
                                    }
                                }
                                videoDatabaseV5.SaveChanges();
                            }
                        }
                        else
                        {
                            // Batch branch: the same upsert runs against the shared context and is
                            // saved at the end, which also commits anything else pending there.
                            foreach (movie _item in pList)
                            {
                                _list = videoDatabaseV5.movies.Where(p => p.idMovie == _item.idMovie).ToList();
                                if (_list.Count > 0)
                                {
                                    _movie = _list.First();
                                    if (_movie.iwatchedPercent != _item.iwatchedPercent)
                                    {
                                        _movie.iwatchedPercent = _item.iwatchedPercent;
                                    }
                                    if (_movie.watched != _item.watched)
                                    {
                                        _movie.watched = _item.watched;
                                    }
                                }
                                else
                                {
                                    videoDatabaseV5.movies.Add(_item);
                                }
                            }
                            videoDatabaseV5.SaveChanges();
                        
                    }
                }
            }
            catch (Exception ex)
            {
                ok = false;
                throw new Exception("SetMovies: error " + ex.Message + " " + ex.InnerException);
            }
            return ok;
        }
    }
}
