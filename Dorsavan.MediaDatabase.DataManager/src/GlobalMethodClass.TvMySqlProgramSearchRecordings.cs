/*
 * Reads upcoming TV programs and finished recordings from a MySQL TV database and turns them into
 * view rows for display. GetProgramsMySQL finds programs that have not started yet and whose title
 * contains the search text in any case, joins each to its channel, and labels it with a schedule
 * status taken from GetScheduleMySQL and the canceled-schedule table. GetRecordingsMySQL lists
 * recordings that are not in progress, each with its channel name. Both methods open a new context
 * through ConnectSQL, keep it in the shared mpTvDbMySQL field until their using block disposes it,
 * and turn any failure into a new Exception whose message starts with the method name.
 */
namespace Dorsavan.MediaDatabase.DataManager
{    
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Data;
    using System.Data.SQLite;
    using System.Linq;
    using Dorsavan.MediaDatabase.Common;

    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Shared by both methods and live only inside each method's using block; after that block
        /// it still refers to the disposed context.
        /// </summary>
        private MpTvDbMySQL mpTvDbMySQL;

        /// <summary>
        /// An empty search string matches every title, so it returns all programs that have not
        /// started yet.
        /// </summary>
        public List<Dorsavan.MediaDatabase.Common.TypeViewProgram> GetProgramsMySQL(string pSearchCriteria)
        {
            List<Dorsavan.MediaDatabase.Common.TypeViewProgram> viewPrograms = new List<Common.TypeViewProgram>();
            Dorsavan.MediaDatabase.Common.TypeViewProgram viewProgramsType;
            string scheduleType = null;
            string startEndTimes = null;
            long? idSchedule = null;
            schedule schedule;

            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    // The timeout is in seconds, so queries get 900 s (fifteen minutes) before
                    // they fail.
                    mpTvDbMySQL.Database.CommandTimeout = 900;
                    var ProgramSearchQueries =
                        from p in mpTvDbMySQL.programs
                        join s in mpTvDbMySQL.channels on p.idChannel equals s.idChannel
                        where p.title.ToUpper().Contains(pSearchCriteria.ToUpper()) && (p.startTime > DateTime.Now)
                        orderby p.startTime, p.title
                        select new { s, p };

                    foreach (var programQueries in ProgramSearchQueries.ToList())
                    {
                        // These are reset for each program so one program's status and schedule id
                        // do not carry over to the next.
                        scheduleType = null;
                        idSchedule = null;
                        // A null schedule means nothing is scheduled for this program;
                        // scheduleType stays null and idSchedule becomes 0 when converted below.
                        schedule = ConvertCommonToScheduleSQL(GetScheduleMySQL(programQueries.p));
                        if (schedule != null)
                        {
                            List<canceledschedule> cancelSchedules = new List<canceledschedule>();
                            canceledschedule cancelSchedule = new canceledschedule();
                            // A cancellation counts only for this occurrence, matched by schedule
                            // id, channel and a cancel time equal to the program's start time.
                            cancelSchedules = mpTvDbMySQL.canceledschedules.Where(p => p.idSchedule == schedule.id_Schedule
                                && p.idChannel == schedule.idChannel
                                && p.cancelDateTime == programQueries.p.startTime).ToList();
                            if (cancelSchedules.ToList().Count > 0)
                            {
                                scheduleType = "Cancelled";
                            }
                            else
                            {
                                // For example, state 32 gives "Once" whatever the schedule type
                                // is, state 0 gives no label, and any other state takes its label
                                // from the schedule's own type.
                                switch (programQueries.p.state)    
                                {
                                    case 0:
                                        scheduleType = null;
                                        break;
                                    case 32:
                                        scheduleType = "Once";
                                        break;
                                    default:
                                        scheduleType = GetScheduleType(schedule.scheduleType);
                                        break;
                                }
                            }
                            idSchedule = schedule.id_Schedule;
                        }

                        Dorsavan.MediaDatabase.Common.TypeViewProgram viewProgramType = new Common.TypeViewProgram();
                        startEndTimes = SetTimes(programQueries.p.startTime, programQueries.p.endTime);
                        viewProgramsType = new Common.TypeViewProgram(programQueries.s.displayName, programQueries.p.title,
                            scheduleType, programQueries.p.startTime, programQueries.p.endTime, startEndTimes, programQueries.p.episodeName,
                            programQueries.p.seriesNum, programQueries.p.episodeNum, Convert.ToInt32(programQueries.p.idProgram), Convert.ToInt32(idSchedule), Convert.ToInt32(programQueries.s.idChannel), Convert.ToInt32(programQueries.p.state));
                        viewPrograms.Add(viewProgramsType);                        
                    }
                    
                }

            }
            catch (Exception ex)
            {
               viewPrograms = new List<Common.TypeViewProgram>();
               // Any partial list is discarded. The new exception keeps only the message and the
               // inner exception's text, not the original exception object.
               throw new System.Exception("GetPrograms: error " + ex.Message + " " + ex.InnerException);
            }
            // The rows are sorted again in memory by their view properties, start time first and
            // then name.
            viewPrograms = viewPrograms.OrderBy(o => o.StartTime).ThenBy(o => o.ProgramName).ToList(); ;

            return viewPrograms;
        }

        public List<Dorsavan.MediaDatabase.Common.TypeViewRecordings> GetRecordingsMySQL()
        {
            List<Dorsavan.MediaDatabase.Common.TypeViewRecordings> viewRecordings = new List<Common.TypeViewRecordings>();
            string startEndTimes = null;
            
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;
                    var ProgramSearchQueries =
                        from p in mpTvDbMySQL.recordings
                        join s in mpTvDbMySQL.channels on p.idChannel equals s.idChannel
                        where p.isRecording == false
                        orderby p.title, p.startTime
                        select new { s, p };

                    foreach (var programQueries in ProgramSearchQueries.ToList())
                    {

                        Dorsavan.MediaDatabase.Common.TypeViewRecordings viewRecordingType = new Common.TypeViewRecordings();
                        startEndTimes = SetTimes(programQueries.p.startTime, programQueries.p.endTime);
                        // Only the start time and the combined time text are passed; the end time
                        // appears only inside that text.
                        viewRecordingType = new Common.TypeViewRecordings(programQueries.s.displayName, programQueries.p.title,
                            programQueries.p.startTime, startEndTimes, programQueries.p.episodeName,
                            programQueries.p.seriesNum, programQueries.p.episodeNum);
                        viewRecordings.Add(viewRecordingType);
                        
                    }

                }

            }
            catch (Exception ex)
            {
                viewRecordings = new List<Common.TypeViewRecordings>();
                // A failure drops all rows and is reported under the "GetRecordings" prefix.
                throw new System.Exception("GetRecordings: error " + ex.Message + " " + ex.InnerException);
            }
            // Sorted by name and then start time, so all recordings of one title are listed
            // together in date order.
            viewRecordings = viewRecordings.OrderBy(o => o.ProgramName).ThenBy(o => o.StartTime).ToList(); ;
                         
            return viewRecordings;
        }
   }
}
