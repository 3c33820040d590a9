/*
 * Runs maintenance jobs against the TV database through the MpTvDb context: it reads schedules and
 * recording settings, removes recording rows whose files are gone, fills in episode details,
 * repairs cut-off titles, purges old data and reinstates cancelled schedules. Each public method
 * assigns a new MpTvDb to the shared mpTvDbSQLServer field inside a using block, which disposes it
 * on exit, so calls must not overlap. Each method also raises the command timeout to 900 seconds,
 * loads rows with LINQ into lists, edits or removes the tracked entities and calls SaveChanges.
 * Every caught exception is rethrown as a new Exception labelled with the method name, so the
 * false or 1 values set in the catch blocks never reach a caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;

namespace Dorsavan.MediaDatabase.DataManager
{
    using System.Windows;
 
    public partial class GlobalMethodClass : IDisposable
    {
        #region Methods

        /// <summary>
        /// Builds one display row for each repeating schedule, meaning scheduleType above zero,
        /// ordered by program name. For each schedule, a second query joins that single id_Schedule
        /// to Channels to get the channel display name. A schedule with no matching channel row
        /// therefore adds nothing to the result.
        /// </summary>
        public List<TypeSchedule> GetScheduleToConsolidateSQLServer()
        {
            List<TypeSchedule> lTypeSchedules = new List<TypeSchedule>();
            string typeScheduleText = null;
            string typeTimeTextDefinition = null;

            try
            {
                using (this.mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    List<Schedule> allSchedules = new List<Schedule>();
                    foreach (Schedule schedules in mpTvDbSQLServer.Schedules.Where(p => p.scheduleType > 0).OrderBy(o => o.programName).ToList())
                    {
                        foreach (var s in mpTvDbSQLServer.Schedules.Join(mpTvDbSQLServer.Channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s }).Where(h => h.p.id_Schedule == schedules.id_Schedule)
                            .Select(o => new
                            {
                                o.s.displayName,
                                o.p.scheduleType,
                                o.p.programName,
                                o.p.id_Schedule
                            }).OrderBy(o => o.programName).ToList())
                        {
                            TypeSchedule typeSchedule = new TypeSchedule();
                            // Maps the stored type number to the description of the matching
                            // ScheduleType member. A number outside 0 to 7 matches no case, so
                            // typeScheduleText keeps the value from the previous row, or null on
                            // the first row.
                            switch (s.scheduleType)
                            {
                                case 0:
                                    typeScheduleText = StorageHelper.GetDescription(ScheduleType.Once);
                                    break;

                                case 1:
                                    typeScheduleText = StorageHelper.GetDescription(ScheduleType.Daily);
                                    break;

                                case 2:
                                    typeScheduleText = StorageHelper.GetDescription(ScheduleType.Weekly);
                                    break;

                                case 3:
                                    typeScheduleText = StorageHelper.GetDescription(ScheduleType.WeekEnds);
                                    break;

                                case 4:
                                    typeScheduleText = StorageHelper.GetDescription(ScheduleType.WeekDays);
                                    break;

                                case 5:
                                    typeScheduleText = StorageHelper.GetDescription(ScheduleType.WorkingDays);
                                    break;

                                case 6:
                                    typeScheduleText = StorageHelper.GetDescription(ScheduleType.Every);
                                    break;

                                case 7:
                                    typeScheduleText = StorageHelper.GetDescription(ScheduleType.EveryTimeOnEveryChannel);
                                    break;
                            }
                            // Times are read from the outer schedule entity, which is the same row
                            // as s because the inner query filters on its id.
                            typeTimeTextDefinition = this.SetTimes(schedules.startTime, schedules.endTime);
                            typeSchedule = new TypeSchedule(s.displayName, typeScheduleText, s.programName, typeTimeTextDefinition, s.id_Schedule);
                            lTypeSchedules.Add(typeSchedule);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                lTypeSchedules = new List<TypeSchedule>();
                // The new exception carries the original only as text: its message followed by the
                // inner exception's string form. The original exception is not attached as
                // InnerException.
                throw new Exception("GetScheduleToConsolidateSQLServer: error " + ex.Message + " " + ex.InnerException);
            }
            return lTypeSchedules;
        }

        /// <summary>
        /// Reads the pre- and post-recording intervals from the Settings table by tag. A missing
        /// tag leaves that interval at 0. If several rows share a tag, the first one returned is
        /// used.
        /// </summary>
        public TypeSetting GetSettingsSQLServer()
        {
            List<TypeSetting> lSettings = new List<TypeSetting>();
            TypeSetting typesetting = new TypeSetting();

            string sPreRecordInterval = "preRecordInterval";
            string sPostRecordInterval = "postRecordInterval";
            int preRecordInterval = 0;
            int postRecordInterval = 0;

            try
            {
                using (this.mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;

                    List<Setting> lSettingsPre = mpTvDbSQLServer.Settings.Where(p => p.tag == sPreRecordInterval).ToList();
                    // The value is stored as a string. For example, "5" becomes 5, while a
                    // non-numeric value makes Convert throw, and that lands in the catch block.
                    if (lSettingsPre != null && lSettingsPre.Count > 0) preRecordInterval = Convert.ToInt32(lSettingsPre.First().value);

                    List<Setting> lSettingsPost = mpTvDbSQLServer.Settings.Where(p => p.tag == sPostRecordInterval).ToList();
                    if (lSettingsPost != null && lSettingsPost.Count > 0) postRecordInterval = Convert.ToInt32(lSettingsPost.First().value);

                    typesetting = new TypeSetting(preRecordInterval, postRecordInterval);
                }
            }
            catch (Exception ex)
            {
                typesetting = null;
                throw new Exception("GetSettings: error " + ex.Message + " " + ex.InnerException);
            }
            return typesetting;
        }

        /// <summary>
        /// Deletes each recording row whose file cannot be found under any directory in
        /// pFileShares, a semicolon-separated list. Rows that are still recording are always kept.
        /// </summary>
        public bool ManageRecordingsSQLServer(string pFileShares)
        {
            bool blnSuccess = true;
            bool fileLocationFound = false;
            string strFileName = null;
            string[] arrFileShares = new string[0];
            List<Recording> lRecordings = new List<Recording>();
            Recording selectedRecording = null;

            arrFileShares = pFileShares.Split(';');
            // If any non-empty share does not exist, the method returns true without opening the
            // database. An unreachable share therefore cannot make every recording stored on it
            // look missing and be deleted. Empty entries, such as the one after a trailing ";",
            // are skipped.
            foreach (string node in arrFileShares) { if (!String.IsNullOrEmpty(node) && !new DirectoryInfo(node).Exists) { return true; } }

            try
            {
                using (this.mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // The query is materialised with ToList before the loop, so rows are removed
                    // from an in-memory list rather than from a query that is still being read.
                    var allRecordings = mpTvDbSQLServer.Recordings.Select(p => p).OrderBy(o => o.title).ThenBy(o => o.startTime).ToList();
                    foreach (Recording rec in allRecordings)
                    {
                        fileLocationFound = false; 
                        selectedRecording = rec;

                        if (selectedRecording.isRecording)
                        {
                            fileLocationFound = true;
                        }
                        else
                        {
                            // Only the file name is searched for; the directory part of the stored
                            // path is discarded, so a file moved between shares is still found.
                            strFileName = new FileInfo(selectedRecording.fileName).Name;
                            foreach (string node in arrFileShares)
                            {
                                // The search stops at the first share that reports a match.
                                if (fileLocationFound) break;
                                if (!String.IsNullOrEmpty(node) && this.FileDirectorySearch(node, strFileName, selectedRecording.seriesNum, selectedRecording.episodeNum, true))
                                {
                                    fileLocationFound = true;
                                    break;
                                }
                            }
                        }

                        // Each removal is saved immediately. Deletions made before a later failure
                        // stay committed.
                        if (!fileLocationFound && selectedRecording != null)
                        {
                            //recording not found on library location, delete this recording from list
                            mpTvDbSQLServer.Recordings.Remove(selectedRecording);
                            mpTvDbSQLServer.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                blnSuccess = false;
                throw new Exception("ManageHistory: error " + ex.Message + " " + ex.InnerException);
            }
            return blnSuccess;
        }

        /// <summary>
        /// Fills episode details for TV programs on channels shown in the guide. A program is
        /// picked only while its originalAirDate equals 1800-01-01, which marks it as not yet
        /// processed. For example, a program whose description IsEpisode reads as a series gets its
        /// non-empty description, episode name, series and episode numbers copied in. Its
        /// originalAirDate then becomes the current time, so it is not picked again. When IsEpisode
        /// returns null, the marker stays and the program is examined again on the next run.
        /// </summary>
        public bool ProcessEpisodeSQLServer(string pRegex)
        {
            bool blnSuccess = true;
            Episode epi = null;
            DateTime dtDefault = new DateTime();
            dtDefault = new DateTime(1800, 1, 1, 0, 0, 0);
            var Programs = default(List<Program>);
            try
            {
                using (this.mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    Programs = new List<Program>();

                    Programs = mpTvDbSQLServer.Programs.Join(mpTvDbSQLServer.Channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s })
                        .Where(h => h.s.isTv == true && h.s.visibleInGuide == true && h.p.originalAirDate == dtDefault)
                        .Select(h => h.p).OrderBy(o => o.startTime).ToList();

                    if (Programs.Count > 0)
                    {
                        foreach (Program program in Programs)
                        {
                            epi = IsEpisode(program.description, pRegex);

                            if (epi != null)
                            {
                                if (epi.IsSeries)
                                {
                                    if (!String.IsNullOrEmpty(epi.Description)) { program.description = epi.Description; }
                                    if (!String.IsNullOrEmpty(epi.EpisodeName)) { program.episodeName = epi.EpisodeName; }
                                    if (!String.IsNullOrEmpty(epi.SeriesNumber)) { program.seriesNum = epi.SeriesNumber; }
                                    if (!String.IsNullOrEmpty(epi.EpisodeNumber)) { program.episodeNum = epi.EpisodeNumber; }
                                }
                                // The air date is stamped even for results that are not a series,
                                // so any non-null result counts as processed.
                                program.originalAirDate = System.DateTime.Now;
                            }
                        }
                        // All program edits are saved together in one SaveChanges.
                        mpTvDbSQLServer.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                blnSuccess = false;
                throw new Exception("ProcessEpisode: error " + ex.Message + " " + ex.InnerException);
            }
            finally { Programs = null; }
            return blnSuccess;
        }

        /// <summary>
        /// Repairs programs whose description begins with "...", where the title runs on into the
        /// description. The trailing dots are cut from the title, and a leading part of the
        /// description found by FindExtensionEnd is moved back onto the title.
        /// </summary>
        public bool ProcessTruncationsSQLServer()
        {
            bool blnSuccess = true;
            int indexOfExtension = -1;
            string strDescription = null;
            string strTitle = null;
            var Programs = default(List<Program>);

            try
            {
                using (this.mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    Programs = new List<Program>();

                    Programs = mpTvDbSQLServer.Programs.Join(mpTvDbSQLServer.Channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s })
                        .Where(h => h.s.isTv == true && h.s.visibleInGuide == true && h.p.description.StartsWith("..."))
                        .Select(h => h.p).ToList();

                    if (Programs.Count > 0)
                    {
                        foreach (Program program in Programs)
                        {
                            strDescription = null;
                            strTitle = null;
                            strTitle = program.title.Trim();
                            // The checks run in order. A title ending "..." loses three
                            // characters, for example "Late..." becomes "Late". One ending ":.."
                            // or "-.." loses two, for example "Part-.." becomes "Part-".
                            if (strTitle.EndsWith("...")) { strTitle = strTitle.Substring(0, strTitle.Length - 3); }
                            else if (strTitle.EndsWith(":..") || strTitle.EndsWith("-..")) { strTitle = strTitle.Substring(0, strTitle.Length - 2); }
                            else if (strTitle.EndsWith(":...") || strTitle.EndsWith("-...")) { strTitle = strTitle.Substring(0, strTitle.Length - 3); }

                            // Drops the leading "..." that the query matched on, then trims. For
                            // example, "...Night. Story" becomes "Night. Story".
                            strDescription = program.description.Substring(3).Trim();

                            indexOfExtension = -1;
                            indexOfExtension = this.FindExtensionEnd(strDescription);
                            // Continuing that example, if FindExtensionEnd returned 5, the title
                            // becomes "Late Night". The character at index 5 is "." rather than
                            // "[", so it is skipped and the description becomes "Story". An
                            // opening "[" at that index is kept in the description.
                            if (indexOfExtension > 0 && !String.IsNullOrEmpty(strDescription.Substring(0, indexOfExtension)))
                            {
                                strTitle = strTitle + " " + (strDescription.Substring(0, indexOfExtension)).Trim();
                                if (strDescription.Substring(indexOfExtension, 1) == "[")
                                {
                                    strDescription = strDescription.Substring(indexOfExtension).Trim();
                                }
                                else
                                {
                                    strDescription = strDescription.Substring(indexOfExtension + 1).Trim();
                                }
                            }
                            // When no extension is found, the description still loses its leading
                            // dots and the title its trailing ones.
                            program.description = strDescription;
                            program.title = strTitle;
                        }
                        mpTvDbSQLServer.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                blnSuccess = false;
                throw new Exception("ProcessTruncations: error " + ex.Message + " " + ex.InnerException);
            }
            finally { Programs = null; }
            return blnSuccess;
        }

        /// <summary>
        /// Deletes history rows, programs and cancelled-schedule entries dated before the cutoff.
        /// It also deletes one-time schedules that ended before the cutoff and have no recordings.
        /// Each group is saved separately, so a failure in a later group leaves the earlier
        /// deletions committed.
        /// </summary>
        public bool PurgeDataSQLServer()
        {
            bool blnSuccess = true;
            DateTime dtDate3 = DateTime.MinValue;
            History history = new History();

            // The cutoff is midnight at the start of yesterday. Run at any hour on day 10, it is
            // 00:00 on day 9, so yesterday's and today's data are kept.
            dtDate3 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            dtDate3 = dtDate3.AddDays(-1);

            try
            {
                using (this.mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;

                    var histories = default(List<History>);
                    //history
                    histories = new List<History>();
                    histories = mpTvDbSQLServer.Histories.Where(p => p.startTime < dtDate3).ToList();
                    foreach (History hist in histories)
                    {
                        history = hist;
                        mpTvDbSQLServer.Histories.Remove(history);
                    }
                    mpTvDbSQLServer.SaveChanges();

                    var dbPrograms = default(List<Program>);
                    dbPrograms = new List<Program>();
                    dbPrograms = mpTvDbSQLServer.Programs.Where(p => p.startTime < dtDate3).ToList();
                    foreach (Program prog in dbPrograms)
                    {
                        mpTvDbSQLServer.Programs.Remove(prog);
                    }
                    mpTvDbSQLServer.SaveChanges();

                    //Cancelled schedules
                    var dbCancelledSchedules = default(List<CanceledSchedule>);
                    dbCancelledSchedules = new List<CanceledSchedule>();
                    dbCancelledSchedules = mpTvDbSQLServer.CanceledSchedules.Where(p => p.cancelDateTime < dtDate3).ToList();
                    foreach (CanceledSchedule dbCancelledSchedule in dbCancelledSchedules)
                    {
                        mpTvDbSQLServer.CanceledSchedules.Remove(dbCancelledSchedule);
                    }
                    mpTvDbSQLServer.SaveChanges();

                    var dbSchedules = default(List<Schedule>);
                    dbSchedules = new List<Schedule>();
                    // Only Once schedules are considered. Repeating schedules are never purged
                    // here.
                    dbSchedules = mpTvDbSQLServer.Schedules.Where(p => p.scheduleType == (int)ScheduleType.Once && p.endTime < dtDate3).ToList();
                    foreach (Schedule schedules in dbSchedules)
                    {
                        var recordings = default(List<Recording>);
                        recordings = new List<Recording>();
                        // A schedule is kept while any recording row still points to it. Removing
                        // it could leave that recording referring to a deleted schedule.
                        recordings = mpTvDbSQLServer.Recordings.Where(p => p.idSchedule == schedules.id_Schedule).ToList();
                        if (recordings.Count == 0)
                        {
                            mpTvDbSQLServer.Schedules.Remove(schedules);
                        }
                    }
                    mpTvDbSQLServer.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                blnSuccess = false;
                throw new Exception("PurgeData: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
            }
            return blnSuccess;
        }

        /// <summary>
        /// Asks for confirmation, then marks the program as Reinstated and removes its cancellation
        /// entry. Returns 0 when the change is saved and 1 when the user answers No. The dialog is
        /// modal and shows while the context is open, so the database work waits on the user.
        /// </summary>
        public int ReinstateScheduleSQLServer(TypeViewProgram pTypeViewProgram)
        {
            int iSuccess = 1;
            var dbCancelledSchedule = default(List<CanceledSchedule>);
            CanceledSchedule coll = null;
            var dbPrograms = default(List<Program>);
            Program program = null;

            try
            {
                using (this.mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;

                    MessageBoxResult msgResult = System.Windows.MessageBox.Show(
                        "You are about to reinstate a schedule."
                        + "\n\nPress Yes to confirm or No to abandon the edit.",
                        "Question",
                        MessageBoxButton.YesNo, MessageBoxImage.Warning);

                    if (msgResult == MessageBoxResult.Yes)
                    {
                        dbPrograms = new List<Program>();
                        program = new Program();
                        dbPrograms = mpTvDbSQLServer.Programs.Where(p => p.idProgram == pTypeViewProgram.ProgramID).ToList();
                        // If no program has the given ID, nothing is changed, but SaveChanges
                        // still runs and 0 is returned.
                        if (dbPrograms.Count > 0)
                        {
                            program = dbPrograms.First();
                            program.state = (Int32)Dorsavan.MediaDatabase.Common.TypeProgramState.Reinstated;

                            dbCancelledSchedule = new List<CanceledSchedule>();
                            coll = new CanceledSchedule();
                            // The cancellation is matched on schedule, channel and a
                            // cancelDateTime exactly equal to the program's start time. When
                            // several rows match, only the first one is removed.
                            dbCancelledSchedule = mpTvDbSQLServer.CanceledSchedules.Where(p => p.idSchedule == pTypeViewProgram.ScheduleID
                                && p.idChannel == pTypeViewProgram.ChannelID && p.cancelDateTime == program.startTime).ToList();

                            if (dbCancelledSchedule.Count > 0)
                            {
                                coll = dbCancelledSchedule.First();
                                mpTvDbSQLServer.CanceledSchedules.Remove(coll);
                            }
                        }
                        mpTvDbSQLServer.SaveChanges();
                        iSuccess = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                iSuccess = 1;
                throw new Exception("ReinstateSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            finally { dbCancelledSchedule = null; coll = null; }
            return iSuccess;
        }

        #endregion
    }
}
