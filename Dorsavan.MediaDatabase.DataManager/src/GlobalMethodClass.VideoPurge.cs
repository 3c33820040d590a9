using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;
using System.Windows;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass:IDisposable
    {
        /// <summary>
        /// Removes records whose parent row no longer exists. It only removes rows and never edits
        /// them. With no batch run it opens its own context and saves at the end. In a batch run it
        /// works on the shared context, saves the movie and file removals before the steps that
        /// query the store for their orphans, and leaves the last save to the caller.
        /// </summary>
        public bool PurgeOrphanedVideoData()
        {
            // Any error is rethrown from the catch block, so this only returns true.
            bool Result = true;
            //collections for bulk processing
            List<Dorsavan.MediaDatabase.DataManager.actorlinkmovie> ActorLinksWithoutMovie = new List<Dorsavan.MediaDatabase.DataManager.actorlinkmovie>();
            List<Dorsavan.MediaDatabase.DataManager.duration> DurationsWithoutFile = new List<Dorsavan.MediaDatabase.DataManager.duration>();
            List<Dorsavan.MediaDatabase.DataManager.file> FilesWithoutPath = new List<Dorsavan.MediaDatabase.DataManager.file>();
            List<Dorsavan.MediaDatabase.DataManager.filesmediainfo> MediaInfosWithoutFile = new List<Dorsavan.MediaDatabase.DataManager.filesmediainfo>();
            List<Dorsavan.MediaDatabase.DataManager.genrelinkmovie> GenreLinksWithoutMovie = new List<Dorsavan.MediaDatabase.DataManager.genrelinkmovie>();
            List<Dorsavan.MediaDatabase.DataManager.movie> MoviesWithoutPathOrFile = new List<Dorsavan.MediaDatabase.DataManager.movie>();
            List<Dorsavan.MediaDatabase.DataManager.moviecollectionlinkmovie> CollectionLinksWithoutMovie = new List<Dorsavan.MediaDatabase.DataManager.moviecollectionlinkmovie>();
            List<Dorsavan.MediaDatabase.DataManager.movieinfo> MovieInfosWithoutMovie = new List<Dorsavan.MediaDatabase.DataManager.movieinfo>();
            List<Dorsavan.MediaDatabase.DataManager.resume> ResumesWithoutFile = new List<Dorsavan.MediaDatabase.DataManager.resume>();
            List<Dorsavan.MediaDatabase.DataManager.usergrouplinkmovie> UserGroupLinksWithoutGroup = new List<Dorsavan.MediaDatabase.DataManager.usergrouplinkmovie>();
            try
            {
                // Outside a batch run the shared field is replaced by a fresh connection, which
                // the using block disposes when the purge ends.
                if (!StorageHelper.IsBatchProcess)
                {
                    // All removals below are only marked in the context, and a single SaveChanges
                    // writes them together at the end.
                    using (videoDatabaseV5 = ConnectVideo())
                    {
                        //first we must traverse the video data for entries in the paths that have no other entries
                        IQueryable<movie> moviesWithoutPath = videoDatabaseV5.movies.Where(p => !videoDatabaseV5.paths.Any(s => s.idPath == p.idPath));
                        // ToList runs the query before any Remove call, so the loop never changes
                        // the set it is reading.
                        MoviesWithoutPathOrFile = moviesWithoutPath.ToList();
                        foreach (movie movie in MoviesWithoutPathOrFile)
                        {
                            videoDatabaseV5.movies.Remove(movie);
                        }
                        //next the video data that has no media file
                        IQueryable<movie> moviesWithoutFile = videoDatabaseV5.movies.Where(p => !videoDatabaseV5.files.Any(s => s.idMovie == p.idMovie));
                        // This query reads the database, not the context. Movies marked for
                        // removal above but not yet saved can come back here and be marked a
                        // second time.
                        MoviesWithoutPathOrFile = moviesWithoutFile.ToList();
                        foreach (movie movie in MoviesWithoutPathOrFile)
                        {
                            // A movie counts as orphaned when no file row carries its idMovie,
                            // even if its path still exists.
                            videoDatabaseV5.movies.Remove(movie);
                        }
                        //next we must traverse the media infos for video references no longer present in the video data table

                        IQueryable<movieinfo> movieInfosWithoutMovie = videoDatabaseV5.movieinfos.Where(p => !videoDatabaseV5.movies.Any(s => s.idMovie == p.idMovie));
                        // Movie ids are checked against the saved movies table. Movies removed in
                        // this call still count as present until the changes are saved.
                        MovieInfosWithoutMovie = movieInfosWithoutMovie.ToList();
                        foreach (movieinfo movieinfo in MovieInfosWithoutMovie)
                        {
                            videoDatabaseV5.movieinfos.Remove(movieinfo);
                        }
                        // Collection, actor and genre links are matched by idMovie alone. The
                        // collection, actor and genre tables themselves are not checked.
                        IQueryable<moviecollectionlinkmovie> collectionLinksWithoutMovie = videoDatabaseV5.moviecollectionlinkmovies.Where(p => !videoDatabaseV5.movies.Any(s => s.idMovie == p.idMovie));
                        CollectionLinksWithoutMovie = collectionLinksWithoutMovie.ToList();
                        foreach (moviecollectionlinkmovie moviecollectionlinkmovie in CollectionLinksWithoutMovie)
                        {
                            videoDatabaseV5.moviecollectionlinkmovies.Remove(moviecollectionlinkmovie);
                        }
                        IQueryable<actorlinkmovie> actorLinksWithoutMovie = videoDatabaseV5.actorlinkmovies.Where(p => !videoDatabaseV5.movies.Any(s => s.idMovie == p.idMovie));
                        ActorLinksWithoutMovie = actorLinksWithoutMovie.ToList();
                        foreach (actorlinkmovie actorlinkmovie in ActorLinksWithoutMovie)
                        {
                            videoDatabaseV5.actorlinkmovies.Remove(actorlinkmovie);
                        }
                        IQueryable<genrelinkmovie> genreLinksWithoutMovie = videoDatabaseV5.genrelinkmovies.Where(p => !videoDatabaseV5.movies.Any(s => s.idMovie == p.idMovie));
                        GenreLinksWithoutMovie = genreLinksWithoutMovie.ToList();
                        foreach (genrelinkmovie genrelinkmovie in GenreLinksWithoutMovie)
                        {
                            videoDatabaseV5.genrelinkmovies.Remove(genrelinkmovie);
                        }

                        //These should then leave us with the media infos that don't exist in the video data removed
                        //we now traverse the paths - first we must traverse the media files for entries in the paths that have no other entries
                        IQueryable<file> fileWithoutPath = videoDatabaseV5.files.Where(p => !videoDatabaseV5.paths.Any(s => s.idPath == p.idPath));
                        FilesWithoutPath = fileWithoutPath.ToList();
                        foreach (file file in FilesWithoutPath)
                        {
                            videoDatabaseV5.files.Remove(file);
                        }
                        // Media info, resume points and durations hang off idFile, so they are
                        // checked against the files table after the path check above.
                        IQueryable<filesmediainfo> mediaInfosWithoutFile = videoDatabaseV5.filesmediainfos.Where(p => !videoDatabaseV5.files.Any(s => s.idFile == p.idFile));
                        MediaInfosWithoutFile = mediaInfosWithoutFile.ToList();
                        foreach (filesmediainfo filesmediainfo in MediaInfosWithoutFile)
                        {
                            videoDatabaseV5.filesmediainfos.Remove(filesmediainfo);
                        }



                        // This uses the same database-read rule as the movie steps. Files marked
                        // above but not saved still count as existing here.
                        IQueryable<resume> resumesWithoutFile = videoDatabaseV5.resumes.Where(p => !videoDatabaseV5.files.Any(s => s.idFile == p.idFile));
                        ResumesWithoutFile = resumesWithoutFile .ToList();
                        foreach (resume resume in ResumesWithoutFile)
                        {
                            videoDatabaseV5.resumes.Remove(resume);
                        }
                        IQueryable<duration> durationsWithoutFile = videoDatabaseV5.durations.Where(p => !videoDatabaseV5.files.Any(s => s.idFile == p.idFile));
                        DurationsWithoutFile = durationsWithoutFile.ToList();
                        foreach (duration duration in DurationsWithoutFile)
                        {
                            videoDatabaseV5.durations.Remove(duration);
                        }
                        // User-group links are checked against the group table only. A link to a
                        // removed movie stays when its group exists.
                        IQueryable<usergrouplinkmovie> userGroupLinksWithoutGroup = videoDatabaseV5.usergrouplinkmovies.Where(p => !videoDatabaseV5.usergroups.Any(s => s.idGroup == p.idGroup));
                        UserGroupLinksWithoutGroup = userGroupLinksWithoutGroup.ToList();
                        foreach (usergrouplinkmovie usergrouplinkmovie in UserGroupLinksWithoutGroup)
                        {
                            videoDatabaseV5.usergrouplinkmovies.Remove(usergrouplinkmovie);
                        }
                        // Only this branch saves. An exception before this line leaves the
                        // database unchanged, because the context is disposed without saving.
                        videoDatabaseV5.SaveChanges();
                    }
                }
                else
                {
                    //first we must traverse the video data for entries in the paths that have no other entries
                    IQueryable<movie> moviesWithoutPath = videoDatabaseV5.movies.Where(p => !videoDatabaseV5.paths.Any(s => s.idPath == p.idPath));
                    MoviesWithoutPathOrFile = moviesWithoutPath.ToList();
                    foreach (movie movie in MoviesWithoutPathOrFile)
                    {
                        videoDatabaseV5.movies.Remove(movie);
                    }
                    //next the video data that has no media file
                    IQueryable<movie> moviesWithoutFile = videoDatabaseV5.movies.Where(p => !videoDatabaseV5.files.Any(s => s.idMovie == p.idMovie));
                    MoviesWithoutPathOrFile = moviesWithoutFile.ToList();
                    foreach (movie movie in MoviesWithoutPathOrFile)
                    {
                        videoDatabaseV5.movies.Remove(movie);
                    }
                    videoDatabaseV5.SaveChanges();
                    //next we must traverse the media infos for video references no longer present in the video data table

                    IQueryable<movieinfo> movieInfosWithoutMovie = videoDatabaseV5.movieinfos.Where(p => !videoDatabaseV5.movies.Any(s => s.idMovie == p.idMovie));
                    MovieInfosWithoutMovie = movieInfosWithoutMovie.ToList();
                    foreach (movieinfo movieinfo in MovieInfosWithoutMovie)
                    {
                        videoDatabaseV5.movieinfos.Remove(movieinfo);
                    }
                    IQueryable<moviecollectionlinkmovie> collectionLinksWithoutMovie = videoDatabaseV5.moviecollectionlinkmovies.Where(p => !videoDatabaseV5.movies.Any(s => s.idMovie == p.idMovie));
                    CollectionLinksWithoutMovie = collectionLinksWithoutMovie.ToList();
                    foreach (moviecollectionlinkmovie moviecollectionlinkmovie in CollectionLinksWithoutMovie)
                    {
                        videoDatabaseV5.moviecollectionlinkmovies.Remove(moviecollectionlinkmovie);
                    }
                    IQueryable<actorlinkmovie> actorLinksWithoutMovie = videoDatabaseV5.actorlinkmovies.Where(p => !videoDatabaseV5.movies.Any(s => s.idMovie == p.idMovie));
                    ActorLinksWithoutMovie = actorLinksWithoutMovie.ToList();
                    foreach (actorlinkmovie actorlinkmovie in ActorLinksWithoutMovie)
                    {
                        videoDatabaseV5.actorlinkmovies.Remove(actorlinkmovie);
                    }
                    IQueryable<genrelinkmovie> genreLinksWithoutMovie = videoDatabaseV5.genrelinkmovies.Where(p => !videoDatabaseV5.movies.Any(s => s.idMovie == p.idMovie));
                    GenreLinksWithoutMovie = genreLinksWithoutMovie.ToList();
                    foreach (genrelinkmovie genrelinkmovie in GenreLinksWithoutMovie)
                    {
                        videoDatabaseV5.genrelinkmovies.Remove(genrelinkmovie);
                    }

                    //These should then leave us with the media infos that don't exist in the video data removed
                    //we now traverse the paths - first we must traverse the media files for entries in the paths that have no other entries
                    IQueryable<file> fileWithoutPath = videoDatabaseV5.files.Where(p => !videoDatabaseV5.paths.Any(s => s.idPath == p.idPath));
                    FilesWithoutPath = fileWithoutPath.ToList();
                    foreach (file file in FilesWithoutPath)
                    {
                        videoDatabaseV5.files.Remove(file);
                    }
                    videoDatabaseV5.SaveChanges();
                    IQueryable<filesmediainfo> mediaInfosWithoutFile = videoDatabaseV5.filesmediainfos.Where(p => !videoDatabaseV5.files.Any(s => s.idFile == p.idFile));
                    MediaInfosWithoutFile = mediaInfosWithoutFile.ToList();
                    foreach (filesmediainfo filesmediainfo in MediaInfosWithoutFile)
                    {
                        videoDatabaseV5.filesmediainfos.Remove(filesmediainfo);
                    }



                    IQueryable<resume> resumesWithoutFile = videoDatabaseV5.resumes.Where(p => !videoDatabaseV5.files.Any(s => s.idFile == p.idFile));
                    ResumesWithoutFile = resumesWithoutFile .ToList();
                    foreach (resume resume in ResumesWithoutFile)
                    {
                        videoDatabaseV5.resumes.Remove(resume);
                    }
                    IQueryable<duration> durationsWithoutFile = videoDatabaseV5.durations.Where(p => !videoDatabaseV5.files.Any(s => s.idFile == p.idFile));
                    DurationsWithoutFile = durationsWithoutFile.ToList();
                    foreach (duration duration in DurationsWithoutFile)
                    {
                        videoDatabaseV5.durations.Remove(duration);
                    }
                    IQueryable<usergrouplinkmovie> userGroupLinksWithoutGroup = videoDatabaseV5.usergrouplinkmovies.Where(p => !videoDatabaseV5.usergroups.Any(s => s.idGroup == p.idGroup));
                    UserGroupLinksWithoutGroup = userGroupLinksWithoutGroup.ToList();
                    foreach (usergrouplinkmovie usergrouplinkmovie in UserGroupLinksWithoutGroup)
                    {
                        videoDatabaseV5.usergrouplinkmovies.Remove(usergrouplinkmovie);
                    }
                }

            }

            catch (Exception ex)
            {
                Result = false;
                // The rethrown exception carries the method name, the message and the inner
                // exception text in its message. The removals marked since the last save are not saved.
                throw new Exception("PurgeOrphanedVideoData: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
            }
            return Result;
        }
    }
}
