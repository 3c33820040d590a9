/*
 * Reads recording schedules from the SQL Server TV database and turns them into display rows or
 * single records. The public list method opens a new context, stores it in the shared
 * mpTvDbSQLServer field and keeps schedules by whether a matching program still lies in the
 * future. It then joins each kept schedule to its channel and maps the stored type number to a
 * description. The by-ID lookup opens its own context the same way. The private program overload
 * instead queries whatever context the field already holds, so it can only run while a caller has
 * one open. Errors in the public methods are rethrown as a plain Exception whose message carries
 * the original message and inner exception text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region Schedules

        /// <summary>
        /// Return a schedule List
        /// </summary>
        /// <returns></returns>
        public List<Dorsavan.MediaDatabase.Common.TypeSchedule> GetScheduleSQLServer(bool pAll)
        {
            List<Dorsavan.MediaDatabase.Common.TypeSchedule> aScheduleTypeList;
            List<Schedule> aScheduleList = null;
            string aType = null;
            string aTimes = null;
            aScheduleTypeList = new List<Dorsavan.MediaDatabase.Common.TypeSchedule>();

            try
            {
                // The context is assigned to both the local and the shared field, and the queries
                // below use the field; the using disposes it when the block ends.
                using (MpTvDb aMpTvDB = mpTvDbSQLServer = new MpTvDb())
                {
                    // Sets a 900-second (15-minute) limit per command, which covers the correlated
                    // subqueries in the filters below.
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    aScheduleList = new List<Schedule>();

                    // With pAll true, a schedule is kept only if an upcoming program has its
                    // title. For EveryTimeOnEveryChannel that program may be on any channel; for
                    // every other type it must be on the schedule's own idChannel. The
                    // scheduleType > 0 test drops type 0 in both branches.
                    if (pAll)
                    {
                        aScheduleList = mpTvDbSQLServer.Schedules.Where(p => p.scheduleType > 0 && ((p.scheduleType == (int)Dorsavan.MediaDatabase.Common.ScheduleType.EveryTimeOnEveryChannel && (from t in mpTvDbSQLServer.Programs where t.title == p.programName && t.startTime > DateTime.Now select t).Any()) || (p.scheduleType != (int)Dorsavan.MediaDatabase.Common.ScheduleType.EveryTimeOnEveryChannel && (from t in mpTvDbSQLServer.Programs where t.title == p.programName && t.idChannel == p.idChannel && t.startTime > DateTime.Now select t).Any()))).OrderBy(o => o.programName).ToList();
                    }
                    else
                    {
                        // This is the exact complement within types above 0: schedules with no
                        // upcoming program matching by the same title and channel rules, for
                        // example rules whose programs have all aired.
                        aScheduleList = mpTvDbSQLServer.Schedules.Where(p => p.scheduleType > 0 && ((p.scheduleType == (int)Dorsavan.MediaDatabase.Common.ScheduleType.EveryTimeOnEveryChannel && !(from t in mpTvDbSQLServer.Programs where t.title == p.programName && t.startTime > DateTime.Now select t).Any()) || (p.scheduleType != (int)Dorsavan.MediaDatabase.Common.ScheduleType.EveryTimeOnEveryChannel && !(from t in mpTvDbSQLServer.Programs where t.title == p.programName && t.idChannel == p.idChannel && t.startTime > DateTime.Now select t).Any()))).OrderBy(o => o.programName).ToList();
                    }

                    foreach (Schedule aSchedule in aScheduleList)
                    {
                        // Runs one extra query per kept schedule. Because it is an inner join on
                        // idChannel, a schedule whose channel row is missing yields no row and
                        // does not appear in the output.
                        var aScheduleChannel = from p in mpTvDbSQLServer.Schedules
                                               join s in mpTvDbSQLServer.Channels on p.idChannel equals s.idChannel
                                               where p.id_Schedule == aSchedule.id_Schedule
                                               select new { p, s };

                        var result = 
                            (from h in aScheduleChannel
                             select new { displayName = h.s.displayName, scheduleType = h.p.scheduleType, programName = h.p.programName, id_Schedule = h.p.id_Schedule }).OrderBy(o => o.programName).ToList();

                        foreach (var aResult in result)
                        {
                            Dorsavan.MediaDatabase.Common.TypeSchedule aType1 = new Dorsavan.MediaDatabase.Common.TypeSchedule();

                            // Maps stored numbers 0 to 7 to enum descriptions. Any other number
                            // leaves aType holding the previous row's value, or null on the first
                            // row. Case 0 cannot occur here because the filters require
                            // scheduleType > 0.
                            switch (aResult.scheduleType)
                            {
                                case 0:
                                    aType = Dorsavan.MediaDatabase.Storage.StorageHelper.GetDescription(Dorsavan.MediaDatabase.Common.ScheduleType.SingleTime);
                                    break;
                                case 1:
                                    aType = Dorsavan.MediaDatabase.Storage.StorageHelper.GetDescription(Dorsavan.MediaDatabase.Common.ScheduleType.Once);
                                    break;
                                case 2:
                                    aType = Dorsavan.MediaDatabase.Storage.StorageHelper.GetDescription(Dorsavan.MediaDatabase.Common.ScheduleType.Daily);
                                    break;
                                case 3:
                                    aType = Dorsavan.MediaDatabase.Storage.StorageHelper.GetDescription(Dorsavan.MediaDatabase.Common.ScheduleType.Weekly);
                                    break;
                                case 4:
                                    aType = Dorsavan.MediaDatabase.Storage.StorageHelper.GetDescription(Dorsavan.MediaDatabase.Common.ScheduleType.WeeklyEveryTimeOnThisChannel);
                                    break;
                                case 5:
                                    aType = Dorsavan.MediaDatabase.Storage.StorageHelper.GetDescription(Dorsavan.MediaDatabase.Common.ScheduleType.WeeklyEveryTimeOnEveryChannel);
                                    break;
                                case 6:
                                    aType = Dorsavan.MediaDatabase.Storage.StorageHelper.GetDescription(Dorsavan.MediaDatabase.Common.ScheduleType.EveryTimeOnThisChannel);
                                    break;
                                case 7:
                                    aType = Dorsavan.MediaDatabase.Storage.StorageHelper.GetDescription(Dorsavan.MediaDatabase.Common.ScheduleType.EveryTimeOnEveryChannel);
                                    break;
                            }
                            // Start and end times come from the schedule entity itself, not from
                            // the joined row.
                            aTimes = SetTimes(aSchedule.startTime, aSchedule.endTime);
                            // Replaces the empty instance created above with one filled from the
                            // joined row.
                            aType1 = new Dorsavan.MediaDatabase.Common.TypeSchedule(aResult.displayName, aType, aResult.programName, aTimes, aResult.id_Schedule);

                            aScheduleTypeList.Add(aType1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                aScheduleTypeList = new List<Dorsavan.MediaDatabase.Common.TypeSchedule>();
                // The original exception is not attached as an inner exception; only its message
                // and the inner exception's text survive in the new message.
                throw new Exception("GetSchedule: error " + ex.Message + " " + ex.InnerException);
            }

            return aScheduleTypeList;
        }

        /// <summary>
        /// Return the schedule object of the program.
        /// </summary>
        /// <param name="pProgram"></param>
        /// <returns></returns>
        private Dorsavan.MediaDatabase.Common.TypeScheduleCommon GetScheduleSQLServer(Program pProgram)
        {
            Dorsavan.MediaDatabase.Common.TypeScheduleCommon aScheduleTypeCommon = null;

            List<Schedule> aScheduleList = null;

            // Uses the shared context without opening one, so a caller must already hold it open.
            // Matches by title and channel, orders by startTime, and converts only the earliest
            // schedule; it returns null when nothing matches.
            aScheduleList = mpTvDbSQLServer.Schedules.Where(p => p.programName == pProgram.title && p.idChannel == pProgram.idChannel).OrderBy(o => o.startTime).ToList();
            if (aScheduleList.Count > 0)
            {
                aScheduleTypeCommon = ConvertScheduleToCommonSQLServer(aScheduleList.First());
            }

            return aScheduleTypeCommon;
        }

        /// <summary>
        /// Return a schedule by ID
        /// </summary>
        /// <returns></returns>
        public Schedule GetScheduleByIDSQLServer(int pScheduleID)
        {
            List<Schedule> aScheduleList = new List<Schedule>();
            Schedule aSchedule = new Schedule();

            try
            {
                using (MpTvDb aMpTvDB = mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // id_Schedule is matched exactly. The first of any matching rows is returned,
                    // and null is returned when there are none.
                    aScheduleList = mpTvDbSQLServer.Schedules.Where(p => p.id_Schedule == pScheduleID).ToList();
                    if (aScheduleList.Count > 0)
                    {
                        aSchedule = aScheduleList.First();
                    }
                    else
                    {
                        aSchedule = null;
                    }
                }
            }
            catch (Exception ex)
            {
                aSchedule = null;
                throw new Exception("GetScheduleByID: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                // Runs on both the normal and the rethrow path, before the method returns.
                aScheduleList = null;
            }

            return aSchedule;
        }

        #endregion

    }
}
