/*
 * Maintenance routines for a TV scheduling database: they list recurring schedules, read the pre-
 * and post-recording intervals, delete recording rows whose files cannot be found, fill episode
 * fields from descriptions, move title text that spilled into descriptions back into titles, purge
 * old rows, reinstate a cancelled airing and replace certain characters in titles. Each public
 * method opens its own context through ConnectSQL, stores it in the shared mpTvDbSQL field and
 * disposes it when its using block ends. Changes are made to loaded entities and written by one
 * SaveChanges at the end, so an exception before that point discards the whole run. Failures are
 * rethrown as a plain Exception whose message holds the method name and the inner exception's
 * text, so the returned bool only ever reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Security.Cryptography;
using System.IO;

using Dorsavan.Common;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;


namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Builds one display row per schedule whose scheduleType is above zero, ordered by program
        /// name. For each schedule it joins back to the channel table to get the channel's display
        /// name. A schedule whose idChannel matches no channel yields no join rows and so is left
        /// out of the result.
        /// </summary>
        public List<TypeSchedule> GetScheduleToConsolidateSQL()
        {
            List<TypeSchedule> listTypeSchedules = new List<TypeSchedule>();
            string sScheduleType = null;
            string sTimes = null;

            try
            {
                // CommandTimeout is in seconds, so each query in this block may run for up to 15
                // minutes before it fails.
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;

                        List<schedule> cDet = new List<schedule>();

                        // The outer list is fully read with ToList before the loop starts, so each
                        // inner join query is sent only after this result set has been consumed.
                        foreach (schedule schedules in mpTvDbSQL.schedules.Where(p => p.scheduleType > 0).OrderBy(o => o.programName).ToList())
                        {
                            foreach (var stations in mpTvDbSQL.schedules.Join(mpTvDbSQL.channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s }).Where(h => h.p.id_Schedule == schedules.id_Schedule).Select(h => new
                            {
                                displayName = h.s.displayName,
                                scheduleType = h.p.scheduleType,
                                programName = h.p.programName,
                                id_Schedule = h.p.id_Schedule
                            }).OrderBy(o => o.programName).ToList())
                            {
                                TypeSchedule typeSchedule = new TypeSchedule();

                                // sScheduleType is declared outside both loops, so a stored value
                                // outside 0–7 keeps the text from the previous row, or null for
                                // the first row.
                                switch (stations.scheduleType)
                                {
                                    case 0: sScheduleType = StorageHelper.GetDescription(ScheduleType.Once); break;
                                    case 1: sScheduleType = StorageHelper.GetDescription(ScheduleType.Daily); break;
                                    case 2: sScheduleType = StorageHelper.GetDescription(ScheduleType.WeekDays); break;
                                    case 3: sScheduleType = StorageHelper.GetDescription(ScheduleType.Weekly); break;
                                    case 4: sScheduleType = StorageHelper.GetDescription(ScheduleType.WeekEnds); break;
                                    case 5: sScheduleType = StorageHelper.GetDescription(ScheduleType.EveryTimeOnEveryChannel); break;
                                    case 6: sScheduleType = StorageHelper.GetDescription(ScheduleType.EveryTimeOnThisChannel); break;
                                    case 7: sScheduleType = StorageHelper.GetDescription(ScheduleType.WeeklyEveryTimeOnThisChannel); break;
                                }

                                // The start and end times come from the outer schedule entity,
                                // which is the same row the join filtered on.
                                sTimes = SetTimes(
                                    schedules.startTime,
                                    schedules.endTime);

                                // Replaces the empty instance created above. id_Schedule is passed
                                // through Convert.ToInt32 to fit the constructor's int parameter.
                                typeSchedule = new TypeSchedule(
                                    stations.displayName,
                                    sScheduleType,
                                    stations.programName,
                                    sTimes,
                                    Convert.ToInt32(stations.id_Schedule));

                                listTypeSchedules.Add(typeSchedule);
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                // set the list to null
                listTypeSchedules = new List<TypeSchedule>();

                throw new Exception("GetScheduleToConsolidateSQL: error " + ex.Message + " " + ex.InnerException);
            }
            return listTypeSchedules;
        }

        /// <summary>
        /// Returns the pre- and post-recording intervals from the settings table. A tag with no row
        /// leaves its interval at 0.
        /// </summary>
        public TypeSetting GetSettingsSQL()
        {
            List<TypeSetting> listTypeSettings = new List<TypeSetting>();
            TypeSetting typeSetting = new TypeSetting();
            string sPreRecordInterval = "preRecordInterval";
            string sPostRecordInterval = "postRecordInterval";
            int iPreRecordInterval = 0;
            int iPostRecordInterval = 0;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;

                    List<setting> lstResult = mpTvDbSQL.settings.Where(p => p.tag == sPreRecordInterval).ToList();

                    // ToList never returns null, so only the Count test decides whether a row was
                    // found.
                    if (lstResult != null && lstResult.Count > 0)
                    {
                        // When several rows share the tag, the query does not order them, so which
                        // one First returns is not fixed. A value such as "5" becomes 5, and a
                        // non-numeric value throws and is wrapped by the catch below.
                        iPreRecordInterval = Convert.ToInt32(lstResult.First().value);
                    }

                    lstResult = mpTvDbSQL.settings.Where(p => p.tag == sPostRecordInterval).ToList();

                    if (lstResult != null && lstResult.Count > 0)
                    {
                        iPostRecordInterval = Convert.ToInt32(lstResult.First().value);
                    }

                    typeSetting = new TypeSetting(iPreRecordInterval, iPostRecordInterval);
                }
            }
            catch (Exception ex)
            {
                typeSetting = null;

                throw new Exception("GetSettings: error " + ex.Message + " " + ex.InnerException);
            }
            return typeSetting;
        }

        /// <summary>
        /// Deletes recording rows whose file cannot be found on any of the semicolon-separated
        /// shares in pFileShares. Rows that are still recording are always kept, and the result is
        /// true unless an exception is thrown.
        /// </summary>
        public bool ManageRecordingsSQL(string pFileShares)
        {
            bool blnResults = true;

            bool blnFileExists = false;
            string sfileName = null;
            string[] sFileShares = new string[0];

            List<recording> recordings = new List<recording>();
            recording recording = null;

            // This runs outside the try, so a null pFileShares throws without being wrapped. For
            // example, "D:\TV;;E:\TV" gives three entries, and the empty middle one is skipped
            // everywhere.
            sFileShares = pFileShares.Split(';');

            foreach (string sFileShare in sFileShares)
            {
                if (!string.IsNullOrEmpty(sFileShare))
                {
                    DirectoryInfo diSingle = new DirectoryInfo(sFileShare);
                    // If any listed share is missing, the method returns true before touching the
                    // database. A missing share therefore never causes recordings to be removed.
                    if (!diSingle.Exists)
                    {
                        return true;
                    }
                }
            }

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;

                    // Every recording is loaded. The ordering by title and then start time only
                    // sets the order in which they are checked.
                    foreach (recording recor in mpTvDbSQL.recordings.Select(p => p).OrderBy(o => o.title).ThenBy(o => o.startTime).ToList())
                    {
                        blnFileExists = false;

                        recording = recor;

                        // does the file exist as currently being recorded?
                        if (recording.isRecording)
                        {
                            blnFileExists = true;
                        }
                        else
                        {
                            // Only the file name is kept, and the directory stored in the row is
                            // ignored. For example, "C:\rec\Show 1x02.ts" becomes "Show 1x02.ts",
                            // which FileDirectorySearch then looks for under each share, along
                            // with the series and episode numbers.
                            sfileName = new FileInfo(recording.fileName).Name;

                            // look on all the File Shares
                            foreach (string sFileShare in sFileShares)
                            {
                                if (blnFileExists)
                                {
                                    break;
                                }

                                if (!string.IsNullOrEmpty(sFileShare))
                                {
                                    if (FileDirectorySearch(sFileShare, sfileName, recording.seriesNum, recording.episodeNum, true))
                                    {
                                        blnFileExists = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Remove only marks the row. Nothing is deleted until SaveChanges below,
                        // so a failure partway through the loop deletes nothing.
                        if (!blnFileExists && recording != null)
                        {
                            mpTvDbSQL.recordings.Remove(recording);
                        }
                    }

                    mpTvDbSQL.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                blnResults = false;

                throw new Exception("ManageHistory: error " + ex.Message + " " + ex.InnerException);
            }
            return blnResults;
        }

        /// <summary>
        /// Fills in description, episode name, series number and episode number on TV-channel
        /// programs not yet analysed, using IsEpisode with the caller's pattern pRegex.
        /// </summary>
        public bool ProcessEpisodeSQL(string pRegex)
        {

            DateTime dtDefault = default(DateTime);
            // This date marks a program as not yet analysed. The query compares it exactly, so a
            // row whose stored time is not midnight on that day is never picked up.
            dtDefault = new DateTime(1800, 1, 1, 0, 0, 0);

            bool blnResults = true;
            Episode episodeType = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;

                        foreach (program programs in mpTvDbSQL.programs.Join(mpTvDbSQL.channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s }).Where(h => h.s.isTv == true && h.p.originalAirDate == dtDefault).Select(h => h.p).OrderBy(o => o.startTime).ToList())
                        {
                            // Only non-empty fields from the parse overwrite the program. A
                            // partial match therefore keeps the existing values for the fields it
                            // did not find.
                            episodeType = IsEpisode(programs.description, pRegex);
                            if (episodeType.IsSeries == true)
                            {
                                if (episodeType.IsSeries == true)
                                {
                                    if (!string.IsNullOrEmpty(episodeType.Description))
                                    {
                                        programs.description = episodeType.Description;
                                    }

                                    if (!string.IsNullOrEmpty(episodeType.EpisodeName))
                                    {
                                        programs.episodeName = episodeType.EpisodeName;
                                    }

                                    if (!string.IsNullOrEmpty(episodeType.SeriesNumber))
                                    {
                                        programs.seriesNum = episodeType.SeriesNumber;
                                    }

                                    if (!string.IsNullOrEmpty(episodeType.EpisodeNumber))
                                    {
                                        programs.episodeNum = episodeType.EpisodeNumber;
                                    }
                                }
                            }

                            // set this date to now, so that it isn't analyzed again
                            programs.originalAirDate = DateTime.Now;
                        }

                        // Every selected program is re-stamped, whether or not it was recognised
                        // as an episode. The whole batch is then written in this one call.
                        mpTvDbSQL.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                blnResults = false;

                throw new Exception("ProcessEpisode: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // nothing at this time
            }
            return blnResults;
        }

        /// <summary>
        /// Repairs TV programs whose description starts with "..." and whose title does not end
        /// with "...". The words that continue the title are moved from the start of the
        /// description onto the end of the title.
        /// </summary>
        public bool ProcessTruncationsSQL()
        {
            bool blnResults = true;
            int intIndex = -1;
            string sDescription = null;
            string sTitle = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;

                    foreach (program programs in mpTvDbSQL.programs.Join(mpTvDbSQL.channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s }).Where(h => h.s.isTv == true && h.p.title.EndsWith("...") == false && h.p.description.StartsWith("...")).Select(h => h.p).ToList())
                    {
                        sDescription = null;
                        sTitle = programs.title;

                        if (programs.description.StartsWith("..."))
                        {
                            // Drops the leading "...". FindExtensionEnd then gives the position
                            // where the title continuation ends inside the remaining text.
                            sDescription = programs.description.Substring(3);
                            intIndex = -1;
                            // Worked case: title "The Big", description "...Show: A story". If
                            // FindExtensionEnd returns 4 for "Show: A story", the title becomes
                            // "The Big Show" and the description becomes "A story".
                            intIndex = FindExtensionEnd(sDescription);
                            // A result of zero or below leaves the program unchanged, although it
                            // still matches the query on the next run.
                            if (intIndex > 0)
                            {
                                if (!string.IsNullOrEmpty(sDescription.Substring(0, intIndex)))
                                {
                                    // The text is appended only when the title does not already
                                    // end with it, so running the method twice does not repeat the
                                    // words.
                                    if (!programs.title.EndsWith(sDescription.Substring(0, intIndex)))
                                    {
                                            programs.title = sTitle + " " + sDescription.Substring(0, intIndex);
                                        }

                                    // A "[" at the split point is kept as the start of the new
                                    // description, and any other separator character is dropped.
                                    // The index must be below the text length: an index equal to
                                    // the length throws here, and every change in this run is
                                    // lost.
                                    if (sDescription.Substring(intIndex, 1) == "[")
                                    {
                                        sDescription = sDescription.Substring(intIndex).Trim();
                                    }
                                    else
                                    {
                                        sDescription = sDescription.Substring(intIndex + 1).Trim();
                                    }

                                        programs.description = sDescription;
                                    }
                            }
                        }
                    }

                    mpTvDbSQL.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                blnResults = false;

                throw new Exception("ProcessTruncations: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // nothing at this time
            }
            return blnResults;
        }

        /// <summary>
        /// Deletes history, program and cancelled-schedule rows dated before midnight at the start
        /// of yesterday. It also deletes one-time schedules that ended before that point and are no
        /// longer referenced by any recording.
        /// </summary>
        public bool PurgeDataSQL()
        {
            bool blnResults = true;

            DateTime dtDate1 = DateTime.MinValue;
            DateTime dtDate2 = DateTime.MinValue;
            DateTime dtDate3 = DateTime.MinValue;

            history sHistory = new history();

            DateTime dtDate4 = DateTime.Now.AddHours(-5);
            // The cutoff uses local time. A run at 14:30 on any day sets it to 00:00 of the
            // previous day, so rows between about 24 and 48 hours old are kept.
            dtDate3 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            dtDate3 = dtDate3.AddDays(-1);

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;

                    List<history> lstResult = new List<history>();

                    // purge the history older than 1 day
                    lstResult = mpTvDbSQL.histories.Where(p => p.startTime < dtDate3).ToList();
                    foreach (history sitem in lstResult)
                    {
                        sHistory = sitem;
                        mpTvDbSQL.histories.Remove(sHistory);
                    }

                    // purge the programs older than 1 day
                    List<program> lstmydata = new List<program>();
                    foreach (program mydata in mpTvDbSQL.programs.Where(p => p.startTime < dtDate3).ToList())
                    {
                        mpTvDbSQL.programs.Remove(mydata);
                    }

                    // purge the cancelled schedules history older than 1 day
                    List<canceledschedule> lstResult3 = new List<canceledschedule>();
                    lstResult3 = mpTvDbSQL.canceledschedules.Where(p => p.cancelDateTime < dtDate3).ToList();
                    foreach (canceledschedule sitem in lstResult3)
                    {
                        mpTvDbSQL.canceledschedules.Remove(sitem);
                    }

                    // remove completed shows
                    List<schedule> lstResult4 = new List<schedule>();
                    // A one-time schedule that has ended is kept while any recording row still
                    // points to it. This runs one query per schedule.
                    foreach (schedule schedules in mpTvDbSQL.schedules.Where(p => p.scheduleType == (int)ScheduleType.Once && p.endTime < dtDate3).ToList())
                    {
                        List<recording> lstResultSingle = new List<recording>();

                        if (mpTvDbSQL.recordings.Where(p => p.idSchedule == schedules.id_Schedule).ToList().Count == 0)
                        {
                            mpTvDbSQL.schedules.Remove(schedules);
                        }
                    }

                    // All four kinds of deletion are submitted together by this single call.
                    mpTvDbSQL.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                blnResults = false;

                throw new Exception("PurgeData: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // nothing at this time
            }
            return blnResults;
        }

        /// <summary>
        /// Asks the user to confirm, then marks the program identified by pTypeViewProgram as
        /// scheduled again and removes the matching cancellation. It returns 0 after saving and 1
        /// when the user answers No.
        /// </summary>
        public int ReinstateScheduleSQL(TypeViewProgram pTypeViewProgram)
        {
            int iResults = 1;

            List<canceledschedule> lstResult2 = null;
            canceledschedule sitem = null;

            List<program> lstResult = null;
            program oneprogram = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;

                    // The prompt is shown while the database context is already open, so the
                    // connection is held for as long as the user takes to answer.
                    System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(

                        "You are about to reinstate a schedule." + "\n\n" + "Press Yes to confirm or No to abandon the edit.",
                        "Question",
                        System.Windows.MessageBoxButton.YesNo,
                        System.Windows.MessageBoxImage.Warning);

                    if (result == System.Windows.MessageBoxResult.Yes)
                    {
                        // handle canceled schedule entries
                        lstResult = new List<program>();
                        oneprogram = new program();

                        // If no program has this ID, nothing is changed, but SaveChanges still
                        // runs and 0 is returned.
                        lstResult = mpTvDbSQL.programs.Where(p => p.idProgram == pTypeViewProgram.ProgramID).ToList();

                        if (lstResult.Count > 0)
                        {
                            oneprogram = lstResult.First();

                            // The state is written whether or not a matching cancellation row is
                            // found.
                            oneprogram.state = 32;

                            lstResult2 = new List<canceledschedule>();
                            sitem = new canceledschedule();

                            // A cancellation matches only when its schedule and channel match and
                            // its cancelDateTime exactly equals the program's start time.
                            lstResult2 = mpTvDbSQL.canceledschedules.Where(p =>
                                p.idSchedule == pTypeViewProgram.ScheduleID &&
                                p.idChannel == pTypeViewProgram.ChannelID &&
                                p.cancelDateTime == oneprogram.startTime).ToList();

                            if (lstResult2.Count > 0)
                            {
                                // Only the first matching cancellation is removed.
                                sitem = lstResult2.First();
                                mpTvDbSQL.canceledschedules.Remove(sitem);
                            }
                        }

                        mpTvDbSQL.SaveChanges();

                        iResults = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                iResults = 1;

                throw new Exception("ReinstateSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lstResult2 = null;
                sitem = null;
            }
            return iResults;
        }

        /// <summary>
        /// Replaces each of ten characters in program titles with "-" and then trims one trailing
        /// "-" from titles that end with one.
        /// </summary>
        public bool RemoveIllegalCharactersSQL()
        {
            bool blnResults = true;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;

                    foreach (program programs in mpTvDbSQL.programs.Where(p => p.title.Contains(":") || p.title.Contains(@"\") || p.title.Contains(@"/") || p.title.Contains("*") || p.title.Contains("?") || p.title.Contains("\"") || p.title.Contains("<") || p.title.Contains(">") || p.title.Contains("!") || p.title.Contains("|")).ToList())
                    {
                        // Every character is replaced separately. For example, "Who: Part 1?"
                        // becomes "Who- Part 1-".
                        programs.title = programs.title.Replace(":", "-");
                        programs.title = programs.title.Replace(@"\", "-");
                        programs.title = programs.title.Replace(@"/", "-");
                        programs.title = programs.title.Replace("*", "-");
                        programs.title = programs.title.Replace("?", "-");
                        programs.title = programs.title.Replace('"', '-');
                        programs.title = programs.title.Replace("<", "-");
                        programs.title = programs.title.Replace(">", "-");
                        programs.title = programs.title.Replace("!", "-");
                        programs.title = programs.title.Replace("|", "-");
                    }

                    // The database applies this filter to the saved titles, so it finds titles
                    // that already ended in "-" before this run. A dash produced by the
                    // replacements above is only trimmed on a later run, after it has been saved,
                    // and each run removes just one trailing dash.
                    foreach (program programs in mpTvDbSQL.programs.Where(p => p.title.EndsWith("-")).ToList())
                    {
                        programs.title = programs.title.Substring(0, programs.title.Length - 1);
                    }

                    mpTvDbSQL.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                blnResults = false;

                throw new Exception("RemoveIllegalCharacters: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // nothing at this time
            }
            return blnResults;
        }
    }
}
