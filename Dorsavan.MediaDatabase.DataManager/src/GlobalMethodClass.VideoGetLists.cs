/*
 * Reads rows from the video database into lists, most of them limited to keys above a
 * high-water-mark field held on the class and sorted by key. Each method takes one of two paths
 * depending on StorageHelper.IsBatchProcess. Outside batch mode it opens a new context with
 * ConnectVideo, stores it in the shared videoDatabaseV5 field, runs the query and disposes the
 * context when the using block ends. In batch mode it queries whatever context the field already
 * holds, so something else must have connected it first. Any failure is rethrown as a plain
 * Exception whose message combines a method label, the original message and the inner exception
 * text.
 */
using Dorsavan.MediaDatabase.Storage;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Dorsavan.MediaDatabase.DataManager
{
	public partial class GlobalMethodClass : IDisposable
	{
		/// <summary>
		/// Returns actor-to-movie links whose idActor is above actorLinkMovieMaxID, sorted by
		/// actor, then movie, then role. For example, with the mark at 40, a link for actor 41 is
		/// returned and a link for actor 40 is not, because the filter looks only at the actor key.
		/// </summary>
		public List<actorlinkmovie> GetActorLinkMoviesMaxID()
		{
			// The query result replaces this empty list. On failure the catch block throws, so a
			// caller gets either a list or an exception and never the null set in the catch.
			List<actorlinkmovie> actorlinkmovies = new List<actorlinkmovie>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					// The using stores the new context in the shared field and disposes it at the
					// end of the block. After return the field still refers to that disposed
					// context, so batch-mode callers must put a live context there before relying
					// on it.
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						// ToList runs the query inside the using block, before disposal. A
						// deferred query would be enumerated against a disposed context.
						actorlinkmovies = (from p in this.videoDatabaseV5.actorlinkmovies
						where p.idActor > this.actorLinkMovieMaxID
						select p into o
						orderby o.idActor, o.idMovie, o.strRole
						select o).ToList<actorlinkmovie>();
					}
				}
				else
				{
					// Batch mode neither connects nor disposes. It reuses the context already in
					// videoDatabaseV5, so many calls can share one connection, but the field must
					// hold a live context at this point.
					actorlinkmovies = (from p in this.videoDatabaseV5.actorlinkmovies
					where p.idActor > this.actorLinkMovieMaxID
					select p into o
					orderby o.idActor, o.idMovie, o.strRole
					select o).ToList<actorlinkmovie>();
				}
			}
			catch (Exception exception)
			{
				actorlinkmovies = null;
				// Only the message text of the original exception and its inner exception is
				// carried forward. The original exception is not passed as InnerException, so its
				// type is not preserved.
				throw new Exception(string.Concat("GetActorLinkMoviesMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return actorlinkmovies;
		}

		/// <summary>
		/// Returns actors with idActor above actorMaxID in ascending order. With the mark at 0 and
		/// ids 1 to 5 stored, all five are returned. With the mark at 5, an empty list is returned.
		/// </summary>
		public List<actor> GetActorsMaxID()
		{
			List<actor> actors = new List<actor>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						actors = (
							from p in this.videoDatabaseV5.actors
							where p.idActor > this.actorMaxID
							select p into o
							orderby o.idActor
							select o).ToList<actor>();
					}
				}
				else
				{
					actors = (
						from p in this.videoDatabaseV5.actors
						where p.idActor > this.actorMaxID
						select p into o
						orderby o.idActor
						select o).ToList<actor>();
				}
			}
			catch (Exception exception)
			{
				actors = null;
				throw new Exception(string.Concat("GetActorsMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return actors;
		}

		/// <summary>
		/// Returns bookmarks whose idBookmark is above bookmarkMaxID, in ascending id order, using
		/// the same connect-or-reuse pattern.
		/// </summary>
		public List<bookmark> GetBookmarksMaxID()
		{
			List<bookmark> bookmarks = new List<bookmark>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						bookmarks = (
							from p in this.videoDatabaseV5.bookmarks
							where p.idBookmark > this.bookmarkMaxID
							select p into o
							orderby o.idBookmark
							select o).ToList<bookmark>();
					}
				}
				else
				{
					bookmarks = (
						from p in this.videoDatabaseV5.bookmarks
						where p.idBookmark > this.bookmarkMaxID
						select p into o
						orderby o.idBookmark
						select o).ToList<bookmark>();
				}
			}
			catch (Exception exception)
			{
				bookmarks = null;
				throw new Exception(string.Concat("GetBookmarksMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return bookmarks;
		}

		/// <summary>
		/// Returns durations whose idDuration is above durationMaxID, sorted by that id.
		/// </summary>
		public List<duration> GetDurationsMaxID()
		{
			List<duration> durations = new List<duration>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						durations = (
							from p in this.videoDatabaseV5.durations
							where p.idDuration > this.durationMaxID
							select p into o
							orderby o.idDuration
							select o).ToList<duration>();
					}
				}
				else
				{
					durations = (
						from p in this.videoDatabaseV5.durations
						where p.idDuration > this.durationMaxID
						select p into o
						orderby o.idDuration
						select o).ToList<duration>();
				}
			}
			catch (Exception exception)
			{
				durations = null;
				throw new Exception(string.Concat("GetDurationsMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return durations;
		}

		/// <summary>
		/// Returns file rows whose idFile is above fileMaxID, in ascending idFile order.
		/// </summary>
		public List<file> GetFilesMaxID()
		{
			List<file> files = new List<file>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						files = (
							from p in this.videoDatabaseV5.files
							where p.idFile > this.fileMaxID
							select p into o
							orderby o.idFile
							select o).ToList<file>();
					}
				}
				else
				{
					files = (
						from p in this.videoDatabaseV5.files
						where p.idFile > this.fileMaxID
						select p into o
						orderby o.idFile
						select o).ToList<file>();
				}
			}
			catch (Exception exception)
			{
				files = null;
				throw new Exception(string.Concat("GetFilesMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return files;
		}

		/// <summary>
		/// Unlike the incremental readers, this selects every file whose idPath equals pPathID,
		/// regardless of any stored mark. A path with no files yields an empty list.
		/// </summary>
		public List<file> GetFilesByPathID(long pPathID)
		{
			List<file> files = new List<file>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						// Database.CommandTimeout is in seconds, so the query may run up to 900
						// seconds before the provider times out. This setting affects only this
						// newly created context.
						this.videoDatabaseV5.Database.CommandTimeout = 900;
						files = (
							from p in this.videoDatabaseV5.files
							where p.idPath == pPathID
							select p into o
							orderby o.idFile
							select o).ToList<file>();
					}
				}
				else
				{
					// Here the timeout is set on the shared context, so it stays at 900 seconds
					// for every later query run through that context.
					this.videoDatabaseV5.Database.CommandTimeout = 900;
					files = (
						from p in this.videoDatabaseV5.files
						where p.idPath == pPathID
						select p into o
						orderby o.idFile
						select o).ToList<file>();
				}
			}
			catch (Exception exception)
			{
				files = null;
				throw new Exception(string.Concat("GetFilesByPathID: error ", exception.Message, " ", exception.InnerException));
			}
			return files;
		}

		/// <summary>
		/// Rows are filtered and sorted by idFile against filesMediaInfoMaxID, so the mark for this
		/// table is a file id, not an id of its own.
		/// </summary>
		public List<filesmediainfo> GetFilesMediaInfosMaxID()
		{
			List<filesmediainfo> filesmediainfos = new List<filesmediainfo>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						filesmediainfos = (
							from p in this.videoDatabaseV5.filesmediainfos
							where p.idFile > this.filesMediaInfoMaxID
							select p into o
							orderby o.idFile
							select o).ToList<filesmediainfo>();
					}
				}
				else
				{
					filesmediainfos = (
						from p in this.videoDatabaseV5.filesmediainfos
						where p.idFile > this.filesMediaInfoMaxID
						select p into o
						orderby o.idFile
						select o).ToList<filesmediainfo>();
				}
			}
			catch (Exception exception)
			{
				filesmediainfos = null;
				throw new Exception(string.Concat("GetFilesMediaInfosMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return filesmediainfos;
		}

		/// <summary>
		/// Returns genres whose idGenre is above genreMaxID, sorted by idGenre.
		/// </summary>
		public List<genre> GetGenresMaxID()
		{
			List<genre> genres = new List<genre>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						genres = (
							from p in this.videoDatabaseV5.genres
							where p.idGenre > this.genreMaxID
							select p into o
							orderby o.idGenre
							select o).ToList<genre>();
					}
				}
				else
				{
					genres = (
						from p in this.videoDatabaseV5.genres
						where p.idGenre > this.genreMaxID
						select p into o
						orderby o.idGenre
						select o).ToList<genre>();
				}
			}
			catch (Exception exception)
			{
				genres = null;
				throw new Exception(string.Concat("GetGenresMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return genres;
		}

		/// <summary>
		/// No mark is applied here: every genre-to-movie link is returned, sorted by genre and then
		/// movie.
		/// </summary>
		public List<genrelinkmovie> GetGenreLinkMoviesMaxID()
		{
			List<genrelinkmovie> genrelinkmovies = new List<genrelinkmovie>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						genrelinkmovies = (
							from p in this.videoDatabaseV5.genrelinkmovies
							select p into o
							orderby o.idGenre, o.idMovie
							select o).ToList<genrelinkmovie>();
					}
				}
				else
				{
					genrelinkmovies = (
						from p in this.videoDatabaseV5.genrelinkmovies
						select p into o
						orderby o.idGenre, o.idMovie
						select o).ToList<genrelinkmovie>();
				}
			}
			catch (Exception exception)
			{
				genrelinkmovies = null;
				throw new Exception(string.Concat("GetGenreLinkMoviesMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return genrelinkmovies;
		}

		/// <summary>
		/// No mark is applied: every movie row is read, sorted by idMovie, so the result grows with
		/// the whole table.
		/// </summary>
		public List<movie> GetMoviesMaxID()
		{
			List<movie> movies = new List<movie>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						movies = (
							from p in this.videoDatabaseV5.movies
							select p into o
							orderby o.idMovie
							select o).ToList<movie>();
					}
				}
				else
				{
					movies = (
						from p in this.videoDatabaseV5.movies
						select p into o
						orderby o.idMovie
						select o).ToList<movie>();
				}
			}
			catch (Exception exception)
			{
				movies = null;
				throw new Exception(string.Concat("GetMoviesMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return movies;
		}

		/// <summary>
		/// Returns every movie collection, sorted by idCollection, with no filter.
		/// </summary>
		public List<moviecollection> GetMovieCollections()
		{
			List<moviecollection> moviecollections = new List<moviecollection>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						moviecollections = (
							from p in this.videoDatabaseV5.moviecollections
							select p into o
							orderby o.idCollection
							select o).ToList<moviecollection>();
					}
				}
				else
				{
					moviecollections = (
						from p in this.videoDatabaseV5.moviecollections
						select p into o
						orderby o.idCollection
						select o).ToList<moviecollection>();
				}
			}
			catch (Exception exception)
			{
				moviecollections = null;
				throw new Exception(string.Concat("GetMovieCollections: error ", exception.Message, " ", exception.InnerException));
			}
			return moviecollections;
		}

		/// <summary>
		/// Incremental form of the collection read. Only collections whose idCollection is above
		/// moviecollectionMaxID are returned, sorted by that id.
		/// </summary>
		public List<moviecollection> GetMovieCollectionsMaxID()
		{
			List<moviecollection> moviecollections = new List<moviecollection>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						moviecollections = (
							from p in this.videoDatabaseV5.moviecollections
							where p.idCollection > this.moviecollectionMaxID
							select p into o
							orderby o.idCollection
							select o).ToList<moviecollection>();
					}
				}
				else
				{
					moviecollections = (
						from p in this.videoDatabaseV5.moviecollections
						where p.idCollection > this.moviecollectionMaxID
						select p into o
						orderby o.idCollection
						select o).ToList<moviecollection>();
				}
			}
			catch (Exception exception)
			{
				moviecollections = null;
				throw new Exception(string.Concat("GetMovieCollections: error ", exception.Message, " ", exception.InnerException));
			}
			return moviecollections;
		}

		/// <summary>
		/// Returns collection-to-movie links whose idCollection is above
		/// movieCollectionLinkMovieMaxID, sorted by collection and then movie. A new link added to
		/// a collection at or below the mark is excluded.
		/// </summary>
		public List<moviecollectionlinkmovie> GetMovieCollectionLinkMoviesMaxID()
		{
			List<moviecollectionlinkmovie> moviecollectionlinkmovies = new List<moviecollectionlinkmovie>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						moviecollectionlinkmovies = (
							from p in this.videoDatabaseV5.moviecollectionlinkmovies
							where p.idCollection > this.movieCollectionLinkMovieMaxID
							select p into o
							orderby o.idCollection, o.idMovie
							select o).ToList<moviecollectionlinkmovie>();
					}
				}
				else
				{
					moviecollectionlinkmovies = (
						from p in this.videoDatabaseV5.moviecollectionlinkmovies
						where p.idCollection > this.movieCollectionLinkMovieMaxID
						select p into o
						orderby o.idCollection, o.idMovie
						select o).ToList<moviecollectionlinkmovie>();
				}
			}
			catch (Exception exception)
			{
				moviecollectionlinkmovies = null;
				throw new Exception(string.Concat("GetMovieCollectionLinkMoviesMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return moviecollectionlinkmovies;
		}

		/// <summary>
		/// Looks up the info row for one movie id and returns it, or null when there is none.
		/// </summary>
		public movieinfo GetMovieInfo(long? pMovieID)
		{
			List<movieinfo> ls = new List<movieinfo>();
			// This pre-built instance is never returned. Every path overwrites it with a query
			// result, null, or an exception.
			movieinfo item = new movieinfo();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						// The query is materialized in full before the count check. Every matching
						// row is loaded even though only one is kept.
						ls = (
							from p in this.videoDatabaseV5.movieinfos
							where p.idMovie == pMovieID
							select p).ToList<movieinfo>();
						// An empty result gives null rather than an empty movieinfo, so callers
						// must check for null.
						if (ls.Count <= 0)
						{
							item = null;
						}
						else
						{
							// The query has no ordering, so if several rows share the movie id,
							// which one comes first is left to the database.
							item = ls.First<movieinfo>();
						}
					}
				}
				else
				{
					ls = (
						from p in this.videoDatabaseV5.movieinfos
						where p.idMovie == pMovieID
						select p).ToList<movieinfo>();
					if (ls.Count <= 0)
					{
						item = null;
					}
					else
					{
						item = ls.First<movieinfo>();
					}
				}
			}
			catch (Exception exception)
			{
				item = null;
				throw new Exception(string.Concat("GetMovie: error ", exception.Message, " ", exception.InnerException));
			}
			return item;
		}

		/// <summary>
		/// No mark is applied: all movie info rows are returned, sorted by idMovie.
		/// </summary>
		public List<movieinfo> GetMovieInfosMaxID()
		{
			List<movieinfo> movieinfos = new List<movieinfo>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						movieinfos = (
							from p in this.videoDatabaseV5.movieinfos
							select p into o
							orderby o.idMovie
							select o).ToList<movieinfo>();
					}
				}
				else
				{
					movieinfos = (
						from p in this.videoDatabaseV5.movieinfos
						select p into o
						orderby o.idMovie
						select o).ToList<movieinfo>();
				}
			}
			catch (Exception exception)
			{
				movieinfos = null;
				throw new Exception(string.Concat("GetMovieInfosMaxID: error ", exception.Message, " ", exception.InnerException));
			}
			return movieinfos;
		}

		/// <summary>
		/// Returns every stored path sorted by idPath. The idPath values can be passed to
		/// GetFilesByPathID to read the files under each path.
		/// </summary>
		public List<path> GetPaths()
		{
			List<path> paths = new List<path>();
			try
			{
				if (!StorageHelper.IsBatchProcess)
				{
					using (this.videoDatabaseV5 = this.ConnectVideo())
					{
						paths = (
							from p in this.videoDatabaseV5.paths
							select p into o
							orderby o.idPath
							select o).ToList<path>();
					}
				}
				else
				{
					paths = (
						from p in this.videoDatabaseV5.paths
						select p into o
						orderby o.idPath
						select o).ToList<path>();
				}
			}
			catch (Exception exception)
			{
				paths = null;
				throw new Exception(string.Concat("GetPaths: error ", exception.Message, " ", exception.InnerException));
			}
			return paths;
		}
	}
}
