/*
 * Queries a TV database through an MpTvDb context for programs and finished recordings, joining
 * each row to its channel on idChannel and shaping the results into entity lists or view objects.
 * Each method opens its own context in a using block assigned to the shared mpTvDbSQLServer field,
 * sets a 900-second command timeout and materialises results before the context is disposed. The
 * future-program search also looks up a schedule per row, checks for a matching cancellation and
 * turns the recording state into a type label. Every caught exception is rethrown as a plain
 * Exception whose text starts with the method name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorsavan.MediaDatabase.Common;

namespace Dorsavan.MediaDatabase.DataManager
{
    /// <summary>
    /// Class with common methods
    /// </summary>
    public partial class GlobalMethodClass : IDisposable
    {
        #region Program

        #region GetProgram
        /// <summary>
        /// Gets the program list
        /// </summary>
        public List<Program> GetProgramSQLServer(string pColon)
        {
            List<Program> programQueries = new List<Program>();
            try
            {
                // The shared field is reassigned on every call and still refers to the disposed
                // context once the block ends.
                using ( mpTvDbSQLServer = new MpTvDb())
                {
                    // The timeout is in seconds, so each command may run up to 15 minutes.
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // The inner join drops programs without a matching channel, and the filter
                    // keeps only TV channels whose title contains the given text; ordering happens
                    // in the query before ToList runs it.
                    programQueries = mpTvDbSQLServer.Programs.Join(mpTvDbSQLServer.Channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s })
                        .Where(h => h.s.isTv == true && h.p.title.Contains(pColon))
                        .Select(h => h.p).OrderBy(o => o.title).ToList();
                }
            }
            catch (Exception ex)
            {
                programQueries = new List<Program>();

                // The message joins the method name, the caught message and the inner exception's
                // text, which is empty when there is none; the caught exception itself is not
                // attached.
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }

            return programQueries;
        }
        /// <summary>
        /// Gets the program list
        /// </summary>
        public List<Program> GetProgramSQLServer(int pMinTitleLength)
        {
            List<Program> programQueries = new List<Program>();
            Program program = new Program();
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // Titles shorter than the minimum are dropped: with 3, "News" (4 characters)
                    // stays and "TV" (2) is excluded; zero or a negative value keeps every TV
                    // program.
                    programQueries = mpTvDbSQLServer.Programs.Join(mpTvDbSQLServer.Channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s })
                        .Where(h => h.s.isTv == true && h.p.title.Length >= pMinTitleLength)
                        .Select(h => h.p).OrderBy(o => o.title).ToList();
                }
            }
            catch (Exception ex)
            {
                programQueries = new List<Program>();

                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }

            return programQueries;
        }
        #endregion

        #region GetPrograms
        /// <summary>
        /// Gets the program list
        /// </summary>
        public List<TypeViewProgram> GetProgramsSQLServer(string pSearchCriteria)
        {
            List<TypeViewProgram> programs = new List<TypeViewProgram>();
            TypeViewProgram typeViewProgram;
            string types = null;
            string startTimeTypeView = null;
            int? idSchedule;
            idSchedule = null;
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                { 
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // Both sides are upper-cased so the match ignores case, only programs starting
                    // after the local current time are kept, and no isTv filter is applied; the
                    // query runs when ToList is called below.
                    var program = mpTvDbSQLServer.Programs.Join(mpTvDbSQLServer.Channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s })
                       .Where(h => h.p.title.ToUpper().Contains(pSearchCriteria.ToUpper()) && h.p.startTime > System.DateTime.Now)
                       .Select(h => new { h.s, h.p }).OrderBy(o => o.p.startTime).ThenBy(o => o.p.title);
                    foreach (var programQueries in program.ToList())
                    {
                        Schedule schedule = null;
                        // Resetting per iteration keeps one program's schedule id and label from
                        // carrying over to the next.
                        idSchedule = null;
                        types = null;
                        // A null schedule leaves both the type label and the schedule id null for
                        // this row.
                        schedule = ConvertCommonToScheduleSQLServer(GetScheduleSQLServer(programQueries.p));
                        if (schedule != null)
                        {
                            List<CanceledSchedule> canceledSchedule = new List<CanceledSchedule>();
                            CanceledSchedule canceledScheduleRecord = new CanceledSchedule();
                            // A cancellation applies only when its schedule, channel and
                            // cancelDateTime all equal this program's start; this runs one extra
                            // query per scheduled program while the context is still open.
                            canceledSchedule = mpTvDbSQLServer.CanceledSchedules.Where(p => p.idSchedule == schedule.id_Schedule && p.idChannel == schedule.idChannel && p.cancelDateTime == programQueries.p.startTime).ToList();
                            if (canceledSchedule.Count > 0)
                            {
                                // A cancellation takes precedence over the program's state.
                                types = "Cancelled";
                            }
                            else
                            {
                                // State None gives no label, Once gives "Once", and any other
                                // value takes the label that GetScheduleType derives from the
                                // schedule's type.
                                switch (programQueries.p.state)
                                {
                                    case (int)RecordingState.None:
                                        types = null;
                                        break;
                                    case (int)RecordingState.Once:
                                        types = "Once";
                                        break;
                                    default:
                                        types = GetScheduleType(schedule.scheduleType);
                                        break;
                                }
                            }
                            idSchedule = schedule.id_Schedule;

                        }
                        TypeViewProgram typeView = new TypeViewProgram();
                        startTimeTypeView = SetTimes(programQueries.p.startTime, programQueries.p.endTime);
                        // The channel's display name and id come from the joined channel row, the
                        // rest from the program.
                        typeViewProgram = new TypeViewProgram(programQueries.s.displayName, programQueries.p.title, types, programQueries.p.startTime, programQueries.p.endTime,
                            startTimeTypeView, programQueries.p.episodeName, programQueries.p.seriesNum, programQueries.p.episodeNum, programQueries.p.idProgram, idSchedule, programQueries.s.idChannel, programQueries.p.state);
                        programs.Add(typeViewProgram);
                    }
                }
            }
            catch (Exception ex)
            {
                programs = new List<TypeViewProgram>();

                throw new Exception("GetPrograms: error " + ex.Message + " " + ex.InnerException);
            }
            // The in-memory sort by the view's StartTime and ProgramName runs only when no
            // exception was thrown.
            programs = programs.OrderBy(o => o.StartTime).ThenBy(o => o.ProgramName).ToList();
            return programs;
        }
        #endregion
        #endregion

        #region Recordings
        /// <summary>
        /// Gets the Recordings List
        /// </summary>
        public List<TypeViewRecordings> GetRecordingsSQLServer()
        {
            List<TypeViewRecordings> recordings = new List<TypeViewRecordings>();
            string startTimeTypeView = null;
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // Only recordings with isRecording false are kept, joined to their channel
                    // without any TV filter.
                    var recording = mpTvDbSQLServer.Recordings.Join(mpTvDbSQLServer.Channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s })
                        .Where(h => h.p.isRecording == false);
                    // The query orders by title and then start time before the rows are read.
                    foreach (var recordingQueries in recording.Select(h => new { h.s, h.p }).OrderBy(o => o.p.title).ThenBy(o => o.p.startTime).ToList())
                    {
                        TypeViewRecordings typeViewRecording = new TypeViewRecordings();
                        // The display time text is built from both start and end, though only the
                        // start time is passed separately below.
                        startTimeTypeView = SetTimes(recordingQueries.p.startTime, recordingQueries.p.endTime);
                        typeViewRecording = new TypeViewRecordings(recordingQueries.s.displayName, recordingQueries.p.title, recordingQueries.p.startTime,
                                                                startTimeTypeView, recordingQueries.p.episodeName, recordingQueries.p.seriesNum, recordingQueries.p.episodeNum);
                        recordings.Add(typeViewRecording);
                    }
                }
            }
            catch (Exception ex)
            {
                recordings = new List<TypeViewRecordings>();

                throw new Exception("GetRecordings: error " + ex.Message + " " + ex.InnerException);
            }
            // Sorting again in memory uses the view's ProgramName and StartTime properties rather
            // than the database columns.
            recordings = recordings.OrderBy(o => o.ProgramName).ThenBy(o => o.StartTime).ToList();
            return recordings;
        }
        #endregion
    }
}
