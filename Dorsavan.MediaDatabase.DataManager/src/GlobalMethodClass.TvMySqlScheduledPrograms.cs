/*
 * Reads upcoming and scheduled TV programs from a MySQL-backed database context and turns the rows
 * into TypeViewProgram and TypeSchedule objects for display. All three overloads of
 * GetScheduleMySQL follow the same path. Each one opens a context through ConnectSQL into the
 * shared mpTvDbMySQL field and raises the command timeout. It then queries programs or schedules
 * joined to their channel, adds a schedule type string from GetScheduleType and a time string from
 * SetTimes, and builds result objects. The context is disposed when the using block ends, so the
 * field never holds an open context between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dorsavan.MediaDatabase.Common;

// ReSharper disable InconsistentlySynchronizedField

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Returns every program whose start time is after now and whose state is above zero. Each
        /// program is paired with its earliest matching schedule, found by title and channel, and
        /// the result is ordered by start time and then by title.
        /// </summary>
        public List<TypeViewProgram> GetScheduleMySQL()
        {
            {
                //#################################### GET ALL PROGRAMS FROM ALL CHANNELS ################################
                List<TypeViewProgram> tblProgramsUpcoming = new List<TypeViewProgram>();

                var query = new List<schedule>();
                schedule scheduleQuery = null;

                string sType = null;
                string sTimes = null;
                long? scheduleId = null;

                try
                {
                    // The context is assigned to the class field, not to a local. Any other member
                    // that uses mpTvDbMySQL while this call runs sees this context.
                    using (mpTvDbMySQL = (MpTvDbMySQL) ConnectSQL())
                    {
                        // Entity Framework reads this value in seconds, so each query may run for
                        // up to 15 minutes.
                        mpTvDbMySQL.Database.CommandTimeout = 900;

                        //--Query time now vs current time
                        var query1 = from p in mpTvDbMySQL.programs
                            join s in mpTvDbMySQL.channels on p.idChannel equals s.idChannel
                            where p.startTime > DateTime.Now && p.state > 0
                            select new {s, p};

                        // ToList runs the join once and loads it into memory. The schedule lookups
                        // inside the loop then run as separate queries on the same context.
                        foreach (var scheduleQueries in query1.OrderBy(o => o.p.startTime).ThenBy(o => o.p.title).ToList())
                        {
                            // scheduleId and sType are reset for each row so a program without a
                            // matching schedule does not inherit the previous row's schedule.
                            scheduleId = null;
                            sType = null;

                            var tvType = new TypeViewProgram();
                            int status = scheduleQueries.p.state;


                            // State 32 is the only state matched against schedules of type Once.
                            // Its label is set to "Once" even when no matching schedule row
                            // exists.
                            if (status == 32)
                            {
                                //--get any running schedule 
                                sType = "Once";
                                // A schedule matches when its program name equals the program
                                // title and its channel is the same. When several match, the one
                                // with the earliest start time is used.
                                query = (from p in mpTvDbMySQL.schedules
                                    where p.scheduleType == (int)ScheduleType.Once && p.programName == scheduleQueries.p.title &&
                                          p.idChannel == scheduleQueries.p.idChannel
                                    select p).OrderBy(o => o.startTime).ToList();

                                if (query.Count > 0)
                                {
                                    scheduleQuery = query.First();
                                    scheduleId = scheduleQuery.id_Schedule;
                                }
                            }
                            else
                            {
                                // For every other positive state, only schedules that are not of
                                // type Once are considered. sType stays null unless one is found.
                                query = (from p in mpTvDbMySQL.schedules
                                    where p.scheduleType != (int)ScheduleType.Once && p.programName == scheduleQueries.p.title &&
                                          p.idChannel == scheduleQueries.p.idChannel
                                    select p).OrderBy(o => o.startTime).ToList();
                                if (query.Count > 0)
                                {
                                    scheduleQuery = query.First();
                                    scheduleId = scheduleQuery.id_Schedule;
                                    sType = GetScheduleType(scheduleQuery.scheduleType);
                                }
                            }

                            sTimes = SetTimes(scheduleQueries.p.startTime, scheduleQueries.p.endTime);

                            // Convert.ToInt32 on a null scheduleId returns 0. A program without a
                            // matching schedule is therefore built with schedule id 0. For
                            // example, a program with state 32 but no Once schedule gets type
                            // "Once" and id 0.
                            tvType = new TypeViewProgram(scheduleQueries.s.displayName, scheduleQueries.p.title, sType, scheduleQueries.p.startTime, scheduleQueries.p.endTime, sTimes, scheduleQueries.p.episodeName, scheduleQueries.p.seriesNum, scheduleQueries.p.episodeNum, Convert.ToInt32(scheduleQueries.p.idProgram), Convert.ToInt32(scheduleId), Convert.ToInt32(scheduleQueries.s.idChannel), Convert.ToInt32(scheduleQueries.p.state));

                            tblProgramsUpcoming.Add(tvType);
                        }
                    }

                }
                catch (Exception ex)
                {
                    tblProgramsUpcoming = new List<TypeViewProgram>();
                    // The caller receives a new plain Exception. Its message joins the original
                    // message and the inner exception's text, prefixed with "GetSchedule: error".
                    throw new Exception("GetSchedule: error " + ex.Message + " " + ex.InnerException);
                }

                //--order by start time then by program name
                tblProgramsUpcoming = tblProgramsUpcoming.OrderBy(o => o.StartTime).ThenBy(o => o.ProgramName).ToList();
                return tblProgramsUpcoming;
            }
        }


        /// <summary>
        /// Builds a single view object for the given program id. It takes its type from the
        /// schedule with the given id and falls back to "Once" when that schedule is not found.
        /// </summary>
        public TypeViewProgram GetScheduleMySQL(int? pscheduleID, int? pProgramID)
        {
            {
                //#################################### GET A PROGRAM WITH ITS SCHEDULE ################################
                TypeViewProgram tblProgramsUpcoming = new TypeViewProgram();

                List<schedule> query = new List<schedule>();
                schedule scheduleQuery = null;

                string sType = null;
                string sTimes = null;

                try
                {
                    using (mpTvDbMySQL = (MpTvDbMySQL) ConnectSQL())
                    {
                        mpTvDbMySQL.Database.CommandTimeout = 900;

                        // The channel condition repeats the join condition, so rows are selected
                        // by program id alone.
                        var query1 = from p in mpTvDbMySQL.programs
                            join s in mpTvDbMySQL.channels on p.idChannel equals s.idChannel
                            where p.idProgram == pProgramID && p.idChannel == s.idChannel
                            select new {s, p};

                        // The loop ends after its first row because of the break below. If no
                        // program has the id, the empty TypeViewProgram created above is returned.
                        foreach (var scheduleQueries in query1.ToList())
                        {
                            sType = null;

                            tblProgramsUpcoming = new TypeViewProgram();

                            sType = "Once";
                            query = (from p in mpTvDbMySQL.schedules
                                where p.id_Schedule == pscheduleID
                                select p).ToList();
                            if (query.Count > 0)
                            {
                                scheduleQuery = query.First();
                                sType = GetScheduleType(scheduleQuery.scheduleType);
                            }

                            sTimes = SetTimes(scheduleQueries.p.startTime, scheduleQueries.p.endTime);

                            tblProgramsUpcoming = new TypeViewProgram(scheduleQueries.s.displayName, scheduleQueries.p.title, sType, scheduleQueries.p.startTime, scheduleQueries.p.endTime, sTimes, scheduleQueries.p.episodeName, scheduleQueries.p.seriesNum, scheduleQueries.p.episodeNum, pProgramID, pscheduleID, Convert.ToInt32(scheduleQueries.s.idChannel), scheduleQueries.p.state);
                            // The ids passed in are stored as given, not taken from the rows, so a
                            // schedule id with no matching row is still returned.
                            break;

                        }
                    }
                }
                catch (Exception ex)
                {
                    tblProgramsUpcoming = new TypeViewProgram();
                    throw new Exception("GetSchedule: error " + ex.Message + " " + ex.InnerException);
                }

                // Either the first matching program, or a default-constructed TypeViewProgram when
                // nothing matched.
                return tblProgramsUpcoming;
            }
        }

        /// <summary>
        /// Returns each schedule row with the given id, joined to its channel, as TypeSchedule
        /// objects sorted by program name. An id with no rows gives an empty list.
        /// </summary>
        public List<TypeSchedule> GetScheduleMySQL(int pscheduleID)
        {
            //#################################### GET A SCHEDULE  ################################

            List<TypeSchedule> tblSchedule = new List<TypeSchedule>();
            string sType = null;

            string sTimes = null;

            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL) ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // The second condition compares the schedule's channel with itself, so only
                    // the id and the join limit the rows.
                    var querySchedule = from s in mpTvDbMySQL.schedules
                        join t in mpTvDbMySQL.channels on s.idChannel equals t.idChannel
                        where s.id_Schedule == pscheduleID && s.idChannel == s.idChannel
                        select new {s, t};

                    foreach (var scheduleQueries in querySchedule.ToList())
                    {
                        TypeSchedule tvType = new TypeSchedule();

                        // Each row takes its type label and formatted time range from the
                        // schedule's own start and end times, not from a program.
                        sType = GetScheduleType(scheduleQueries.s.scheduleType);


                        sTimes = SetTimes(scheduleQueries.s.startTime, scheduleQueries.s.endTime);

                        tvType = new TypeSchedule(scheduleQueries.t.displayName, sType, scheduleQueries.s.programName,
                            sTimes, Convert.ToInt32(scheduleQueries.s.id_Schedule));

                        tblSchedule.Add(tvType);

                    }
                }
            }
            catch (Exception ex)
            {
                tblSchedule = new List<TypeSchedule>();
                throw new Exception("GetSchedule: error " + ex.Message + " " + ex.InnerException);
            }

            //--order by 
            tblSchedule = tblSchedule.OrderBy(o => o.ProgramName).ToList();

            // The list is sorted by program name only, so rows with equal names keep their query
            // order.
            return tblSchedule;
        }

    }
}
