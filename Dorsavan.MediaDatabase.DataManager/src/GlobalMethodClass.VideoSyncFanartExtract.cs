/*
 * Edits rows of a TV channel database, and keeps a video database in step with the disk and with a
 * second copy of itself. The channel methods flip one flag per listed channel and save each change
 * at once. ClearDownVideoDB drops paths and files that no longer exist on disk, then purges the
 * data those removals leave behind in the video, folder and fanart stores. A sync run calls
 * GetVideo(true) and GetVideo(false) to fill the plain and Sync list sets, then ExtractVideo to
 * fill the Extracted lists through per-table Extract calls, then SetVideo to write those lists and
 * reset every set. ClearDownVideoDB, ExtractVideo, GetVideo, GetVideoMaxID and SetVideo each
 * connect their store and set StorageHelper.IsBatchProcess, and undo both in finally.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SQLite;
using System.Linq;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;
using Actor = Dorsavan.MediaDatabase.DataManager.actor;
using ActorInfo = Dorsavan.MediaDatabase.DataManager.actorinfo;
using ActorInfoMovie = Dorsavan.MediaDatabase.DataManager.actorinfomovie;
using ActorLinkMovie = Dorsavan.MediaDatabase.DataManager.actorlinkmovie;
using Bookmark = Dorsavan.MediaDatabase.DataManager.bookmark;
using Duration = Dorsavan.MediaDatabase.DataManager.duration;
using Genre = Dorsavan.MediaDatabase.DataManager.genre;
using GenreLinkMovie = Dorsavan.MediaDatabase.DataManager.genrelinkmovie;
using Movie = Dorsavan.MediaDatabase.DataManager.movie;
using MovieCollectionLinkMovie = Dorsavan.MediaDatabase.DataManager.moviecollectionlinkmovie;
using MovieInfo = Dorsavan.MediaDatabase.DataManager.movieinfo;
using Path = Dorsavan.MediaDatabase.DataManager.path;
using Resume = Dorsavan.MediaDatabase.DataManager.resume;
using UserGroup = Dorsavan.MediaDatabase.DataManager.usergroup;
using UserGroupLinkMovie = Dorsavan.MediaDatabase.DataManager.usergrouplinkmovie;
using File = Dorsavan.MediaDatabase.DataManager.file;
using IMDBmovie = Dorsavan.MediaDatabase.DataManager.IMDBmovie;
using TypeChannel = Dorsavan.MediaDatabase.Common.TypeChannel;


namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region Method(s) MpTvDb

        /// <summary>
        /// Flips grabEpg on each channel whose idChannel matches a ChannelID in the list, and skips
        /// IDs that have no row. A duplicated ID is toggled once per occurrence, so an ID listed
        /// twice ends where it started: true, then false, then true. An empty list opens and closes
        /// the context without changing anything.
        /// </summary>
        public void ToggleChannelsSQLServer(List<TypeChannel> pTypeChannels)
        {
            Channel channelItem = new Channel();

            try
            {
                // The using block assigns the shared mpTvDbSQLServer field, and that context is
                // disposed when the block ends, so any later use of the field needs a new context.
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    // Database.CommandTimeout is in seconds, so each query and each save may run
                    // for up to fifteen minutes.
                    mpTvDbSQLServer.Database.CommandTimeout = 900;

                    // Each ID gets its own query and its own save, so a list of n IDs costs n
                    // queries plus up to n saves.
                    foreach (TypeChannel typeChannels in pTypeChannels)
                    {
                        List<Channel> channels = new List<Channel>();

                        channels = mpTvDbSQLServer.Channels.Where(p => p.idChannel == typeChannels.ChannelID).ToList();

                        if (channels.Count > 0)
                        {
                            // When several rows share the ID, only the first one returned is
                            // toggled.
                            channelItem = channels.First();

                            if (channelItem != null)
                            {
                                if (channelItem.grabEpg)
                                    channelItem.grabEpg = false;
                                else
                                    channelItem.grabEpg = true;
                                // Changes are saved per channel, so if a later channel fails, the
                                // toggles already saved stay in the database.
                                mpTvDbSQLServer.SaveChanges();
                            }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The original exception is folded into the message text instead of being attached
                // as InnerException, so callers get only its message and the inner exception's
                // text.
                throw new Exception("ToggleChannels: error " + ex.Message + " " + ex.InnerException);
            }
        }

        /// <summary>
        /// Marks or unmarks channels as favourites, using externalId as the marker. A channel whose
        /// externalId is exactly "Favourite" gets null, and any other value, including null or
        /// another string, becomes "Favourite". Toggling a channel whose externalId is "abc" twice
        /// gives "Favourite" and then null, so the first value is not restored. Duplicate IDs
        /// cancel out in the same way as in ToggleChannelsSQLServer.
        /// </summary>
        public void ToggleFavouriteChannelsSQLServer(List<TypeChannel> pTypeChannels)
        {
            Channel channelItem = new Channel();

            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;

                    foreach (TypeChannel typeChannels in pTypeChannels)
                    {
                        List<Channel> channels = new List<Channel>();

                        channels = mpTvDbSQLServer.Channels.Where(p => p.idChannel == typeChannels.ChannelID).ToList();

                        if (channels.Count > 0)
                        {
                            channelItem = channels.First();

                            if (channelItem != null)
                            {
                                // C# string equality is ordinal and case-sensitive, so a value of
                                // "favourite" counts as unmarked and is overwritten with
                                // "Favourite".
                                if (channelItem.externalId == "Favourite")
                                    channelItem.externalId = null;
                                else
                                    channelItem.externalId = "Favourite";
                                mpTvDbSQLServer.SaveChanges();
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ToggleFavouriteChannels: error " + ex.Message + " " + ex.InnerException);
            }
        }

        #endregion

        #region Method(s) VideoDatabaseV5

        /// <summary>
        /// Removes video entries whose directories or files are gone from the disk, then purges
        /// what those removals leave without a parent in the video, folder and fanart stores.
        /// Whenever it returns, it returns true; any failure is rethrown instead. It works through
        /// the three shared connection properties and StorageHelper.IsBatchProcess, and finally
        /// resets all of them even on failure.
        /// </summary>
        public bool ClearDownVideoDB()
        {
            bool isSuccess = true;
            List<File> atFiles = new List<File>();
            List<Path> paths = new List<Path>();
            long pFileID = 0;
            long? pMovieID = 0;

            try
            {

                // All three stores are opened up front because the removals and purges touch
                // video, folder and fanart data in one pass. They are closed in reverse order in
                // finally.
                PropFanartHandler = ConnectFanart();
                PropFolderDatabase3 = ConnectFolder();
                PropVideoDatabaseV5 = ConnectVideo();
                StorageHelper.IsBatchProcess = true;

                SetPathsCDLabel();

                paths = GetPaths();

                // A null or empty path list skips the loop, but the saves and purges below still
                // run.
                if (paths != null)
                {
                    if (paths.Count > 0)
                    {
                        foreach (Path pathItem in paths)
                        {
                            // DirectoryInfo.Exists returns false for a missing directory and also
                            // for one the process cannot reach. Either way the path is treated as
                            // gone and its rows are removed in the else branch.
                            bool pathExists = new System.IO.DirectoryInfo(pathItem.strPath).Exists;
                            if (pathExists)
                            {
                                // Files are checked only under directories that still exist. The
                                // files of a missing directory are not visited one by one in this
                                // loop.
                                atFiles = GetFilesByPathID(pathItem.idPath);
                                if (atFiles != null)
                                {
                                    if (atFiles.Count > 0)
                                    {
                                        foreach (File fileItem in atFiles)
                                        {
                                            pFileID = fileItem.idFile;
                                            pMovieID = fileItem.idMovie;

                                            // The full name is built by plain string
                                            // concatenation, so strPath must end with a separator.
                                            // "D:\Movies\" + "a.mkv" gives "D:\Movies\a.mkv", but
                                            // "D:\Movies" would give "D:\Moviesa.mkv", and that
                                            // file would count as missing.
                                            bool fileExists = new System.IO.FileInfo(pathItem.strPath + fileItem.strFilename).Exists;
                                            if (!fileExists)
                                            {
                                                // A missing file loses its file row. Through
                                                // RemoveMovieAll it also loses the movie it points
                                                // to by idMovie, together with that movie's images.
                                                RemoveFile(pFileID);
                                                RemoveMovieAll(pMovieID);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For a missing directory, RemoveTblSettings and RemoveTblPath
                                // take the path string, and RemovePath takes idPath. They run in
                                // that order.
                                RemoveTblSettings(pathItem.strPath);
                                RemoveTblPath(pathItem.strPath);
                                RemovePath(pathItem.idPath);
                            }
                        }
                    }
                }

                // The purges run after the removal loop, and the video removals are saved first, as
                // the purges query the store for the rows left without a parent by them.
                SaveChangesVideo();
                PurgeOrphanedVideoData();
                PurgeOrphanedFolderData();
                // The result is kept in the shared moviecollectionList field, replacing any list
                // GetVideo left there, and is then handed to the fanart purge.
                moviecollectionList = GetMovieCollections();
                PurgeOrphanedFanartData(moviecollectionList);
                ClearDownFanartDB();

                // The stores are saved one after another rather than in one transaction, so a
                // failure between these calls can leave the video store saved while the folder or
                // fanart store is not.
                SaveChangesVideo();
                SaveChangesFolder();
                SaveChangesFanart();

                return isSuccess;
            }
            catch (Exception ex)
            {
                isSuccess = false;
                throw new Exception("ClearDownVideoDB: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                atFiles = null;
                paths = null;
                // These calls run even after a failure, so IsBatchProcess never stays true.
                // PropFanartHandler always ends up null, because DisconnectFanart returns null.
                PropVideoDatabaseV5 = DisconnectVideo();
                PropFolderDatabase3 = DisconnectFolder();
                PropFanartHandler = DisconnectFanart();
                StorageHelper.IsBatchProcess = false;
            }
        }

        /// <summary>
        /// Fills the twenty Extracted lists, one per video table, by calling the per-table Extract
        /// methods with pIsClient over one video connection. The lists are reset before the try, so
        /// each run starts empty. If a step throws, the lists filled before it keep their results,
        /// the rest stay empty, and nothing here clears them. SetVideo later writes these lists in
        /// the same order.
        /// </summary>
        public bool ExtractVideo(bool pIsClient)
        {
            bool isSuccess = true;

            imdbMovieListExtracted = new List<IMDBmovie>();
            videoThumbBListListExtracted = new List<VideoThumbBList>();
            actorInfoListExtracted = new List<ActorInfo>();
            actorInfoMovieListExtracted = new List<ActorInfoMovie>();
            actorLinkMovieListExtracted = new List<ActorLinkMovie>();
            actorListExtracted = new List<Actor>();
            bookmarkListExtracted = new List<Bookmark>();
            durationListExtracted = new List<Duration>();
            fileListExtracted = new List<File>();
            filesMediaInfoListExtracted = new List<filesmediainfo>();
            genreListExtracted = new List<Genre>();
            genreLinkMovieListExtracted = new List<GenreLinkMovie>();
            movieListExtracted = new List<Movie>();
            moviecollectionListExtracted = new List<moviecollection>();
            movieCollectionLinkMovieListExtracted = new List<MovieCollectionLinkMovie>();
            movieInfoListExtracted = new List<MovieInfo>();
            pathListExtracted = new List<Path>();
            resumeListExtracted = new List<Resume>();
            userGroupListExtracted = new List<UserGroup>();
            userGroupLinkMovieListExtracted = new List<UserGroupLinkMovie>();

            try
            {
                PropVideoDatabaseV5 = ConnectVideo();
                StorageHelper.IsBatchProcess = true;

                pathListExtracted = ExtractPaths(pIsClient);

                movieListExtracted = ExtractMovies(pIsClient);

                movieInfoListExtracted = ExtractMovieInfos(pIsClient);

                fileListExtracted = ExtractFiles(pIsClient);

                durationListExtracted = ExtractDurations(pIsClient);

                bookmarkListExtracted = ExtractBookmarks(pIsClient);

                resumeListExtracted = ExtractResumes(pIsClient);

                filesMediaInfoListExtracted = ExtractFilesMediaInfos(pIsClient);

                genreListExtracted = ExtractGenres(pIsClient);

                genreLinkMovieListExtracted = ExtractGenreLinkMovies(pIsClient);

                moviecollectionListExtracted = ExtractMovieCollections(pIsClient);

                movieCollectionLinkMovieListExtracted = ExtractMovieCollectionLinkMovies(pIsClient);

                userGroupListExtracted = ExtractUserGroups(pIsClient);

                userGroupLinkMovieListExtracted = ExtractUserGroupLinkMovies(pIsClient);

                actorListExtracted = ExtractActors(pIsClient);

                actorInfoListExtracted = ExtractActorInfos(pIsClient);

                actorLinkMovieListExtracted = ExtractActorLinkMovies(pIsClient);

                actorInfoMovieListExtracted = ExtractActorInfoMovies(pIsClient);

                imdbMovieListExtracted = ExtractIMDBMovies(pIsClient);

                videoThumbBListListExtracted = ExtractVideoThumbBLists(pIsClient);

                return isSuccess;
            }
            catch (Exception ex)
            {
                isSuccess = false;
                throw new Exception("ExtractVideo: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                PropVideoDatabaseV5 = DisconnectVideo();
                StorageHelper.IsBatchProcess = false;
            }
        }

        /// <summary>
        /// Reads every video table into twenty temporary lists, then hands them to one of two list
        /// sets: the plain lists when pIsClient is true, and the Sync lists when it is false. The
        /// chosen set is emptied before the reads and filled only after all twenty reads succeed. A
        /// failure therefore leaves that set empty rather than half filled, and the other set is
        /// never touched.
        /// </summary>
        public bool GetVideo(bool pIsClient)
        {
            bool isSuccess = true;

            List<IMDBmovie> imdbMovieListTemp = new List<IMDBmovie>();
            List<VideoThumbBList> videoThumbBListListTemp = new List<VideoThumbBList>();
            List<ActorInfo> actorInfoListTemp = new List<ActorInfo>();
            List<ActorInfoMovie> actorInfoMovieListTemp = new List<ActorInfoMovie>();
            List<ActorLinkMovie> actorLinkMovieListTemp = new List<ActorLinkMovie>();
            List<Actor> actorListTemp = new List<Actor>();
            List<Bookmark> bookmarkListTemp = new List<Bookmark>();
            List<Duration> durationListTemp = new List<Duration>();
            List<File> fileListTemp = new List<File>();
            List<filesmediainfo> filesMediaInfoListTemp = new List<filesmediainfo>();
            List<Genre> genreListTemp = new List<Genre>();
            List<GenreLinkMovie> genreLinkMovieListTemp = new List<GenreLinkMovie>();
            List<Movie> movieListTemp = new List<Movie>();
            List<moviecollection> moviecollectionListTemp = new List<moviecollection>();
            List<MovieCollectionLinkMovie> movieCollectionLinkMovieListTemp = new List<MovieCollectionLinkMovie>();
            List<MovieInfo> movieInfoListTemp = new List<MovieInfo>();
            List<Path> pathListTemp = new List<Path>();
            List<Resume> resumeListTemp = new List<Resume>();
            List<UserGroup> userGroupListTemp = new List<UserGroup>();
            List<UserGroupLinkMovie> userGroupLinkMovieListTemp = new List<UserGroupLinkMovie>();

            // The emptying happens before the try, so even when ConnectVideo throws, the chosen
            // set is left empty.
            if (pIsClient)
            {
                imdbMovieList = new List<IMDBmovie>();
                videoThumbBListList = new List<VideoThumbBList>();
                actorInfoList = new List<ActorInfo>();
                actorInfoMovieList = new List<ActorInfoMovie>();
                actorLinkMovieList = new List<ActorLinkMovie>();
                actorList = new List<Actor>();
                bookmarkList = new List<Bookmark>();
                durationList = new List<Duration>();
                fileList = new List<File>();
                filesMediaInfoList = new List<filesmediainfo>();
                genreList = new List<Genre>();
                genreLinkMovieList = new List<GenreLinkMovie>();
                movieList = new List<Movie>();
                moviecollectionList = new List<moviecollection>();
                movieCollectionLinkMovieList = new List<MovieCollectionLinkMovie>();
                movieInfoList = new List<MovieInfo>();
                pathList = new List<Path>();
                resumeList = new List<Resume>();
                userGroupList = new List<UserGroup>();
                userGroupLinkMovieList = new List<UserGroupLinkMovie>();
            }
            else
            {
                imdbMovieListSync = new List<IMDBmovie>();
                videoThumbBListListSync = new List<VideoThumbBList>();
                actorInfoListSync = new List<ActorInfo>();
                actorInfoMovieListSync = new List<ActorInfoMovie>();
                actorLinkMovieListSync = new List<ActorLinkMovie>();
                actorListSync = new List<Actor>();
                bookmarkListSync = new List<Bookmark>();
                durationListSync = new List<Duration>();
                fileListSync = new List<File>();
                filesMediaInfoListSync = new List<filesmediainfo>();
                genreListSync = new List<Genre>();
                genreLinkMovieListSync = new List<GenreLinkMovie>();
                movieListSync = new List<Movie>();
                moviecollectionListSync = new List<moviecollection>();
                movieCollectionLinkMovieListSync = new List<MovieCollectionLinkMovie>();
                movieInfoListSync = new List<MovieInfo>();
                pathListSync = new List<Path>();
                resumeListSync = new List<Resume>();
                userGroupListSync = new List<UserGroup>();
                userGroupLinkMovieListSync = new List<UserGroupLinkMovie>();
            }

            try
            {
                // One connection serves all twenty reads, and finally closes it whether or not
                // they succeed.
                PropVideoDatabaseV5 = ConnectVideo();
                StorageHelper.IsBatchProcess = true;

                pathListTemp = GetPathsMaxID();
                movieListTemp = GetMoviesMaxID();
                movieInfoListTemp = GetMovieInfosMaxID();
                fileListTemp = GetFilesMaxID();
                durationListTemp = GetDurationsMaxID();
                bookmarkListTemp = GetBookmarksMaxID();
                resumeListTemp = GetResumesMaxID();
                filesMediaInfoListTemp = GetFilesMediaInfosMaxID();
                genreListTemp = GetGenresMaxID();
                genreLinkMovieListTemp = GetGenreLinkMoviesMaxID();
                moviecollectionListTemp = GetMovieCollectionsMaxID();
                movieCollectionLinkMovieListTemp = GetMovieCollectionLinkMoviesMaxID();
                userGroupListTemp = GetUserGroupsMaxID();
                userGroupLinkMovieListTemp = GetUserGroupLinkMoviesMaxID();
                actorListTemp = GetActorsMaxID();
                actorInfoListTemp = GetActorInfosMaxID();
                actorLinkMovieListTemp = GetActorLinkMoviesMaxID();
                actorInfoMovieListTemp = GetActorInfoMoviesMaxID();
                imdbMovieListTemp = GetIMDBMoviesMaxID();
                videoThumbBListListTemp = GetVideoThumbBListsMaxID();

                // The temporary lists are assigned by reference, not copied, so the chosen set
                // holds the same list objects the getters returned.
                if (pIsClient)
                {
                    imdbMovieList = imdbMovieListTemp;
                    videoThumbBListList = videoThumbBListListTemp;
                    actorInfoList = actorInfoListTemp;
                    actorInfoMovieList = actorInfoMovieListTemp;
                    actorLinkMovieList = actorLinkMovieListTemp;
                    actorList = actorListTemp;
                    bookmarkList = bookmarkListTemp;
                    durationList = durationListTemp;
                    fileList = fileListTemp;
                    filesMediaInfoList = filesMediaInfoListTemp;
                    genreList = genreListTemp;
                    genreLinkMovieList = genreLinkMovieListTemp;
                    movieList = movieListTemp;
                    moviecollectionList = moviecollectionListTemp;
                    movieCollectionLinkMovieList = movieCollectionLinkMovieListTemp;
                    movieInfoList = movieInfoListTemp;
                    pathList = pathListTemp;
                    resumeList = resumeListTemp;
                    userGroupList = userGroupListTemp;
                    userGroupLinkMovieList = userGroupLinkMovieListTemp;
                }
                else
                {
                    imdbMovieListSync = imdbMovieListTemp;
                    videoThumbBListListSync = videoThumbBListListTemp;
                    actorInfoListSync = actorInfoListTemp;
                    actorInfoMovieListSync = actorInfoMovieListTemp;
                    actorLinkMovieListSync = actorLinkMovieListTemp;
                    actorListSync = actorListTemp;
                    bookmarkListSync = bookmarkListTemp;
                    durationListSync = durationListTemp;
                    fileListSync = fileListTemp;
                    filesMediaInfoListSync = filesMediaInfoListTemp;
                    genreListSync = genreListTemp;
                    genreLinkMovieListSync = genreLinkMovieListTemp;
                    movieListSync = movieListTemp;
                    moviecollectionListSync = moviecollectionListTemp;
                    movieCollectionLinkMovieListSync = movieCollectionLinkMovieListTemp;
                    movieInfoListSync = movieInfoListTemp;
                    pathListSync = pathListTemp;
                    resumeListSync = resumeListTemp;
                    userGroupListSync = userGroupListTemp;
                    userGroupLinkMovieListSync = userGroupLinkMovieListTemp;
                }

                return isSuccess;
            }
            catch (Exception ex)
            {
                isSuccess = false;
                throw new Exception("GetVideo: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                PropVideoDatabaseV5 = DisconnectVideo();
                StorageHelper.IsBatchProcess = false;
            }
        }

        /// <summary>
        /// Resets seventeen max-ID counters to 0 and reads fourteen of them back from the video
        /// store. movieMaxID, movieInfoMaxID and resumeMaxID are reset but not read, so they stay 0
        /// after a successful call. If a read throws, the counters read before it keep their values
        /// and the rest stay 0.
        /// </summary>
        public bool GetVideoMaxID()
        {
            bool isSuccess = true;

            actorInfoMaxID = 0;
            actorInfoMovieMaxID = 0;
            actorLinkMovieMaxID = 0;
            actorMaxID = 0;
            bookmarkMaxID = 0;
            durationMaxID = 0;
            fileMaxID = 0;
            filesMediaInfoMaxID = 0;
            genreMaxID = 0;
            movieMaxID = 0;
            moviecollectionMaxID = 0;
            movieCollectionLinkMovieMaxID = 0;
            movieInfoMaxID = 0;
            pathMaxID = 0;
            resumeMaxID = 0;
            userGroupMaxID = 0;
            videoThumbBListMaxID = 0;

            try
            {
                PropVideoDatabaseV5 = ConnectVideo();
                StorageHelper.IsBatchProcess = true;

                pathMaxID = GetPathMaxID();
                fileMaxID = GetFileMaxID();
                durationMaxID = GetDurationMaxID();
                bookmarkMaxID = GetBookmarkMaxID();
                filesMediaInfoMaxID = GetFilesMediaInfoMaxID();
                genreMaxID = GetGenreMaxID();
                moviecollectionMaxID = GetMovieCollectionMaxID();
                movieCollectionLinkMovieMaxID = GetMovieCollectionLinkMovieMaxID();
                userGroupMaxID = GetUserGroupMaxID();
                actorMaxID = GetActorMaxID();
                actorInfoMaxID = GetActorInfoMaxID();
                actorLinkMovieMaxID = GetActorLinkMovieMaxID();
                actorInfoMovieMaxID = GetActorInfoMovieMaxID();
                videoThumbBListMaxID = GetVideoThumbBListMaxID();

                return isSuccess;
            }
            catch (Exception ex)
            {
                isSuccess = false;
                throw new Exception("GetVideoMaxID: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                PropVideoDatabaseV5 = DisconnectVideo();
                StorageHelper.IsBatchProcess = false;
            }
        }

        /// <summary>
        /// Removes a movie and, when its movie info row exists, first removes two image groups: the
        /// FanartTV images keyed by the IMDB id, and the scraped Movie images keyed by the movie id
        /// as text. It opens no connection itself and leaves that to the caller; ClearDownVideoDB
        /// calls it with all three stores open.
        /// </summary>
        public bool RemoveMovieAll(long? pMovieID)
        {
            bool isSuccess = true;
            MovieInfo movieInfoItem = null;

            try
            {
                movieInfoItem = GetMovieInfo(pMovieID);

                if (movieInfoItem != null)
                {
                    // Each assignment overwrites the one before, so the value returned is
                    // RemoveMovie's result alone, and the two image results are never checked.
                    isSuccess = RemoveImage(movieInfoItem.IMDBID, "FanartTV", "FanartTVMovie");
                    isSuccess = RemoveImage(movieInfoItem.idMovie.ToString(), "Movie", "MovieScraped");
                }

                // RemoveMovie runs even when no movie info row was found. A movie without info
                // still loses its row, with no image cleanup.
                isSuccess = RemoveMovie(pMovieID);

                return isSuccess;
            }
            catch (Exception ex)
            {
                isSuccess = false;
                throw new Exception("RemoveMovie: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                movieInfoItem = null;
            }
        }

        /// <summary>
        /// Writes the twenty Extracted lists back through the per-table Set methods over one video
        /// connection, in the order ExtractVideo filled them. Each call overwrites isSuccess, so
        /// the return value is only the result of the last call, SetVideoThumbBLists. The finally
        /// block empties the plain, Extracted and Sync sets even when a write fails, so another
        /// sync must start again from GetVideo and ExtractVideo.
        /// </summary>
        public bool SetVideo()
        {
            bool isSuccess = true;

            try
            {
                PropVideoDatabaseV5 = ConnectVideo();
                StorageHelper.IsBatchProcess = true;
                
                // Paths and movies are written before files, and files carry idPath and idMovie,
                // as ClearDownVideoDB shows. Each link table likewise follows its genre,
                // collection, user group or actor table.
                isSuccess = SetPaths(pathListExtracted);

                isSuccess = SetMovies(movieListExtracted);

                isSuccess = SetMovieInfos(movieInfoListExtracted);

                isSuccess = SetFiles(fileListExtracted);

                isSuccess = SetDurations(durationListExtracted);

                isSuccess = SetBookmarks(bookmarkListExtracted);

                isSuccess = SetResumes(resumeListExtracted);

                isSuccess = SetFilesMediaInfos(filesMediaInfoListExtracted);

                isSuccess = SetGenres(genreListExtracted);

                isSuccess = SetGenreLinkMovies(genreLinkMovieListExtracted);

                isSuccess = SetMovieCollections(moviecollectionListExtracted);

                isSuccess = SetMovieCollectionLinkMovies(movieCollectionLinkMovieListExtracted);

                isSuccess = SetUserGroups(userGroupListExtracted);

                isSuccess = SetUserGroupLinkMovies(userGroupLinkMovieListExtracted);

                isSuccess = SetActors(actorListExtracted);

                isSuccess = SetActorInfos(actorInfoListExtracted);

                isSuccess = SetActorLinkMovies(actorLinkMovieListExtracted);

                isSuccess = SetActorInfoMovies(actorInfoMovieListExtracted);

                isSuccess = SetIMDBMovies(imdbMovieListExtracted);

                isSuccess = SetVideoThumbBLists(videoThumbBListListExtracted);

                return isSuccess;
            }
            catch (Exception ex)
            {
                isSuccess = false;
                throw new Exception("SetVideo: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // All three sets are replaced with new empty lists rather than cleared, so any
                // other holder of the old lists still sees their contents.
                imdbMovieList = new List<IMDBmovie>();
                videoThumbBListList = new List<VideoThumbBList>();
                actorInfoList = new List<ActorInfo>();
                actorInfoMovieList = new List<ActorInfoMovie>();
                actorLinkMovieList = new List<ActorLinkMovie>();
                actorList = new List<Actor>();
                bookmarkList = new List<Bookmark>();
                durationList = new List<Duration>();
                fileList = new List<File>();
                filesMediaInfoList = new List<filesmediainfo>();
                genreList = new List<Genre>();
                genreLinkMovieList = new List<GenreLinkMovie>();
                movieList = new List<Movie>();
                moviecollectionList = new List<moviecollection>();
                movieCollectionLinkMovieList = new List<MovieCollectionLinkMovie>();
                movieInfoList = new List<MovieInfo>();
                pathList = new List<Path>();
                resumeList = new List<Resume>();
                userGroupList = new List<UserGroup>();
                userGroupLinkMovieList = new List<UserGroupLinkMovie>();

                imdbMovieListExtracted = new List<IMDBmovie>();
                videoThumbBListListExtracted = new List<VideoThumbBList>();
                actorInfoListExtracted = new List<ActorInfo>();
                actorInfoMovieListExtracted = new List<ActorInfoMovie>();
                actorLinkMovieListExtracted = new List<ActorLinkMovie>();
                actorListExtracted = new List<Actor>();
                bookmarkListExtracted = new List<Bookmark>();
                durationListExtracted = new List<Duration>();
                fileListExtracted = new List<File>();
                filesMediaInfoListExtracted = new List<filesmediainfo>();
                genreListExtracted = new List<Genre>();
                genreLinkMovieListExtracted = new List<GenreLinkMovie>();
                movieListExtracted = new List<Movie>();
                moviecollectionListExtracted = new List<moviecollection>();
                movieCollectionLinkMovieListExtracted = new List<MovieCollectionLinkMovie>();
                movieInfoListExtracted = new List<MovieInfo>();
                pathListExtracted = new List<Path>();
                resumeListExtracted = new List<Resume>();
                userGroupListExtracted = new List<UserGroup>();
                userGroupLinkMovieListExtracted = new List<UserGroupLinkMovie>();

                imdbMovieListSync = new List<IMDBmovie>();
                videoThumbBListListSync = new List<VideoThumbBList>();
                actorInfoListSync = new List<ActorInfo>();
                actorInfoMovieListSync = new List<ActorInfoMovie>();
                actorLinkMovieListSync = new List<ActorLinkMovie>();
                actorListSync = new List<Actor>();
                bookmarkListSync = new List<Bookmark>();
                durationListSync = new List<Duration>();
                fileListSync = new List<File>();
                filesMediaInfoListSync = new List<filesmediainfo>();
                genreListSync = new List<Genre>();
                genreLinkMovieListSync = new List<GenreLinkMovie>();
                movieListSync = new List<Movie>();
                moviecollectionListSync = new List<moviecollection>();
                movieCollectionLinkMovieListSync = new List<MovieCollectionLinkMovie>();
                movieInfoListSync = new List<MovieInfo>();
                pathListSync = new List<Path>();
                resumeListSync = new List<Resume>();
                userGroupListSync = new List<UserGroup>();
                userGroupLinkMovieListSync = new List<UserGroupLinkMovie>();

                PropVideoDatabaseV5 = DisconnectVideo();
                StorageHelper.IsBatchProcess = false;
            }
        }
        
        #endregion

        #region Method(s) FanartHandler

        /// <summary>
        /// Plain wrapper over the fanartHandler field. Callers store the results of ConnectFanart
        /// and DisconnectFanart through it.
        /// </summary>
        public FanartHandler PropFanartHandler
        {
            get { return fanartHandler; }
            set { fanartHandler = value; }
        }

        /// <summary>
        /// Drops the fanartHandler reference and forces a full collection so the SQLite file is
        /// released. It then returns the field, which is null at that point in every case, and
        /// callers assign that null back through PropFanartHandler. When the field is already null,
        /// no collection runs.
        /// </summary>
        public FanartHandler DisconnectFanart()
        {
            if (fanartHandler != null)
            {
                fanartHandler = null;
                // Force the garbage collection because the OS doesn't seem to unlock the SQLite file when we null out our handle and thereby cause a shutdown
                // WaitForPendingFinalizers ensures that we wait for any locks that might be being retained by temporary values.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return fanartHandler;
        }

        /// <summary>
        /// Builds a new FanartHandler whose connection string is "data source=" followed by
        /// StorageHelper.FanartHandler, with a 900-second command timeout. The nested initializers
        /// set properties on the Database and Connection objects the handler already holds rather
        /// than replacing them. It does not store the handler; callers assign it to
        /// PropFanartHandler.
        /// </summary>
        public FanartHandler ConnectFanart()
        {
            return new FanartHandler()
            {
                Database =
                {
                    Connection =
                    {
                        ConnectionString =
                        string.Format("data source={0}", StorageHelper.FanartHandler)
                    },
                CommandTimeout = 900
                }
            };
        }

        /// <summary>
        /// Returns the images present in one snapshot but missing from the other. With pIsClient
        /// true, these are items of imageList with no match in imageListSync; with false, the
        /// reverse. Items match only when Id, Provider and Key1 all agree, so an image that differs
        /// only in other fields is not returned, and items found only in the second list never are.
        /// Example: if A holds (1, p, k) and (2, p, k) and B holds (1, p, k), only (2, p, k) comes
        /// back.
        /// </summary>
        public List<Image> ExtractImages(bool pIsClient)
        {
            List<Image> imageListDifferences = new List<Image>();
            List<Image> imageListA;
            List<Image> imageListB;

            if (pIsClient)
            {
                imageListA = imageList;
                imageListB = imageListSync;
            }
            else
            {
                imageListA = imageListSync;
                imageListB = imageList;
            }

            try
            {
                // Find scans the whole second list for each item, so the cost grows with the
                // product of the two list sizes. Unmatched duplicates in the first list are all
                // returned.
                foreach (Image item in imageListA)
                    if (imageListB.Find(d => d.Id == item.Id && d.Provider == item.Provider && d.Key1 == item.Key1) == null)
                        imageListDifferences.Add(item);
            }
            catch (Exception ex)
            {
                imageListDifferences = null;
                throw new Exception("ExtractImages: error " + ex.Message + " " + ex.InnerException);
            }

            return imageListDifferences;
        }

        #endregion

        #region Method(s) AudioDatabaseV14

        /// <summary>
        /// The same one-way difference as ExtractImages, over the MovieCollection lists, matched on
        /// ID alone.
        /// </summary>
        public List<MovieCollection> ExtractMovieCollectionList(bool pIsClient)
        {
            List<MovieCollection> movieCollectionListDifferences = new List<MovieCollection>();
            List<MovieCollection> movieCollectionListA;
            List<MovieCollection> movieCollectionListB;

            if (pIsClient)
            {
                movieCollectionListA = movieCollectionList;
                movieCollectionListB = movieCollectionListSync;
            }
            else
            {
                movieCollectionListA = movieCollectionListSync;
                movieCollectionListB = movieCollectionList;
            }

            try
            {
                foreach (MovieCollection item in movieCollectionListA)
                    if (movieCollectionListB.Find(d => d.ID == item.ID) == null)
                        movieCollectionListDifferences.Add(item);
            }
            catch (Exception ex)
            {
                movieCollectionListDifferences = null;
                throw new Exception("ExtractMovieCollectionList: error " + ex.Message + " " + ex.InnerException);
            }

            return movieCollectionListDifferences;
        }

        /// <summary>
        /// The same one-way difference, over the Param lists, matched on Param1 alone. A param
        /// whose other fields changed while Param1 stayed the same is not returned.
        /// </summary>
        public List<Param> ExtractParams(bool pIsClient)
        {
            List<Param> paramListDifferences = new List<Param>();
            List<Param> paramListA;
            List<Param> paramListB;

            if (pIsClient)
            {
                paramListA = paramList;
                paramListB = paramListSync;
            }
            else
            {
                paramListA = paramListSync;
                paramListB = paramList;
            }

            try
            {
                foreach (Param item in paramListA)
                    if (paramListB.Find(d => d.Param1 == item.Param1) == null)
                    {
                        paramListDifferences.Add(item);
                    }
            }
            catch (Exception ex)
            {
                paramListDifferences = null;
                throw new Exception("ExtractParams: error " + ex.Message + " " + ex.InnerException);
            }

            return paramListDifferences;
        }

        /// <summary>
        /// The same one-way difference, over the RecordLabel lists, matched on mbid alone, so a
        /// label whose other fields changed is not returned.
        /// </summary>
        public List<RecordLabel> ExtractRecordLabels(bool pIsClient)
        {
            List<RecordLabel> recordLabelListDifferences = new List<RecordLabel>();
            List<RecordLabel> recordLabelListA;
            List<RecordLabel> recordLabelListB;

            if (pIsClient)
            {
                recordLabelListA = recordLabelList;
                recordLabelListB = recordLabelListSync;
            }
            else
            {
                recordLabelListA = recordLabelListSync;
                recordLabelListB = recordLabelList;
            }

            try
            {
                foreach (RecordLabel item in recordLabelListA)
                    if (recordLabelListB.Find(d => d.mbid == item.mbid) == null)
                        recordLabelListDifferences.Add(item);
            }
            catch (Exception ex)
            {
                recordLabelListDifferences = null;
                throw new Exception("ExtractRecordLabels: error " + ex.Message + " " + ex.InnerException);
            }

            return recordLabelListDifferences;
        }
               
        #endregion
    }
}
