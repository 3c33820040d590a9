/*
 * Edits to the TV guide and schedule data go through here. The public dispatch methods read
 * StorageHelper.DataSourceType and call the SQL Server, MySQL or fallback SQL variant of the same
 * operation. The SQL Server variants each open a new MpTvDb context in a using block and load
 * entities through it. They change tracked entities and commit everything with a single
 * SaveChanges. Each of these using blocks assigns the shared mpTvDbSQLServer field, so the field
 * points at a disposed context once the block ends. The converter methods copy fields between the
 * entity types and the Common types that callers pass around.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region Save Program Methods

        /// <summary>
        /// Applies an edited start or end time to one programme and adjusts its neighbours in
        /// pProgramList, then saves the programme itself. pProgramList must be in time order and
        /// must hold pProgram by reference, because IndexOf is used to find the neighbours.
        /// Neighbours are changed only when the edit widens the programme; moving the start later
        /// or the end earlier saves the programme alone. A longer edit may take up at most the
        /// whole of one neighbour. Any exception, including an out-of-range neighbour index, is
        /// caught and returns false.
        /// </summary>
        public bool SaveProgram(List<Dorsavan.MediaDatabase.Common.TypeProgramCommon> pProgramList,
            Dorsavan.MediaDatabase.Common.TypeProgramCommon pProgram, String pTitle, DateTime pStartTime, DateTime pEndTime, int pState)
        {
            // Each backend call below assigns result in turn, so the value returned is whatever
            // the last call in the path returned. Earlier results are overwritten.
            bool result = true;
            int programIndex = 0;

            try
            {
                // IndexOf returns -1 when pProgram is not in the list. In that case the neighbour
                // lookups below index from -2 or 0, and no longer point at the real neighbours.
                programIndex = pProgramList.IndexOf(pProgram);

                // This is compared against pProgram.startTime, the value from before the edit,
                // which the caller has not yet changed.
                if (pStartTime < pProgram.startTime)
                {
                    // If the programme is first in the list, programIndex - 1 is -1 and the
                    // indexer throws, which the catch turns into false. Example with A 18:00-19:00
                    // and the edited programme B 19:00-20:00: a new start of 17:00 is before A
                    // begins, so the edit is refused here.
                    if (pStartTime < pProgramList[programIndex - 1].startTime)
                    {
                        System.Windows.MessageBox.Show("The start time you have specified is before the previous two programs." + "\n\nYou should either clear down the EPG or set the 'Always try to update' option to" +
                            " refresh the EPG.\n\nYou will need to do this well before any important recording are due or you" +
                            " some scheduled programs may fail to record.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        // Returns before any write has been made, so a start time that reaches
                        // past the previous programme leaves the database unchanged.
                        return false;
                    }
                    else if (pStartTime == pProgramList[programIndex - 1].startTime)
                    {
                        // Example: B's new start is 18:00, equal to A's start, so B takes over A's
                        // whole slot and A is deleted by id through the backend for the current
                        // source.
                        if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { result = RemoveProgramByIDSQLServer(pProgramList[programIndex - 1].idProgram); }
                        else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { result = RemoveProgramByIDMySQL(pProgramList[programIndex - 1].idProgram); }
                        else { result = RemoveProgramByIDSQL(pProgramList[programIndex - 1].idProgram); }
                        // The programme two places back exists only from index 2 upward. Its end
                        // time is moved to the new start so that no gap opens where A used to be.
                        if (programIndex >= 2)
                        {
                            // Because pStartTime equals A's start here, the earlier programme's
                            // new end is the time at which A used to begin.
                            if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { result = SaveProgramEndTimeSQLServer(pProgramList[programIndex - 2].idProgram, pStartTime); }
                            else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { result = SaveProgramEndTimeMySQL(pProgramList[programIndex - 2].idProgram, pStartTime); }
                            else { result = SaveProgramEndTimeSQL(pProgramList[programIndex - 2].idProgram, pStartTime); }
                        }
                    }
                    else if (pStartTime > pProgramList[programIndex - 1].startTime)
                    {
                        // Example: a new start of 18:30 for B falls inside A (18:00-19:00), so A
                        // is trimmed to end at 18:30 and is not deleted.
                        if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { result = SaveProgramEndTimeSQLServer(pProgramList[programIndex - 1].idProgram, pStartTime); }
                        else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { result = SaveProgramEndTimeMySQL(pProgramList[programIndex - 1].idProgram, pStartTime); }
                        else { result = SaveProgramEndTimeSQL(pProgramList[programIndex - 1].idProgram, pStartTime); }
                    }
                }
                // This mirrors the start-time block for the following programme, and is again
                // compared against the end time from before the edit. Any removal or trim done by
                // the start-time block is already committed if this block then returns false.
                if (pEndTime > pProgram.endTime)
                {
                    // Example with the next programme C 20:00-21:00: a new end for B of 21:30 goes
                    // past C's end and is refused. If B is the last entry, programIndex + 1 is out
                    // of range and the catch returns false.
                    if (pEndTime > pProgramList[programIndex + 1].endTime)
                    {
                        System.Windows.MessageBox.Show("The end time you have specified is after the next two programs." + "\n\nYou should either clear down the EPG or set the 'Always try to update' option to" +
                            " refresh the EPG.\n\nYou will need to do this well before any important recording are due or you" +
                            " some scheduled programs may fail to record.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation); return false;
                    }
                    else if (pEndTime == pProgramList[programIndex + 1].endTime)
                    {
                        // Example: a new end of 21:00 equals C's end, so C is deleted and B covers
                        // its slot.
                        if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { result = RemoveProgramByIDSQLServer(pProgramList[programIndex + 1].idProgram); }
                        else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { result = RemoveProgramByIDMySQL(pProgramList[programIndex + 1].idProgram); }
                        else { result = RemoveProgramByIDSQL(pProgramList[programIndex + 1].idProgram); }
                        // A programme after C exists only when programIndex + 2 is below Count. It
                        // is moved to start at the new end.
                        if (programIndex + 2 < pProgramList.Count)
                        {
                            if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { result = SaveProgramStartTimeSQLServer(pProgramList[programIndex + 2].idProgram, pEndTime); }
                            else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { result = SaveProgramStartTimeMySQL(pProgramList[programIndex + 2].idProgram, pEndTime); }
                            else { result = SaveProgramStartTimeSQL(pProgramList[programIndex + 2].idProgram, pEndTime); }
                        }
                    }
                    else if (pEndTime < pProgramList[programIndex + 1].endTime)
                    {
                        // Example: a new end of 20:30 falls inside C, so C now starts at 20:30.
                        if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { result = SaveProgramStartTimeSQLServer(pProgramList[programIndex + 1].idProgram, pEndTime); }
                        else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { result = SaveProgramStartTimeMySQL(pProgramList[programIndex + 1].idProgram, pEndTime); }
                        else { result = SaveProgramStartTimeSQL(pProgramList[programIndex + 1].idProgram, pEndTime); }
                    }
                }
                // The edited programme is written last, after its neighbours have been adjusted.
                // Its result is the value the method returns unless an exception occurs first.
                if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { result = SaveProgramSQLServer(pProgram.idProgram, pTitle, pStartTime, pEndTime, pState); }
                else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { result = SaveProgramMySQL(pProgram.idProgram, pTitle, pStartTime, pEndTime, pState); }
                else { result = SaveProgramSQL(pProgram.idProgram, pTitle, pStartTime, pEndTime, pState); }
            }
            catch(Exception){ result = false; }

            return result;
        }

        //* Delegates updating existing programs to the data source specific methods of this layer
        public bool SaveProgram(int pIdProgram, String pTitle, String pDescription, String pEpisodeName, String pSeriesNum, String pEpisodeNum)
        {
            // Starting at false, and with an empty catch, means any exception during dispatch is
            // reported to the caller as false.
            bool result = false;

            try
            {
                if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { result = SaveProgramSQLServer(pIdProgram, pTitle, pDescription, pEpisodeName, pSeriesNum, pEpisodeNum); }
                else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { result = SaveProgramMySQL(pIdProgram, pTitle, pDescription, pEpisodeName, pSeriesNum, pEpisodeNum); }
                else { result = SaveProgramSQL(pIdProgram, pTitle, pDescription, pEpisodeName, pSeriesNum, pEpisodeNum); }
            }
            catch (Exception) { }

            return result;
        }

        #endregion

        #region Schedule methods

        /// <summary>
        /// Dispatches schedule synchronisation to the backend for the current data source. result
        /// starts true and the empty catch leaves it unchanged, so an exception thrown during
        /// dispatch returns true.
        /// </summary>
        public bool SynchronizeSchedule()
        {
            bool result = true;

            try
            {
                if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { result = SynchronizeScheduleSQLServer(); }
                else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { result = SynchronizeScheduleMySQL(); }
                else { result = SynchronizeScheduleSQL(); }
            }
            catch (Exception) { }

            return result;
        }

        #endregion

        #region EPG Methods

        /// <summary>
        /// Passes the channel list to the backend toggle routine for the current data source.
        /// Exceptions are swallowed and the method returns nothing, so the caller gets no sign of
        /// success or failure.
        /// </summary>
        public void ToggleChannels(List<Dorsavan.MediaDatabase.Common.TypeChannel> pTypeChannels)
        {
            try 
	        {
                if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { ToggleChannelsSQLServer(pTypeChannels); }
                else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { ToggleChannelsMySQL(pTypeChannels); }
                else { ToggleChannelsSQL(pTypeChannels); }
	        }
	        catch (Exception) { }
        }

        /// <summary>
        /// Works like ToggleChannels for the favourite flag. Failures are likewise swallowed
        /// silently.
        /// </summary>
        public void ToggleFavouriteChannels(List<Dorsavan.MediaDatabase.Common.TypeChannel> pTypeChannels)
        {
            try
            {
                if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.SQLServer) { ToggleFavouriteChannelsSQLServer(pTypeChannels); }
                else if (Dorsavan.MediaDatabase.Storage.StorageHelper.DataSourceType == (int)Dorsavan.MediaDatabase.Common.DataSourceType.MySQL) { ToggleFavouriteChannelsMySQL(pTypeChannels); }
                else { ToggleFavouriteChannelsSQL(pTypeChannels); }
            }
            catch (Exception) { }
        }

       #endregion

        #region Connection Methods

        /// <summary>
        /// Exposes the shared context field. After any of the SQL Server methods below has run, it
        /// returns the context that their using block has already disposed.
        /// </summary>
        public MpTvDb PropMpTvDbSQLServer { get { return mpTvDbSQLServer; } set { mpTvDbSQLServer = value; } }

        /// <summary>
        /// Releases the shared context by dropping the field's reference, not by calling Dispose.
        /// It returns the field afterwards, which is null on both paths.
        /// </summary>
        public MpTvDb DisConnectMpTvDbSQLServer()
        {
            if (mpTvDbSQLServer != null)
            {
                mpTvDbSQLServer = null;
                // Forces a collection and then waits for finalizers, so the dropped context can be
                // reclaimed before the method returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // The field has just been set to null, or already was null, so callers always get null
            // back.
            return mpTvDbSQLServer;
        }

        /// <summary>
        /// Builds a new context, configures it from the application configuration and hands it to
        /// the caller. The caller owns the returned context and must dispose it.
        /// </summary>
        public MpTvDb ConnectMpTvDbSQLServer()
        {
            // This local has the same name as the field and hides it, so the shared field is not
            // changed by this method.
            MpTvDb mpTvDbSQLServer = new MpTvDb();

            // The ConnectionStrings indexer returns null for a missing name, so a missing MpTvDb
            // entry in the config file throws a NullReferenceException here.
            string lConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["MpTvDb"].ConnectionString;

            mpTvDbSQLServer.Database.Connection.ConnectionString = lConnectionString;
            // CommandTimeout is in seconds, so 900 allows each query fifteen minutes. The other
            // SQL Server methods in this file use the same value.
            mpTvDbSQLServer.Database.CommandTimeout = 900;

            return mpTvDbSQLServer;
        }

        #endregion

        #region Casting Methods

        /// <summary>
        /// Renames upcoming programmes that belong to a recurring schedule so their titles equal
        /// pScheduleName. It optionally flags today's unrecorded airings as conflicting. If no
        /// matching schedule exists, it returns true and changes nothing. Errors are rethrown
        /// wrapped, so false is never returned through the catch.
        /// </summary>
        public bool ConsolidateScheduleWithProgramsSQLServer(int? pScheduleID, string pScheduleName, string pProgramName, bool pIsTodayCheck)
        {
            bool result = true;
            Program lProgram = null;
            List<Schedule> lsSchedules = null;
            Schedule lSchedule = null;
            string lEpisodeName = null;

            try
            {
                // The using block assigns the shared field and disposes the context when it exits,
                // leaving the field pointing at a disposed context.
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    lsSchedules = new List<Schedule>();
                    lSchedule = new Schedule();
                    // Schedules of type Once are excluded, so only recurring schedules with the
                    // given id are consolidated.
                    lsSchedules = mpTvDbSQLServer.Schedules.Where(p => p.scheduleType != (int)Dorsavan.MediaDatabase.Common.ScheduleType.Once && p.id_Schedule == pScheduleID).ToList();
                    if (lsSchedules.Count > 0)
                    {
                        lSchedule = lsSchedules.First();

                        var EpisodePrograms = new List<Program>();
                        lProgram = new Program();

                        // Selects programmes that start after now. They must be on the schedule's
                        // own channel, unless the schedule type is EveryTimeOnEveryChannel, in
                        // which case every channel is included. The title must start with
                        // pProgramName but must not already equal pScheduleName. Example: with
                        // pProgramName "News" and pScheduleName "News Tonight", a title "News:
                        // Late" is renamed. A title already "News Tonight" is skipped, even though
                        // it also starts with "News".
                        foreach (Program eProgram in mpTvDbSQLServer.Programs.Where(p => p.startTime > DateTime.Now && (lSchedule.scheduleType == (int)Dorsavan.MediaDatabase.Common.ScheduleType.EveryTimeOnEveryChannel || (lSchedule.scheduleType != (int)Dorsavan.MediaDatabase.Common.ScheduleType.EveryTimeOnEveryChannel && p.idChannel == lSchedule.idChannel))
                            && p.title.StartsWith(pProgramName) && p.title != pScheduleName).ToList())
                        {
                            lProgram = eProgram;
                            // An existing episode name is kept. Only an empty one is filled from
                            // the title, and only before the title is overwritten below.
                            if (string.IsNullOrEmpty(lProgram.episodeName))
                            {
                                lEpisodeName = ExtractEpisode(lProgram.title);
                                if (!string.IsNullOrEmpty(lEpisodeName))
                                {
                                    lProgram.episodeName = lEpisodeName;
                                }
                            }
                            // Changing a tracked entity is enough; the single SaveChanges after
                            // the loop writes all renamed programmes together.
                            lProgram.title = pScheduleName;
                            // Only programmes airing today with state 0 are considered. Only when
                            // pIsTodayCheck is set do they get a conflict check.
                            if (pIsTodayCheck && globalMethod.IsToday(lProgram.startTime) && lProgram.state == 0)
                            {
                                var lCSs = new List<CanceledSchedule>();
                                CanceledSchedule lCS = new CanceledSchedule();
                                // A CanceledSchedule for this schedule, channel and exact start
                                // time means the airing was cancelled. Finding none marks the
                                // programme Conflicting.
                                lCSs = mpTvDbSQLServer.CanceledSchedules.Where(p => p.idSchedule == lSchedule.id_Schedule && p.idChannel == lSchedule.idChannel && p.cancelDateTime == lProgram.startTime).ToList();
                                if (lCSs.Count <= 0) { lProgram.state = Convert.ToInt32(Dorsavan.MediaDatabase.Common.ProgramState.Conflicting); }
                            }
                        }
                        // Called once after the loop, so either all tracked edits go to the
                        // database in this call or an exception is rethrown.
                        mpTvDbSQLServer.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                // The message and inner exception are flattened into text. Callers only see a
                // plain Exception with the method name prefixed.
                throw new Exception("ConsolidateScheduleWithPrograms: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lProgram = null;
                lsSchedules = null;
                lSchedule = null;
            }
            return result;
        }

        /// <summary>
        /// Copies every listed field from the Common programme into a new entity that is not
        /// attached to any context. A field added to either type has to be added here and in
        /// ConvertProgramToCommonSQLServer, or it keeps its default value.
        /// </summary>
        public Program ConvertCommonToProgramSQLServer(Dorsavan.MediaDatabase.Common.TypeProgramCommon pProgram)
        {
            Program lProgram = new Program();
            // A null input returns null, not an empty entity.
            if (pProgram != null)
            {
                lProgram.idProgram = pProgram.idProgram;
                lProgram.idChannel = pProgram.idChannel;
                lProgram.startTime = pProgram.startTime;
                lProgram.endTime = pProgram.endTime;
                lProgram.title = pProgram.title;
                lProgram.description = pProgram.description;
                lProgram.seriesNum = pProgram.seriesNum;
                lProgram.episodeNum = pProgram.episodeNum;
                lProgram.genre = pProgram.genre;
                lProgram.originalAirDate = pProgram.originalAirDate;
                lProgram.classification = pProgram.classification;
                lProgram.starRating = pProgram.starRating;
                lProgram.parentalRating = pProgram.parentalRating;
                lProgram.episodeName = pProgram.episodeName;
                lProgram.episodePart = pProgram.episodePart;
                lProgram.state = pProgram.state;
            }
            else { lProgram = null; }
            return lProgram;
        }

        /// <summary>
        /// Copies every listed schedule field from the Common type into a new, unattached entity. A
        /// null input returns null. The field list matches ConvertScheduleToCommonSQLServer, and
        /// the two must be kept in step.
        /// </summary>
        public Schedule ConvertCommonToScheduleSQLServer(Dorsavan.MediaDatabase.Common.TypeScheduleCommon pSchedule)
        {
            Schedule lSchedule = new Schedule();
            if (pSchedule != null)
            {
                lSchedule.id_Schedule = pSchedule.id_Schedule;
                lSchedule.idChannel = pSchedule.idChannel;
                lSchedule.scheduleType = pSchedule.scheduleType;
                lSchedule.programName = pSchedule.programName;
                lSchedule.startTime = pSchedule.startTime;
                lSchedule.endTime = pSchedule.endTime;
                lSchedule.maxAirings = pSchedule.maxAirings;
                lSchedule.priority = pSchedule.priority;
                lSchedule.directory = pSchedule.directory;
                lSchedule.quality = pSchedule.quality;

                lSchedule.keepMethod = pSchedule.keepMethod;
                lSchedule.keepDate = pSchedule.keepDate;
                lSchedule.preRecordInterval = pSchedule.preRecordInterval;
                lSchedule.postRecordInterval = pSchedule.postRecordInterval;
                lSchedule.canceled = pSchedule.canceled;
                lSchedule.recommendedCard = pSchedule.recommendedCard;
                lSchedule.series = pSchedule.series;
                lSchedule.idParentSchedule = pSchedule.idParentSchedule;
            }
            else { lSchedule = null; }
            return lSchedule;
        }

        /// <summary>
        /// Copies an entity programme into a new Common programme with the same fields as
        /// ConvertCommonToProgramSQLServer. A null input returns null.
        /// </summary>
        public Dorsavan.MediaDatabase.Common.TypeProgramCommon ConvertProgramToCommonSQLServer(Program pProgram)
        {
            Dorsavan.MediaDatabase.Common.TypeProgramCommon lProgram = new Dorsavan.MediaDatabase.Common.TypeProgramCommon();
            if (pProgram != null)
            {
                lProgram.idProgram = pProgram.idProgram;
                lProgram.idChannel = pProgram.idChannel;
                lProgram.startTime = pProgram.startTime;
                lProgram.endTime = pProgram.endTime;
                lProgram.title = pProgram.title;
                lProgram.description = pProgram.description;
                lProgram.seriesNum = pProgram.seriesNum;
                lProgram.episodeNum = pProgram.episodeNum;
                lProgram.genre = pProgram.genre;
                lProgram.originalAirDate = pProgram.originalAirDate;
                lProgram.classification = pProgram.classification;
                lProgram.starRating = pProgram.starRating;
                lProgram.parentalRating = pProgram.parentalRating;
                lProgram.episodeName = pProgram.episodeName;
                lProgram.episodePart = pProgram.episodePart;
                lProgram.state = pProgram.state;
            }
            else { lProgram = null; }
            return lProgram;
        }

        /// <summary>
        /// Copies an entity schedule into a new Common schedule with the same field list as
        /// ConvertCommonToScheduleSQLServer. A null input returns null.
        /// </summary>
        public Dorsavan.MediaDatabase.Common.TypeScheduleCommon ConvertScheduleToCommonSQLServer(Schedule pSchedule)
        {
            Dorsavan.MediaDatabase.Common.TypeScheduleCommon lSchedule = new Dorsavan.MediaDatabase.Common.TypeScheduleCommon();
            if (pSchedule != null)
            {
                lSchedule.id_Schedule = pSchedule.id_Schedule;
                lSchedule.idChannel = pSchedule.idChannel;
                lSchedule.scheduleType = pSchedule.scheduleType;
                lSchedule.programName = pSchedule.programName;
                lSchedule.startTime = pSchedule.startTime;
                lSchedule.endTime = pSchedule.endTime;
                lSchedule.maxAirings = pSchedule.maxAirings;
                lSchedule.priority = pSchedule.priority;
                lSchedule.directory = pSchedule.directory;
                lSchedule.quality = pSchedule.quality;
                lSchedule.keepMethod = pSchedule.keepMethod;
                lSchedule.keepDate = pSchedule.keepDate;
                lSchedule.preRecordInterval = pSchedule.preRecordInterval;
                lSchedule.postRecordInterval = pSchedule.postRecordInterval;
                lSchedule.canceled = pSchedule.canceled;
                lSchedule.recommendedCard = pSchedule.recommendedCard;
                lSchedule.series = pSchedule.series;
                lSchedule.idParentSchedule = pSchedule.idParentSchedule;
            }
            else { lSchedule = null; }
            return lSchedule;
        }

        #endregion

        #region Edit Methods

        /// <summary>
        /// Updates episode name, episode number and series number of one programme. It returns 0
        /// when it completes, 2 when nothing changed, and throws a wrapped exception on failure.
        /// </summary>
        public int EditProgramSQLServer(Dorsavan.MediaDatabase.Common.TypeViewProgram pTypeViewProgram, string pEpisodeName, string pEpisodeNumber, string pSeriesNumber)
        {
            int result = 1;
            bool lSaveChanges = true;
            List<Program> lsPrograms = new List<Program>();
            Program lProgram = new Program();

            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // The programme is looked up by the view's ProgramID. If nothing matches, no
                    // field is edited, SaveChanges has nothing to write and the method still
                    // returns 0.
                    lsPrograms = mpTvDbSQLServer.Programs.Where(p => p.idProgram == pTypeViewProgram.ProgramID).ToList();
                    if (lsPrograms.Count > 0) { lProgram = lsPrograms.First(); }

                    // Strings are compared with ==, which is ordinal. A null on one side and an
                    // empty string on the other count as a change, and so does a difference in
                    // case.
                    if (lsPrograms.Count > 0 && pEpisodeName == lProgram.episodeName && pEpisodeNumber == lProgram.episodeNum && pSeriesNumber == lProgram.seriesNum) { lSaveChanges = false; }
                    if (!lSaveChanges)
                    {
                        System.Windows.MessageBox.Show("You have not made any changes." + "\n\nPlease make changes and try again or press Cancel to abandon the edit."
                            , "Information", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        result = 2;
                    }
                    else if(lsPrograms.Count > 0)
                    {
                        lProgram.episodeName = pEpisodeName;
                        lProgram.episodeNum = pEpisodeNumber;
                        lProgram.seriesNum = pSeriesNumber;
                    }
                    // The message box above and this save both run inside the using block, so the
                    // context stays open while the dialog waits for the user.
                    if (lSaveChanges) { mpTvDbSQLServer.SaveChanges(); }

                    if (lSaveChanges) { result = 0; }
                }
            }
            catch (Exception ex)
            {
                result = 1;
                // The catch sets result and then throws, so callers see the exception, never the
                // value 1.
                throw new Exception("SaveProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lsPrograms = null;
                lProgram = null;
            }
            return result;
        }

        /// <summary>
        /// Updates the title and episode name of one programme found by the view's ProgramID. It
        /// returns 2 when both match the stored values, and shows the no-changes message in that
        /// case. Otherwise it returns 0, including when the id matches nothing. Failures are
        /// rethrown wrapped.
        /// </summary>
        public int EditProgramNameSQLServer(Dorsavan.MediaDatabase.Common.TypeViewProgram pTypeViewProgram, string pProgramName, string pEpisodeName)
        {
            int lResult = 1;
            bool lSaveChanges = true;
            List<Program> lsPrograms = new List<Program>();
            Program lProgram = new Program();

            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    lsPrograms = mpTvDbSQLServer.Programs.Where(p => p.idProgram == pTypeViewProgram.ProgramID).ToList();
                    if (lsPrograms.Count > 0) { lProgram = lsPrograms.First(); }

                    // Uses the same ordinal comparison rule as EditProgramSQLServer: both fields
                    // must match exactly to count as no change.
                    if (lsPrograms.Count > 0 && pProgramName == lProgram.title && pEpisodeName == lProgram.episodeName) { lSaveChanges = false; }
                    if (!lSaveChanges)
                    {
                        System.Windows.MessageBox.Show("You have not made any changes." + "\n\nPlease make changes and try again or press Cancel to abandon the edit."
                            , "Information", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        lResult = 2;
                    }
                    else if(lsPrograms.Count > 0)
                    {
                        lProgram.title = pProgramName;
                        lProgram.episodeName = pEpisodeName;
                    }
                    // The entity modified above is tracked by this context, so this call writes
                    // the new title and episode name.
                    if (lSaveChanges) { mpTvDbSQLServer.SaveChanges(); }

                    if (lSaveChanges) { lResult = 0; }
                }
            }
            catch (Exception ex)
            {
                lResult = 1;
                throw new Exception("SaveProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lsPrograms = null;
                lProgram = null;
            }
            return lResult;
        }

        /// <summary>
        /// Asks for confirmation and then adds a one-time schedule for the programme shown in the
        /// view. It also marks that programme as Scheduled and deletes a matching cancellation
        /// record if one is found. It returns 0 after saving and 1 when the user answers No.
        /// Failures are rethrown wrapped.
        /// </summary>
        public int EditScheduleSQLServer(Dorsavan.MediaDatabase.Common.TypeViewProgram pTypeViewProgram)
        {
            int result = 1;
            List<CanceledSchedule> lsCSchedules = null;
            Dorsavan.MediaDatabase.Common.TypeSetting lSettings = new Dorsavan.MediaDatabase.Common.TypeSetting();
            CanceledSchedule lCSchedule = null;
            List<Program> lsPrograms = null;
            Program lProgram = null;
            List<Schedule> lsSchedules = new List<Schedule>();
            Schedule lSchedule = new Schedule();

            try
            {
                // Settings are read before the context opens. The pre- and post-record intervals
                // of the new schedule come from them.
                lSettings = GetSettings();
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // Answering No skips the whole block, so nothing is added and result stays 1.
                    if (System.Windows.MessageBox.Show("You are about to add a new schedule." +
                        "\n\nPress Yes to confirm or No to abandon the edit.", "Question", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        // The view's channel and times are converted with Convert. A value that
                        // cannot be converted throws, and the catch rethrows it wrapped.
                        lSchedule.idChannel = Convert.ToInt32(pTypeViewProgram.ChannelID);
                        lSchedule.startTime = Convert.ToDateTime(pTypeViewProgram.StartTime);
                        lSchedule.endTime = Convert.ToDateTime(pTypeViewProgram.EndTime);
                        lSchedule.scheduleType = Convert.ToInt32(Dorsavan.MediaDatabase.Common.ScheduleType.Once);
                        lSchedule.programName = pTypeViewProgram.ProgramName;

                        lSchedule.preRecordInterval = lSettings.PreRecordInterval;
                        lSchedule.postRecordInterval = lSettings.PostRecordInterval;
                        // The fields from here down are set to fixed values, not taken from the
                        // view or from settings.
                        lSchedule.maxAirings = int.MaxValue;
                        lSchedule.priority = 0;
                        lSchedule.quality = 73;
                        lSchedule.keepMethod = 0;
                        lSchedule.keepDate = Convert.ToDateTime("2000-01-01");
                        lSchedule.canceled = Convert.ToDateTime("2000-01-01");
                        lSchedule.recommendedCard = -1;
                        lSchedule.series = false;
                        lSchedule.idParentSchedule = -1;
                        lSchedule.directory = "";

                        // Add only stages the new schedule. It and the edits below are written by
                        // the single SaveChanges call at the end.
                        mpTvDbSQLServer.Schedules.Add(lSchedule);

                        lsPrograms = new List<Program>();
                        lProgram = new Program();
                        // If the programme id is not found, the schedule is still added and saved,
                        // but no programme state changes.
                        lsPrograms = mpTvDbSQLServer.Programs.Where(p => p.idProgram == pTypeViewProgram.ProgramID).ToList();
                        if (lsPrograms.Count > 0)
                        {
                            lProgram = lsPrograms.First();

                            lProgram.state = Convert.ToInt32(Dorsavan.MediaDatabase.Common.ProgramState.Scheduled);
                            lsCSchedules = new List<CanceledSchedule>();
                            lCSchedule = new CanceledSchedule();
                            // The lookup is keyed on the new schedule's id, its channel and the
                            // programme's exact start time. Only the first match is removed.
                            lsCSchedules = mpTvDbSQLServer.CanceledSchedules.Where(p => p.idSchedule == lSchedule.id_Schedule && p.idChannel == lSchedule.idChannel && p.cancelDateTime == lProgram.startTime).ToList();
                            if (lsCSchedules.Count > 0)
                            {
                                lCSchedule = lsCSchedules.First();
                                mpTvDbSQLServer.CanceledSchedules.Remove(lCSchedule);
                            }
                        }
                        // One commit covers the new schedule, the state change and any removal, so
                        // all of them fail together if it throws.
                        mpTvDbSQLServer.SaveChanges();

                        result = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 1;
                throw new Exception("EditSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lsCSchedules = null;
                lCSchedule = null;
                lSchedule = null;
            }
            return result;
        }

        /// <summary>
        /// Renames a recurring schedule, one whose scheduleType is greater than 0, after a Yes/No
        /// confirmation. It returns 0 when it completes, whether or not anything was renamed.
        /// Failures are rethrown wrapped.
        /// </summary>
        public int EditScheduleNameSQLServer(Dorsavan.MediaDatabase.Common.TypeSchedule pTypeSchedule, string pProgramName)
        {
            int result = 1;
            bool lSaveChanges = true;
            List<Schedule> lsSchedules = new List<Schedule>();
            Schedule lSchedule = new Schedule();

            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // Only schedules with scheduleType above 0 and the given ScheduleID match. If
                    // none match, lSchedule stays an unattached new entity.
                    lsSchedules = mpTvDbSQLServer.Schedules.Where(p => p.scheduleType > 0 && p.id_Schedule == pTypeSchedule.ScheduleID).ToList();
                    if (lsSchedules.Count > 0) { lSchedule = lsSchedules.First(); }

                    if (!lSaveChanges)
                    {
                        System.Windows.MessageBox.Show("You have not made any changes." + "\n\nPlease make changes and try again or press Cancel to abandon the edit."
                            , "Information", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        result = 2;
                    }
                    else
                    {
                        // The && operands are evaluated left to right, so the dialog is shown
                        // before the count is checked. The user is asked even when no schedule
                        // matched, and in that case nothing is saved.
                        if (lSaveChanges && System.Windows.MessageBox.Show("You are about to change a schedule name to consolidate all episodes for this series." +
                            " This cannot be undone.\n\nPress Yes to confirm or No to abandon the edit.", "Question", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes
                            && lsSchedules.Count > 0)
                        {
                            lSchedule.programName = pProgramName;
                            mpTvDbSQLServer.SaveChanges();
                        }

                        // Set on every path through this branch, so answering No or having no
                        // match still returns 0.
                        result = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 1;
                throw new Exception("EditScheduleName: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lsSchedules = null;
                lSchedule = null;
            }
            return result;
        }

        #endregion

        #region Get Data Methods

        /// <summary>
        /// Returns the TV channels that have EPG grabbing enabled, ordered by sortOrder, as Common
        /// TypeChannel values. Failures are rethrown wrapped, so the empty list set in the catch
        /// never reaches the caller.
        /// </summary>
        public List<Dorsavan.MediaDatabase.Common.TypeChannel> GetChannelsSQLServer()
        {
            List<Dorsavan.MediaDatabase.Common.TypeChannel> lTypeChannels = new List<Dorsavan.MediaDatabase.Common.TypeChannel>();
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    var lChannels = new List<Channel>();
                    // ToList runs the query in full before the loop starts, so the context is not
                    // still reading while the Common objects are built.
                    foreach (Channel lChannel in mpTvDbSQLServer.Channels.Where(p => p.isTv == true && p.grabEpg == true).OrderBy(o => o.sortOrder).ToList())
                    {
                        Dorsavan.MediaDatabase.Common.TypeChannel lTypeChannel = new Dorsavan.MediaDatabase.Common.TypeChannel();
                        // Each TypeChannel is built from eight channel columns passed in
                        // constructor order. Changing either side's parameter order changes which
                        // value lands in which field.
                        lTypeChannel = new Dorsavan.MediaDatabase.Common.TypeChannel(lChannel.displayName, lChannel.lastGrabTime, lChannel.visibleInGuide, lChannel.isTv, lChannel.grabEpg, lChannel.idChannel, lChannel.sortOrder, lChannel.externalId);
                        lTypeChannels.Add(lTypeChannel);
                    }
                }
            }
            catch (Exception ex)
            {
                lTypeChannels = new List<Dorsavan.MediaDatabase.Common.TypeChannel>();
                // The channel list is rebuilt in the catch but then discarded by the throw.
                // Callers only receive the wrapped exception.
                throw new Exception("GetChannels: error " + ex.Message + " " + ex.InnerException);
            }
            return lTypeChannels;
        }

        #endregion
    }
}
