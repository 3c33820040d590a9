/*
 * Reads the TV database through a new MpTvDb context on each call and turns program, channel and
 * schedule rows into view objects for display. The parameterless overload lists each upcoming
 * program with a positive state and pairs it with its earliest schedule that has the same title
 * and channel. The two-argument overload builds one view for a given program and schedule id, and
 * the one-argument overload lists the schedules with a given id. All three assign the shared
 * mpTvDbSQLServer field and dispose it when they finish, format times through SetTimes and turn
 * schedule kinds into text through GetScheduleType.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Returns programs that start after the current local time and have a state above zero,
        /// each with its channel name, schedule kind and schedule id, sorted by start time and then
        /// title; a program with no matching schedule gets a null id.
        /// </summary>
        public List< Common.TypeViewProgram> GetScheduleSQLServer()
        {
            List<Common.TypeViewProgram> lstTypeSchedule = new List<Common.TypeViewProgram>();
            List<Schedule> lstSchedule = new List<Schedule>();
            Schedule oSchedule = null;
            string scheduleType = null;
            string times = null;
            int? scheduleid;
            scheduleid = null;

            try
            {
                // The context is assigned to the shared field and disposed when the block ends, so
                // after the call the field holds a disposed context.
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    // The timeout is in seconds, so each query may run for up to 15 minutes.
                    mpTvDbSQLServer.Database.CommandTimeout = 900;

                    var scheduleQueries = from p in mpTvDbSQLServer.Programs
                                          join c in mpTvDbSQLServer.Channels on p.idChannel equals c.idChannel
                                          where p.startTime > DateTime.Now && p.state > 0
                                          orderby p.startTime, p.title ascending
                                          select new
                                          {
                                              s = c,
                                              p = p
                                          };

                    // ToList reads the whole program and channel join before the loop starts, so
                    // the Schedules queries inside the loop run after that result set has been
                    // read in full.
                    foreach (var o in scheduleQueries.ToList())
                    {
                        // These are reset for each program so that a program with no match gets
                        // null, not the id or kind left from the previous program.
                        scheduleid = null;
                        scheduleType = null;
                        Common.TypeViewProgram oTypeDataAbstract = new Common.TypeViewProgram();

                        // State 32 looks only for Once schedules and labels the row Once even when
                        // none is found; any other positive state, such as 4, looks only for
                        // non-Once schedules and leaves the kind null if none matches.
                        switch (o.p.state)
                        {
                            case 32:
                                scheduleType = "Once";
                                var scheduleQueries1 = from p in mpTvDbSQLServer.Schedules
                                                       where p.scheduleType == (int)Dorsavan.MediaDatabase.Common.ScheduleType.Once && p.programName == o.p.title && p.idChannel == o.p.idChannel                                                       
                                                       orderby p.startTime ascending
                                                       select p;
                                lstSchedule = scheduleQueries1.ToList();
                                if (lstSchedule.Count > 0)
                                {
                                    // When several schedules match, the one with the earliest
                                    // start time is used.
                                    oSchedule = lstSchedule.First();
                                    scheduleid = oSchedule.id_Schedule;
                                }
                                break;
                            default:
                                var scheduleQueries2 = from p in mpTvDbSQLServer.Schedules
                                                       where (p.scheduleType != (int)Dorsavan.MediaDatabase.Common.ScheduleType.Once) && p.programName == o.p.title && p.idChannel == o.p.idChannel
                                                       orderby p.startTime ascending
                                                       select p;
                                lstSchedule = scheduleQueries2.ToList();
                                if (lstSchedule.Count > 0)
                                {
                                    oSchedule = lstSchedule.First();
                                    scheduleid = oSchedule.id_Schedule;
                                    scheduleType = GetScheduleType(oSchedule.scheduleType);
                                }
                                break;
                        }

                        times = SetTimes(o.p.startTime, o.p.endTime);

                        // The channel id comes from the joined channel row and the program id from
                        // the program row; scheduleid is null unless a schedule matched above.
                        oTypeDataAbstract = new Common.TypeViewProgram(o.s.displayName, o.p.title,scheduleType,o.p.startTime, o.p.endTime, times,
                                                                            o.p.episodeName, o.p.seriesNum, o.p.episodeNum, o.p.idProgram, scheduleid,
                                                                            o.s.idChannel, o.p.state);
                        lstTypeSchedule.Add(oTypeDataAbstract);
                    }
                }
            }
            catch (Exception e)
            {
                // The caller receives a new Exception whose message joins "GetSchedule: error",
                // the original message and the text of its inner exception.
                lstTypeSchedule = new List<Common.TypeViewProgram>();
                // throw the exception;
                throw new Exception("GetSchedule: error " + e.Message + " " + e.InnerException);
            }

            // Sorts again in memory by StartTime and then ProgramName, so two programs that both
            // start at 20:00, titled News and Drama, come out as Drama then News.
            lstTypeSchedule = lstTypeSchedule.OrderBy(o => o.StartTime).ThenBy(o => o.ProgramName).ToList();
            return lstTypeSchedule;
        }

        /// <summary>
        /// Builds one view for the program with pProgramID, and the two ids stored in the result
        /// are the arguments as passed, not values read from rows. If no program matches, the blank
        /// view created first is returned.
        /// </summary>
        public Common.TypeViewProgram GetScheduleSQLServer(int? pScheduleID, int? pProgramID)
        {
            Common.TypeViewProgram oTypeView = new Common.TypeViewProgram();
            List<Schedule> lstSchedule = new List<Schedule>();
            Schedule oSchedule = null;
            string scheduleType = null;
            string times = null;

            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;

                    var scheduleQueries = from p in mpTvDbSQLServer.Programs
                                          join s in mpTvDbSQLServer.Channels on p.idChannel equals s.idChannel
                                          where p.idProgram == pProgramID && p.idChannel == s.idChannel
                                          select new
                                          {
                                              s = s,
                                              p = p
                                          };

                    // Only the first joined row is used, because the break ends the loop after it.
                    foreach (var k in scheduleQueries.ToList())
                    {
                        scheduleType = null;
                        oTypeView = new Common.TypeViewProgram();

                        // The kind defaults to Once and is replaced by the stored kind only when a
                        // schedule with pScheduleID is found.
                        scheduleType = "Once";
                        lstSchedule = mpTvDbSQLServer.Schedules.Where(p => p.id_Schedule == pScheduleID).ToList();
                        if (lstSchedule.Count > 0)
                        {
                            oSchedule = lstSchedule.First();
                            scheduleType = GetScheduleType(oSchedule.scheduleType);
                        }

                        times = SetTimes(k.p.startTime, k.p.endTime);

                        oTypeView = new Common.TypeViewProgram(k.s.displayName, k.p.title, scheduleType, k.p.startTime, k.p.endTime, times,
                                                                       k.p.episodeName, k.p.seriesNum, k.p.episodeNum, pProgramID, pScheduleID,
                                                                       k.s.idChannel, k.p.state);

                        break;
                    }
                }
            }
            catch (Exception e)
            {
                oTypeView = new Common.TypeViewProgram();
                // throw the exception;
                throw new Exception("GetSchedule: error " + e.Message + " " + e.InnerException);
            }
            
            return oTypeView;
        }

        /// <summary>
        /// Lists the schedules whose id equals pScheduleID, each with its channel display name,
        /// kind, program name and formatted times; the list is empty when nothing matches.
        /// </summary>
        public List<Common.TypeSchedule> GetScheduleSQLServer(int pScheduleID)
        {
            List<Common.TypeSchedule> lstTypeSchedule = new List<Common.TypeSchedule>();

            string scheduleType = null;
            string times = null;

            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;

                    // The inner join drops a schedule whose channel id has no row in Channels, so
                    // such a schedule is not returned.
                    var scheduleQueries = from s in mpTvDbSQLServer.Schedules
                                          join t in mpTvDbSQLServer.Channels on s.idChannel equals t.idChannel
                                          where s.id_Schedule == pScheduleID && s.idChannel == s.idChannel
                                          select new 
                                          {
                                              s = s,
                                              t = t
                                          };

                    foreach (var k in scheduleQueries.ToList())
                    {
                        Common.TypeSchedule oTypeSchedule = new Common.TypeSchedule();

                        // Kind and times come from the schedule row itself, not from any program
                        // row.
                        scheduleType = GetScheduleType(k.s.scheduleType);
                        times = SetTimes(k.s.startTime, k.s.endTime);

                        oTypeSchedule = new Common.TypeSchedule(k.t.displayName, scheduleType, k.s.programName, times, k.s.id_Schedule);
                        lstTypeSchedule.Add(oTypeSchedule);
                    }
                }
            }
            catch (Exception e)
            {
                lstTypeSchedule = new List<Common.TypeSchedule>();

                // throw the exception;
                throw new Exception("GetSchedule: error " + e.Message + " " + e.InnerException);
            }

            // Sorts only by ProgramName; because OrderBy is a stable sort, rows with the same name
            // keep the order the query returned them in.
            lstTypeSchedule = lstTypeSchedule.OrderBy(o => o.ProgramName).ToList();
            return lstTypeSchedule;
        }

    }
}
