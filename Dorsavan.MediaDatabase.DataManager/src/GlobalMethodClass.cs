/*
 * Moves picture and music rows between a database context and in-memory lists, as one part of a
 * partial class. StorageHelper.IsBatchProcess chooses how each query reaches the database: it
 * either uses the context already held in a field, or opens, uses and disposes its own through
 * Connect.... For pictures, GetPicture(bool) loads rows above pictureMaxID into the client list or
 * the sync list. ExtractPicture then keeps the rows of one list that are new to the other or
 * rotated, and SetPicture writes them with SetPictures. Most methods rethrow a caught failure as a
 * plain Exception whose text starts with a method name.
 */
using System;
using System.Collections.Generic;
using Dorsavan.MediaDatabase.Storage;
using System.IO;
using System.Linq;

namespace Dorsavan.MediaDatabase.DataManager
{
  public partial class GlobalMethodClass : IDisposable
  {
    #region Variables

    /// <summary>
    /// Shared picture context; in batch mode the picture queries read and write through it, so a
    /// caller must set it with ConnectPicture first.
    /// </summary>
    private PictureDatabase pictureDatabase;
    /// <summary>
    /// Lower bound for GetPicturesMaxID, which reads only rows whose idPicture is strictly greater;
    /// at 0 every row with a positive id is read.
    /// </summary>
    private long pictureMaxID = 0;

    /// <summary>
    /// Shared music context, used by the music queries in batch mode the same way as
    /// pictureDatabase.
    /// </summary>
    private MusicDatabaseV13 musicDatabaseV13;
    /// <summary>
    /// Lower bound for GetAlbumArtistsMaxID; like the other counters in this group it starts at 0.
    /// </summary>
    private long albumArtistMaxID = 0;
    /// <summary>
    /// Lower bound for GetAlbumInfosMaxID.
    /// </summary>
    private long albumInfoMaxID = 0;
    private long artistMaxID = 0;
    private long artistInfoMaxID = 0;
    private long composerMaxID = 0;
    private long genremusicMaxID = 0;
    private long lastFMUserMaxID = 0;
    private long trackMaxID = 0;

    private FolderDatabase3 folderDatabase3;
    private long imageMaxID = 0;
    private long movieCollectionMaxID = 0;
    private long paramMaxID = 0;
    private long recordLabelMaxID = 0;
    private long recordLabelAlbumMaxID = 0;
    private long tblPathMaxID = 0;
    private long tblSettingMaxID = 0;
    private MpTvServiceLog mpTvServiceLog;
    private MpTvServiceLog mpTvServiceLogLocal;

    #region Fix

    private const string scNotApplicable = "Not provided";
    private const string scNoTranslationAvailable = "No translation available";
    private System.Security.Principal.WindowsIdentity MyIdentity;
    private System.Security.Principal.WindowsPrincipal MyPrincipal;
    private FileInfo thisFile;
    private FileStream fs;
    private StreamReader sr;
    private MemoryStream ms;
    private string sNote;

    private MpConsolidatedSchedule mpConsolidatedSchedule;

    private MpTvLibrary mpTvLibrary;
    private MpTvLibrary mpTvLibraryLocal;
    private MpTvClient mpTvClient;
    private MpTvDbMySQL mpTvDbMySQL;
    private MpTvDbSQL mpTvDbSQL;
    private MpTvDb mpTvDbSQLServer;
    #endregion

    private long actorInfoMaxID = 0;
    private long actorInfoMovieMaxID = 0;
    private long actorLinkMovieMaxID = 0;
    private long actorMaxID = 0;
    private long bookmarkMaxID = 0;
    private long durationMaxID = 0;
    private long fileMaxID = 0;
    private long filesMediaInfoMaxID = 0;
    private long genreMaxID = 0;
    private long movieMaxID = 0;
    private long moviecollectionMaxID = 0;
    private long movieCollectionLinkMovieMaxID = 0;
    private long movieInfoMaxID = 0;
    private long pathMaxID = 0;
    private long resumeMaxID = 0;
    private long userGroupMaxID = 0;
    private long videoThumbBListMaxID = 0;
    private FanartHandler fanartHandler;
    private VideoDatabaseV5 videoDatabaseV5;

    #endregion

    #region Properties

    public PictureDatabase PropPictureDatabase
    {
      // Callers pass the result of ConnectPicture or DisconnectPicture through here, which is how
      // the batch-mode context is installed and cleared.
      get { return pictureDatabase; }
      set { pictureDatabase = value; }
    }

    #endregion

    #region PictureDatabase

    /// <summary>
    /// Drops the reference rather than calling Dispose and forces a full collection so the context
    /// can be finalized; it always returns null, so assigning its result clears the property.
    /// </summary>
    public PictureDatabase DisconnectPicture()
    {
      if (pictureDatabase != null)
      {
        pictureDatabase = null;
        GC.Collect();
        GC.WaitForPendingFinalizers();
      }
      return pictureDatabase;
    }

    /// <summary>
    /// Each call builds a new context pointed at the file path held in
    /// StorageHelper.PictureDatabase, with a 900-second command timeout for long scans.
    /// </summary>
    public PictureDatabase ConnectPicture()
    {
      return new PictureDatabase() { Database = { Connection = { ConnectionString = string.Format("data source={0}", StorageHelper.PictureDatabase) }, CommandTimeout = 900 } };
    }

    /// <summary>
    /// Returns the rows of one list that the other list needs: with pIsClient true the client list
    /// is the source and the sync list is the target, and false swaps them. A row is kept if its
    /// idPicture is absent from the target or its iRotation is above zero. Example: source ids 1,
    /// 2, 3 with rotations 0, 90, 0 and target ids 1, 2 give ids 2 (rotated) and 3 (new).
    /// </summary>
    public List<picture> ExtractPictures(bool pIsClient)
    {
      var updatePictures = new List<picture>();
      List<picture> first;
      List<picture> second;
      if (pIsClient)
      {
        first = pictureList;
        second = pictureListSync;
      }
      else
      {
        first = pictureListSync;
        second = pictureList;
      }
      try
      {
        foreach (var picture in first)
        {
          // Find scans the target list for each source row, so the cost grows with the product of
          // the two list sizes.
          if (second.Find(d => d.idPicture == picture.idPicture) == null)
            updatePictures.Add(picture);
          else if (picture.iRotation > 0)
            updatePictures.Add(picture);
        }
      }
      catch (Exception ex)
      {
        updatePictures = null;
        // Only the message text of the original exception and its inner exception carries over;
        // the original is not attached as InnerException.
        throw new Exception("ExtractPictures: error " + ex.Message + " " + ex.InnerException);
      }
      return updatePictures;
    }

    /// <summary>
    /// Matches strFile against pFile without regard to case by upper-casing both sides, and returns
    /// the first match or null when none exists.
    /// </summary>
    public picture GetPicture(string pFile)
    {
      List<picture> returnValues = new List<picture>();
      picture returnValue = new picture();
      try
      {
        if (!StorageHelper.IsBatchProcess)
        {
          // The using block assigns the field and disposes the context at its end, so after a
          // non-batch call pictureDatabase refers to a disposed context.
          using (pictureDatabase = ConnectPicture())
          {
            returnValues = pictureDatabase.pictures.Where(p => p.strFile.ToUpper() == pFile.ToUpper()).ToList();
            if (returnValues.Count > 0)
              returnValue = returnValues.First();
            else
              returnValue = null;
          }
        }
        else
        {
          returnValues = pictureDatabase.pictures.Where(p => p.strFile.ToUpper() == pFile.ToUpper()).ToList();
          if (returnValues.Count > 0)
            returnValue = returnValues.First();
          else
            returnValue = null;
        }
      }
      catch (Exception ex)
      {
        returnValue = null;
        throw new Exception("GetPicture: error " + ex.Message + " " + ex.InnerException);
      }
      finally
      {
        // Clears the shared pathList whether the lookup succeeds or fails.
        this.pathList = null;
      }
      return returnValue;
    }

    /// <summary>
    /// Reads every picture row ordered by idPicture, from a fresh context or the shared one
    /// depending on batch mode.
    /// </summary>
    public List<picture> GetPictures()
    {
      var pictures = new List<picture>();
      try
      {
        if (!StorageHelper.IsBatchProcess)
        {
          using (pictureDatabase = ConnectPicture())
            pictures = (from p in pictureDatabase.pictures
                        select p).OrderBy(o => o.idPicture).ToList();
        }
        else
          pictures = (from p in pictureDatabase.pictures
                      select p).OrderBy(o => o.idPicture).ToList();
      }
      catch (Exception ex)
      {
        throw new Exception("GetPictures: error " + ex.Message + " " + ex.InnerException);
      }
      return pictures;
    }

    /// <summary>
    /// Same as GetPictures but limited to rows with idPicture above pictureMaxID, ordered ascending
    /// by id.
    /// </summary>
    public List<picture> GetPicturesMaxID()
    {
      var pictures = new List<picture>();
      try
      {
        if (!StorageHelper.IsBatchProcess)
        {
          using (pictureDatabase = ConnectPicture())
            pictures = (
              from p in pictureDatabase.pictures
              where p.idPicture > pictureMaxID
              select p).OrderBy(o => o.idPicture).ToList();
        }
        else
          pictures = (
            from p in pictureDatabase.pictures
            where p.idPicture > pictureMaxID
            select p).OrderBy(o => o.idPicture).ToList();
      }
      catch (Exception ex)
      {
        throw new Exception("GetPictures: error " + ex.Message + " " + ex.InnerException);
      }
      return pictures;
    }

    /// <summary>
    /// Deletes the first row with the given id and saves at once in both modes, so each call
    /// commits on its own; no match leaves the table unchanged and still returns true.
    /// </summary>
    public bool RemovePicture(long pPictureID)
    {
      var returnValue = true;
      List<picture> returnValues = new List<picture>();
      picture storedPicture = new picture();
      try
      {
        if (!StorageHelper.IsBatchProcess)
        {
          using (pictureDatabase = ConnectPicture())
          {
            returnValues = pictureDatabase.pictures.Where(p => p.idPicture == pPictureID).ToList();
            if (returnValues.Count > 0)
            {
              storedPicture = returnValues.First();
              pictureDatabase.pictures.Remove(storedPicture);
              pictureDatabase.SaveChanges();
            }
          }
        }
        else
        {
          returnValues = pictureDatabase.pictures.Where(p => p.idPicture == pPictureID).ToList();
          if (returnValues.Count > 0)
          {
            storedPicture = returnValues.First();
            pictureDatabase.pictures.Remove(storedPicture);
            pictureDatabase.SaveChanges();
          }
        }
      }
      catch (Exception ex)
      {
        returnValue = false;
        throw new Exception("RemovePicture: error " + ex.Message + " " + ex.InnerException);
      }
      finally
      {
        // Clears the shared tblPathList on every exit.
        tblPathList = null;
      }
      return returnValue;
    }

    /// <summary>
    /// Marks the first row whose path matches, ignoring case, for deletion. With batch mode off it
    /// saves straight away on its own context. In batch mode it does not call SaveChanges, so the
    /// row is only deleted if SaveChanges later runs on the shared context.
    /// </summary>
    public bool RemovePicture(string pFile)
    {
      var returnValue = true;
      List<picture> returnValues = new List<picture>();
      picture storedPicture = new picture();
      try
      {
        if (!StorageHelper.IsBatchProcess)
        {
          using (pictureDatabase = ConnectPicture())
          {
            returnValues = pictureDatabase.pictures.Where(p => p.strFile.ToUpper() == pFile.ToUpper()).ToList();
            if (returnValues.Count > 0)
            {
              storedPicture = returnValues.First();
              pictureDatabase.pictures.Remove(storedPicture);
              pictureDatabase.SaveChanges();
            }
          }
        }
        else
        {
          returnValues = pictureDatabase.pictures.Where(p => p.strFile.ToUpper() == pFile.ToUpper()).ToList();
          if (returnValues.Count > 0)
          {
            storedPicture = returnValues.First();
            pictureDatabase.pictures.Remove(storedPicture);
          }
        }
      }
      catch (Exception ex)
      {
        returnValue = false;
        throw new Exception("RemovePicture: error " + ex.Message + " " + ex.InnerException);
      }
      finally
      {
        // Clears the local match list only; the shared fields are left as they are.
        returnValues = null;
      }
      return returnValue;
    }

    /// <summary>
    /// In batch mode this commits whatever is pending on the shared context, such as deletions
    /// queued by RemovePicture(string).
    /// </summary>
    public bool SaveChangesPicture()
    {
      var returnValue = true;
      try
      {
        if (!StorageHelper.IsBatchProcess)
        {
          using (pictureDatabase = ConnectPicture())
          {
            pictureDatabase.SaveChanges();
          }
        }
        else
        {
          pictureDatabase.SaveChanges();
        }
      }
      catch (Exception ex)
      {
        returnValue = false;
        throw new Exception("SaveChangesPicture: error " + ex.Message + " " + ex.InnerException);
      }
      return returnValue;
    }

    /// <summary>
    /// Upserts by idPicture: a stored row gets only its iRotation copied from the incoming row, and
    /// an unknown id is added whole. Example: stored id 5 with rotation 0 and incoming ids 5
    /// (rotation 90) and 8 leave id 5 at 90 and insert id 8. All changes are committed with one
    /// SaveChanges at the end.
    /// </summary>
    public bool SetPictures(List<picture> pList)
    {
      var returnValue = true;
      List<picture> returnValues = new List<picture>();
      picture storedPicture = new picture();
      try
      {
        if (!StorageHelper.IsBatchProcess)
        {
          using (pictureDatabase = ConnectPicture())
          {
            foreach (var picture in pList)
            {
              // One query per incoming picture, so a list of n pictures makes n round trips before
              // the single save.
              returnValues = pictureDatabase.pictures.Where(p => p.idPicture == picture.idPicture).ToList();
              if (returnValues.Count > 0)
              {
                storedPicture = returnValues.First();
                if (storedPicture.iRotation != picture.iRotation)
                  storedPicture.iRotation = picture.iRotation;
              }
              else
                pictureDatabase.pictures.Add(picture);
            }
            pictureDatabase.SaveChanges();
          }
        }
        else
        {
          foreach (var picture in pList)
          {
            returnValues = pictureDatabase.pictures.Where(p => p.idPicture == picture.idPicture).ToList();
            if (returnValues.Count > 0)
            {
              storedPicture = returnValues.First();
              if (storedPicture.iRotation != picture.iRotation)
                storedPicture.iRotation = picture.iRotation;
            }
            else
              pictureDatabase.pictures.Add(picture);
          }
          pictureDatabase.SaveChanges();
        }
      }
      catch (Exception ex)
      {
        returnValue = false;
        throw new Exception("SetPictures: error " + ex.Message + " " + ex.InnerException);
      }
      return returnValue;
    }

    /// <summary>
    /// Deletes every picture row whose strFile no longer points to an existing file. It turns batch
    /// mode off so GetPictures and RemovePicture each open their own context, and each deletion is
    /// committed as it happens.
    /// </summary>
    public bool ClearDownPictureDB()
    {
      var returnValue = true;
      var flag = false;
      // This local list hides the field of the same name, so the client snapshot is not touched
      // here.
      var pictureList = new List<picture>();
      try
      {
        PropPictureDatabase = ConnectPicture();
        StorageHelper.IsBatchProcess = false;
        pictureList = GetPictures();
        if (pictureList != null && pictureList.Count > 0)
        {
          foreach (var picture in pictureList)
          {
            try
            {
              // A path that FileInfo rejects, for example an empty or malformed one, throws and is
              // handled below as missing.
              if (!new FileInfo(picture.strFile).Exists)
                flag = false;
              else
                flag = true;
            }
            catch
            {
              // Treating an unreadable path as missing means that its row is deleted as well.
              flag = false;
            }
            if (!flag)
              RemovePicture(picture.idPicture);
          }
        }
      }
      catch (Exception ex)
      {
        returnValue = false;
        throw new Exception("ClearDownPictureDB: error " + ex.Message + " " + ex.InnerException);
      }
      finally
      {
        pathList = null;
        // DisconnectPicture returns null, so this clears the shared context even after a failure.
        PropPictureDatabase = DisconnectPicture();
        StorageHelper.IsBatchProcess = false;
      }
      return returnValue;
    }

    /// <summary>
    /// Stores the result of ExtractPictures in pictureListExtracted for SetPicture to write;
    /// pictureList and pictureListSync must already be filled by GetPicture(bool).
    /// </summary>
    public bool ExtractPicture(bool pIsClient)
    {
      var returnValue = true;
      pictureListExtracted = new List<picture>();
      try
      {
        pictureListExtracted = ExtractPictures(pIsClient);
      }
      catch (Exception ex)
      {
        returnValue = false;
        throw new Exception("ExtractMusic: error " + ex.Message + " " + ex.InnerException);
      }
      return returnValue;
    }

    /// <summary>
    /// Fills the client list when pIsClient is true, otherwise the sync list, with rows above
    /// pictureMaxID. The chosen list is emptied first so that after a failure it holds no stale
    /// rows.
    /// </summary>
    public bool GetPicture(bool pIsClient)
    {
      var returnValue = true;
      var pictures = new List<picture>();
      if (pIsClient)
        pictureList = new List<picture>();
      else
        pictureListSync = new List<picture>();
      try
      {
        PropPictureDatabase = ConnectPicture();
        // Batch mode makes GetPicturesMaxID use the context just assigned instead of opening its
        // own.
        StorageHelper.IsBatchProcess = true;
        pictures = GetPicturesMaxID();
        if (pIsClient)
          pictureList = pictures;
        else
          pictureListSync = pictures;
      }
      catch (Exception ex)
      {
        returnValue = false;
        throw new Exception("GetPicture: error " + ex.Message + " " + ex.InnerException);
      }
      finally
      {
        PropPictureDatabase = DisconnectPicture();
        StorageHelper.IsBatchProcess = false;
      }
      return returnValue;
    }

    /// <summary>
    /// Resets pictureMaxID to 0, so the next GetPicturesMaxID reads every row with a positive id,
    /// and then opens and drops a shared context.
    /// </summary>
    public bool GetPictureMaxID()
    {
      var returnValue = true;
      pictureMaxID = 0;
      try
      {
        PropPictureDatabase = ConnectPicture();
        StorageHelper.IsBatchProcess = true;
      }
      catch (Exception ex)
      {
        returnValue = false;
        throw new Exception("GetPictureMaxID: error " + ex.Message + " " + ex.InnerException);
      }
      finally
      {
        PropPictureDatabase = DisconnectPicture();
        StorageHelper.IsBatchProcess = false;
      }
      return returnValue;
    }

    /// <summary>
    /// Writes pictureListExtracted through SetPictures on a shared context in batch mode, then in
    /// every case empties the client list, drops the context and turns batch mode off.
    /// </summary>
    public bool SetPicture()
    {
      var returnValue = true;
      try
      {
        PropPictureDatabase = ConnectPicture();
        StorageHelper.IsBatchProcess = true;
        returnValue = SetPictures(pictureListExtracted);
      }
      catch (Exception ex)
      {
        returnValue = false;
        throw new Exception("SetPicture: error " + ex.Message + " " + ex.InnerException);
      }
      finally
      {
        pictureList = new List<picture>();
       PropPictureDatabase = DisconnectPicture();
        StorageHelper.IsBatchProcess = false;
      }
      return returnValue;
    }
    #endregion

    #region PropMusicDatabase

    public MusicDatabaseV13 PropMusicDatabaseV13
    {
      get { return musicDatabaseV13; }
      set { musicDatabaseV13 = value; }
    }

    #endregion

    #region MusicDatabase

    /// <summary>
    /// Same release pattern as DisconnectPicture: always returns null, with a forced collection
    /// when a context was held.
    /// </summary>
    public MusicDatabaseV13 DisconnectMusic()
    {
      if (musicDatabaseV13 != null)
      {
        musicDatabaseV13 = null;
        GC.Collect();
        GC.WaitForPendingFinalizers();
      }
      return musicDatabaseV13;
    }

    /// <summary>
    /// Builds a new music context on the path in StorageHelper.MusicDatabaseV13 with a 900-second
    /// command timeout.
    /// </summary>
    public MusicDatabaseV13 ConnectMusic()
    {
      return new MusicDatabaseV13() { Database = { Connection = { ConnectionString = string.Format("data source={0}", StorageHelper.MusicDatabaseV13) }, CommandTimeout = 900 } };
    }

    /// <summary>
    /// Copies every row of the source list chosen by pIsClient, as in ExtractPictures, without
    /// comparing it against the other list, so all loaded album artists are returned.
    /// </summary>
    public List<albumartist> ExtractAlbumArtists(bool pIsClient)
    {
      var albumArtists = new List<albumartist>();
      List<albumartist> first;
      List<albumartist> second;
      if (pIsClient)
      {
        first = albumArtistList;
        second = albumArtistListSync;
      }
      else
      {
        first = albumArtistListSync;
        second = albumArtistList;
      }
      try
      {
        foreach (var albumartist in first)
          albumArtists.Add(albumartist);
      }
      catch (Exception ex)
      {
        albumArtists = null;
        throw new Exception("ExtractAlbumArtists: error " + ex.Message + " " + ex.InnerException);
      }
      return albumArtists;
    }

    /// <summary>
    /// Copies every album info row of the source list chosen by pIsClient, with no comparison
    /// against the other list.
    /// </summary>
    public List<albuminfo> ExtractAlbumInfos(bool pIsClient)
    {
      var albumInfos = new List<albuminfo>();
      List<albuminfo> first;
      List<albuminfo> second;
      if (pIsClient)
      {
        first = albumInfoList;
        second = albumInfoListSync;
      }
      else
      {
        first = albumInfoListSync;
        second = albumInfoList;
      }
      try
      {
        foreach (var albuminfo in first)
          albumInfos.Add(albuminfo);
      }
      catch (Exception ex)
      {
        albumInfos = null;
        throw new Exception("ExtractAlbumInfos: error " + ex.Message + " " + ex.InnerException);
      }
      return albumInfos;
    }

    /// <summary>
    /// Copies every artist row of the source list chosen by pIsClient.
    /// </summary>
    public List<artist> ExtractArtists(bool pIsClient)
    {
      var artists = new List<artist>();
      List<artist> first;
      List<artist> second;
      if (pIsClient)
      {
        first = artistList;
        second = artistListSync;
      }
      else
      {
        first = artistListSync;
        second = artistList;
      }
      try
      {
        foreach (var artist in first)
          artists.Add(artist);
      }
      catch (Exception ex)
      {
        artists = null;
        throw new Exception("ExtractArtists: error " + ex.Message + " " + ex.InnerException);
      }
      return artists;
    }

    /// <summary>
    /// Copies every artist info row of the source list chosen by pIsClient.
    /// </summary>
    public List<artistinfo> ExtractArtistInfos(bool pIsClient)
    {
      var artistInfos = new List<artistinfo>();
      List<artistinfo> first;
      List<artistinfo> second;
      if (pIsClient)
      {
        first = artistInfoList;
        second = artistInfoListSync;
      }
      else
      {
        first = artistInfoListSync;
        second = artistInfoList;
      }
      try
      {
        foreach (var artistinfo in first)
          artistInfos.Add(artistinfo);
      }
      catch (Exception ex)
      {
        artistInfos = null;
        throw new Exception("ExtractArtistInfos: error " + ex.Message + " " + ex.InnerException);
      }
      return artistInfos;
    }

    /// <summary>
    /// Copies every composer row of the source list chosen by pIsClient.
    /// </summary>
    public List<composer> ExtractComposers(bool pIsClient)
    {
      var composers = new List<composer>();
      List<composer> first;
      List<composer> second;
      if (pIsClient)
      {
        first = composerList;
        second = composerListSync;
      }
      else
      {
        first = composerListSync;
        second = composerList;
      }
      try
      {
        foreach (var composer in first)
          composers.Add(composer);
      }
      catch (Exception ex)
      {
        composers = null;
        throw new Exception("ExtractComposers: error " + ex.Message + " " + ex.InnerException);
      }
      return composers;
    }

    /// <summary>
    /// Copies every music genre row of the source list chosen by pIsClient.
    /// </summary>
    public List<genremusic> ExtractGenre(bool pIsClient)
    {
      var genres = new List<genremusic>();
      List<genremusic> first;
      List<genremusic> second;
      if (pIsClient)
      {
        first = genremusicList;
        second = genremusicListSync;
      }
      else
      {
        first = genremusicListSync;
        second = genremusicList;
      }
      try
      {
        foreach (var genremusic in first)
          genres.Add(genremusic);
      }
      catch (Exception ex)
      {
        genres = null;
        throw new Exception("ExtractGenre: error " + ex.Message + " " + ex.InnerException);
      }
      return genres;
    }

    /// <summary>
    /// Copies every Last.fm user row of the source list chosen by pIsClient.
    /// </summary>
    public List<lastfmuser> ExtractLastFMUsers(bool pIsClient)
    {
      var lastfmusers = new List<lastfmuser>();
      List<lastfmuser> first;
      List<lastfmuser> second;
      if (pIsClient)
      {
        first = lastFMUserList;
        second = lastFMUserListSync;
      }
      else
      {
        first = lastFMUserListSync;
        second = lastFMUserList;
      }
      try
      {
        foreach (var lastfmuser in first)
          lastfmusers.Add(lastfmuser);
      }
      catch (Exception ex)
      {
        lastfmusers = null;
        throw new Exception("ExtractLastFMUsers: error " + ex.Message + " " + ex.InnerException);
      }
      return lastfmusers;
    }

    /// <summary>
    /// Keeps a source track if its idTrack is missing from the target list, or if it carries play
    /// data: a dateLastPlayed other than the default date text, an iRating above 0, or an
    /// iTimesPlayed above 0. Example: a track present in both lists with rating 0, times played 0
    /// and the default date is skipped, while the same track with iTimesPlayed 3 is kept.
    /// </summary>
    public List<track> ExtractTracks(bool pIsClient)
    {
      var tracks = new List<track>();
      List<track> first;
      List<track> second;
      if (pIsClient)
      {
        first = trackList;
        second = trackListSync;
      }
      else
      {
        first = trackListSync;
        second = trackList;
      }
      try
      {
        foreach (var track in first)
        {
          if (second.Find(d => d.idTrack == track.idTrack) == null)
            tracks.Add(track);
          else if (track.dateLastPlayed != "0001-01-01 00:00:00" || track.iRating > 0 || track.iTimesPlayed > 0)
            tracks.Add(track);
        }
      }
      catch (Exception ex)
      {
        tracks = null;
        throw new Exception("ExtractTracks: error " + ex.Message + " " + ex.InnerException);
      }
      return tracks;
    }

    /// <summary>
    /// Reads album artists with idAlbumArtist above albumArtistMaxID, ordered by id, from a fresh
    /// context or the shared music context depending on batch mode.
    /// </summary>
    public List<albumartist> GetAlbumArtistsMaxID()
    {
      var albumartists = new List<albumartist>();
      try
      {
        if (!StorageHelper.IsBatchProcess)
        {
          // As in the picture methods, the using block leaves musicDatabaseV13 referring to a
          // disposed context after a non-batch call.
          using (musicDatabaseV13 = ConnectMusic())
            albumartists = (
              from p in musicDatabaseV13.albumartists
              where p.idAlbumArtist > albumArtistMaxID
              select p).OrderBy(o => o.idAlbumArtist).ToList();
        }
        else
          albumartists = (
            from p in musicDatabaseV13.albumartists
            where p.idAlbumArtist > albumArtistMaxID
            select p).OrderBy(o => o.idAlbumArtist).ToList();
      }
      catch (Exception ex)
      {
        albumartists = null;
        throw new Exception("GetAlbumArtistsMaxID: error " + ex.Message + " " + ex.InnerException);
      }
      return albumartists;
    }

    /// <summary>
    /// Reads album info rows with idAlbumInfo above albumInfoMaxID, ordered by id, in the same way
    /// as GetAlbumArtistsMaxID.
    /// </summary>
    public List<albuminfo> GetAlbumInfosMaxID()
    {
      var albuminfos = new List<albuminfo>();
      try
      {
        if (!StorageHelper.IsBatchProcess)
        {
          using (musicDatabaseV13 = ConnectMusic())
            albuminfos = (
              from p in musicDatabaseV13.albuminfos
              where p.idAlbumInfo > albumInfoMaxID
              select p).OrderBy(o => o.idAlbumInfo).ToList();
        }
        else
          albuminfos = (
            from p in musicDatabaseV13.albuminfos
            where p.idAlbumInfo > albumInfoMaxID
            select p).OrderBy(o => o.idAlbumInfo).ToList();
      }
      catch (Exception ex)
      {
        albuminfos = null;
        throw new Exception("GetAlbumInfosMaxID: error " + ex.Message + " " + ex.InnerException);
      }
      return albuminfos;
    }
    #endregion
  }
}
