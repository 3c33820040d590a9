/*
 * Returns the highest idVideoThumbBList in the video database, or 0 when the table is empty.
 * Outside batch processing it opens and disposes its own connection through the shared
 * videoDatabaseV5 field, while in batch mode it reuses whatever connection that field already
 * holds.
 */
using System;
using System.Data.Entity;
using System.Data.SQLite;
using System.Linq;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
  
        #region VideoThumbBList
        // GetVideoThumbBListMaxID
        public Int64 GetVideoThumbBListMaxID()
        {
            Int64 maxID = 0;

            try
            {
                //if not batch process - open new connection
                if (!StorageHelper.IsBatchProcess)
                {
                    using (videoDatabaseV5 = ConnectVideo())
                    {
                        // The Any check comes first because Max over an empty table throws; for
                        // example, ids 3, 7 and 12 give 12, and no rows give 0.
                        maxID = videoDatabaseV5.VideoThumbBLists.Any() ? videoDatabaseV5.VideoThumbBLists.Max(q => q.idVideoThumbBList) : 0;
                    }
                }
                //use connection from batch process
                else
                {
                    // Batch mode requires the caller to have already set videoDatabaseV5 to an
                    // open connection.
                    maxID = videoDatabaseV5.VideoThumbBLists.Any() ? videoDatabaseV5.VideoThumbBLists.Max(q => q.idVideoThumbBList) : 0;
                }
            }
            catch (Exception e)
            {
                maxID = 0;
                // Every failure is rethrown with the method name prefixed, so callers never
                // receive the 0.
                throw new Exception("GetVideoThumbBListMaxID: error " + e.Message + " " + e.InnerException);
            }
            return maxID;
        }
        #endregion
    }
}
