/*
 * Runs maintenance and lookup jobs against the TV server's MySQL database through an Entity
 * Framework context. Each method opens its own context with ConnectSQL, stores it in the shared
 * mpTvDbMySQL field, and disposes it at the end of a using block, so calls must not overlap or
 * nest. Each method sets a 15-minute command timeout, loads rows into memory, edits or removes the
 * tracked entities, and commits once with SaveChanges. A failure is rethrown as a new Exception
 * carrying the method name, the message and the inner exception text, and any pending edits are
 * dropped. One method asks the user to confirm with a WPF message box before it changes anything.
 */
namespace Dorsavan.MediaDatabase.DataManager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Dorsavan.MediaDatabase.Common;
    using Dorsavan.MediaDatabase.Storage;
    using System.Windows;

    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Get the schedules listing to be used to consolidate schedules
        /// </summary>
        /// <returns></returns>
        public List<TypeSchedule> GetScheduleToConsolidateMySQL()
        {
            // declaration and initialisation
            List<TypeSchedule> lstTypeSchedule = new List<TypeSchedule>();
            // Declared outside the loops, so a scheduleType outside 0 to 7 keeps the description
            // from the previous row, or null on the first row.
            String sScheduleType = null;
            String sTimes = null;

            // set working channel to spin through
            try
            {
                // The field is reassigned and then disposed when the block ends, so it still
                // refers to a disposed context after this method returns.
                using (mpTvDbMySQL = (MpTvDbMySQL) this.ConnectSQL())
                {
                    // 900 seconds, so slow queries on large tables can run for up to 15 minutes
                    // before timing out.
                    mpTvDbMySQL.Database.CommandTimeout = 900;
                    List<schedule> lstSchedules = new List<schedule>();

                    // get descriptions to load into a listing
                    lstSchedules = mpTvDbMySQL.schedules.Where(p => p.scheduleType > 0)
                                                        .OrderBy(o => o.programName).ToList();
                    // Each schedule is looked up again by id and inner-joined to its channel for
                    // the display name, so a schedule whose idChannel matches no channel adds no
                    // row to the result.
                    foreach (schedule scheduleSchedules in lstSchedules)
                    {
                        var lstScheduleDetails =
                            (from p in mpTvDbMySQL.schedules
                                join s in mpTvDbMySQL.channels on p.idChannel equals s.idChannel
                                where p.id_Schedule == scheduleSchedules.id_Schedule
                                select new
                                    {
                                        s.displayName,
                                        p.scheduleType,
                                        p.programName,
                                        p.id_Schedule
                                    }).OrderBy(o => o.programName).ToList();

                        foreach (var scheduleDetails in lstScheduleDetails)
                        {
                            TypeSchedule typeSchedule = new TypeSchedule();

                            // set schedule type description
                            switch (scheduleDetails.scheduleType)
                            {
                                case 0:
                                    sScheduleType =
                                        StorageHelper.GetDescription(ScheduleType.Once); /*Record once*/
                                    break;
                                case 1: // Record daily
                                    sScheduleType = StorageHelper.GetDescription(ScheduleType.Daily);
                                    break;
                                case 2: // Record weekly
                                    sScheduleType = StorageHelper.GetDescription(ScheduleType.Weekly);
                                    break;
                                case 3:
                                    sScheduleType =
                                        StorageHelper.GetDescription(ScheduleType.WorkingDays);
                                    break;
                                case 4:
                                    sScheduleType =
                                        StorageHelper.GetDescription(ScheduleType.WeekEnds);
                                    break;
                                case 5: // Record EveryTime
                                    sScheduleType =
                                        StorageHelper.GetDescription(ScheduleType.EveryTimeOnEveryChannel);
                                    break;
                                case 6: // Record Weekly Every Time
                                    sScheduleType =
                                        StorageHelper.GetDescription(ScheduleType.WeeklyEveryTimeOnThisChannel);
                                    break;
                                case 7: // Record Once Every Time
                                    sScheduleType = StorageHelper.GetDescription(ScheduleType.EveryTimeOnThisChannel);
                                    break;
                            }

                            // getthe schedule times
                            sTimes = this.SetTimes(scheduleSchedules.startTime, scheduleSchedules.endTime);

                            typeSchedule = new TypeSchedule(
                                scheduleDetails.displayName,
                                sScheduleType,
                                scheduleDetails.programName,
                                sTimes,
                                Convert.ToInt32(scheduleDetails.id_Schedule));
                            lstTypeSchedule.Add(typeSchedule);
                        }
                    }
                }

                // Rows come out in programName order, since the outer query already sorts by that
                // field and each inner query sorts its rows the same way.
                return lstTypeSchedule;
            }
            catch (Exception exc)
            {
                // declaration and initialisation
                lstTypeSchedule = new List<TypeSchedule>();

                // add exception details
                throw new Exception("GetScheduleToConsolidateMySQL: error " + exc.Message + " " + exc.InnerException);
            }
        }

        /// <summary>
        /// Get the prebuffer and post record settings to use in schedule consolidation
        /// </summary>
        /// <returns></returns>
        public TypeSetting GetSettingsMySQL()
        {
            // declaration and initialisation
            List<TypeSetting> lstTypeSetting = new List<TypeSetting>();
            // Builds one TypeSetting from the preRecordInterval and postRecordInterval rows of the
            // settings table.
            TypeSetting tsSetting = new TypeSetting();
            String sPreRecordInterval = "preRecordInterval";
            String sPostRecordInterval = "postRecordInterval";
            // Both values stay 0 when their tag has no row, so a missing setting means no padding
            // rather than an error.
            int iPreRecordSeconds = 0;
            int iPostRecordSeconds = 0;

            // set working channel to spin through
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL) this.ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // get the pre record seconds
                    List<setting> lstSettings = mpTvDbMySQL.settings.Where(p => p.tag == sPreRecordInterval).ToList();
                    if (lstSettings != null && lstSettings.Count > 0)
                    {
                        // declaration and initialisation
                        iPreRecordSeconds = Convert.ToInt32(lstSettings.First().value);
                    }

                    // get the post record seconds
                    lstSettings = mpTvDbMySQL.settings.Where(p => p.tag == sPostRecordInterval).ToList();
                    if (lstSettings != null && lstSettings.Count > 0)
                    {
                        // Only the first row is used when a tag appears more than once. A
                        // non-numeric value throws, and the wrapped exception replaces the whole
                        // result.
                        iPostRecordSeconds = Convert.ToInt32(lstSettings.First().value);
                    }

                    // create $settings object
                    tsSetting = new TypeSetting(iPreRecordSeconds, iPostRecordSeconds);
                }

                return tsSetting;
            }
            catch (Exception exc)
            {
                // declaration and initialisation
                tsSetting = null;

                // add exception details
                throw new Exception("GetSettings: error " + exc.Message + " " + exc.InnerException);
            }
        }

        /// <summary>
        /// Manage recordings to ensure only available records are kept in guide
        /// </summary>
        /// <param name="pFileShares">File shares separated by ';'</param>
        /// <returns></returns>
        public bool ManageRecordingsMySQL(string pFileShares)
        {
            // declaration and initialisation
            bool bResult = true;
            // Removes recording rows whose file can no longer be found under any of the given
            // shares. Recordings still in progress are always kept.
            bool bFound = false;
            String sFileFilter = null;

            // set file filter
            String[] arrFileShares = new String[0];

            // declaration and initialisation
            List<recording> lstRecordings = new List<recording>();
            recording recordings = null;

            // Split runs outside the try, so a null pFileShares throws a NullReferenceException
            // that is not wrapped. Empty entries, for example from a trailing ';', are skipped
            // below.
            arrFileShares = pFileShares.Split(';');

            foreach (string sFileShares in arrFileShares)
            {
                if (!string.IsNullOrEmpty(sFileShares))
                {
                    DirectoryInfo dirfileShares = new DirectoryInfo(sFileShares);

                    // If any named share is missing, the method returns true before opening the
                    // database. This way an unreachable share cannot cause every recording on it
                    // to be deleted.
                    if (!dirfileShares.Exists)
                    {
                        return true;
                    }
                }
            }

            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL) this.ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // All recordings are loaded into memory first, so removing entities inside the
                    // loop does not change the list being iterated.
                    var RecordingNormalList =
                        mpTvDbMySQL.recordings.Select(p => p).OrderBy(o => o.title).ThenBy(o => o.startTime).ToList();

                    // check each recording
                    foreach (recording Recordings in RecordingNormalList)
                    {
                        // initialise
                        bFound = false;

                        // load the recording
                        recordings = Recordings;

                        // check if the recording is still being recorded - if so leave it in the guide
                        if (recordings.isRecording)
                        {
                            // A recording in progress may not have a complete file yet, so it is
                            // kept without searching.
                            bFound = true;
                        }
                        else
                        {
                            // find the full path
                            sFileFilter = new FileInfo(recordings.fileName).Name;

                            // Shares are tried in order until one reports a match. If every entry
                            // is empty, none is searched and every recording not in progress is
                            // removed.
                            foreach (string sFileShares in arrFileShares)
                            {
                                // see if the recording is available - if so leave it in the guide
                                if (bFound)
                                {
                                    break;
                                }

                                if (!string.IsNullOrEmpty(sFileShares) && this.FileDirectorySearch(sFileShares, sFileFilter, recordings.seriesNum, recordings.episodeNum, true))
                                    bFound = true;
                            }
                        }

                        // if record not found delete it
                        if (!bFound && recordings != null)
                        {
                            // Remove only marks the row. The actual deletes are sent together by
                            // the SaveChanges after the loop.
                            this.mpTvDbMySQL.recordings.Remove(recordings);
                        }
                    }

                    // save changes
                    this.mpTvDbMySQL.SaveChanges();
                }

                return bResult;
            }
            catch (Exception exc)
            {
                // failure
                bResult = false;

                // add exception details
                throw new Exception("ManageHistory: error " + exc.Message + " " + exc.InnerException);
            }
        }

        /// <summary>
        /// Determine what is a series
        /// </summary>
        /// <param name="pRegex"></param>
        /// <returns></returns>
        public bool ProcessEpisodeMySQL(string pRegex)
        {
            // declaration and initialisation
            bool bResult = true;
            Episode episode = null;
            DateTime dtDefault = new DateTime();

            // Programs still carrying this 1 January 1800 air date count as not yet examined, and
            // only those on TV channels are loaded below.
            dtDefault = new DateTime(1800, 1, 1, 0, 0, 0);

            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL) this.ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // get the listing
                    var lstProgram = (from p in mpTvDbMySQL.programs
                                     join s in mpTvDbMySQL.channels on p.idChannel equals s.idChannel
                                     where s.isTv == true && p.originalAirDate == dtDefault
                                     select p into o
                                     orderby o.startTime
                                     select o).ToList();

                    foreach (program programs in lstProgram)
                    {
                        // IsEpisode parses the description with the caller's regex into a
                        // description, episode name, series number and episode number.
                        episode = this.IsEpisode(programs.description, pRegex);

                        // test episode
                        if (episode.IsSeries == true && episode.IsSeries)
                        {
                            if (!string.IsNullOrEmpty(episode.Description))
                            {
                                programs.description = episode.Description;
                            }

                            if (!string.IsNullOrEmpty(episode.EpisodeName))
                            {
                                programs.episodeName = episode.EpisodeName;
                            }

                            if (!string.IsNullOrEmpty(episode.SeriesNumber))
                            {
                                programs.seriesNum = episode.SeriesNumber;
                            }

                            if (!string.IsNullOrEmpty(episode.EpisodeNumber))
                            {
                                programs.episodeNum = episode.EpisodeNumber;
                            }
                        }

                        // Set for every examined program, series or not, so it no longer matches
                        // the sentinel date and is skipped on the next run.
                        programs.originalAirDate = DateTime.Now;
                    }

                    // save changes
                    this.mpTvDbMySQL.SaveChanges();
                }

                return bResult;
            }
            catch (Exception exc)
            {
                // failure
                bResult = false;

                // add exception details
                throw new Exception("ProcessEpisode: error " + exc.Message + " " + exc.InnerException);
            }
        }

        /// <summary>
        /// truncate titles and process descriptions excess
        /// </summary>
        /// <returns></returns>
        public bool ProcessTruncationsMySQL()
        {
            // declaration and initialisation
            bool bResult = true;
            int iLocation = -1;
            string sDescription = null;
            string sTitle = null;

            // Selects TV programs whose description begins with "..." and whose title does not end
            // with "...". That is the shape of a title cut short, with its tail carried over into
            // the description. The tail is moved back onto the title.
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL) this.ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // get the listing
                    var lstProgram = (from p in mpTvDbMySQL.programs
                                     join s in mpTvDbMySQL.channels on p.idChannel equals s.idChannel
                                     where
                                         s.isTv == true && !p.title.EndsWith("...") && p.description.StartsWith("...")
                                     select p).ToList();

                    foreach (program programs in lstProgram)
                    {
                        sDescription = null;
                        sTitle = programs.title;

                        // check if description contains '...' - if so there is an excess from title
                        if (programs.description.StartsWith("..."))
                        {
                            // get the description behind the excess title
                            sDescription = programs.description.Substring(3);

                            // locate the end of the extension
                            iLocation = -1;
                            // Substring(3) dropped the leading "...". For example, title "The Big"
                            // with description "...Show: A story" gives "Show: A story". If
                            // FindExtensionEnd returns 4, the title becomes "The Big Show". The
                            // character at 4 is ':' rather than '[', so the description becomes "A
                            // story".
                            iLocation = this.FindExtensionEnd(sDescription);

                            // proceed if an extension was found
                            if (iLocation > 0)
                            {
                                // A result of 0 or below means no tail was found, and the program
                                // is left unchanged. The EndsWith test below stops the tail being
                                // appended twice when a title already has it. A '[' at the split
                                // point is kept as the start of the description instead of being
                                // dropped like other separators.
                                if (!string.IsNullOrEmpty(sDescription.Substring(0, iLocation)))
                                {
                                    // test if the title already has the text attached
                                    if (!programs.title.EndsWith(sDescription.Substring(0, iLocation)))
                                    {
                                        // add extension to title to end of title
                                        programs.title = sTitle + " " + sDescription.Substring(0, iLocation);
                                    }

                                    // test for special character which shouldn't be removed
                                    if (sDescription.Substring(iLocation, 1) == "[")
                                    {
                                        // extract description from [ on
                                        sDescription = sDescription.Substring(iLocation).Trim();
                                    }
                                    else
                                    {
                                        // extract description from character after location on
                                        sDescription = sDescription.Substring(iLocation + 1).Trim();
                                    }

                                    // write the description without the excess title
                                    programs.description = sDescription;
                                }
                            }
                        }
                    }

                    // save changes
                    this.mpTvDbMySQL.SaveChanges();
                }

                return bResult;
            }
            catch (Exception exc)
            {
                // failure
                bResult = false;

                // add exception details
                throw new Exception("ProcessTruncations: error " + exc.Message + " " + exc.InnerException);
            }
        }

        /// <summary>
        /// Purge any data with dates in the past
        /// </summary>
        /// <returns></returns>
        public bool PurgeDataMySQL()
        {
            // declaration and initialisation
            bool bResult = true;
            DateTime dtDate3 = DateTime.MinValue;

            history histories = new history();

            // generate boundary times
            dtDate3 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            // The boundary is midnight at the start of yesterday. For example, a run at 14:00 on
            // 10 March removes items from before 9 March 00:00 and keeps everything from 9 March
            // on.
            dtDate3 = dtDate3.AddDays(-1);

            try
            {
                // History, programs, cancelled schedules and schedules are all marked for removal
                // first and committed together by the single SaveChanges at the end.
                using (mpTvDbMySQL = (MpTvDbMySQL) this.ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // clean out all history from before today
                    List<history> lstHistory = new List<history>();
                    // History is judged by start time, so an entry that started before the
                    // boundary is removed even if it ended after it.
                    lstHistory = mpTvDbMySQL.histories.Where(p => p.startTime < dtDate3).ToList();
                    foreach (history Histories in lstHistory)
                    {
                        // load the history
                        histories = Histories;

                        // remove the program from the history
                        this.mpTvDbMySQL.histories.Remove(histories);
                    }

                    // clean out all obsolete programs from before today
                    List<program> lstPrograms = new List<program>();
                    lstPrograms = mpTvDbMySQL.programs.Where(p => p.startTime < dtDate3).ToList();
                    foreach (program programs in lstPrograms)
                    {
                        // remove the program
                        this.mpTvDbMySQL.programs.Remove(programs);
                    }

                    // clean out imminent schedules which have been cancelled
                    List<canceledschedule> lstCanceledSchedules = new List<canceledschedule>();
                    // Cancellations are judged by the cancelled occurrence's time, not by when
                    // they were made.
                    lstCanceledSchedules =
                        mpTvDbMySQL.canceledschedules.Where(p => p.cancelDateTime < dtDate3).ToList();
                    foreach (canceledschedule canceledschedules in lstCanceledSchedules)
                    {
                        // remove the canceled schedule
                        this.mpTvDbMySQL.canceledschedules.Remove(canceledschedules);
                    }

                    // clean out schedules which have no recordings and are overdue
                    List<schedule> lstSchedules = new List<schedule>();
                    // Only one-off schedules are purged, judged by their end time. Repeating
                    // schedules stay no matter how old they are.
                    lstSchedules =
                        mpTvDbMySQL.schedules.Where(p => p.scheduleType == (int)ScheduleType.Once && p.endTime < dtDate3).ToList();
                    // A separate query per schedule checks for linked recordings, and a schedule
                    // is kept while any recording still references its id.
                    foreach (schedule schedules in lstSchedules)
                    {
                        // definition
                        List<recording> lstRecordings = new List<recording>();

                        // look for any recordings linked to this schedule
                        lstRecordings =
                            mpTvDbMySQL.recordings.Where(p => p.idSchedule == schedules.id_Schedule).ToList();

                        // proceed to remove schedule if there are no recordings
                        if (lstRecordings.Count == 0)
                        {
                            // remove the schedule
                            this.mpTvDbMySQL.schedules.Remove(schedules);
                        }
                    }

                    // save changes
                    this.mpTvDbMySQL.SaveChanges();
                }

                return bResult;
            }
            catch (Exception exc)
            {
                // failure
                bResult = false;

                // add exception details
                throw new Exception("PurgeData: error " + exc.Message + " " + exc.InnerException);
            }
        }

        /// <summary>
        /// Reinstating a program
        /// </summary>
        /// <param name="pTypeViewProgram"></param>
        /// <returns></returns>
        public int ReinstateScheduleMySQL(TypeViewProgram pTypeViewProgram)
        {
            // declaration and initialisation
            int iResult = 1;
            // Returns 0 only when the user confirms. It returns 1 when the user chooses No, and in
            // that case no query or save is made.
            List<canceledschedule> lstCanceledSchedules = null;
            canceledschedule canceledschedules = null;
            List<program> lstPrograms = null;
            program programs = null;

            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL) this.ConnectSQL())
                {
                    // The confirmation dialog below appears while the context is already open, so
                    // the connection stays held until the user answers.
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // cancel the schedule
                    if (MessageBox.Show(
                                "You are about to reinstate a schedule." + "\n\n" + "Press Yes to confirm or No to abandon the edit.",
                                "Question",
                                MessageBoxButton.YesNo, 
                                MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        // get hold of the program
                        lstPrograms = new List<program>();
                        programs = new program();

                        // The program is looked up by the view's ProgramID. If no row matches,
                        // nothing is changed, yet the method still saves and returns 0.
                        lstPrograms = mpTvDbMySQL.programs.Where(p => p.idProgram == pTypeViewProgram.ProgramID).ToList();

                        // The state is written as the literal 32 and saved together with the
                        // removal of the cancellation.
                        if (lstPrograms.Count > 0)
                        {
                            // load the program
                            programs = lstPrograms.First();

                            // set the state to reinstate the schedule
                            programs.state = 32;

                            // cancel the schedule
                            lstCanceledSchedules = new List<canceledschedule>();
                            canceledschedules = new canceledschedule();

                            // A cancellation is matched on schedule, channel and a cancel time
                            // equal to the program's start. Only the first match is removed, so
                            // the occurrence at that exact time is recorded again.
                            lstCanceledSchedules = mpTvDbMySQL.canceledschedules.Where(
                                    p => p.idSchedule == pTypeViewProgram.ScheduleID &&
                                        p.idChannel == pTypeViewProgram.ChannelID &&
                                        p.cancelDateTime == programs.startTime).ToList();

                            if (lstCanceledSchedules.Count > 0)
                            {
                                canceledschedules = lstCanceledSchedules.First();

                                this.mpTvDbMySQL.canceledschedules.Remove(canceledschedules);
                            }
                        }

                        // save changes
                        this.mpTvDbMySQL.SaveChanges();

                        // success
                        iResult = 0;
                    }
                }

                return iResult;
            }
            catch (Exception exc)
            {
                // failure
                iResult = 1;

                // add exception details
                throw new Exception("ReinstateSchedule: error " + exc.Message + " " + exc.InnerException);
            }
            finally
            {
                // clear the selected program
                lstCanceledSchedules = null;
                canceledschedules = null;
            }
        }

        /// <summary>
        /// Clean out illegal characters from program detail.
        /// Some DBTV tools will perform actions on titles, description and episodenames which 
        /// include these illegal characters.
        /// </summary>
        /// <returns></returns>
        public bool RemoveIllegalCharactersMySQL()
        {
            // declaration and initialisation
            bool bResult = true;

            // Rewrites program titles in two passes and saves both passes with one SaveChanges.
            // The first pass replaces characters that are not allowed in Windows file names, plus
            // '!', with '-'. The second pass drops a trailing '-'.
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL) this.ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // first strip illegal stand-alone characters
                    List<program> lstPrograms = new List<program>();
                    // The Contains calls are translated into the database query, so only titles
                    // holding at least one of the ten characters are loaded.
                    lstPrograms = mpTvDbMySQL.programs.Where(p => p.title.Contains(":") || 
                                                                p.title.Contains("\\") || 
                                                                p.title.Contains("/") ||
                                                                p.title.Contains("*") || 
                                                                p.title.Contains("?") || 
                                                                p.title.Contains("\"") || 
                                                                p.title.Contains("<") || 
                                                                p.title.Contains(">") || 
                                                                p.title.Contains("!") || 
                                                                p.title.Contains("|")).ToList();
                    foreach (program programs in lstPrograms)
                    {
                        // Each Replace covers every occurrence, so "Who? Me!" becomes "Who- Me-".
                        programs.title = programs.title.Replace(":", "-");
                        programs.title = programs.title.Replace("\\", "-");
                        programs.title = programs.title.Replace("/", "-");
                        programs.title = programs.title.Replace("*", "-");
                        programs.title = programs.title.Replace("?", "-");
                        programs.title = programs.title.Replace("\"", "-");
                        programs.title = programs.title.Replace("<", "-");
                        programs.title = programs.title.Replace(">", "-");
                        programs.title = programs.title.Replace("!", "-");
                        programs.title = programs.title.Replace("|", "-");
                    }

                    // no lets check for any hyphens at the end of titles
                    List<program> lstProgramHyphens = new List<program>();
                    // This query filters on the title values held in the database.
                    lstProgramHyphens = mpTvDbMySQL.programs.Where(p => p.title.EndsWith("-")).ToList();

                    foreach (program programs in lstProgramHyphens)
                    {
                        // Only one trailing hyphen is removed per run, so "Show--" becomes
                        // "Show-".
                        programs.title = programs.title.Substring(0, programs.title.Length - 1);
                    }

                    // save changes
                    this.mpTvDbMySQL.SaveChanges();
                }

                return bResult;
            }
            catch (Exception exc)
            {
                // failure
                bResult = false;

                // add exception details
                throw new Exception("RemoveIllegalCharacters: error " + exc.Message + " " + exc.InnerException);
            }
        }
    }
}
