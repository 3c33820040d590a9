/*
 * Looks up TV programme rows in the programmes store through a database context that ConnectSQL
 * opens on each call and that is cast to MpTvDbSQL. Five GetProgramSQL overloads cover different
 * lookups: an exact title, channel and start time match; a guide listing filtered by channel or
 * favourites, day, time of day and "New-" descriptions; one programme with its schedule details; a
 * title substring search; and a minimum title length search. Every overload assigns the shared
 * mpTvDbSQL field inside a using block, so the context is disposed when the call ends, and sets a
 * 900-second command timeout. Any failure comes back to the caller as a new Exception whose
 * message joins the original message and inner exception text, so callers see errors as exceptions
 * rather than as null or empty results.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass: IDisposable
    {
        /// <summary>
        /// Returns the first programme whose title, channel id and start time all match exactly, or
        /// null when none match. All matches share the same title, so the OrderBy does not decide
        /// which duplicate comes first.
        /// </summary>
        public program GetProgramSQL(string pTitle, int pchannelID, DateTime pStartTime)
        {
            List<program> programList = new List<program>();
            program result = null;


            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;

					// The full match list is materialized before the first entry is taken.
					programList = mpTvDbSQL.programs.Where(p => p.title == pTitle && p.idChannel == pchannelID && p.startTime == pStartTime).OrderBy(o => o.title).ToList();
                    if (programList.Count > 0)
                    {
                        result = programList.First();
                    }
                    else
                        result = null;
                    
                }
            }
            catch (Exception ex)
            {

                result = null;
                // The throw means the null assigned just above never reaches the caller.
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                
                // Runs after both success and failure and only clears the local list.
                programList = null;
            }


            return result;
        }
        /// <summary>
        /// Builds guide rows in one of two modes. If ChannelID is 0 and the favourites list is
        /// non-empty, a query runs for each favourite and matches channels by displayName against
        /// channelName. Otherwise a single query runs in which ChannelID 0 means every channel.
        /// Both modes keep only isTv channels and apply the optional day, time and new-only
        /// filters.
        /// </summary>
        public List<Common.TypeViewGuide> GetProgramSQL(Common.TypeChannel pChannel, DateTime? pStartDate, DateTime? pStartTime, bool pIsNew, List<favoriteChannel> pFavouriteChannelList)
        {
            var result = new List<Common.TypeViewGuide>();
            Common.TypeViewGuide typeViewGuide = new Common.TypeViewGuide();
            string times = null;
            DateTime dtDate = DateTime.MinValue;
            DateTime dtTime = DateTime.MinValue;
            // A null date or time leaves MinValue here, but each query checks the nullable
            // parameter first, so MinValue is never compared. For example, with pStartTime 19:30,
            // programmes starting at 19:30 and 20:05 are kept and one starting at 19:29 is
            // dropped; seconds are ignored.
            if (pStartDate != null)
            { dtDate = Convert.ToDateTime(pStartDate).Date; }
            if (pStartTime != null)
            {
                dtTime = Convert.ToDateTime(pStartTime);
            }
          

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    if (pChannel.ChannelID == 0 && pFavouriteChannelList != null && pFavouriteChannelList.Count > 0)
                    {

                        foreach (var FavoriteChannel in pFavouriteChannelList)
                        {

                            // The day filter compares year, month and day separately, so any start
                            // time on the calendar day of pStartDate matches. pIsNew keeps only
                            // descriptions that begin with "New-".
                            var qs = from p in mpTvDbSQL.programs
                                     join s in mpTvDbSQL.channels
                                                                                                           on p.idChannel equals s.idChannel
                                     where s.displayName == FavoriteChannel.channelName && (pStartDate == null || pStartDate != null && p.startTime.Year == dtDate.Year && p.startTime.Month == dtDate.Month && p.startTime.Day == dtDate.Day) && (pStartTime == null || pStartTime != null && (p.startTime.Hour > dtTime.Hour || p.startTime.Hour == dtTime.Hour && p.startTime.Minute >= dtTime.Minute)) && (pIsNew == false || pIsNew == true && p.description.StartsWith("New-")) && s.isTv == true
                                     select new
                                     {
                                         s,
                                         p
                                     };
                            // Each favourite's rows are sorted by channel sortOrder and then by
                            // start time before they are appended to the shared result.
                            foreach (var cmlist in qs.OrderBy(o => o.s.sortOrder).ThenBy(o => o.p.startTime).ToList())

                          
                            {
                                // The display times string is built from the programme's start and
                                // end.
                                times = SetTimes(cmlist.p.startTime,cmlist.p.endTime);
                                typeViewGuide = new Common.TypeViewGuide(cmlist.s.displayName, cmlist.p.title, cmlist.p.startTime.Date, times, cmlist.p.description, cmlist.p.episodeName, cmlist.p.seriesNum, cmlist.p.episodeNum, cmlist.s.sortOrder);
                                result.Add(typeViewGuide);
                            } 

                        }

                        // Rows are appended in favourites order, so the combined list is sorted
                        // again by SortOrder and then StartDate, which holds only the date part.
                        // For example, favourites B (sortOrder 2) then A (sortOrder 1) end up with
                        // A's rows first. Because LINQ's OrderBy is stable, rows that tie keep
                        // their start-time order from the query. A favourite listed twice adds its
                        // rows twice.
                        result = result.OrderBy(o => o.SortOrder).ThenBy(o => o.StartDate).ToList();
                    }
                    else
                    {

                        // Same filters as the favourites query, but the channel is chosen by id.
                        // When ChannelID is 0 and no favourites are given, every TV channel is
                        // returned.
                        var qs1 = from p in mpTvDbSQL.programs
                                  join s in mpTvDbSQL.channels
                                                                                                        on p.idChannel equals s.idChannel
                                  where (pChannel.ChannelID == 0 || pChannel.ChannelID != 0 && p.idChannel == pChannel.ChannelID) && (pStartDate == null || pStartDate != null && p.startTime.Year == dtDate.Year && p.startTime.Month == dtDate.Month && p.startTime.Day == dtDate.Day) && (pStartTime == null || pStartTime != null && (p.startTime.Hour > dtTime.Hour || p.startTime.Hour == dtTime.Hour && p.startTime.Minute >= dtTime.Minute)) && (pIsNew == false || pIsNew == true && p.description.StartsWith("New-")) && s.isTv == true
                                  select new
                                  {
                                      s,
                                      p
                                  };
                        foreach (var cmlist in qs1.OrderBy(o => o.s.sortOrder).ThenBy(o => o.p.startTime).ToList())
                        {


                            times = SetTimes(cmlist.p.startTime, cmlist.p.endTime);
                            typeViewGuide = new Common.TypeViewGuide(cmlist.s.displayName, cmlist.p.title, cmlist.p.startTime.Date, times, cmlist.p.description, cmlist.p.episodeName, cmlist.p.seriesNum, cmlist.p.episodeNum, cmlist.s.sortOrder);
                            result.Add(typeViewGuide);
                        }


                    }
                    }
            }
            catch (Exception ex)
            {

                result = null;
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }


            return result;
        }
        /// <summary>
        /// Returns the view of one programme, including its channel name, schedule label and
        /// schedule id. If no programme has this id, the caller gets the default-constructed
        /// TypeViewProgram rather than null.
        /// </summary>
        public Common.TypeViewProgram GetProgramSQL(int? pProgramID)
        {
            var typeViewProgramList = new List<Dorsavan.MediaDatabase.Common.TypeViewProgram>();

            var result = new Dorsavan.MediaDatabase.Common.TypeViewProgram();
            schedule schedule;


            string times = null;
            string scheduleType = null;
            long? lSchedId = 0;
            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    var qs = from p in mpTvDbSQL.programs
                             join s in mpTvDbSQL.channels
                                                                                                   on p.idChannel equals s.idChannel
                             where p.idProgram == pProgramID
                             select new
                             {
                                 s,
                                 p
                             };
                    

                    foreach (var cmlist in qs.ToList())
                    {

                        // These values are reset before the schedule lookup, so a programme
                        // without a schedule gets a null type and schedule id 0.
                        lSchedId = 0;
                        scheduleType = null;
                        // The schedule lookup runs per programme; when none is found the type
                        // stays null and the schedule id stays 0.
                        schedule = ConvertCommonToScheduleSQL(this.GetScheduleSQL(cmlist.p));
                        if (schedule != null)
                        {
                            // State 0 shows no schedule type even when a schedule exists, state
                            // 32 always shows "Once", and any other state takes its label from the
                            // schedule type.
                            switch (cmlist.p.state)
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
                            // The schedule id is recorded whenever a schedule exists, even when
                            // state 0 suppresses the type label.
                            lSchedId = schedule.id_Schedule;
                        }


                        times = SetTimes(cmlist.p.startTime,cmlist.p.endTime);
                        // The ids are narrowed to int. A value outside the int range throws
                        // OverflowException, which the catch wraps like any other failure.
                        result = new Dorsavan.MediaDatabase.Common.TypeViewProgram(cmlist.s.displayName, cmlist.p.title, scheduleType, cmlist.p.startTime, cmlist.p.endTime, times, cmlist.p.episodeName, cmlist.p.seriesNum, cmlist.p.episodeNum, Convert.ToInt32(cmlist.p.idProgram), Convert.ToInt32(lSchedId), Convert.ToInt32(cmlist.s.idChannel), cmlist.p.state);
                        typeViewProgramList.Add(result);
                        // Only the first joined row is used.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {

                result = null;
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }


            return result;

        }
        /// <summary>
        /// Returns the programmes on TV channels whose title contains pColon, ordered by title,
        /// with the Contains test run as part of the database query.
        /// </summary>
        public List<program> GetProgramSQL(string pColon)
        {
            List<program> result = new List<program>();
            

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    var qs = from p in mpTvDbSQL.programs
                             join s in mpTvDbSQL.channels
                                                                                                   on p.idChannel equals s.idChannel
                             where s.isTv == true && p.title.Contains(pColon)
                             select p;
					result = qs.OrderBy(o => o.title).ToList();
                }
            }
            catch (Exception ex)
            {

                // The empty list assigned here is never returned because the next line throws.
                result = new List<program>();
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }


            return result;
        }
        /// <summary>
        /// Returns the programmes on TV channels whose title length is at least pMinTitleLength,
        /// ordered by title. For example, with 5, "Heroes" (6 characters) is kept and "News" (4) is
        /// dropped. A value of zero or less keeps every title.
        /// </summary>
        public List<program> GetProgramSQL(int pMinTitleLength)
        {
            List<program> result = new List<program>();
            

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    var qs = from p in mpTvDbSQL.programs
                             join s in mpTvDbSQL.channels
                                                                                                   on p.idChannel equals s.idChannel
                             where s.isTv == true && p.title.Length >= pMinTitleLength
                             select p;
					// Ordering happens in the query before the rows are loaded into the list.
					result = qs.OrderBy(o => o.title).ToList();
                }
            }
            catch (Exception ex)
            {

                result = new List<program>();
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }


            return result;
        }
    }
}
