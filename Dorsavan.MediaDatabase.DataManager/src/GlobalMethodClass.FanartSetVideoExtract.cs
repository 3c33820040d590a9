/*
 * Moves video and fanart data between in-memory lists and two database contexts. The Set methods
 * add a whole list of entities to the fanart context and commit them with one SaveChanges call.
 * The Get methods read video rows ordered by id, most of them only rows above a remembered highest
 * id. StorageHelper.IsBatchProcess decides which connection is used: outside batch mode each call
 * opens its own context and stores it in the shared fanartHandler or videoDatabaseV5 field, while
 * in batch mode the call uses whatever that field already holds. The Extract methods read a pair
 * of lists, a plain one and one suffixed Sync, choosing the side from pIsClient; some copy a list
 * whole and others keep only the entries the opposite side lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorsavan.MediaDatabase.Storage;

namespace Dorsavan.MediaDatabase.DataManager
{
    /// <summary>
    /// The class to save all centrally needed methods.
    /// </summary>
    public partial class GlobalMethodClass : IDisposable
    {
        #region paramsmethods

        /// <summary>Sets the global collection of movie collections to DB.</summary>
        /// <remarks>Must be called after threadproc.</remarks>
        /// <param name="pList">List of data to save</param>
        public Boolean SetMovieCollections(List<MovieCollection> pList)
        {
            // Every normal exit returns true, including the case of an empty list; a failure
            // reaches the caller as an exception, not as a false return.
            Boolean result = true;

            try
            {
                // An empty list opens no context and saves nothing. A null list makes Count throw,
                // and the catch below rethrows that as a plain Exception.
                if (pList.Count > 0)
                {
                    // Outside batch mode the method owns a short-lived context. In batch mode it
                    // falls through to the shared fanartHandler, which must already hold an open
                    // context.
                    if (!StorageHelper.IsBatchProcess)
                    {
                        // The using statement assigns the shared fanartHandler field and disposes
                        // the context at the end of the block. The field still refers to that
                        // disposed context afterwards, so a later batch-mode call needs the field
                        // reassigned first.
                        using (fanartHandler = ConnectFanart())
                        {
                            foreach (MovieCollection item in pList)
                            {
                                fanartHandler.MovieCollections.Add(item);
                            }
                            // All items are added first and saved with a single call after the
                            // loop, so one round of writes covers the whole list.
                            fanartHandler.SaveChanges();
                            // Returning inside the using block skips the batch-mode lines below,
                            // and the context is still disposed on the way out.
                            return result;
                        }
                    }
                    // Batch path: the existing fanartHandler is neither created nor disposed here,
                    // so whoever opened it keeps ownership. If it is null, the resulting
                    // NullReferenceException is caught and rethrown.
                    foreach (MovieCollection item in pList) fanartHandler.MovieCollections.Add(item);
                    fanartHandler.SaveChanges();
                }
            }
            catch (Exception exceptionObj)
            {
                result = false;
                // The new exception carries only text: the method name, the original message and
                // the inner exception's string form, which is empty when there is none. The
                // original exception object, with its stack trace, is not attached.
                throw new Exception("SetMovieCollections: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }

            return result;
        }

        /// <summary>Sets the global collection of params to DB.</summary>
        /// <remarks>Must be called after threadproc.</remarks>
        /// <param name="pList">List of data to save</param>
        public Boolean SetParams(List<Param> pList)
        {
            // Same flow as SetMovieCollections, applied to the Params set: returns true unless an
            // exception is thrown.
            Boolean result = true;

            try
            {
                if (pList.Count > 0)
                {
                    // The choice between a private per-call context and the shared batch context
                    // follows the same rule as the other Set methods.
                    if (!StorageHelper.IsBatchProcess)
                    {
                        using (fanartHandler = ConnectFanart())
                        {
                            foreach (Param item in pList)
                            {
                                fanartHandler.Params.Add(item);
                            }
                            // One SaveChanges after every Param has been added, so the whole list
                            // is written together.
                            fanartHandler.SaveChanges();
                            return result;
                        }
                    }
                    // In batch mode the already-open fanartHandler receives the rows and stays
                    // open for the caller.
                    foreach (Param item in pList) fanartHandler.Params.Add(item);
                    fanartHandler.SaveChanges();
                }
            }
            catch (Exception exceptionObj)
            {
                result = false;
                // Rethrows with the method name in front so the caller can tell which save failed.
                throw new Exception("SetParams: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }

            return result;
        }

        /// <summary>Sets the global collection of recordLabels to DB.</summary>
        /// <remarks>Must be called after threadproc.</remarks>
        /// <param name="pList">List of data to save</param>
        public Boolean SetRecordLabels(List<RecordLabel> pList)
        {
            // Returns true for an empty or fully saved list; any failure surfaces as an exception.
            Boolean result = true;

            try
            {
                if (pList.Count > 0)
                {
                    if (!StorageHelper.IsBatchProcess)
                    {
                        // Opens a private fanart context, stored in the shared field, for this
                        // call only.
                        using (fanartHandler = ConnectFanart())
                        {
                            foreach (RecordLabel item in pList)
                            {
                                fanartHandler.RecordLabels.Add(item);
                            }
                            // Commits every added RecordLabel in one save before the context is
                            // disposed.
                            fanartHandler.SaveChanges();
                            return result;
                        }
                    }
                    // Batch mode reuses the caller's open fanartHandler and leaves it undisposed.
                    foreach (RecordLabel item in pList) fanartHandler.RecordLabels.Add(item);
                    fanartHandler.SaveChanges();
                }
            }
            catch (Exception exceptionObj)
            {
                result = false;
                throw new Exception("SetRecordLabels: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }

            return result;
        }

        /// <summary>Sets the global collection of recordLabelAlbums to DB.</summary>
        /// <remarks>Must be called after threadproc.</remarks>
        /// <param name="pList">List of data to save</param>
        public Boolean SetRecordLabelAlbums(List<RecordLabelAlbum> pList)
        {
            // Same contract as the other Set methods: true on success or on an empty list, an
            // exception otherwise.
            Boolean result = true;

            try
            {
                if (pList.Count > 0)
                {
                    if (!StorageHelper.IsBatchProcess)
                    {
                        // A per-call context, stored in fanartHandler, is disposed when this block
                        // ends.
                        using (fanartHandler = ConnectFanart())
                        {
                            foreach (RecordLabelAlbum item in pList)
                            {
                                fanartHandler.RecordLabelAlbums.Add(item);
                            }
                            // A single save covers all RecordLabelAlbum items added in the loop.
                            fanartHandler.SaveChanges();
                            return result;
                        }
                    }
                    // In batch mode the rows go into the shared context, which must already be
                    // open.
                    foreach (RecordLabelAlbum item in pList) fanartHandler.RecordLabelAlbums.Add(item);
                    fanartHandler.SaveChanges();
                }
            }
            catch (Exception exceptionObj)
            {
                result = false;
                // Only the text of the failure is kept in the rethrown exception.
                throw new Exception("SetRecordLabelAlbums: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }

            return result;
        }
        #endregion

        #region Handling

        /// <summary>Property to get/set videoDatabaseV5.</summary>
        /// <returns>videoDatabaseV5</returns>
        public VideoDatabaseV5 PropVideoDatabaseV5
        {
            // Returns the shared video context that the batch-mode branches of the Get methods
            // read.
            get { return videoDatabaseV5; }
            // Setting this is one way to supply the open context those batch-mode branches use.
            set { videoDatabaseV5 = value; }

        }

        /// <summary>Disconnect DB for video.</summary>
        /// <returns>videoDatabaseV5</returns>
        public VideoDatabaseV5 DisconnectVideo()
        {
            // Drops the shared reference without calling Dispose on the context.
            if (videoDatabaseV5 != null)
            {
                videoDatabaseV5 = null;
                // Forces a full collection and then waits for finalizers, so that anything
                // reclaimable from the dropped context is finalized before the method returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // The field is null at this point in every case, so this method always returns null.
            return videoDatabaseV5;
        }

        /// <summary>Connect to DB for video.</summary>
        /// <returns>videoDatabaseV5</returns>
        public VideoDatabaseV5 ConnectVideo()
        {
            // Builds a new context without storing it in the field; callers assign it, for example
            // through a using statement or PropVideoDatabaseV5. The object initializer sets
            // properties on the context's existing Database and Connection objects. The connection
            // string is "data source=" followed by StorageHelper.VideoDatabaseV5, and the command
            // timeout is 900 seconds.
            return new VideoDatabaseV5()
            {
                Database =
                {
                    Connection = {ConnectionString = string.Format("data source={0}",
                        StorageHelper.VideoDatabaseV5)}, CommandTimeout = 900
                }
            };
        }
        #endregion

        #region Databasecollections

        /// <summary>
        /// Returns a new list holding the same actor objects as the chosen source, in the same
        /// order; the items themselves are shared, not cloned.
        /// </summary>
        public List<actor> ExtractActors(bool pIsClient)
        {
            List<actor> tempList = new List<actor>();
            // pIsClient true reads actorList, and false reads actorListSync.
            List<actor> listHelper = pIsClient ? actorList : actorListSync;
            try
            {
                foreach (actor item in listHelper)
                {
                    // Every entry is copied; no filtering happens here.
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractActors: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                // Clearing the local reference has no effect on the field it pointed to.
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Shallow copy of actorInfoList (client) or actorInfoListSync; a null source list makes
        /// the foreach throw, and the catch rethrows that.
        /// </summary>
        public List<actorinfo> ExtractActorInfos(bool pIsClient)
        {
            List<actorinfo> tempList = new List<actorinfo>();
            // The pIsClient flag decides which of the two field lists is read.
            List<actorinfo> listHelper = pIsClient ? actorInfoList : actorInfoListSync;
            try
            {
                foreach (actorinfo item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                // The list being built is discarded when a failure is rethrown.
                throw new Exception("ExtractActorInfos: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Copies every actorinfomovie from the selected side into a fresh list whose items are
        /// shared with the source.
        /// </summary>
        public List<actorinfomovie> ExtractActorInfoMovies(bool pIsClient)
        {
            List<actorinfomovie> tempList = new List<actorinfomovie>();
            // Client side reads actorInfoMovieList, and the other side reads
            // actorInfoMovieListSync.
            List<actorinfomovie> listHelper = pIsClient ? actorInfoMovieList : actorInfoMovieListSync;
            try
            {
                foreach (actorinfomovie item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractActorInfoMovies: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Copies all actorlinkmovie entries from one side, with no comparison against the other
        /// side.
        /// </summary>
        public List<actorlinkmovie> ExtractActorLinkMovies(bool pIsClient)
        {
            List<actorlinkmovie> tempList = new List<actorlinkmovie>();
            // Selection between the plain list and the Sync list follows pIsClient.
            List<actorlinkmovie> listHelper = pIsClient ? actorLinkMovieList : actorLinkMovieListSync;
            try
            {
                foreach (actorlinkmovie item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractActorLinkMovies: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Returns a new list with the same bookmark objects as the chosen source list.
        /// </summary>
        public List<bookmark> ExtractBookmarks(bool pIsClient)
        {
            List<bookmark> tempList = new List<bookmark>();
            // pIsClient picks bookmarkList, otherwise bookmarkListSync.
            List<bookmark> listHelper = pIsClient ? bookmarkList : bookmarkListSync;
            try
            {
                foreach (bookmark item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractBookmarks: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Copies every duration entry from the selected side.
        /// </summary>
        public List<duration> ExtractDurations(bool pIsClient)
        {
            List<duration> tempList = new List<duration>();
            // The plain list is read for the client, and the Sync list otherwise.
            List<duration> listHelper = pIsClient ? durationList : durationListSync;
            try
            {
                foreach (duration item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractDurations: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// The @ prefix lets the type name file be used as written; the method shallow-copies
        /// fileList or fileListSync.
        /// </summary>
        public List<@file> ExtractFiles(bool pIsClient)
        {
            List<@file> tempList = new List<@file>();
            // The source is chosen by pIsClient, in the same way as the other unfiltered Extract
            // methods.
            List<@file> listHelper = pIsClient ? fileList : fileListSync;
            try
            {
                foreach (@file item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractFiles: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Copies every filesmediainfo from the chosen side into a new list.
        /// </summary>
        public List<filesmediainfo> ExtractFilesMediaInfos(bool pIsClient)
        {
            List<filesmediainfo> tempList = new List<filesmediainfo>();
            // pIsClient picks filesMediaInfoList, otherwise filesMediaInfoListSync.
            List<filesmediainfo> listHelper = pIsClient ? filesMediaInfoList : filesMediaInfoListSync;
            try
            {
                foreach (filesmediainfo item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractFilesMediaInfos: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Copies all genre entries from the selected side.
        /// </summary>
        public List<genre> ExtractGenres(bool pIsClient)
        {
            List<genre> tempList = new List<genre>();
            // Client reads genreList, and the other side reads genreListSync.
            List<genre> listHelper = pIsClient ? genreList : genreListSync;
            try
            {
                foreach (genre item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractGenres: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Returns the genre-to-movie links on one side that have no link with the same idGenre and
        /// idMovie on the other side.
        /// </summary>
        public List<genrelinkmovie> ExtractGenreLinkMovies(bool pIsClient)
        {
            List<genrelinkmovie> tempList = new List<genrelinkmovie>();
            // Local is the side named by pIsClient, and Global is the opposite list, so the two
            // fields swap roles depending on the flag.
            List<genrelinkmovie> listHelperLocal = pIsClient ? genreLinkMovieList : genreLinkMovieListSync;
            List<genrelinkmovie> listHelperGlobal = pIsClient ? genreLinkMovieListSync : genreLinkMovieList;

            try
            {
                foreach (genrelinkmovie item in listHelperLocal)
                {
                    // Find scans the whole other list for each item, so the cost grows with the
                    // product of the two list sizes. For example, with local (3,7) and (3,8) and
                    // other (3,7), only the link (3,8) is returned.
                    if (listHelperGlobal.Find(d => d.idGenre == item.idGenre
                                                   && d.idMovie == item.idMovie) == null)
                    {
                        tempList.Add(item);
                    }
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractGenreLinkMovies: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelperLocal = null;
                listHelperGlobal = null;
            }

            return tempList;

        }

        /// <summary>
        /// Returns the IMDB movies on one side whose idIMDB does not occur on the other side.
        /// </summary>
        public List<IMDBmovie> ExtractIMDBMovies(bool pIsClient)
        {
            List<IMDBmovie> tempList = new List<IMDBmovie>();
            // pIsClient true compares imdbMovieList against imdbMovieListSync; false does the
            // reverse.
            List<IMDBmovie> listHelperLocal = pIsClient ? imdbMovieList : imdbMovieListSync;
            List<IMDBmovie> listHelperGlobal = pIsClient ? imdbMovieListSync : imdbMovieList;

            try
            {
                foreach (IMDBmovie item in listHelperLocal)
                {
                    // Matching uses idIMDB alone, so an entry whose other fields differ but whose
                    // id matches is still left out.
                    if (listHelperGlobal.Find(d => d.idIMDB == item.idIMDB) == null)
                    {
                        tempList.Add(item);
                    }
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractIMDBMovies: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelperLocal = null;
                listHelperGlobal = null;
            }

            return tempList;

        }

        /// <summary>
        /// Returns the movies missing from the other side, plus movies present on both sides that
        /// carry watch state.
        /// </summary>
        public List<movie> ExtractMovies(bool pIsClient)
        {
            List<movie> tempList = new List<movie>();
            // The local and global sides swap with pIsClient, as in the other comparing Extract
            // methods.
            List<movie> listHelperLocal = pIsClient ? movieList : movieListSync;
            List<movie> listHelperGlobal = pIsClient ? movieListSync : movieList;

            try
            {
                foreach (movie item in listHelperLocal)
                {
                    // A movie whose idMovie is absent from the other list is always included.
                    if (listHelperGlobal.Find(d => d.idMovie == item.idMovie) == null)
                    {
                        tempList.Add(item);
                    }
                    else
                    {
                        // A movie whose id already exists on the other side is still included when
                        // watched has any value or iwatchedPercent is above zero. For example, a
                        // match with watched null and iwatchedPercent 0 or null is skipped, while
                        // iwatchedPercent 40 is kept.
                        if (item.watched != null 
                                || (item.iwatchedPercent != null && item.iwatchedPercent > 0))
                        {
                            tempList.Add(item);
                        }
                    }
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractMovies: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelperLocal = null;
                listHelperGlobal = null;
            }

            return tempList;

        }

        /// <summary>
        /// Copies every moviecollection from the chosen side.
        /// </summary>
        public List<moviecollection> ExtractMovieCollections(bool pIsClient)
        {
            List<moviecollection> tempList = new List<moviecollection>();
            // pIsClient picks moviecollectionList, otherwise moviecollectionListSync.
            List<moviecollection> listHelper = pIsClient ? moviecollectionList : moviecollectionListSync;
            try
            {
                foreach (moviecollection item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractMovieCollections: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Keeps only the collection links whose idCollection and idMovie pair is absent on the
        /// opposite side.
        /// </summary>
        public List<moviecollectionlinkmovie> ExtractMovieCollectionLinkMovies(bool pIsClient)
        {
            List<moviecollectionlinkmovie> tempList = new List<moviecollectionlinkmovie>();
            // Client compares movieCollectionLinkMovieList against the Sync list; the other side
            // compares the reverse.
            List<moviecollectionlinkmovie> listHelperLocal = pIsClient ? movieCollectionLinkMovieList : movieCollectionLinkMovieListSync;
            List<moviecollectionlinkmovie> listHelperGlobal = pIsClient ? movieCollectionLinkMovieListSync : movieCollectionLinkMovieList;

            try
            {
                foreach (moviecollectionlinkmovie item in listHelperLocal)
                {
                    // Both ids must match for a link to count as present. A link with the same
                    // collection but a different movie is still returned.
                    if (listHelperGlobal.Find(d => d.idCollection == item.idCollection
                                                   && d.idMovie == item.idMovie) == null)
                    {
                        tempList.Add(item);
                    }
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractMovieCollectionLinkMovies: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelperLocal = null;
                listHelperGlobal = null;
            }

            return tempList;

        }

        /// <summary>
        /// Copies every movieinfo from the chosen side.
        /// </summary>
        public List<movieinfo> ExtractMovieInfos(bool pIsClient)
        {
            List<movieinfo> tempList = new List<movieinfo>();
            // The plain list is read for the client, and the Sync list otherwise.
            List<movieinfo> listHelper = pIsClient ? movieInfoList : movieInfoListSync;
            try
            {
                foreach (movieinfo item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractMovieInfos: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Shallow copy of pathList or pathListSync.
        /// </summary>
        public List<path> ExtractPaths(bool pIsClient)
        {
            List<path> tempList = new List<path>();
            // pIsClient decides the source, as in the other copy-only methods.
            List<path> listHelper = pIsClient ? pathList : pathListSync;
            try
            {
                foreach (path item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractPaths: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Copies every resume entry from the chosen side.
        /// </summary>
        public List<resume> ExtractResumes(bool pIsClient)
        {
            List<resume> tempList = new List<resume>();
            // pIsClient picks resumeList, otherwise resumeListSync.
            List<resume> listHelper = pIsClient ? resumeList : resumeListSync;
            try
            {
                foreach (resume item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractResumes: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Copies every usergroup from the chosen side.
        /// </summary>
        public List<usergroup> ExtractUserGroups(bool pIsClient)
        {
            List<usergroup> tempList = new List<usergroup>();
            // Client reads userGroupList, and the other side reads userGroupListSync.
            List<usergroup> listHelper = pIsClient ? userGroupList : userGroupListSync;
            try
            {
                foreach (usergroup item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractUserGroups: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }

        /// <summary>
        /// Returns the group-to-movie links on one side whose idGroup and idMovie pair is missing
        /// on the other side.
        /// </summary>
        public List<usergrouplinkmovie> ExtractUserGroupLinkMovies(bool pIsClient)
        {
            List<usergrouplinkmovie> tempList = new List<usergrouplinkmovie>();
            // The two fields swap roles depending on pIsClient.
            List<usergrouplinkmovie> listHelperLocal = pIsClient ? userGroupLinkMovieList : userGroupLinkMovieListSync;
            List<usergrouplinkmovie> listHelperGlobal = pIsClient ? userGroupLinkMovieListSync : userGroupLinkMovieList;

            try
            {
                foreach (usergrouplinkmovie item in listHelperLocal)
                {
                    // This is a linear search per item. For example, with local (2,5) and (2,6)
                    // and other (2,5), only (2,6) is returned.
                    if (listHelperGlobal.Find(d => d.idGroup == item.idGroup
                                                   && d.idMovie == item.idMovie) == null)
                    {
                        tempList.Add(item);
                    }
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractUserGroupLinkMovies: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelperLocal = null;
                listHelperGlobal = null;
            }

            return tempList;

        }

        /// <summary>
        /// Copies every VideoThumbBList from the chosen side.
        /// </summary>
        public List<VideoThumbBList> ExtractVideoThumbBLists(bool pIsClient)
        {
            List<VideoThumbBList> tempList = new List<VideoThumbBList>();
            // pIsClient picks videoThumbBListList, otherwise videoThumbBListListSync.
            List<VideoThumbBList> listHelper = pIsClient ? videoThumbBListList : videoThumbBListListSync;
            try
            {
                foreach (VideoThumbBList item in listHelper)
                {
                    tempList.Add(item);
                }
            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("ExtractVideoThumbBLists: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }
            finally
            {
                listHelper = null;
            }

            return tempList;

        }
        #endregion

        #region getObjects

        /// <summary>Get all imdbmovies ordered by their id.</summary>
        /// <remarks>Used in saving for performance reasons</remarks>
        /// <returns>List of data</returns>
        public List<IMDBmovie> GetIMDBMoviesMaxID()
        {
            List<IMDBmovie> tempList = new List<IMDBmovie>();
            try
            {
                // Outside batch mode a private context is opened and assigned to the shared field;
                // in batch mode the field must already hold an open context.
                if (!StorageHelper.IsBatchProcess)
                {
                    using (videoDatabaseV5 = ConnectVideo())
                    {
                        // Unlike the other Get methods, no id threshold is applied, so every IMDB
                        // movie row is read, sorted ascending by idIMDB. ToList runs the query
                        // before the using block disposes the context.
                        tempList = videoDatabaseV5.IMDBmovies.Select(p => p).OrderBy(o => o.idIMDB).ToList();
                    }
                }
                else
                {
                    // Batch mode runs the same query on the existing shared context and leaves it
                    // open.
                    tempList = videoDatabaseV5.IMDBmovies.Select(p => p).OrderBy(o => o.idIMDB).ToList();
                }

            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                // The message here spells the method name as GetIMDBmoviesMaxID.
                throw new Exception("GetIMDBmoviesMaxID: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }

            return tempList;

        }

        /// <summary>Get videothumbblists on *videoThumbBListMaxID*.</summary>
        /// <remarks>Used in saving for performance reasons</remarks>
        /// <returns>List of data</returns>
        public List<VideoThumbBList> GetVideoThumbBListsMaxID()
        {
            List<VideoThumbBList> tempList = new List<VideoThumbBList>();
            try
            {
                // Each call outside batch mode gets its own context.
                if (!StorageHelper.IsBatchProcess)
                {
                    using (videoDatabaseV5 = ConnectVideo())
                    {
                        // Reads only rows whose id is above videoThumbBListMaxID, sorted
                        // ascending. For example, with a threshold of 120 and stored ids 118, 121
                        // and 125, the result is 121 then 125.
                        tempList = videoDatabaseV5.VideoThumbBLists.Where(p => p.idVideoThumbBList > videoThumbBListMaxID)
                                        .Select(p => p).OrderBy(o => o.idVideoThumbBList).ToList();
                    }
                }
                else
                {
                    // Same query on the shared batch context, which stays open afterwards.
                    tempList = videoDatabaseV5.VideoThumbBLists.Where(p => p.idVideoThumbBList > videoThumbBListMaxID)
                                        .Select(p => p).OrderBy(o => o.idVideoThumbBList).ToList();
                }

            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("GetVideoThumbBListsMaxID: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }

            return tempList;

        }

        /// <summary>Get actorinfos on *actorinfoMaxId*.</summary>
        /// <remarks>Used in saving for performance reasons</remarks>
        /// <returns>List of data</returns>
        public List<actorinfo> GetActorInfosMaxID()
        {
            // The threshold actorInfoMaxID is read from the field at the time the query runs.
            List<actorinfo> tempList = new List<actorinfo>();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                {
                    using (videoDatabaseV5 = ConnectVideo())
                    {
                        // Keeps actorinfo rows with idActor above the remembered maximum, ordered
                        // by idActor; a threshold of 0 returns every row with a positive id.
                        tempList = videoDatabaseV5.actorinfos.Where(p => p.idActor > actorInfoMaxID)
                                        .Select(p => p).OrderBy(o => o.idActor).ToList();
                    }
                }
                else
                {
                    // In batch mode the already-open shared context is queried.
                    tempList = videoDatabaseV5.actorinfos.Where(p => p.idActor > actorInfoMaxID)
                                        .Select(p => p).OrderBy(o => o.idActor).ToList();
                }

            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                throw new Exception("GetActorInfosMaxID: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }

            return tempList;

        }

        /// <summary>Get actorinfomovies on *actorinfoMovieMaxId*.</summary>
        /// <remarks>Used in saving for performance reasons</remarks>
        /// <returns>List of data</returns>
        public List<actorinfomovie> GetActorInfoMoviesMaxID()
        {
            List<actorinfomovie> tempList = new List<actorinfomovie>();
            try
            {
                if (!StorageHelper.IsBatchProcess)
                {
                    using (videoDatabaseV5 = ConnectVideo())
                    {
                        // Filters actorinfomovie rows on idActor against actorInfoMovieMaxID and
                        // orders by idActor; rows sharing an idActor are all kept or all dropped
                        // together.
                        tempList = videoDatabaseV5.actorinfomovies.Where(p => p.idActor > actorInfoMovieMaxID)
                                        .Select(p => p).OrderBy(o => o.idActor).ToList();
                    }
                }
                else
                {
                    // Batch mode uses the shared context and does not dispose it.
                    tempList = videoDatabaseV5.actorinfomovies.Where(p => p.idActor > actorInfoMovieMaxID)
                                        .Select(p => p).OrderBy(o => o.idActor).ToList();
                }

            }
            catch (Exception exceptionObj)
            {
                tempList = null;
                // As in the other methods, only the message text of the failure survives the
                // rethrow.
                throw new Exception("GetActorInfoMoviesMaxID: error " + exceptionObj.Message + " " + exceptionObj.InnerException);
            }

            return tempList;

        }
        #endregion
    }
}
