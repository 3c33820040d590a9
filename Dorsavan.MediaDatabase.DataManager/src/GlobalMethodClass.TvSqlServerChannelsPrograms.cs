/*
 * Reads TV channels and programme listings from an Entity Framework context (MpTvDb) and reshapes
 * the rows into the application's channel, guide and programme view types. Every method opens its
 * own context in a using block, stores it in the shared mpTvDbSQLServer field, and sets a
 * 900-second command timeout before querying. Queries are composed as LINQ expressions and run in
 * the database when ToList is called, so all reads finish before the context is disposed. Any
 * failure is rethrown as a plain Exception whose message joins a method tag, the original message
 * and the inner exception's text.
 */
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.DataManager.Classes;
using Dorsavan.MediaDatabase.Storage;
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Expressions;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Builds the channel list either from a favourites list or, when that list is null or
        /// empty, from every channel marked both TV and EPG-grabbing, ordered by sortOrder.
        /// </summary>
        public List<TypeChannel> GetChannelsSQLServer(List<favoriteChannel> pFavouriteChannelList)
        {
            List<TypeChannel> typeChannelList = new List<TypeChannel>();
            TypeChannel tChannel = new TypeChannel();
            Channel channel = new Channel();
            try
            {
                using (MpTvDb mpTvDb = new MpTvDb())
                {
                    // The field is reassigned on every call, so whatever context it held before is
                    // replaced by this call's context.
                    this.mpTvDbSQLServer = mpTvDb;
                    this.mpTvDbSQLServer.Database.CommandTimeout = 900;
                    List<Channel> channels = new List<Channel>();
                    // In the favourites branch the isTv and grabEpg flags are not checked, so a
                    // favourite that names a radio or non-EPG channel is still returned.
                    if (pFavouriteChannelList != null && pFavouriteChannelList.Count > 0)
                    {
                        foreach (favoriteChannel FavoriteChannel in pFavouriteChannelList)
                        {
                            // Each favourite triggers its own query, matched by exact displayName;
                            // a favourite listed twice adds the same channel twice.
                            channels = this.mpTvDbSQLServer.Channels.Where<Channel>((Channel p) => p.displayName == FavoriteChannel.channelName).ToList<Channel>();
                            // Names with no matching channel are skipped silently; when several
                            // channels share a name, only the first row returned is kept.
                            if (channels.Count > 0)
                            {
                                tChannel = new TypeChannel();
                                channel = channels.First<Channel>();
                                tChannel = new TypeChannel(channel.displayName, channel.lastGrabTime, channel.visibleInGuide, channel.isTv, channel.grabEpg, channel.idChannel, channel.sortOrder, channel.externalId);
                                typeChannelList.Add(tChannel);
                            }
                        }
                        // Results are reordered by SortOrder because they were collected in
                        // favourites order. OrderBy is stable, so favourites with equal SortOrder
                        // keep their list order.
                        typeChannelList = typeChannelList.OrderBy<TypeChannel, int>((TypeChannel o) => o.SortOrder).ToList<TypeChannel>();
                    }
                    else
                    {
                        foreach (Channel channel1 in this.mpTvDbSQLServer.Channels.Where<Channel>((Channel p) => p.isTv && p.grabEpg).OrderBy<Channel, int>((Channel o) => o.sortOrder).ToList<Channel>())
                        {
                            tChannel = new TypeChannel();
                            tChannel = new TypeChannel(channel1.displayName, channel1.lastGrabTime, channel1.visibleInGuide, channel1.isTv, channel1.grabEpg, channel1.idChannel, channel1.sortOrder, channel1.externalId);
                            typeChannelList.Add(tChannel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                typeChannelList = new List<TypeChannel>();
                // The new exception carries the inner exception only as text in its message, not
                // as its InnerException property.
                throw new Exception("GetChannels: error " + ex.Message + " " + ex.InnerException);
            }
            return typeChannelList;
        }

        /// <summary>
        /// Returns every channel whose isTv flag equals pIsTv, ordered by sortOrder. Passing false
        /// returns the non-TV channels.
        /// </summary>
        public List<TypeChannel> GetChannelSQLServer(bool pIsTv)
        {
            List<TypeChannel> typeChannelList = new List<TypeChannel>();
            try
            {
                using (MpTvDb mpTvDb = new MpTvDb())
                {
                    this.mpTvDbSQLServer = mpTvDb;
                    this.mpTvDbSQLServer.Database.CommandTimeout = 900;
                    foreach (Channel channel in this.mpTvDbSQLServer.Channels.Where<Channel>((Channel p) => p.isTv == pIsTv).OrderBy<Channel, int>((Channel o) => o.sortOrder).ToList<Channel>())
                    {
                        TypeChannel typeChannel = new TypeChannel();
                        TypeChannel tChannel = new TypeChannel(channel.displayName, channel.lastGrabTime, channel.visibleInGuide, channel.isTv, channel.grabEpg, channel.idChannel, channel.sortOrder, channel.externalId);
                        typeChannelList.Add(tChannel);
                    }
                }
            }
            catch (Exception ex)
            {
                typeChannelList = new List<TypeChannel>();
                throw new Exception("GetChannel: error " + ex.Message + " " + ex.InnerException);
            }
            return typeChannelList;
        }

        /// <summary>
        /// Same as GetChannelSQLServer but keeps only channels with grabEpg set.
        /// </summary>
        public List<TypeChannel> GetChannelEPGSQLServer(bool pIsTv)
        {
            List<TypeChannel> typeChannelList = new List<TypeChannel>();
            try
            {
                using (MpTvDb mpTvDb = new MpTvDb())
                {
                    this.mpTvDbSQLServer = mpTvDb;
                    this.mpTvDbSQLServer.Database.CommandTimeout = 900;
                    foreach (Channel channel in this.mpTvDbSQLServer.Channels.Where<Channel>((Channel p) => p.isTv == pIsTv && p.grabEpg).OrderBy<Channel, int>((Channel o) => o.sortOrder).ToList<Channel>())
                    {
                        TypeChannel typeChannel = new TypeChannel();
                        TypeChannel tChannel = new TypeChannel(channel.displayName, channel.lastGrabTime, channel.visibleInGuide, channel.isTv, channel.grabEpg, channel.idChannel, channel.sortOrder, channel.externalId);
                        typeChannelList.Add(tChannel);
                    }
                }
            }
            catch (Exception ex)
            {
                typeChannelList = new List<TypeChannel>();
                throw new Exception("GetChannelEPG: error " + ex.Message + " " + ex.InnerException);
            }
            return typeChannelList;
        }

        /// <summary>
        /// Looks up a channel ID by exact display name, among channels visible in the guide only.
        /// Returns -1 when no such channel exists.
        /// </summary>
        public int GetChannelIDSQLServer(string pName)
        {
            List<Channel> source = new List<Channel>();
            int result = -1;
            try
            {
                using (MpTvDb mpTvDb = new MpTvDb())
                {
                    this.mpTvDbSQLServer = mpTvDb;
                    this.mpTvDbSQLServer.Database.CommandTimeout = 900;
                    List<Channel> list = this.mpTvDbSQLServer.Channels.Where<Channel>((Channel p) => p.displayName == pName && p.visibleInGuide).ToList<Channel>();
                    // The query has no ordering, so if two visible channels share the name, which
                    // ID comes back depends on the database's row order.
                    if (list.Count > 0)
                        result = Enumerable.First<Channel>(list).idChannel;
                    source = null;
                }
            }
            catch (Exception ex)
            {
                result = -1;
                throw new Exception("GetChannel: error " + ex.Message + " " + ex.InnerException);
            }
            return result;
        }

        /// <summary>
        /// Returns up to pNumberOfPrograms programmes on one channel that start at or after
        /// pStartTime, earliest first.
        /// </summary>
        public List<Program> GetProgramsSQLServer(int pChannelID, DateTime pStartTime, int pNumberOfPrograms)
        {
            try
            {
                using (MpTvDb mpTvDb = new MpTvDb())
                {
                    this.mpTvDbSQLServer = mpTvDb;
                    this.mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // Where, OrderBy and Take are applied to the IQueryable, so the limit is part
                    // of the database query. For example, a count of 5 fetches at most five rows,
                    // and a count of 0 returns an empty list.
                    return Enumerable.ToList<Program>(
                        Queryable.Take<Program>(
                            Queryable.OrderBy<Program, DateTime>(
                                Queryable.Where<Program>(
                                    (IQueryable<Program>)this.mpTvDbSQLServer.Programs,
                                    (Expression<Func<Program, bool>>)(p => p.idChannel == pChannelID && p.startTime >= pStartTime)),
                                (Expression<Func<Program, DateTime>>)(o => o.startTime)),
                            pNumberOfPrograms));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }
        }

        /// <summary>
        /// Finds one programme by exact title, channel and start time. Returns null when nothing
        /// matches.
        /// </summary>
        public Program GetProgramSQLServer(string pTitle, int pChannelID, DateTime pStartTime)
        {
            List<Program> programList = new List<Program>();
            Program program = null;
            try
            {
                using (MpTvDb mpTvDb = new MpTvDb())
                {
                    this.mpTvDbSQLServer = mpTvDb;
                    this.mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // Every matched row has the same title, so ordering by title does not decide
                    // which duplicate First picks.
                    programList = this.mpTvDbSQLServer.Programs.Where<Program>((Program p) => p.title == pTitle && p.idChannel == pChannelID && p.startTime == pStartTime).OrderBy<Program, string>((Program o) => o.title).ToList<Program>();
                    if (programList.Count > 0)
                        program = programList.First<Program>();
                }
            }
            catch (Exception ex)
            {
                program = null;
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                programList = null;
            }
            return program;
        }

        /// <summary>
        /// Builds guide rows for TV channels, with optional filters on channel, calendar day, time
        /// of day and a "New-" description prefix. A ChannelID of 0 means all channels unless a
        /// non-empty favourites list is given, in which case only the favourites are queried.
        /// </summary>
        public List<TypeViewGuide> GetProgramSQLServer(
            TypeChannel pChannel,
            DateTime? pStartDate,
            DateTime? pStartTime,
            bool pIsNew,
            List<favoriteChannel> pFavouriteChannelList)
        {
            List<TypeViewGuide> typeViewGuideList = new List<TypeViewGuide>();
            TypeViewGuide typeViewGuide = new TypeViewGuide();
            List<Program> programList = new List<Program>();
            string ProgramLength = null;

            // The MinValue defaults are never compared: each filter below is bypassed when its
            // nullable argument is null.
            DateTime dtDate = DateTime.MinValue;
            DateTime dtTime = DateTime.MinValue;

            if (pStartDate.HasValue)
                dtDate = Convert.ToDateTime(pStartDate).Date;
            if (pStartTime.HasValue)
                dtTime = Convert.ToDateTime(pStartTime);

            try
            {
                MpTvDb mpTvDb;
                using (mpTvDb = new MpTvDb())
                {
                    this.mpTvDbSQLServer = mpTvDb;
                    this.mpTvDbSQLServer.Database.CommandTimeout = 900;
                    // pChannel is dereferenced here, so a null channel fails at this point and
                    // surfaces as the wrapped exception.
                    if (pChannel.ChannelID == 0 && pFavouriteChannelList != null && pFavouriteChannelList.Count > 0)
                    {
                        foreach (favoriteChannel FavoriteChannel in pFavouriteChannelList)
                        {
                            // The time filter keeps programmes starting at or after the given hour
                            // and minute on any matched day, ignoring seconds. With 18:30, a
                            // programme at 18:45 or 19:00 passes and one at 18:15 does not.
                            var programList1 = this.mpTvDbSQLServer.Programs.Join((IEnumerable<Channel>)this.mpTvDbSQLServer.Channels, (Expression<Func<Program, int>>)(p => p.idChannel), (Expression<Func<Channel, int>>)(s => s.idChannel), (p, s) => new
                            {
                                p = p,
                                s = s
                            }).Where(
                                joined => joined.s.displayName == FavoriteChannel.channelName
                                && (pStartDate == null || (pStartDate != null
                                && joined.p.startTime.Year == dtDate.Year && joined.p.startTime.Month == dtDate.Month && joined.p.startTime.Day == dtDate.Day))
                                && (pStartTime == null || (pStartTime != null 
                                && (joined.p.startTime.Hour > dtTime.Hour || (joined.p.startTime.Hour == dtTime.Hour && joined.p.startTime.Minute >= dtTime.Minute))))
                                && (pIsNew == false || (pIsNew == true && joined.p.description.StartsWith("New-")))
                                && joined.s.isTv);

                            // Within one favourite, rows come back ordered by channel sortOrder
                            // and then by start time.
                            foreach (var local in programList1.Select(joined => new
                            {
                                s = joined.s,
                                p = joined.p
                            }).OrderBy(o => o.s.sortOrder).ThenBy(o => o.p.startTime).ToList())
                            {
                                // SetTimes receives the programme's start and end, and its string
                                // result becomes the length column of the guide row.
                                ProgramLength = this.SetTimes(local.p.startTime, local.p.endTime);

                                // StartDate holds only startTime.Date, so the time of day is not
                                // stored in the guide row's StartDate.
                                typeViewGuide = new TypeViewGuide(local.s.displayName, local.p.title, local.p.startTime.Date, ProgramLength, local.p.description,
                                    local.p.episodeName, local.p.seriesNum, local.p.episodeNum, local.s.sortOrder);
                                typeViewGuideList.Add(typeViewGuide);
                            }
                        }
                        // The final sort uses the date-only StartDate. Programmes on the same
                        // channel and day therefore tie, and the stable OrderBy keeps the earlier
                        // start-time order from the query.
                        typeViewGuideList = typeViewGuideList.OrderBy<TypeViewGuide, int>((TypeViewGuide o) => o.SortOrder).ThenBy<TypeViewGuide, DateTime>((TypeViewGuide o) => o.StartDate).ToList<TypeViewGuide>();
                    }
                    else
                    {
                        // This branch handles both a specific channel and ChannelID 0 without
                        // favourites. For 0, the channel test is bypassed and all TV channels are
                        // included.
                        var programList2 = this.mpTvDbSQLServer.Programs.Join((IEnumerable<Channel>)this.mpTvDbSQLServer.Channels, (Expression<Func<Program, int>>)(p => p.idChannel), (Expression<Func<Channel, int>>)(s => s.idChannel), (p, s) => new
                        {
                            p = p,
                            s = s
                        }).Where(
                            joined => (pChannel.ChannelID == 0 || (pChannel.ChannelID != 0
                            && joined.p.idChannel == pChannel.ChannelID))
                            && (pStartDate == null || (pStartDate != null
                            && joined.p.startTime.Year == dtDate.Year && joined.p.startTime.Month == dtDate.Month && joined.p.startTime.Day == dtDate.Day))
                            && (pStartTime == null || (pStartTime != null
                            && (joined.p.startTime.Hour > dtTime.Hour || (joined.p.startTime.Hour == dtTime.Hour && joined.p.startTime.Minute >= dtTime.Minute))))
                            && (pIsNew == false || (pIsNew == true && joined.p.description.StartsWith("New-")))
                            && joined.s.isTv);
                        foreach (var local in programList2.Select(joined => new
                        {
                            s = joined.s,
                            p = joined.p
                        }).OrderBy(o => o.s.sortOrder).ThenBy(o => o.p.startTime).ToList())
                        {
                            ProgramLength = this.SetTimes(local.p.startTime, local.p.endTime);

                            typeViewGuide = new TypeViewGuide(local.s.displayName, local.p.title, local.p.startTime.Date, ProgramLength, local.p.description,
                                local.p.episodeName, local.p.seriesNum, local.p.episodeNum, local.s.sortOrder);
                            typeViewGuideList.Add(typeViewGuide);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                typeViewGuideList = null;
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }
            return typeViewGuideList;
        }
        /// <summary>
        /// Returns a detailed view of one programme, joined with its channel, plus schedule type
        /// and schedule ID when a schedule is found for it.
        /// </summary>
        public TypeViewProgram GetProgramSQLServer(int? pProgramID)
        {
            List<TypeViewProgram> typeViewProgramList = new List<TypeViewProgram>();
            // This default instance is what the method returns when no programme has the given ID,
            // so the caller gets an empty object rather than null.
            TypeViewProgram typeViewProgram = new TypeViewProgram();
            List<Program> programList = new List<Program>();
            Schedule schedule;
            string pScheduleType = null;
            string ProgramLength = null;
            int? ScheduleID;
            ScheduleID = null;
            try
            {
                using (MpTvDb mpTvDb = new MpTvDb())
                {
                    this.mpTvDbSQLServer = mpTvDb;
                    this.mpTvDbSQLServer.Database.CommandTimeout = 900;

                    // The join is an inner join, so a programme whose idChannel has no channel row
                    // yields no result.
                    var programList1 = this.mpTvDbSQLServer.Programs.Join((IEnumerable<Channel>)this.mpTvDbSQLServer.Channels, (Expression<Func<Program, int>>)(p => p.idChannel), (Expression<Func<Channel, int>>)(s => s.idChannel), (p, s) => new
                    {
                        p = p,
                        s = s
                    }).Where(joined => joined.p.idProgram == pProgramID);
                    foreach (var local in programList1.Select(joined => new
                    {
                        s = joined.s,
                        p = joined.p
                    }).ToList())
                    {
                        // The schedule fields are reset so that a programme without a schedule
                        // reports null for both type and ID.
                        ScheduleID = null;
                        pScheduleType = null;
                        // The Program entity is passed to GetScheduleSQLServer, and the result is
                        // converted back to a Schedule before it is used.
                        schedule = this.ConvertCommonToScheduleSQLServer(this.GetScheduleSQLServer(local.p));
                        if (schedule != null)
                        {
                            // The schedule type comes from the programme's state, not from the
                            // schedule alone. State 0 gives null, state 32 gives the literal
                            // "Once", and any other state asks GetScheduleType to name
                            // schedule.scheduleType.
                            switch (local.p.state)
                            {
                                case 0:
                                    pScheduleType = null;
                                    break;
                                case 32:
                                    pScheduleType = "Once";
                                    break;
                                default:
                                    pScheduleType = this.GetScheduleType(schedule.scheduleType);
                                    break;
                            }
                            // The schedule ID is set whenever a schedule exists, even when state 0
                            // leaves the type null.
                            ScheduleID = new int?(schedule.id_Schedule);
                        }
                        TypeViewProgram typeViewProgram1 = new TypeViewProgram();
                        ProgramLength = this.SetTimes(local.p.startTime, local.p.endTime);
                        typeViewProgram = new TypeViewProgram(local.s.displayName, local.p.title, pScheduleType, local.p.startTime, local.p.endTime, ProgramLength,
                            local.p.episodeName, local.p.seriesNum, local.p.episodeNum, new int?(local.p.idProgram), ScheduleID, new int?(local.s.idChannel), new int?(local.p.state));
                        typeViewProgramList.Add(typeViewProgram);
                        // Only the first joined row is used; the loop ends after one iteration.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                typeViewProgram = null;
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }
            return typeViewProgram;
        }
    }
}
