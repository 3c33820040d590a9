/*
 * Reads recording schedules from the TV database through an Entity Framework context. Each public
 * method opens that context with ConnectSQL, stores it in the shared mpTvDbSQL field and disposes
 * it on return. The list method splits schedules by whether a matching program still lies ahead,
 * joins each one to its channel for a display name, and turns type codes and times into text with
 * GetDescription and SetTimes. The private overload uses whatever context mpTvDbSQL already holds,
 * so it has to run while another method's context is open. Query failures surface as a new
 * Exception that names the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region methods

        /// <summary>
        /// When pAll is true this returns schedules with at least one upcoming program, and when
        /// false it returns those with none. The two queries are exact complements over schedules
        /// whose type value is above zero. A program matches an EveryTimeOnEveryChannel schedule by
        /// title alone, and any other type by title and channel. Example: a Daily schedule whose
        /// title airs in future only on another channel goes in the false list.
        /// </summary>
        public List<TypeSchedule> GetScheduleSQL(bool pAll)
        {
            List<TypeSchedule> ls = new List<TypeSchedule>();
            string scheduleType = null;
            string scheduleTime = null;
            try
            {
                // The using assigns the shared field, so after this block mpTvDbSQL still points
                // to a disposed context until another method opens a new one.
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    // Value in seconds, giving the correlated existence subqueries over programs
                    // up to 900 seconds to run.
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    List<schedule> lsSchedules = new List<schedule>();
                    if (pAll)
                    {
                        // get schedules that have programs in future
                        lsSchedules = (from p in mpTvDbSQL.schedules
                                       where p.scheduleType > 0
                                           && ((p.scheduleType == (int)ScheduleType.EveryTimeOnEveryChannel
                                               && (from t in mpTvDbSQL.programs
                                                       where t.title == p.programName && t.startTime > DateTime.Now
                                                       select t).Any())
                                               || ((p.scheduleType != (int)ScheduleType.EveryTimeOnEveryChannel)
                                                   && ((from t in mpTvDbSQL.programs
                                                           where t.title == p.programName
                                                           && t.idChannel == p.idChannel
                                                           && t.startTime > DateTime.Now
                                                           select t).Any())))
                                       orderby p.programName
                                       select p).ToList();
                    }
                    else
                    {
                        // get schedules that have no programs in future
                        lsSchedules = (from p in mpTvDbSQL.schedules
                                       where p.scheduleType > 0
                                           && ((p.scheduleType == (int)ScheduleType.EveryTimeOnEveryChannel
                                               && !(from t in mpTvDbSQL.programs
                                                       where t.title == p.programName && t.startTime > DateTime.Now
                                                       select t).Any())
                                               || ((p.scheduleType != (int)ScheduleType.EveryTimeOnEveryChannel)
                                                   && !((from t in mpTvDbSQL.programs
                                                       where t.title == p.programName
                                                       && t.idChannel == p.idChannel
                                                       && t.startTime > DateTime.Now
                                                       select t).Any())))
                                       orderby p.programName
                                       select p).ToList();
                    }
                    foreach (schedule schedules in lsSchedules)
                    {
                        // Because of the inner join, a schedule yields one row per channel row it
                        // joins with, and none at all if its idChannel has no channel row.
                        var lsScheduleCommon = from p in mpTvDbSQL.schedules
                                               join s in mpTvDbSQL.channels on p.idChannel equals s.idChannel
                                               where p.id_Schedule == schedules.id_Schedule
                                               orderby p.programName
                                               select new
                                               {
                                                   displayName = s.displayName,
                                                   scheduleType = p.scheduleType,
                                                   programName = p.programName,
                                                   id_Schedule = p.id_Schedule
                                               };
                        foreach (var lsScheduleCommon1 in lsScheduleCommon.ToList())
                        {
                            TypeSchedule cs = new TypeSchedule();
                            // Maps the stored integer to the enum's description text. scheduleType
                            // is declared outside both loops, so a code that matches no case keeps
                            // the text from the previous row, or null on the first row.
                            switch (lsScheduleCommon1.scheduleType)
                            {
                                case (int)ScheduleType.Daily:
                                    scheduleType = (ScheduleType.Daily).GetDescription();
                                    break;
                                case (int)ScheduleType.Weekends:
                                    scheduleType = (ScheduleType.Weekends).GetDescription();
                                    break;
                                case (int)ScheduleType.WorkingDays:
                                    scheduleType = (ScheduleType.WorkingDays).GetDescription();
                                    break;
                                case (int)ScheduleType.Once:
                                    scheduleType = (ScheduleType.Once).GetDescription();
                                    break;
                                case (int)ScheduleType.Weekly:
                                    scheduleType = (ScheduleType.Weekly).GetDescription();
                                    break;
                                case (int)ScheduleType.EveryTimeOnThisChannel:
                                    scheduleType = (ScheduleType.EveryTimeOnThisChannel).GetDescription();
                                    break;
                                case (int)ScheduleType.EveryTimeOnEveryChannel:
                                    scheduleType = (ScheduleType.EveryTimeOnEveryChannel).GetDescription();
                                    break;
                                case (int)ScheduleType.WeeklyEveryTimeOnThisChannel:
                                    scheduleType = (ScheduleType.WeeklyEveryTimeOnThisChannel).GetDescription();
                                    break;
                            }
                            // The times are taken from the outer schedule entity because the
                            // projection does not carry them, and SetTimes turns the start and end
                            // into the display string.
                            scheduleTime = SetTimes(schedules.startTime, schedules.endTime);
                            cs = new TypeSchedule(lsScheduleCommon1.displayName, scheduleType, 
                                lsScheduleCommon1.programName,
                                scheduleTime, Convert.ToInt32(lsScheduleCommon1.id_Schedule));
                            ls.Add(cs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ls = new List<TypeSchedule>();
                // Only the message and the text of the inner exception are kept, and the original
                // exception object is not attached, so its stack trace is lost to callers.
                throw new Exception("GetSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            return ls;
        }
        /// <summary>
        /// Returns the earliest-starting schedule whose program name and channel equal the
        /// program's title and idChannel, converted by ConvertScheduleToCommonSQL, or null if none
        /// match. It opens no context of its own, so mpTvDbSQL must hold a live context when it is
        /// called.
        /// </summary>
        private TypeScheduleCommon GetScheduleSQL(program pProgram)
        {

            TypeScheduleCommon lscs = null;
            List<schedule> lsSchedules = null;
            mpTvDbSQL.Database.CommandTimeout = 900;
            lsSchedules = (from p in mpTvDbSQL.schedules
                           where p.programName == pProgram.title
                           && p.idChannel == pProgram.idChannel
                           orderby p.startTime
                           select p).ToList();

            if (lsSchedules.Count > 0)
            {
                lscs = ConvertScheduleToCommonSQL(lsSchedules.First());
            }
            return lscs;

        }
        /// <summary>
        /// Looks up a schedule by id in a fresh context and returns the first match, or null when
        /// none exists. The entity is handed back after its context has been disposed.
        /// </summary>
        public schedule GetScheduleByIDSQL(int pscheduleID)
        {
            List<schedule> ls = new List<schedule>();
            schedule schedules = new schedule();
            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    ls = (from p in mpTvDbSQL.schedules
                          where p.id_Schedule == pscheduleID
                          select p).ToList();

                    if (ls.Count > 0)
                    {
                        schedules = ls.First();
                    }
                    else
                    {
                        schedules = null;
                    }
                }
            }
            catch (Exception ex)
            {
                schedules = null;
                // Callers get a new Exception on failure, not null, because the null assigned here
                // is never returned.
                throw new Exception("GetScheduleByID: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                ls = null;
            }
            return schedules;

        }

        #endregion methods
    }
}
