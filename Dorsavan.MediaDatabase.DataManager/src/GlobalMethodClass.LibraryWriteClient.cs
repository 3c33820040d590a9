/*
 * Reads and writes two Entity Framework stores: a library context for recordings, their category
 * links and category names, held in the mpTvLibrary field, and a client context for client
 * databases and folders, held in mpTvClient. Many methods branch on the static
 * StorageHelper.IsBatchProcess flag: when false they open a context in a using block, query and
 * save; when true they use the context already in the field. SetLibraryRecordings drives such a
 * batch, setting the flag, calling SetRecordingCategory and SetLibraryCategory, running a final
 * SaveChanges and clearing the flag in finally. Each catch block rethrows a plain Exception whose
 * message begins with the method name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Entity;

using Dorsavan.MediaDatabase.Storage;


namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region RecordingCategory
        /// <summary>
        /// Always opens its own library context, ignoring the batch flag, and returns every
        /// category sorted by Name; an empty table gives an empty list. The using block assigns the
        /// mpTvLibrary field, so calling this during a batch would leave that field holding a
        /// disposed context.
        /// </summary>
        public List<recordingCategory> GetRecordingCategories()
        {
            List<recordingCategory> objList = new List<recordingCategory>();
            try
            {
                {
                    using (mpTvLibrary = ConnectLibrary())
                    {
                        // CommandTimeout is in seconds, so 900 lets each command run for up to 15
                        // minutes; every method shown here that uses a context gives it this
                        // value.
                        mpTvLibrary.Database.CommandTimeout = 900;

                        objList = new List<recordingCategory>();
                        // ToList runs the query before the using block disposes the context, so
                        // the returned entities come from a context that is already gone when the
                        // caller gets them.
                        objList = (from objRow in mpTvLibrary.recordingCategories
                                   select objRow).OrderBy(o => o.Name).ToList();

                    }
                }
                return objList;
            }
            catch (Exception err)
            {
                objList = new List<recordingCategory>();
                // Only the text of the error and of its inner exception is carried into the new
                // Exception; the original object is not attached as InnerException, so callers get
                // the message alone.
                throw new Exception("GetRecordingCategories: error " + err.Message + " " + err.InnerException);

            }
        }
        #endregion
        #region libraryRecording
        /// <summary>
        ///  Remove libraryRecords and associated category records from the data
        /// </summary>
        /// <param name="pIsTV"></param>
        /// <returns></returns>
        public bool PurgeLibraryData(bool pIsTV)
        {
            // Deletes the recordings of one type whose isSynchronized is isNo, together with their
            // libraryCategory links, and returns true; on error it throws rather than returning
            // false. Recordings marked isYes are kept. Example: with pIsTV false, only isFilm rows
            // with isSynchronized isNo are removed.
            bool isDone = true;
            int nRecordingType = 0;

            // pIsTV picks the eRecordingType value compared with idRecordingType: true selects
            // isTV, false selects isFilm, so no other type can be purged through this method.
            if (pIsTV == true)
            {
                nRecordingType = (int)StorageHelper.eRecordingType.isTV;

            }
            else
            {
                nRecordingType = (int)StorageHelper.eRecordingType.isFilm;

            }


            try
            {
                {
                    using (mpTvLibrary = ConnectLibrary())
                    {
                        mpTvLibrary.Database.CommandTimeout = 900;


                        List<libraryRecording> lsLibraryRecording = new List<libraryRecording>();
                        List<libraryCategory> lsLibraryCategory = new List<libraryCategory>();

                        // Materialised first so the loop below iterates a fixed list while it
                        // marks entities for removal, instead of enumerating a live query.
                        lsLibraryRecording = (from lr in mpTvLibrary.libraryRecordings
                                              where lr.idRecordingType == nRecordingType && lr.isSynchronized == (long)StorageHelper.comboYN.isNo
                                              select lr).ToList();

                        foreach (libraryRecording lR in lsLibraryRecording)
                        {
                            // One query per recording fetches its category links, which are marked
                            // for removal together with the recording, so a purged recording
                            // leaves no libraryCategory rows behind.
                            lsLibraryCategory = (from lc in mpTvLibrary.libraryCategories
                                                 where lc.idLibraryRecording == lR.idLibraryRecording
                                                 select lc).ToList();
                            foreach (libraryCategory lc in lsLibraryCategory)
                            {
                                mpTvLibrary.libraryCategories.Remove(lc);
                            }

                            mpTvLibrary.libraryRecordings.Remove(lR);

                        }
                        // All removals go out in this single SaveChanges, which Entity Framework
                        // runs in one transaction: either every selected recording and link is
                        // deleted or, on an error, none is. With no matching rows nothing is
                        // written and true is still returned.
                        mpTvLibrary.SaveChanges();
                    }
                }
                return isDone;
            }
            catch (Exception err)
            {
                isDone = false;
                throw new Exception("PurgeLibraryData: error " + err.Message + " " + err.InnerException);
            }
            finally
            {

            }

        }
        /// <summary>
        /// Reset LibraryRecords to not sent to the client
        /// </summary>
        /// <param name="pIsTV"></param>
        /// <returns></returns>
        public bool ResetLibraryData(bool pIsTV)
        {
            // Sets isSynchronized to isNo on every recording of the chosen type, whatever its
            // current value, and returns true. After this call, PurgeLibraryData with the same
            // pIsTV would select and delete every recording of that type.
            bool isDone = true;
            int nRecordingType = 0;

            if (pIsTV == true)
            {
                nRecordingType = (int)StorageHelper.eRecordingType.isTV;

            }
            else
            {
                nRecordingType = (int)StorageHelper.eRecordingType.isFilm;

            }


            try
            {
                {
                    using (mpTvLibrary = ConnectLibrary())
                    {
                        mpTvLibrary.Database.CommandTimeout = 900;


                        List<libraryRecording> lsLibraryRecording = new List<libraryRecording>();


                        // Unlike the purge query there is no isSynchronized filter here, so rows
                        // already at isNo are loaded as well.
                        lsLibraryRecording = (from lr in mpTvLibrary.libraryRecordings
                                              where lr.idRecordingType == nRecordingType
                                              select lr).ToList();

                        // The change is only tracked on each loaded entity; nothing reaches the
                        // database until the SaveChanges below.
                        foreach (libraryRecording lR in lsLibraryRecording)
                        {
                            lR.isSynchronized = (long)StorageHelper.comboYN.isNo;
                        }

                        // One SaveChanges writes all the flag changes together.
                        mpTvLibrary.SaveChanges();
                    }
                }
                return isDone;
            }
            catch (Exception err)
            {
                isDone = false;
                throw new Exception("ResetLibraryData: error " + err.Message + " " + err.InnerException);
            }
            finally
            {

            }

        }
        /// <summary>
        /// Given a list of libraryFolders we set the extracted categories
        /// </summary>
        /// <param name="pLibraryFolderFilm"></param>
        /// <returns></returns>
        public bool SetLibraryRecordings(List<string> pLibraryFolderFilm)
        {
            // Links each synchronized film recording to the categories that
            // DirectoryExtractCategories returns for its file path and pLibraryFolderFilm, and
            // returns true on success. It makes two passes over the same recordings: the first
            // makes sure every extracted name exists as a recordingCategory, and the second
            // creates or re-levels the libraryCategory links. Only isFilm rows with isSynchronized
            // isYes are processed; TV recordings are never touched here.
            bool isDone = true;

            List<string> lsExtractedCategories = new List<string>();
            libraryCategory lCategory = new libraryCategory();

            List<libraryRecording> lsLibraryRecording = new List<libraryRecording>();
            recordingCategory rCat = new recordingCategory();

            short? nRecordingType = 0;

            // Set to true to stop the termination of the dbcontext after each SaveChanges() operation
            // We will set this back to false just before we end the method
            StorageHelper.IsBatchProcess = true;


            // StorageHelper.IsBatchProcess is already true at this point, so SetLibraryCategory
            // reuses the context opened below instead of opening and saving its own. The finally
            // block sets the flag back to false on success and on error alike.
            nRecordingType = (short)StorageHelper.eRecordingType.isFilm;
            try
            {

                {
                    // This context stays in mpTvLibrary for the whole method.
                    // SetRecordingCategory, and SetLibraryCategory in batch mode, both read that
                    // field, so they act on this same context.
                    using (mpTvLibrary = ConnectLibrary())
                    {
                        mpTvLibrary.Database.CommandTimeout = 900;

                        lsLibraryRecording = (from lr in mpTvLibrary.libraryRecordings
                                              where lr.idRecordingType == nRecordingType
                                              && lr.isSynchronized == (long)StorageHelper.comboYN.isYes
                                              select lr).ToList();


                        // With no matching recordings nothing is extracted or saved, and the
                        // method still returns true.
                        if (lsLibraryRecording.Count > 0)
                        {

                            foreach (libraryRecording lR in lsLibraryRecording)
                            {
                                // First pass: the returned names are used only to create missing
                                // categories, and rCat is overwritten on each call.
                                lsExtractedCategories = globalMethod.DirectoryExtractCategories(pLibraryFolderFilm, lR.filePath);

                                foreach (string sCat in lsExtractedCategories)
                                {
                                    // SetRecordingCategory saves each new name at once, so every
                                    // category exists in the database before the second pass links
                                    // to it. Keeping this in its own pass also means those saves
                                    // run while no links are pending, since SaveChanges writes
                                    // everything tracked on the shared context.
                                    rCat = SetRecordingCategory(sCat);
                                }

                            }

                            // i counts positions within one recording's list and is reset for each
                            // recording, so Level is the 1-based position of the name in the
                            // extracted list. Example: names ["Drama", "Classic"] give Drama Level
                            // 1 and Classic Level 2.
                            int i = 0;

                            foreach (libraryRecording lR in lsLibraryRecording)
                            {
                                i = 0;
                                // The extraction runs again for each recording rather than reusing
                                // the first pass's results, so DirectoryExtractCategories is
                                // called twice per recording.
                                lsExtractedCategories = globalMethod.DirectoryExtractCategories(pLibraryFolderFilm, lR.filePath);

                                foreach (string sCat in lsExtractedCategories)
                                {
                                    // The category is looked up again by name, relying on the
                                    // first pass having stored it; SetLibraryCategory then reads
                                    // idRecordingCategory from the result.
                                    rCat = GetRecordingCategory(sCat);
                                    // Because the batch flag is on, SetLibraryCategory only adds
                                    // or updates tracked entities on mpTvLibrary, and the method's
                                    // single SaveChanges writes them all.
                                    lCategory = SetLibraryCategory(rCat, lR.idLibraryRecording, (i + 1));
                                    i = i + 1;
                                }

                            }

                            // Save change here
                            mpTvLibrary.SaveChanges();
                        }


                    }
                }

                return isDone;
            }
            catch (Exception ex)
            {
                isDone = false;
                throw new Exception("SetLibraryRecordings: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lsLibraryRecording = null;
                // Reset in finally so that an exception part-way through does not leave later
                // calls in batch mode, where they would use the fields instead of opening their
                // own contexts.
                StorageHelper.IsBatchProcess = false;
            }
        }

        # endregion
        #region libraryCategory
        /// <summary>
        /// Creates or updates the link between one library recording and one category, stores
        /// pLevel as its Level, and returns the link entity. A row with the same idLibraryRecording
        /// and idRecordingCategory has only its Level changed; otherwise a new row is added.
        /// Outside batch mode it opens its own context and saves; in batch mode it uses the current
        /// mpTvLibrary context and leaves the change pending for the caller's SaveChanges.
        /// </summary>
        public libraryCategory SetLibraryCategory(recordingCategory pRecordingCategory, long pIdLibraryRecording, int pLevel)
        {
            List<libraryCategory> lsLibraryCategory = new List<libraryCategory>();
            libraryCategory lCategory = new libraryCategory();
            try
            {
                // With the flag false the link is written at once, and the returned entity belongs
                // to a context that the using block has already disposed.
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (mpTvLibrary = ConnectLibrary())
                    {
                        mpTvLibrary.Database.CommandTimeout = 900;


                        // If several rows share the pair, only the first one returned is updated;
                        // the others keep their Level.
                        lsLibraryCategory = (from lCat in mpTvLibrary.libraryCategories
                                             where lCat.idLibraryRecording == pIdLibraryRecording
                                             && lCat.idRecordingCategory == pRecordingCategory.idRecordingCategory
                                             select lCat).ToList();

                        if (lsLibraryCategory.Count > 0)
                        {
                            lCategory = lsLibraryCategory.First();
                            if (lCategory.Level != pLevel)
                            {
                                lCategory.Level = pLevel;
                            }
                        }
                        else
                        {
                            lCategory.idLibraryRecording = pIdLibraryRecording;
                            lCategory.idRecordingCategory = pRecordingCategory.idRecordingCategory;
                            lCategory.Level = pLevel;
                            mpTvLibrary.libraryCategories.Add(lCategory);
                        }

                        mpTvLibrary.SaveChanges();
                    }
                }
                else
                {
                    // Batch branch: mpTvLibrary must already hold an open context, as
                    // SetLibraryRecordings provides. The query reads the database, not pending
                    // additions, so calling this twice for the same pair before a save adds two
                    // rows.
                    lsLibraryCategory = (from lCat in mpTvLibrary.libraryCategories
                                         where lCat.idLibraryRecording == pIdLibraryRecording
                                         && lCat.idRecordingCategory == pRecordingCategory.idRecordingCategory
                                         select lCat).ToList();

                    if (lsLibraryCategory.Count > 0)
                    {
                        lCategory = lsLibraryCategory.First();
                        if (lCategory.Level != pLevel)
                        {
                            lCategory.Level = pLevel;
                        }
                    }
                    else
                    {
                        lCategory.idLibraryRecording = pIdLibraryRecording;
                        lCategory.idRecordingCategory = pRecordingCategory.idRecordingCategory;
                        lCategory.Level = pLevel;
                        // Only tracked here; the row is not written until the caller calls
                        // SaveChanges on mpTvLibrary.
                        mpTvLibrary.libraryCategories.Add(lCategory);
                    }

                }
                return lCategory;
            }
            catch (Exception err)
            {
                lCategory = null;
                throw new Exception("SetLibraryCategory: error " + err.Message + " " + err.InnerException);

            }
        }
        #endregion
        #region recordingCategory
        /// <summary>
        /// Returns the recordingCategory whose Name equals pName, adding and saving a new one when
        /// none exists. Unlike its neighbours it never checks the batch flag or opens a context: it
        /// always uses the current mpTvLibrary field, so the caller must have an open library
        /// context there, as SetLibraryRecordings does.
        /// </summary>
        public recordingCategory SetRecordingCategory(string pName)
        {
            List<recordingCategory> lsRecordingCategory = new List<recordingCategory>();
            recordingCategory rCat = new recordingCategory();

            try
            {

                // This sets the timeout on the caller's context, so it applies to every later
                // command on that context too.
                mpTvLibrary.Database.CommandTimeout = 900;




                // The match is plain equality, unlike the client lookups below that compare
                // ToUpper values, so whether letter case matters here depends on the database's
                // comparison rules.
                lsRecordingCategory = (from cat in mpTvLibrary.recordingCategories
                                       where cat.Name == pName
                                       select cat).ToList();

                if (lsRecordingCategory.Count > 0)
                {
                    rCat = lsRecordingCategory.First();

                }
                else
                {
                    rCat.Name = pName;
                    mpTvLibrary.recordingCategories.Add(rCat);
                    // Saved immediately so the row exists in the database before it is returned;
                    // this SaveChanges also writes any other change pending on the shared context.
                    mpTvLibrary.SaveChanges();
                }

                return rCat;
            }
            catch (Exception err)
            {
                rCat = null;
                throw new Exception("SetRecordingCategory: error " + err.Message + " " + err.InnerException);

            }
        }
        #endregion
        #region clientSoftware
        #region "[PROPERTY]"
        /// <summary>
        /// Exposes the mpTvClient field. Batch-mode client methods read this field instead of
        /// opening a context, so assigning it here is how a live client context reaches them.
        /// </summary>
        public MpTvClient PropMpTvClient
        {
            get
            {
                return mpTvClient;
            }
            set
            {
                mpTvClient = value;
            }

        }
        /// <summary>
        /// Drops the reference to the client context and forces a garbage collection followed by a
        /// wait for pending finalisers. It does not call Dispose, and it returns the field, which
        /// is null whether or not it was set beforehand.
        /// </summary>
        public MpTvClient DisconnectClient()
        {
            if (mpTvClient != null)
            {
                mpTvClient = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return mpTvClient;
        }
        /// <summary>
        /// Builds a new client context whose connection string is "data source=" followed by
        /// StorageHelper.MpTvClientDatabase, with a 900-second command timeout. The nested
        /// initialisers set properties on the Database and Connection objects the context already
        /// owns rather than replacing those objects. The result is not stored in mpTvClient;
        /// callers assign it themselves.
        /// </summary>
        public MpTvClient ConnectClient()
        {
            MpTvClient mpTV = new MpTvClient
            {
                Database =
                {
                    Connection =
                    {
                        ConnectionString = string.Format("data source={0}",
                                                         new object[]
                                                             {
                                                                 StorageHelper.MpTvClientDatabase                                                           
                                                             })


                    },
                    CommandTimeout = 900
                }

            };
            return mpTV;
        }
        /// <summary>
        /// Fet a client database object
        /// </summary>
        /// <param name="pDatabaseName"></param>
        /// <returns></returns>
        public ClientDatabase GetClientDatabase(string pDatabaseName)
        {
            // Returns the ClientDatabase whose databaseName matches pDatabaseName ignoring case,
            // or null when none matches; when there are duplicates, the first one returned wins.
            // Outside batch mode it opens and disposes its own context; in batch mode it queries
            // the mpTvClient field, which must hold a live context.
            List<ClientDatabase> lsClientDatabase = new List<ClientDatabase>();
            ClientDatabase cD = new ClientDatabase();
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (mpTvClient = ConnectClient())
                    {
                        // Both sides are upper-cased, so "Films" and "FILMS" are treated as the
                        // same database name.
                        lsClientDatabase = (from db in mpTvClient.ClientDatabases
                                            where db.databaseName.ToUpper() == pDatabaseName.ToUpper()
                                            select db).ToList();
                        if (lsClientDatabase.Count > 0)
                        {
                            cD = lsClientDatabase.First();
                        }
                        else
                        {
                            cD = null;
                        }



                    }
                }
                else
                {
                    lsClientDatabase = (from db in mpTvClient.ClientDatabases
                                        where db.databaseName.ToUpper() == pDatabaseName.ToUpper()
                                        select db).ToList();
                    if (lsClientDatabase.Count > 0)
                    {
                        cD = lsClientDatabase.First();
                    }
                    else
                    {
                        cD = null;
                    }

                }


                return cD;
            }
            catch (Exception err)
            {
                cD = null;
                throw new Exception("GetClientDatabase: error " + err.Message + " " + err.InnerException);
            }
            finally
            {
                lsClientDatabase = null;

            }
        }
        /// <summary>
        /// Get list of databases held by user
        /// </summary>
        /// <returns></returns>
        public List<ClientDatabase> GetClientDatabases()
        {

            // Returns all client databases sorted by databaseName, or an empty list, under the
            // same batch rule as GetClientDatabase.
            List<ClientDatabase> objList = new List<ClientDatabase>();


            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (mpTvClient = ConnectClient())
                    {

                        objList = (from db in mpTvClient.ClientDatabases
                                   select db).OrderBy(o => o.databaseName).ToList();




                    }
                }
                else
                {
                    // A context left in mpTvClient by an earlier non-batch call has been disposed
                    // by its using block, so batch mode needs one that was set through
                    // PropMpTvClient.
                    objList = (from db in mpTvClient.ClientDatabases
                               select db).OrderBy(o => o.databaseName).ToList();


                }

                return objList;
            }
            catch (Exception err)
            {
                throw new Exception("GetClientDatabases: error " + err.Message + " " + err.InnerException);

            }



        }
        public ClientFolder GetClientFolder(string pFolderName)
        {
            // Folder counterpart of GetClientDatabase: it matches folderName ignoring case,
            // returns the first match or null, and follows the same batch rule.
            List<ClientFolder> lsClientFolder = new List<ClientFolder>();
            ClientFolder cF = new ClientFolder();
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (mpTvClient = ConnectClient())
                    {
                        lsClientFolder = (from db in mpTvClient.ClientFolders
                                          where db.folderName.ToUpper() == pFolderName.ToUpper()
                                          select db).ToList();
                        if (lsClientFolder.Count > 0)
                        {
                            cF = lsClientFolder.First();
                        }
                        else
                        {
                            cF = null;
                        }



                    }
                }
                else
                {
                    lsClientFolder = (from db in mpTvClient.ClientFolders
                                      where db.folderName.ToUpper() == pFolderName.ToUpper()
                                      select db).ToList();
                    if (lsClientFolder.Count > 0)
                    {
                        cF = lsClientFolder.First();
                    }
                    else
                    {
                        cF = null;
                    }

                }


                return cF;
            }
            catch (Exception err)
            {
                cF = null;
                throw new Exception("GetClientFolder: error " + err.Message + " " + err.InnerException);
            }
            finally
            {
                lsClientFolder = null;
            }

        }
        /// <summary>
        /// Get list of folders held by user
        /// </summary>
        /// <returns></returns>
        public List<ClientFolder> GetClientFolders()
        {
            // Returns all client folders sorted by folderName, or an empty list when there are
            // none.
            List<ClientFolder> objList = new List<ClientFolder>();

            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (mpTvClient = ConnectClient())
                    {

                        objList = (from db in mpTvClient.ClientFolders
                                   select db).OrderBy(o => o.folderName).ToList();


 

                    }
                }
                else
                {
                    objList = (from db in mpTvClient.ClientFolders
                               select db).OrderBy(o => o.folderName).ToList();


                }

                return objList;
            }
            catch (Exception err)
            {
                throw new Exception("GetClientFolders: error " + err.Message + " " + err.InnerException);

            }

        }

        public bool RemoveClientDatabase(string pDatabaseName)
        {
            // Deletes the first ClientDatabase whose name matches ignoring case and saves at once,
            // in both modes. It returns true even when no row matched, so true does not mean a row
            // was removed; other rows with the same name remain.
            bool isDone = true;

            List<ClientDatabase> lsClientDatabase = new List<ClientDatabase>();
            ClientDatabase cD = new ClientDatabase();
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (mpTvClient = ConnectClient())
                    {
                        lsClientDatabase = (from db in mpTvClient.ClientDatabases
                                            where db.databaseName.ToUpper() == pDatabaseName.ToUpper()
                                            select db).ToList();
                        if (lsClientDatabase.Count > 0)
                        {
                            cD = lsClientDatabase.First();
                            mpTvClient.ClientDatabases.Remove(cD);
                            mpTvClient.SaveChanges();
                        }





                    }
                }
                else
                {
                    lsClientDatabase = (from db in mpTvClient.ClientDatabases
                                        where db.databaseName.ToUpper() == pDatabaseName.ToUpper()
                                        select db).ToList();
                    if (lsClientDatabase.Count > 0)
                    {
                        cD = lsClientDatabase.First();
                        mpTvClient.ClientDatabases.Remove(cD);
                        mpTvClient.SaveChanges();
                    }



                }




                return isDone;
            }
            catch (Exception err)
            {
                isDone = false;
                throw new Exception("RemoveClientDatabase: error " + err.Message + " " + err.InnerException);
            }
            finally
            {
                lsClientDatabase = null;

            }


        }
        public bool RemoveClientFolder(string pFolderName)
        {
            // Folder counterpart of RemoveClientDatabase with the same return rule: true whether
            // or not a folder matched, and only the first match is removed.
            bool isDone = true;

            List<ClientFolder> lsClientFolder = new List<ClientFolder>();
            ClientFolder cF = new ClientFolder();
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (mpTvClient = ConnectClient())
                    {
                        lsClientFolder = (from db in mpTvClient.ClientFolders
                                          where db.folderName.ToUpper() == pFolderName.ToUpper()
                                          select db).ToList();
                        if (lsClientFolder.Count > 0)
                        {
                            cF = lsClientFolder.First();
                            mpTvClient.ClientFolders.Remove(cF);
                            mpTvClient.SaveChanges();
                        }





                    }
                }
                else
                {
                    lsClientFolder = (from db in mpTvClient.ClientFolders
                                      where db.folderName.ToUpper() == pFolderName.ToUpper()
                                      select db).ToList();
                    if (lsClientFolder.Count > 0)
                    {
                        cF = lsClientFolder.First();
                        mpTvClient.ClientFolders.Remove(cF);
                        mpTvClient.SaveChanges();
                    }



                }




                return isDone;
            }
            catch (Exception err)
            {
                isDone = false;
                throw new Exception("RemoveClientFolder: error " + err.Message + " " + err.InnerException);
            }
            finally
            {
                lsClientFolder = null;

            }


        }
        /// <summary>
        /// Given databaseName and IsPrimary info return the clientDatabase
        /// (Adds the clientDatabase if it does not exist, else we do no more)
        /// </summary>
        /// <param name="pDatabaseName"></param>
        /// <param name="pIsPrimary"></param>
        public ClientDatabase SetClientDatabase(string pDatabaseName, long pIsPrimary)
        {
            // Get-or-create by name: an existing database matched ignoring case is returned
            // unchanged, so pIsPrimary is stored only on a newly created row. A new row keeps the
            // casing of pDatabaseName as given and is saved at once in both modes.
            List<ClientDatabase> lsClientDatabase = new List<ClientDatabase>();
            ClientDatabase cD = new ClientDatabase();
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (mpTvClient = ConnectClient())
                    {
                        lsClientDatabase = (from db in mpTvClient.ClientDatabases
                                            where db.databaseName.ToUpper() == pDatabaseName.ToUpper()
                                            select db).ToList();
                        if (lsClientDatabase.Count > 0)
                        {
                            cD = lsClientDatabase.First();

                        }
                        else
                        {
                            cD = new ClientDatabase();
                            cD.databaseName = pDatabaseName;
                            cD.isPrimary = pIsPrimary;
                            mpTvClient.ClientDatabases.Add(cD);
                            mpTvClient.SaveChanges();

                        }



                    }
                }
                else
                {
                    lsClientDatabase = (from db in mpTvClient.ClientDatabases
                                        where db.databaseName.ToUpper() == pDatabaseName.ToUpper()
                                        select db).ToList();
                    if (lsClientDatabase.Count > 0)
                    {
                        cD = lsClientDatabase.First();

                    }
                    else
                    {
                        cD = new ClientDatabase();
                        cD.databaseName = pDatabaseName;
                        cD.isPrimary = pIsPrimary;
                        mpTvClient.ClientDatabases.Add(cD);
                        // Batch mode saves at once as well, unlike SetLibraryCategory, and this
                        // save also writes anything else pending on the shared mpTvClient context.
                        mpTvClient.SaveChanges();

                    }

                }


                return cD;
            }
            catch (Exception err)
            {
                cD = null;
                throw new Exception("SetClientDatabase: error " + err.Message + " " + err.InnerException);
            }
            finally
            {
                lsClientDatabase = null;

            }
        }
        /// <summary>
        /// Overload keyed by idClientDatabase: it sets isPrimary on the matching row and saves, or
        /// returns null when the id is unknown; it never creates a row. Its error message uses the
        /// same method name as the by-name overload, so the text alone does not show which one
        /// failed.
        /// </summary>
        public ClientDatabase SetClientDatabase(long pClientDatabaseID, long pIsPrimary)
        {
            List<ClientDatabase> lsClientDatabase = new List<ClientDatabase>();

            ClientDatabase cD = new ClientDatabase();
            try
            {

                if (StorageHelper.IsBatchProcess == false)
                {
                    using (mpTvClient = ConnectClient())
                    {
                        lsClientDatabase = (from db in mpTvClient.ClientDatabases
                                            where db.idClientDatabase == pClientDatabaseID
                                            select db).ToList();
                        if (lsClientDatabase.Count > 0)
                        {
                            cD = lsClientDatabase.First();
                            cD.isPrimary = pIsPrimary;
                            mpTvClient.SaveChanges();
                        }
                        else
                        {
                            cD = null;

                        }



                    }
                }
                else
                {
                    lsClientDatabase = (from db in mpTvClient.ClientDatabases
                                        where db.idClientDatabase == pClientDatabaseID
                                        select db).ToList();
                    if (lsClientDatabase.Count > 0)
                    {
                        cD = lsClientDatabase.First();
                        cD.isPrimary = pIsPrimary;
                        mpTvClient.SaveChanges();
                    }
                    else
                    {
                        cD = null;

                    }

                }


                return cD;
            }
            catch (Exception err)
            {
                cD = null;
                throw new Exception("SetClientDatabase: error " + err.Message + " " + err.InnerException);
            }
            finally
            {
                lsClientDatabase = null;

            }
        }
        # endregion
        #region clientFolder
        /// <summary>
        /// Given folderName return clientFolder
        /// (Adds clientFolder if it does not exist, else we do no more)
        /// </summary>
        /// <param name="pFolderName"></param>
        /// <returns></returns>
        public ClientFolder SetClientFolder(string pFolderName)
        {
            // Get-or-create for folders: an existing folder matched ignoring case is returned as
            // is; otherwise a folder named exactly pFolderName is added and saved immediately, in
            // either mode.
            List<ClientFolder> lsClientFolder = new List<ClientFolder>();
            ClientFolder cF = new ClientFolder();
            try
            {
                if (StorageHelper.IsBatchProcess == false)
                {
                    using (mpTvClient = ConnectClient())
                    {
                        lsClientFolder = (from db in mpTvClient.ClientFolders
                                          where db.folderName.ToUpper() == pFolderName.ToUpper()
                                          select db).ToList();
                        if (lsClientFolder.Count > 0)
                        {
                            cF = lsClientFolder.First();
                        }
                        else
                        {
                            cF = new ClientFolder();
                            cF.folderName = pFolderName;
                            mpTvClient.ClientFolders.Add(cF);
                            mpTvClient.SaveChanges();
                        }



                    }
                }
                else
                {
                    lsClientFolder = (from db in mpTvClient.ClientFolders
                                      where db.folderName.ToUpper() == pFolderName.ToUpper()
                                      select db).ToList();
                    if (lsClientFolder.Count > 0)
                    {
                        cF = lsClientFolder.First();

                    }
                    else
                    {
                        cF = new ClientFolder();
                        cF.folderName = pFolderName;
                        mpTvClient.ClientFolders.Add(cF);
                        mpTvClient.SaveChanges();

                    }


                }





                return cF;
            }
            catch (Exception err)
            {
                cF = null;
                throw new Exception("SetClientFolder: error " + err.Message + " " + err.InnerException);
            }
            finally
            {
                lsClientFolder = null;

            }

        }
        #endregion

        #endregion
    }
}
