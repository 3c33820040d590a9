/*
 * Reads TV programme guide data from a MySQL-backed Entity Framework context by joining programs
 * to channels and shaping rows into view types. Each overload opens its own context through
 * ConnectSQL, stores it in the shared mpTvDbMySQL field, raises the command timeout, runs one
 * query and disposes the context when its using block ends. Guide and programme rows get a
 * time-range string from SetTimes, and the single-programme lookup also resolves any schedule
 * through GetScheduleMySQL and ConvertCommonToScheduleSQL. Any failure is rethrown as a plain
 * Exception whose message holds the original message and inner exception text.
 */
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;



namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {

        #region Channel
        /// <summary>
        /// Builds guide rows for TV channels only, filtered by optional day, optional earliest
        /// clock time and an optional new-episode flag. A ChannelID of 0 with a non-empty
        /// favourites list queries each favourite by display name; otherwise one query runs and a
        /// ChannelID of 0 means every TV channel.
        /// </summary>
        public List<TypeViewGuide> GetProgramMySQL(TypeChannel pChannel, DateTime? pStartDate, DateTime? pStartTime, bool pIsNew, List<favoriteChannel> pFavouriteChannelList)
        {
            List<TypeViewGuide> mProgram = new List<TypeViewGuide>();
            TypeViewGuide mProgramGuide = new TypeViewGuide();
            List<program> mProgramList = new List<program>();

            string mTimes = null;

            // These MinValue defaults are only read when the matching nullable parameter has a
            // value, because each filter short-circuits when the parameter is null.
            DateTime dtDate = DateTime.MinValue;
            DateTime dtTime = DateTime.MinValue;

            if (pStartDate.HasValue)
            {
                // Only the calendar day is kept, so the day filter compares year, month and day
                // and ignores any time in pStartDate.
                dtDate = Convert.ToDateTime(pStartDate).Date;
            }

            if (pStartTime.HasValue)
            {
                // Only Hour and Minute of this value are compared, so its date part is irrelevant;
                // with 14:05, programmes starting at 14:05 or 15:00 pass and one starting at 14:04
                // is excluded.
                dtTime = Convert.ToDateTime(pStartTime);
            }


            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    // 900 seconds, applied to every command this context runs.
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // Favourites are used only when no specific channel was asked for; a non-zero
                    // ChannelID ignores the list entirely.
                    if (pChannel.ChannelID == 0 && pFavouriteChannelList != null && pFavouriteChannelList.Count > 0)
                    {
                        foreach (favoriteChannel FavoriteChannel in pFavouriteChannelList)
                        {

                            // One database query runs per favourite, matched on displayName rather
                            // than channel id, so a name listed twice yields its programmes twice.
                            // The new-episode filter matches descriptions that begin with the
                            // literal prefix "New-".
                            var query = from p in mpTvDbMySQL.programs
                                        join s in mpTvDbMySQL.channels
                                        on p.idChannel equals s.idChannel
                                        select new
                                        {
                                            p,
                                            s
                                        } into tmp
                                        where (tmp.s.displayName == FavoriteChannel.channelName) && (pStartDate == null || (pStartDate != null && tmp.p.startTime.Year == dtDate.Year && tmp.p.startTime.Month == dtDate.Month && tmp.p.startTime.Day == dtDate.Day))
                                            && (pStartTime == null || (pStartTime != null && (tmp.p.startTime.Hour > dtTime.Hour || (tmp.p.startTime.Hour == dtTime.Hour && tmp.p.startTime.Minute >= dtTime.Minute))))
                                            && (pIsNew == false || (pIsNew == true && tmp.p.description.StartsWith("New-")))
                                            && tmp.s.isTv == true
                                        select new
                                        {
                                            tmp.s,
                                            tmp.p
                                        };

                            // Each favourite's rows arrive sorted by channel sort order then start
                            // time and are appended in list order; the whole list is sorted again
                            // after the loop.
                            foreach (var o in query.OrderBy(o => o.s.sortOrder).ThenBy((o => o.p.startTime)).ToList())
                            {
                                mTimes = SetTimes(o.p.startTime, o.p.endTime);
                                // StartDate receives only the date part, so the post-loop sort by
                                // SortOrder then StartDate relies on the stable LINQ sort to keep
                                // each channel's rows in start-time order within a day.
                                mProgramGuide = new TypeViewGuide(o.s.displayName, o.p.title, o.p.startTime.Date, mTimes, o.p.description, o.p.episodeName, o.p.seriesNum, o.p.episodeNum, o.s.sortOrder);
                                mProgram.Add(mProgramGuide);
                            }
                        }

                        //now order by sortOrder and time
                        mProgram = mProgram.OrderBy(o => o.SortOrder).ThenBy((o => o.StartDate)).ToList();
                    }
                    else
                    {

                        // Without favourites a single query covers either one channel id or, when
                        // ChannelID is 0, all TV channels, with the same day, time and new-episode
                        // filters.
                        var query = from p in mpTvDbMySQL.programs
                                    join s in mpTvDbMySQL.channels
                                    on p.idChannel equals s.idChannel
                                    select new
                                    {
                                        p,
                                        s
                                    } into tmp
                                    where (pChannel.ChannelID == 0 || (pChannel.ChannelID != 0 && tmp.p.idChannel == pChannel.ChannelID))
                                        && (pStartDate == null || (pStartDate != null && tmp.p.startTime.Year == dtDate.Year && tmp.p.startTime.Month == dtDate.Month && tmp.p.startTime.Day == dtDate.Day))
                                        && (pStartTime == null || (pStartTime != null && (tmp.p.startTime.Hour > dtTime.Hour || (tmp.p.startTime.Hour == dtTime.Hour && tmp.p.startTime.Minute >= dtTime.Minute))))
                                        && (pIsNew == false || (pIsNew == true && tmp.p.description.StartsWith("New-")))
                                        && tmp.s.isTv == true
                                    select new
                                    {
                                        tmp.s,
                                        tmp.p
                                    };

                        // Ordering happens in the database query before materialising, so rows are
                        // already grouped by channel sort order and then start time.
                        foreach (var o in query.OrderBy(o => o.s.sortOrder).ThenBy((o => o.p.startTime)).ToList())
                        {
                            mTimes = SetTimes(o.p.startTime, o.p.endTime);
                            mProgramGuide = new TypeViewGuide(o.s.displayName, o.p.title, o.p.startTime.Date, mTimes, o.p.description, o.p.episodeName, o.p.seriesNum, o.p.episodeNum, o.s.sortOrder);
                            mProgram.Add(mProgramGuide);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                mProgram = null;
                // The new exception carries the original text only; the caught exception object is
                // not attached as its InnerException.
                throw new Exception("GetProgram: error " + Ex.Message + " " + Ex.InnerException);
            }

            finally
            {
            }
            // An empty list comes back when no programme matches.
            return mProgram;
        }

        #endregion

        #region Program
        /// <summary>
        /// Looks up one programme by id with its channel and schedule details. When no row matches,
        /// the default-constructed TypeViewProgram created below is returned, not null.
        /// </summary>
        public TypeViewProgram GetProgramMySQL(int? pProgramID)
        {
            List<TypeViewProgram> paProgram = new List<TypeViewProgram>();
            TypeViewProgram mProgram = new TypeViewProgram();
            List<program> mProgramList = new List<program>();

            schedule schedule;
            string mLoc = null;
            string mTimes = null;
            long? mScheduleID = 0;

            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    var query = from p in mpTvDbMySQL.programs
                                join s in mpTvDbMySQL.channels
                                on p.idChannel equals s.idChannel
                                select new
                                {
                                    p,
                                    s
                                } into tmp
                                where (tmp.p.idProgram == pProgramID)

                                select new
                                {
                                    tmp.s,
                                    tmp.p
                                };
                    foreach (var o in query.ToList())
                    {
                        // Reset per row so a missing schedule leaves id 0 and no location label.
                        mScheduleID = 0;
                        mLoc = null;
                        // Finds the schedule for this programme entity and converts it to the
                        // storage type; null means the programme is not scheduled.
                        schedule = ConvertCommonToScheduleSQL(GetScheduleMySQL(o.p));

                        if (schedule != null)
                        {
                            // The label depends on the programme's EPG state: Fixed gives null,
                            // Once gives "Once", and every other state takes its text from the
                            // schedule's scheduleType.
                            switch (o.p.state)
                            {
                                case EpgState.Fixed:
                                    mLoc = null;
                                    break;                                
                                case EpgState.Once:
                                    mLoc = "Once";
                                    break;                                
                                default:
                                    mLoc = GetScheduleType(schedule.scheduleType);
                                    break;
                            }
                            // Copied only when a schedule exists; otherwise the id stays 0.
                            mScheduleID = schedule.id_Schedule;
                        }

                        TypeViewProgram pProgram = new TypeViewProgram();
                        mTimes = SetTimes(o.p.startTime, o.p.endTime);

           
                        // Convert.ToInt32 narrows the id values; a value outside int range would
                        // throw and be rethrown by the catch below.
                        mProgram = new TypeViewProgram(o.s.displayName, o.p.title, mLoc, o.p.startTime, o.p.endTime, mTimes, o.p.episodeName, o.p.seriesNum, o.p.episodeNum, Convert.ToInt32(o.p.idProgram), Convert.ToInt32(mScheduleID), Convert.ToInt32(o.s.idChannel), o.p.state);
                        paProgram.Add(mProgram);
                        // Only the first matching row is used, because an id is expected to
                        // identify a single programme.
                        break;  //should only be one program!!
                        
                    }
                }
            }
            catch (Exception Ex)
            {
                mProgram = null;
                throw new Exception("GetProgram: error " + Ex.Message + " " + Ex.InnerException);
            }
            return mProgram;
        }

        /// <summary>
        /// Returns TV programmes whose title contains pColon anywhere, ordered by title; the
        /// Contains call is translated into the SQL query rather than run in memory.
        /// </summary>
        public List<program> GetProgramMySQL(string pColon)
        {
            List<program> mProgram = new List<program>();


            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    var query = from p in mpTvDbMySQL.programs
                        join s in mpTvDbMySQL.channels
                        on p.idChannel equals s.idChannel
                        where s.isTv == true && p.title.Contains(pColon)
                        select p;

                    mProgram = query.OrderBy(o => o.title).ToList();
                }
                return mProgram;
            }
            catch (Exception Ex)
            {
                mProgram = new List<program>();
                throw new Exception("GetProgram: error " + Ex.Message + " " + Ex.InnerException);
            }
        }

        /// <summary>
        /// Returns TV programmes whose title length is at least pMinTitleLength, ordered by title;
        /// with 3, "News" is kept and "Tv" excluded, and 0 or a negative value keeps every TV
        /// programme.
        /// </summary>
        public List<program> GetProgramMySQL(int pMinTitleLength)
        {
            List<program> mProgram = new List<program>(); 
            program pProgram = new program();


            try
            {
                using (mpTvDbMySQL = ( MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;


                    var query = from p in mpTvDbMySQL.programs
                        join s in mpTvDbMySQL.channels
                        on p.idChannel equals s.idChannel
                        where s.isTv == true && p.title.Length >= pMinTitleLength
                        select p;

                    // The entities are materialised before the context is disposed, so the caller
                    // receives fully loaded rows.
                    mProgram = query.OrderBy(o => o.title).ToList();

                }
                return mProgram;
            }
            catch (Exception Ex)
            {
                mProgram = new List<program>();
                throw new Exception("GetProgram: error " + Ex.Message + " " + Ex.InnerException);
            }
        }


        #endregion
    }
}
