/*
 * Reads upcoming TV programs and recording schedules and turns them into view rows for display.
 * Each overload opens its own context through ConnectSQL inside a using block and stores it in the
 * shared mpTvDbSQL field, so after a call returns that field still points at a disposed context.
 * Type labels come from GetScheduleType and time text from SetTimes. Any failure is rethrown as a
 * plain Exception whose message holds the original message and inner exception text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorsavan.Common;
using Dorsavan.MediaDatabase.Storage;
using Dorsavan.MediaDatabase.Common;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region Select

        /// <summary>
        /// Builds one row per future program whose state is above zero and links each row to the
        /// earliest matching schedule on the same title and channel.
        /// </summary>
        public List<TypeViewProgram> GetScheduleSQL()
        {
            List<TypeViewProgram> myData = new List<TypeViewProgram>();

            List<schedule> mySchedules = new List<schedule>();
            schedule mySchedule = null;
            string scheduleType = null;
            string myTimes = null;
            long? idSchedule = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    // Entity Framework reads this as seconds, so slow queries get up to fifteen
                    // minutes.
                    mpTvDbSQL.Database.CommandTimeout = 900;

                    // The join drops programs whose channel has no row in channels.
                    var myQueries = (from p in mpTvDbSQL.programs
                                     join s in mpTvDbSQL.channels on p.idChannel equals s.idChannel
                                     where p.startTime > System.DateTime.Now && p.state > 0
                                     select new { s, p }).OrderBy(o => o.p.startTime).ThenBy(o => o.p.title).ToList();
                    foreach (var scheduleQueries in myQueries)
                    {
                        // Reset per program so a row never carries the schedule found for the
                        // previous program.
                        idSchedule = null;
                        scheduleType = null;
                        TypeViewProgram myRow = new TypeViewProgram();

                        // Only a state of exactly 32 is matched against Once schedules and
                        // labelled "Once" even if no schedule is found. Every other positive state
                        // is matched against schedules of any other type.
                        if (scheduleQueries.p.state == 32)
                        {
                            scheduleType = "Once";

                            // A separate query runs for every program, so the number of round
                            // trips grows with the program count.
                            mySchedules = (from p in mpTvDbSQL.schedules
                                                   where p.scheduleType == (int)ScheduleType.Once && p.programName == scheduleQueries.p.title && p.idChannel == scheduleQueries.p.idChannel
                                                   orderby p.startTime
                                                   select p).ToList();

                            // With no match idSchedule stays null, and Convert.ToInt32 on a null
                            // value gives 0, so the row gets schedule id 0.
                            if (mySchedules.Count > 0)
                            {
                                mySchedule = mySchedules.First();
                                idSchedule = mySchedule.id_Schedule;
                            }


                        }
                        else
                        {
                            mySchedules = (from p in mpTvDbSQL.schedules
                                           where p.scheduleType != (int)ScheduleType.Once && p.programName == scheduleQueries.p.title && p.idChannel == scheduleQueries.p.idChannel
                                           orderby p.startTime
                                           select p).ToList();

                            if (mySchedules.Count > 0)
                            {
                                mySchedule = mySchedules.First();
                                idSchedule = mySchedule.id_Schedule;
                                // Unlike the Once branch, the label is only set when a schedule is
                                // found, so unmatched rows get a null type.
                                scheduleType = GetScheduleType(mySchedule.scheduleType);
                            }

                        }

                        myTimes = SetTimes(scheduleQueries.p.startTime, scheduleQueries.p.endTime);

                        // Convert.ToInt32 throws OverflowException for ids above Int32.MaxValue,
                        // which the catch block turns into the wrapped exception.
                        myRow = new TypeViewProgram(scheduleQueries.s.displayName, scheduleQueries.p.title, scheduleType, scheduleQueries.p.startTime, scheduleQueries.p.endTime, myTimes, scheduleQueries.p.episodeName, scheduleQueries.p.seriesNum, scheduleQueries.p.episodeNum, Convert.ToInt32(scheduleQueries.p.idProgram), Convert.ToInt32(idSchedule), Convert.ToInt32(scheduleQueries.s.idChannel), scheduleQueries.p.state);
                        myData.Add(myRow);
                    }
                }


            }
            catch (Exception ex)
            {

                myData = new List<TypeViewProgram>();
                // The new exception does not set the caught one as its InnerException; only the
                // text is kept.
                throw new Exception("GetSchedule: error " + ex.Message + " " + ex.InnerException);
            }

            // Repeats the query's start-time-then-title order on the mapped rows.
            myData = myData.OrderBy(o => o.StartTime).ThenBy(o => o.ProgramName).ToList();

            return myData;
        }

        /// <summary>
        /// Returns the first program with the given id, labelled from the given schedule id, or an
        /// empty TypeViewProgram when no program matches.
        /// </summary>
        public TypeViewProgram GetScheduleSQL(int? pscheduleID, int? pProgramID)
        {
            TypeViewProgram myData = new TypeViewProgram();

            List<schedule> mySchedules = new List<schedule>();
            schedule mySchedule = null;
            string scheduleType = null;
            string myTimes = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {

                    mpTvDbSQL.Database.CommandTimeout = 900;

                    var myQueries = (from p in mpTvDbSQL.programs
                                     join s in mpTvDbSQL.channels on p.idChannel equals s.idChannel
                                     where p.idProgram == pProgramID && p.idChannel == s.idChannel 
                                     select new { s, p }).ToList();

                    foreach (var scheduleQueries in myQueries)
                    {
                        scheduleType = null;
                        myData = new TypeViewProgram();

                        // Falls back to "Once" when no schedule has the given id.
                        scheduleType = "Once";
                        mySchedules = (from p in mpTvDbSQL.schedules
                                       where p.id_Schedule == pscheduleID
                                       select p).ToList();

                        if (mySchedules.Count > 0)
                        {
                            mySchedule = mySchedules.First();
                            scheduleType = GetScheduleType(mySchedule.scheduleType);
                        }

                        myTimes = SetTimes(scheduleQueries.p.startTime, scheduleQueries.p.endTime);
                        // The given ids are passed back unchanged rather than read from the rows
                        // found.
                        myData = new TypeViewProgram(scheduleQueries.s.displayName, scheduleQueries.p.title, scheduleType, scheduleQueries.p.startTime, scheduleQueries.p.endTime, myTimes, scheduleQueries.p.episodeName, scheduleQueries.p.seriesNum, scheduleQueries.p.episodeNum, pProgramID, pscheduleID, Convert.ToInt32(scheduleQueries.s.idChannel), scheduleQueries.p.state);
                        // Only the first joined row is used.
                        break;
                    }




                }


            }
            catch (Exception ex)
            {

                myData = new TypeViewProgram();
                throw new Exception("GetSchedule: error " + ex.Message + " " + ex.InnerException);
            }

            return myData;
        }

        /// <summary>
        /// Lists the schedules with the given id, each with its channel name, type label, program
        /// name and time text.
        /// </summary>
        public List<TypeSchedule> GetScheduleSQL(int pscheduleID)
        {
            List<TypeSchedule> myData = new List<TypeSchedule>();

            string scheduleType = null;
            string times = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {

                    mpTvDbSQL.Database.CommandTimeout = 900;

                    var myQueries = (from s in mpTvDbSQL.schedules
                                     join t in mpTvDbSQL.channels on s.idChannel equals t.idChannel
                                     where s.id_Schedule == pscheduleID && s.idChannel == s.idChannel
                                     select new { t, s }).ToList();

                    foreach (var scheduleQueries in myQueries)
                    {

                        TypeSchedule myRow = new TypeSchedule();
                        // The label comes from the schedule's own type, not from any program
                        // state.
                        scheduleType = GetScheduleType(scheduleQueries.s.scheduleType);
                        times = SetTimes(scheduleQueries.s.startTime, scheduleQueries.s.endTime);

                        myRow = new TypeSchedule(scheduleQueries.t.displayName, scheduleType, scheduleQueries.s.programName, times, Convert.ToInt32(scheduleQueries.s.id_Schedule));
                        myData.Add(myRow);
                    }


                }


            }
            catch (Exception ex)
            {

                myData = new List<TypeSchedule>();
                throw new Exception("GetSchedule: error " + ex.Message + " " + ex.InnerException);
            }

            // Rows are ordered by program name here; the query itself sets no order.
            myData = myData.OrderBy(o => o.ProgramName ).ToList();

            return myData;
        }

        #endregion
    }
}
