/*
 * Reads, deletes and inserts rows of the fanart database (images, movie collections, params,
 * record labels and record label albums) through an Entity Framework context held in the
 * fanartHandler field, and compares two in-memory record label album lists. Every database method
 * branches on StorageHelper.IsBatchProcess. In batch mode it works on the context already stored
 * in fanartHandler, and removals stay pending until SaveChangesFanart (or a save inside SetImages)
 * writes them. Otherwise it assigns a new context from ConnectFanart to the field, saves before
 * leaving, and the using block disposes that context. Any failure is rethrown as a plain Exception
 * whose message joins the method name, the original message and the inner exception text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.Entity;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

using Dorsavan.MediaDatabase.Storage;
using Dorsavan.MediaDatabase.Common;

namespace Dorsavan.MediaDatabase.DataManager
{
	public partial class GlobalMethodClass : System.IDisposable
	{
		/// <summary>
		/// Returns the albums present in one list but absent from the other, matching on AlbumMBID
		/// only: with pIsClient true it yields recordLabelAlbumList entries missing from
		/// recordLabelAlbumListSync, otherwise the reverse. Both fields must be filled beforehand;
		/// a null list makes the loop throw, and the error is rewrapped.
		/// </summary>
		public System.Collections.Generic.List<RecordLabelAlbum> ExtractRecordLabelAlbums(bool pIsClient)
		{
			var recordLabelAlbumListDifferences = new System.Collections.Generic.List<RecordLabelAlbum>();
			System.Collections.Generic.List<RecordLabelAlbum> recordLabelAlbumListA;
			System.Collections.Generic.List<RecordLabelAlbum> recordLabelAlbumListB;
			// Example: with recordLabelAlbumList MBIDs {a, b, c} and recordLabelAlbumListSync {b,
			// d}, true gives {a, c} and false gives {d}.
			if (pIsClient)
			{
				recordLabelAlbumListA = this.recordLabelAlbumList;
				recordLabelAlbumListB = this.recordLabelAlbumListSync;
			}
			else
			{
				recordLabelAlbumListA = this.recordLabelAlbumListSync;
				recordLabelAlbumListB = this.recordLabelAlbumList;
			}
			try
			{
				// List.Find scans B linearly for each item of A, so cost grows with the product of
				// the two sizes; an MBID that appears twice in A is added twice.
				foreach (var item in recordLabelAlbumListA)
				{
					if (recordLabelAlbumListB.Find((RecordLabelAlbum d) => d.AlbumMBID == item.AlbumMBID) == null)
					{
						// The entries added are the same objects held in list A, not copies.
						recordLabelAlbumListDifferences.Add(item);
					}
				}
			}
			catch (Exception ex)
			{
				recordLabelAlbumListDifferences = null;
				throw new Exception("ExtractRecordLabelAlbums: error " + ex.Message + " " + ex.InnerException);
			}
			return recordLabelAlbumListDifferences;
		}

		/// <summary>
		/// Loads every image row, sorted by Id, then Provider, then Key1.
		/// </summary>
		public List<Image> GetImages()
		{
			var result = new System.Collections.Generic.List<Image>();
			try
			{
				// Batch mode requires fanartHandler to already hold an open context; none is
				// created here.
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					result = (from p in this.fanartHandler.Images
						select p).OrderBy((Image o) => o.Id).ThenBy((Image o) => o.Provider).ThenBy((Image o) => o.Key1).ToList<Image>();
				}
				else
				{
					// ToList runs the query inside the using block; returning the deferred query
					// instead would enumerate it after the context has been disposed.
					using (this.fanartHandler = this.ConnectFanart())
					{
						result = (from p in this.fanartHandler.Images
							select p).OrderBy((Image o) => o.Id).ThenBy((Image o) => o.Provider).ThenBy((Image o) => o.Key1).ToList<Image>();
					}
				}
			}
			catch (Exception ex)
			{
				result = null;
				throw new Exception("GetImages: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// Exact match on both category and subcategory, sorted by Id only; a pair with no rows
		/// gives an empty list, not null.
		/// </summary>
		public List<Image> GetImages(string pCategory, string pSubCategory)
		{
			var result = new System.Collections.Generic.List<Image>();
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					result = (from p in this.fanartHandler.Images
						where p.Category == pCategory && p.SubCategory == pSubCategory
						select p).OrderBy((Image o) => o.Id).ToList<Image>();
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						result = (from p in this.fanartHandler.Images
							where p.Category == pCategory && p.SubCategory == pSubCategory
							select p).OrderBy((Image o) => o.Id).ToList<Image>();
					}
				}
			}
			catch (Exception ex)
			{
				result = null;
				throw new Exception("GetImages: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// Same as the two-filter overload, with an additional exact match on Provider.
		/// </summary>
		public List<Image> GetImages(string pCategory, string pSubCategory, string pProvider)
		{
			var result = new System.Collections.Generic.List<Image>();
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					result = (from p in this.fanartHandler.Images
						where p.Category == pCategory && p.SubCategory == pSubCategory && p.Provider == pProvider
						select p).OrderBy((Image o) => o.Id).ToList<Image>();
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						result = (from p in this.fanartHandler.Images
							where p.Category == pCategory && p.SubCategory == pSubCategory && p.Provider == pProvider
							select p).OrderBy((Image o) => o.Id).ToList<Image>();
					}
				}
			}
			catch (Exception ex)
			{
				result = null;
				throw new Exception("GetImages: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// Returns all movie collection rows ordered by ID.
		/// </summary>
		public List<MovieCollection> GetMovieCollectionList()
		{
			var result = new System.Collections.Generic.List<MovieCollection>();
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					result = (from p in this.fanartHandler.MovieCollections
						select p).OrderBy((MovieCollection o) => o.ID).ToList<MovieCollection>();
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						result = (from p in this.fanartHandler.MovieCollections
							select p).OrderBy((MovieCollection o) => o.ID).ToList<MovieCollection>();
					}
				}
			}
			catch (Exception ex)
			{
				result = null;
				throw new Exception("GetMovieCollectionList: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// No OrderBy is applied, so params come back in whatever order the database returns them.
		/// </summary>
		public List<Param> GetParams()
		{
			var result = new System.Collections.Generic.List<Param>();
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					result = (from p in this.fanartHandler.Params
						select p).ToList<Param>();
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						result = (from p in this.fanartHandler.Params
							select p).ToList<Param>();
					}
				}
			}
			catch (Exception ex)
			{
				result = null;
				throw new Exception("GetParams: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		public List<RecordLabel> GetRecordLabels()
		{
			var result = new System.Collections.Generic.List<RecordLabel>();
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					result = (from p in this.fanartHandler.RecordLabels
						select p).OrderBy((RecordLabel o) => o.mbid).ToList<RecordLabel>();
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						result = (from p in this.fanartHandler.RecordLabels
							select p).OrderBy((RecordLabel o) => o.mbid).ToList<RecordLabel>();
					}
				}
			}
			catch (Exception ex)
			{
				result = null;
				throw new Exception("GetRecordLabels: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// Record label album rows ordered by AlbumMBID, the same key ExtractRecordLabelAlbums
		/// compares on.
		/// </summary>
		public List<RecordLabelAlbum> GetRecordLabelAlbums()
		{
			var result = new System.Collections.Generic.List<RecordLabelAlbum>();
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					result = (from p in this.fanartHandler.RecordLabelAlbums
						select p).OrderBy((RecordLabelAlbum o) => o.AlbumMBID).ToList<RecordLabelAlbum>();
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						result = (from p in this.fanartHandler.RecordLabelAlbums
							select p).OrderBy((RecordLabelAlbum o) => o.AlbumMBID).ToList<RecordLabelAlbum>();
					}
				}
			}
			catch (Exception ex)
			{
				result = null;
				throw new Exception("GetRecordLabelAlbums: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		public long GetImageMaxID()
		{
			long result = 0L;
			try
			{
				if (!Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
					}
				}
			}
			catch (Exception ex)
			{
				result = 0L;
				throw new Exception("GetImageMaxID: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		public long GetMovieCollectionListMaxID()
		{
			long result = 0L;
			try
			{
				if (!Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
					}
				}
			}
			catch (Exception ex)
			{
				result = 0L;
				throw new Exception("GetMovieCollectionListMaxID: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		public long GetParamMaxID()
		{
			long result = 0L;
			try
			{
				if (!Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
					}
				}
			}
			catch (Exception ex)
			{
				result = 0L;
				throw new Exception("GetParamMaxID: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		public long GetRecordLabelMaxID()
		{
			long result = 0L;
			try
			{
				if (!Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
					}
				}
			}
			catch (Exception ex)
			{
				result = 0L;
				throw new Exception("GetRecordLabelMaxID: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		public long GetRecordLabelAlbumMaxID()
		{
			long result = 0L;
			try
			{
				if (!Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
					}
				}
			}
			catch (Exception ex)
			{
				result = 0L;
				throw new Exception("GetRecordLabelAlbumMaxID: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// Returns true when no exception occurs. In batch mode the removals are only staged on the
		/// context and written by SaveChangesFanart; otherwise they are saved here.
		/// </summary>
		public bool PurgeOrphanedFanartData(System.Collections.Generic.List<moviecollection> pMovieCollection)
		{
			var result = true;
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					// Removes every movie collection whose Name has no match among the
					// strCollection values, compared after ToUpper so case is ignored; for example
					// a row named "alien collection" is kept when the list holds "Alien
					// Collection". An entry with a null strCollection can throw once Find reaches
					// it, failing the whole call.
					using (System.Collections.Generic.List<MovieCollection>.Enumerator collectionEnumerator = (from p in this.fanartHandler.MovieCollections
					select p).ToList<MovieCollection>().GetEnumerator())
					{
						// The rows are materialized with ToList first, so the loop walks a plain
						// list while Remove marks entities for deletion on the context.
						while (collectionEnumerator.MoveNext())
						{
							MovieCollection movieCollection = collectionEnumerator.Current;
							if (pMovieCollection.Find((moviecollection d) => d.strCollection.ToUpper() == movieCollection.Name.ToUpper()) == null)
							{
								this.fanartHandler.MovieCollections.Remove(movieCollection);
							}
						}
					}
					// Second pass: only scraped movie images from the MyVideos provider whose Key1
					// contains "collection" are candidates, and one is dropped when its Key1
					// matches no strCollection, ignoring case.
					using (var imageEnumerator = (from p in this.fanartHandler.Images
						where p.Category == "Movie" & p.SubCategory == "MovieScraped" & p.Provider == "MyVideos" & p.Key1.Contains("collection")
						select p).ToList<Image>().GetEnumerator())
					{
						while (imageEnumerator.MoveNext())
						{
							var image = imageEnumerator.Current;
							if (pMovieCollection.Find((moviecollection d) => d.strCollection.ToUpper() == image.Key1.ToUpper()) == null)
							{
								// Id holds a file path here. The file is deleted at once, even in
								// batch mode where the row removal waits for a later save, and any
								// IO error is swallowed so the row is removed anyway.
								try
								{
									if (!string.IsNullOrEmpty(image.Id))
									{
										var fileInfo = new System.IO.FileInfo(image.Id);
										if (fileInfo.Exists)
										{
											fileInfo.Delete();
										}
									}
								}
								catch
								{
								}
								this.fanartHandler.Images.Remove(image);
							}
						}
					}
				}
				else
				{
					// The non-batch branch repeats both passes on a fresh context and commits them
					// with the SaveChanges below.
					using (this.fanartHandler = this.ConnectFanart())
					{
						using (System.Collections.Generic.List<MovieCollection>.Enumerator collectionEnumerator = (from p in this.fanartHandler.MovieCollections
						select p).ToList<MovieCollection>().GetEnumerator())
						{
							while (collectionEnumerator.MoveNext())
							{
								MovieCollection movieCollection = collectionEnumerator.Current;
								if (pMovieCollection.Find((moviecollection d) => d.strCollection.ToUpper() == movieCollection.Name.ToUpper()) == null)
								{
									this.fanartHandler.MovieCollections.Remove(movieCollection);
								}
							}
						}
						using (var imageEnumerator = (from p in this.fanartHandler.Images
							where p.Category == "Movie" & p.SubCategory == "MovieScraped" & p.Provider == "MyVideos" & p.Key1.Contains("collection")
							select p).ToList<Image>().GetEnumerator())
						{
							while (imageEnumerator.MoveNext())
							{
								var image = imageEnumerator.Current;
								if (pMovieCollection.Find((moviecollection d) => d.strCollection.ToUpper() == image.Key1.ToUpper()) == null)
								{
									try
									{
										if (!string.IsNullOrEmpty(image.Id))
										{
											var fileInfo = new System.IO.FileInfo(image.Id);
											if (fileInfo.Exists)
											{
												fileInfo.Delete();
											}
										}
									}
									catch
									{
									}
									this.fanartHandler.Images.Remove(image);
								}
							}
						}
						// One SaveChanges commits the removals from both passes together.
						this.fanartHandler.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception("PurgeOrphanedFanartData: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// Removes images whose Key1, Category and SubCategory all match. Only two category pairs
		/// act: FanartTV/FanartTVMovie removes the rows, and Movie/MovieScraped also deletes the
		/// file at each row's Id path. For any other pair the rows are fetched but left in place,
		/// and the method still returns true.
		/// </summary>
		public bool RemoveImage(string pKey1ID, string pCategory, string pSubCategory)
		{
			var result = true;
			List<Image> list = new System.Collections.Generic.List<Image>();
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					list = (from p in this.fanartHandler.Images
						where p.Key1 == pKey1ID && p.Category == pCategory & p.SubCategory == pSubCategory
						select p).ToList<Image>();
					if (pCategory == "FanartTV" && pSubCategory == "FanartTVMovie")
					{
						foreach (var image in list)
						{
							this.fanartHandler.Images.Remove(image);
						}
					}
					else
					{
						if (pCategory == "Movie" && pSubCategory == "MovieScraped")
						{
							foreach (var image in list)
							{
								// File errors are ignored so a locked or missing file does not
								// stop the row removal.
								try
								{
									if (!string.IsNullOrEmpty(image.Id))
									{
										var fileInfo = new System.IO.FileInfo(image.Id);
										if (fileInfo.Exists)
										{
											fileInfo.Delete();
										}
									}
								}
								catch
								{
								}
								this.fanartHandler.Images.Remove(image);
							}
						}
					}
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						list = (from p in this.fanartHandler.Images
							where p.Key1 == pKey1ID && p.Category == pCategory & p.SubCategory == pSubCategory
							select p).ToList<Image>();
						if (pCategory == "FanartTV" && pSubCategory == "FanartTVMovie")
						{
							foreach (var image in list)
							{
								this.fanartHandler.Images.Remove(image);
							}
						}
						else
						{
							if (pCategory == "Movie" && pSubCategory == "MovieScraped")
							{
								foreach (var image in list)
								{
									try
									{
										if (!string.IsNullOrEmpty(image.Id))
										{
											var fileInfo = new System.IO.FileInfo(image.Id);
											if (fileInfo.Exists)
											{
												fileInfo.Delete();
											}
										}
									}
									catch
									{
									}
									this.fanartHandler.Images.Remove(image);
								}
							}
						}
						// Commits the removals; when neither category pair matched there is
						// nothing to write.
						this.fanartHandler.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception("RemoveImage: error " + ex.Message + " " + ex.InnerException);
			}
			finally
			{
				list = null;
			}
			return result;
		}

		/// <summary>
		/// Removes rows by Id, category and subcategory regardless of provider, and unlike
		/// RemoveImage leaves any file named by Id on disk.
		/// </summary>
		public bool RemoveImageID(string pID, string pCategory, string pSubCategory)
		{
			var result = true;
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					foreach (Image image in (from p in this.fanartHandler.Images
						where p.Id == pID && p.Category == pCategory & p.SubCategory == pSubCategory
						select p).ToList<Image>())
					{
						this.fanartHandler.Images.Remove(image);
					}
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						foreach (Image image in (from p in this.fanartHandler.Images
							where p.Id == pID && p.Category == pCategory & p.SubCategory == pSubCategory
							select p).ToList<Image>())
						{
							this.fanartHandler.Images.Remove(image);
						}
						this.fanartHandler.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception("RemoveImage: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// Narrows the match further to one Provider; rows from other providers with the same Id
		/// are kept.
		/// </summary>
		public bool RemoveImageID(string pID, string pCategory, string pSubCategory, string pProvider)
		{
			var result = true;
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					foreach (Image image in (from p in this.fanartHandler.Images
						where p.Id == pID && p.Category == pCategory && p.SubCategory == pSubCategory & p.Provider == pProvider
						select p).ToList<Image>())
					{
						this.fanartHandler.Images.Remove(image);
					}
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						foreach (Image image in (from p in this.fanartHandler.Images
							where p.Id == pID && p.Category == pCategory && p.SubCategory == pSubCategory & p.Provider == pProvider
							select p).ToList<Image>())
						{
							this.fanartHandler.Images.Remove(image);
						}
						this.fanartHandler.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception("RemoveImage: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// Deletes every movie collection row whose ID equals the argument; finding none is not an
		/// error and still returns true.
		/// </summary>
		public bool RemoveMovieCollection(string pIMDBID)
		{
			var result = true;
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					foreach (MovieCollection movieCollection in (from p in this.fanartHandler.MovieCollections
						where p.ID == pIMDBID
						select p).ToList<MovieCollection>())
					{
						this.fanartHandler.MovieCollections.Remove(movieCollection);
					}
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						foreach (MovieCollection movieCollection in (from p in this.fanartHandler.MovieCollections
							where p.ID == pIMDBID
							select p).ToList<MovieCollection>())
						{
							this.fanartHandler.MovieCollections.Remove(movieCollection);
						}
						this.fanartHandler.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception("RemoveMovieCollection: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// In batch mode this is where changes left pending on the shared context by the other
		/// methods are written to the database; the non-batch branch saves a freshly connected
		/// context instead.
		/// </summary>
		public bool SaveChangesFanart()
		{
			var result = true;
			try
			{
				if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
				{
					this.fanartHandler.SaveChanges();
				}
				else
				{
					using (this.fanartHandler = this.ConnectFanart())
					{
						this.fanartHandler.SaveChanges();
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception("SaveChangesFanart: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}

		/// <summary>
		/// Adds the given images. An empty list returns true without touching the database, and a
		/// null list throws and is rewrapped.
		/// </summary>
		public bool SetImages(System.Collections.Generic.List<Image> pList)
		{
			var result = true;
			var addedCount = 0;
			try
			{
				if (pList.Count > 0)
				{
					if (Dorsavan.MediaDatabase.Storage.StorageHelper.IsBatchProcess)
					{
						foreach (Image image in pList)
						{
							addedCount++;
							this.fanartHandler.Images.Add(image);
							// Saves after every 1000th add to keep each write bounded; for example
							// 2500 images save at 1000 and 2000. In batch mode the remaining 500
							// stay pending until SaveChangesFanart, and rows saved before a later
							// failure are not undone.
							if (addedCount % 1000 == 0)
							{
								this.fanartHandler.SaveChanges();
							}
						}
					}
					else
					{
						using (this.fanartHandler = this.ConnectFanart())
						{
							foreach (Image image in pList)
							{
								addedCount++;
								this.fanartHandler.Images.Add(image);
								if (addedCount % 1000 == 0)
								{
									this.fanartHandler.SaveChanges();
								}
							}
							// This final save writes the remainder after the last multiple of
							// 1000, so the non-batch branch leaves nothing pending.
							this.fanartHandler.SaveChanges();
						}
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				throw new Exception("SetImages: error " + ex.Message + " " + ex.InnerException);
			}
			return result;
		}
	}
}
