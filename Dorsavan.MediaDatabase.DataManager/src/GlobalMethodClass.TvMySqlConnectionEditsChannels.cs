/*
 * Edits and reads the TV database through the MpTvDbMySQL context for programs, schedules,
 * cancelled schedules and channels. Every method except DisConnectMpTvDbMySQL opens its own
 * context from ConnectSQL inside a using block and stores it in the shared mpTvDbMySQL field, so
 * the field still refers to a disposed context once a method returns. The edit methods follow the
 * same steps: load the row, compare it with the new values, show a MessageBox, change the tracked
 * entity and call SaveChanges once. Any exception is rethrown as a plain Exception whose text
 * holds the original message and inner exception, so callers never receive the error codes set in
 * the catch blocks.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Configuration;

using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;

using System.Windows;

using Dorsavan.MediaDatabase.Common;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region Properties

        /// <summary>
        /// Exposes the shared context field that each query method below overwrites with the
        /// context it opens.
        /// </summary>
        public MpTvDbMySQL PropMpTvDbMySQL
        {
            get { return mpTvDbMySQL; }
            set { mpTvDbMySQL = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// DisConnectMpTvDbMySQL
        /// </summary>
        /// <returns></returns>
        public MpTvDbMySQL DisConnectMpTvDbMySQL()
        {
            // Drops the reference without calling Dispose, then forces a collection and waits for
            // finalizers before returning.
            if (mpTvDbMySQL != null)
            {
                mpTvDbMySQL = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // The field is null at this point on both paths, so the method always returns null.
            return mpTvDbMySQL;
        }

        /// <summary>
        /// Create a context for the MpTvDbMySQL database
        /// </summary>
        /// <returns>the context</returns>
        public MpTvDbMySQL ConnectMpTvDbMySQL()
        {
            // Builds a context from the "MpTvDbMySQL" entry in the application configuration, and
            // the caller owns it and must dispose it. This method does not set the shared field,
            // and the other methods here use ConnectSQL instead. If the entry is missing, the
            // ConnectionStrings indexer returns null and reading ConnectionString throws.
            string connectionString = null;

            MpTvDbMySQL result = new MpTvDbMySQL();

            // Take the MpTvDbMySQL connection string
            connectionString = ConfigurationManager.ConnectionStrings["MpTvDbMySQL"].ConnectionString;

            // The connection string is set on the context's connection before any query runs, so
            // it overrides whatever the context's own constructor configured.
            result.Database.Connection.ConnectionString = connectionString;
            // Entity Framework reads CommandTimeout in seconds, so 900 allows fifteen minutes per
            // command, the same value each method below sets.
            result.Database.CommandTimeout = 900;

            return result;
        }

        /// <summary>
        /// Consolidate Schedule With Programs MySQL
        /// </summary>
        public bool ConsolidateScheduleWithProgramsMySQL(int? pscheduleID, string pscheduleName, 
                                                         string pprogramName, bool pIsTodayCheck)
        {                
            // Returns true on success. The catch sets false but then throws, so a caller only ever
            // sees true or an exception.
            bool result = true;

            program program = null;

            List<schedule> lstschedule = null;
            schedule schedule = null;

            string ext = null;
        
            try
            {
                // Check that a current row exists.
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    lstschedule = new List<schedule>();
                    schedule = new schedule();

                    // Loads the schedule only when it is not a single recording. A null
                    // pscheduleID matches no row, so nothing is changed and true is returned.
                    lstschedule = (from p in mpTvDbMySQL.schedules
                                   where (p.scheduleType != (int)ScheduleType.SingleRecording) && 
                                         (p.id_Schedule == pscheduleID)
                                   select p).ToList();
                    // When no series schedule has this ID, SaveChanges is skipped and the method
                    // still returns true.
                    if (lstschedule.Count > 0)
                    {
                        schedule = lstschedule.First();
                    
                        var lstprogram = new List<program>();

                        program = new program();

                        // Selects future programmes on the schedule's channel, or on every channel
                        // when the schedule type is AllRecordings, whose title starts with
                        // pprogramName and is not already pscheduleName. With pprogramName "News"
                        // and pscheduleName "News", the title "News at Six" matches and is renamed
                        // to "News". A programme already titled "News" is excluded, so running the
                        // method again does not touch renamed rows.
                        foreach (program myprogram in (from p in mpTvDbMySQL.programs
                                                                  where (p.startTime > DateTime.Now) &&
                                                                        (schedule.scheduleType == (int)ScheduleType.AllRecordings || (schedule.scheduleType != (int)ScheduleType.AllRecordings && p.idChannel == schedule.idChannel)) &&
                                                                        (p.title.StartsWith(pprogramName)) &&
                                                                        (p.title != pscheduleName)
                                                                  select p).ToList())
                        {
                            program = myprogram;

                            // The episode name is taken from the old title before the rename below
                            // overwrites it. A programme that already has an episode name keeps
                            // it, and an empty result from ExtractEpisode leaves the field
                            // unchanged.
                            if (string.IsNullOrEmpty(program.episodeName))
                            {
                                ext = ExtractEpisode(program.title);
                                if (!string.IsNullOrEmpty(ext))
                                {
                                    program.episodeName = ext;
                                }
                            }
                            
                            // The rename is applied to every matched programme, whether or not the
                            // today check below changes its state.
                            program.title = pscheduleName;
                            
                            // update program for today only
                            if ((pIsTodayCheck) && (globalMethod.IsToday(program.startTime)) && 
                                (program.state == (int)RecordingState.None))
                            {
                                var lstcanceledschedule = new List<canceledschedule>();
                                canceledschedule canceledschedule = new canceledschedule();

                                // A row in canceledschedules for this schedule, channel and exact
                                // start time means the user cancelled this airing, so its state is
                                // left alone.
                                if ((from p in mpTvDbMySQL.canceledschedules
                                     where (p.idSchedule == schedule.id_Schedule) && 
                                           (p.idChannel == schedule.idChannel) &&
                                           (p.cancelDateTime == program.startTime)
                                     select p).ToList().Count <= 0)
                                {
                                    // Only programmes that start today, have state None and have
                                    // no cancellation row are marked Conflict, and only when
                                    // pIsTodayCheck is set.
                                    program.state = (int)RecordingState.Conflict;
                                }
                            }
                        }

                        // One SaveChanges writes all the renames, episode names and state changes
                        // together. If nothing matched, it writes nothing.
                        mpTvDbMySQL.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                // Concatenating InnerException uses its ToString, so a null inner exception adds
                // nothing after the space.
                throw new Exception("ConsolidateScheduleWithPrograms: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                program = null; 
                lstschedule = null;
                schedule = null;
            }
                        
            return result;
        }

        /// <summary>
        /// Edit Program SQL
        /// </summary>
        public int EditProgramMySQL(TypeViewProgram pTypeViewProgram, string pEpisodeName,
                                    string pEpisodeNumber, string pSeriesNumber)
        {
            // Return codes are 0 when saved and 2 when the values equal the stored ones. The 1 set
            // here and in the catch never reaches a caller through the catch, because the catch
            // always throws.
            int result = 1;

            bool IsChange = true;

            List<program> lstepisode = new List<program>();
            program program = new program();
                
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // Looks up the programme by ID. If there is no match, the default program
                    // object stays in the local and is never attached to the context.
                    lstepisode = (from p in mpTvDbMySQL.programs
                                  where p.idProgram == pTypeViewProgram.ProgramID
                                  select p).ToList();
                    if (lstepisode.Count > 0)
                    {
                        program = lstepisode.First();
                    }

                    // Check for no changes.
                    if (lstepisode.Count > 0 &&
                       (pEpisodeName == program.episodeName) &&
                       (pEpisodeNumber == program.episodeNum) &&
                       (pSeriesNumber == program.seriesNum))
                    {
                        // The comparison is ordinal string equality, so a change in letter case
                        // alone counts as an edit, and null only equals null.
                        IsChange = false;
                    }

                    if (!IsChange)
                    {
                        // The warning is shown from the data layer, so this method needs a WPF UI
                        // thread that can show a MessageBox.
                        MessageBox.Show("You have not made any changes.\n\nPlease make changes and try again or press Cancel to abandon the edit.",
                                        "Information", MessageBoxButton.OK, MessageBoxImage.Warning);

                        result = 2;
                    }
                    else if (lstepisode.Count > 0)
                    {
                        // The three fields are assigned only when a row was found. With no row,
                        // SaveChanges below has nothing to write and the method still returns 0.
                        program.episodeName = pEpisodeName;
                        program.episodeNum = pEpisodeNumber;
                        program.seriesNum = pSeriesNumber;
                    }

                    if (IsChange)
                    {
                        // The entity is tracked by this context, so SaveChanges updates only the
                        // changed columns of that single row.
                        mpTvDbMySQL.SaveChanges();
                    }

                    // This sets 0 only when something changed, so the 2 set above is kept.
                    if (IsChange)
                    {
                        result = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Overwritten in effect by the throw on the next line, so the method exits with an
                // exception rather than returning 1.
                result = 1;
                throw new Exception("SaveProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lstepisode = null;
                program = null;
            }

            return result;
        }

        /// <summary>
        /// Edit Program Name MySQL
        /// </summary>
        public int EditProgramNameMySQL(TypeViewProgram pTypeViewProgram, string pprogramName, string pEpisodeName)
        {
            // Works like EditProgramMySQL but compares and updates the title and episode name
            // instead of the episode and series numbers, with the same return codes 0, 2 and
            // thrown errors.
            int result = 1;

            bool IsChange = true;

            List<program> lstepisode = new List<program>();
            program program = new program();
                
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    lstepisode = (from p in mpTvDbMySQL.programs
                                  where p.idProgram == pTypeViewProgram.ProgramID
                                  select p).ToList();
                    if (lstepisode.Count > 0)
                    {
                        program = lstepisode.First();
                    }

                    // Check for no changes.
                    if (lstepisode.Count > 0 &&
                       (pprogramName == program.title) && 
                       (pEpisodeName == program.episodeName))
                    {
                        // Equal title and episode name means no edit, so the method warns and
                        // returns 2 without saving.
                        IsChange = false;
                    }

                    if (!IsChange)
                    {
                        MessageBox.Show("You have not made any changes.\n\nPlease make changes and try again or press Cancel to abandon the edit.",
                                        "Information", MessageBoxButton.OK, MessageBoxImage.Warning);

                        result = 2;
                    }
                    else if (lstepisode.Count > 0)
                    {
                        // The title is replaced on this one programme only. Series-wide renames go
                        // through ConsolidateScheduleWithProgramsMySQL.
                        program.title = pprogramName;
                        program.episodeName = pEpisodeName;
                    }

                    if (IsChange)
                    {
                        mpTvDbMySQL.SaveChanges();
                    }

                    // As in EditProgramMySQL, the 2 set above is kept when nothing changed.
                    if (IsChange)
                    {
                        result = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 1;
                throw new Exception("SaveProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lstepisode = null;
                program = null;
            }

            return result;
        }

        /// <summary>
        /// Edit Schedule SQL
        /// SingleRecording
        /// </summary>
        public int EditScheduleMySQL(TypeViewProgram pTypeViewProgram)
        {
            // Returns 0 after a confirmed insert. If the user answers No, nothing is added or
            // saved and 1 is returned.
            int result = 1;

            List<canceledschedule> lstcanceledschedule = null;
            TypeSetting setting = new TypeSetting();
            canceledschedule canceledschedule = null;

            var lstschedule = new List<schedule>();
            schedule schedule = new schedule();
            List<program> lstprogram = null;
            program program = null;

            try
            {
                // Settings are read before the context opens so that their pre-record and
                // post-record intervals can be copied into the new schedule.
                setting = GetSettings();

                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // Add Single
                    if (MessageBox.Show("You are about to add a new schedule." +
                                        "\n\nPress Yes to confirm or No to abandon the edit.",
                                        "Question", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        // The new schedule copies the channel, times and name from the view row
                        // and is always a single recording. Each of the remaining fields gets the
                        // fixed value shown.
                        schedule.idChannel = Convert.ToInt32(pTypeViewProgram.ChannelID);
                        schedule.startTime = Convert.ToDateTime(pTypeViewProgram.StartTime);
                        schedule.endTime = Convert.ToDateTime(pTypeViewProgram.EndTime);
                        schedule.scheduleType = Convert.ToInt32(ScheduleType.SingleRecording);
                        schedule.programName = pTypeViewProgram.ProgramName;
                        schedule.preRecordInterval = setting.PreRecordInterval;
                        schedule.postRecordInterval = setting.PostRecordInterval;
                        // int.MaxValue leaves the airing count with no practical cap.
                        schedule.maxAirings = int.MaxValue;
                        schedule.priority = (int)Priority.Normal;
                        schedule.quality = 73;
                        schedule.keepMethod = (int)KeepMethod.ThisProgramOnly;
                        schedule.keepDate = Convert.ToDateTime("2000-01-01"); 
                        schedule.canceled = Convert.ToDateTime("2000-01-01");
                        schedule.recommendedCard = -1;
                        schedule.series = false;
                        schedule.idParentSchedule = -1;
                        schedule.directory = "";

                        // The new schedule has no database ID until SaveChanges, so the
                        // cancellation query below looks for the programme's own schedule.
                        mpTvDbMySQL.schedules.Add(schedule);

                        // Remove entry from cancelled series table so that it shows the program is 
                        // recording and will be included when renames are done.
                        lstprogram = new List<program>();
                        program = new program();

                        lstprogram = (from p in mpTvDbMySQL.programs
                                      where p.idProgram == pTypeViewProgram.ProgramID
                                      select p).ToList();
                        if (lstprogram.Count > 0)
                        {
                            program = lstprogram.First();

                            // The programme is marked Scheduled in the same save as the insert, so
                            // both changes are written together.
                            program.state = (int)RecordingState.Scheduled;                        

                            lstcanceledschedule = new List<canceledschedule>();
                            canceledschedule = new canceledschedule();

                            // Matches the cancellation by the view row's schedule ID, the new
                            // schedule's channel and the programme's exact start time. Only the
                            // first match is removed, so any duplicates stay.
                            lstcanceledschedule = (from p in mpTvDbMySQL.canceledschedules
                                                   where (p.idSchedule == pTypeViewProgram.ScheduleID) &&
                                                         (p.idChannel == schedule.idChannel) &&
                                                         (p.cancelDateTime == program.startTime)
                                                   select p).ToList();
                            if (lstcanceledschedule.Count > 0)
                            {
                                canceledschedule = lstcanceledschedule.First();

                                // Remove only marks the row for deletion, and the delete is sent
                                // by the SaveChanges below.
                                mpTvDbMySQL.canceledschedules.Remove(canceledschedule);
                            }
                        }

                        // One call writes the schedule insert, the programme state change and the
                        // cancellation delete. If no programme matched, only the insert is
                        // written.
                        mpTvDbMySQL.SaveChanges();

                        result = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the other edit methods, this value never reaches a caller because the next
                // line throws.
                result = 1;
                throw new Exception("EditSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lstcanceledschedule = null;
                canceledschedule = null;
                schedule = null;
            }

            return result;
        }

        /// <summary>
        /// Edit Schedule Name SQL
        /// </summary>
        public int EditScheduleNameMySQL(TypeSchedule pTypeSchedule, string pprogramName)
        {
            // Returns 2 when the name is unchanged. Otherwise it returns 0 once the confirmation
            // prompt has been shown, whichever button was pressed.
            int result = 1;

            bool IsChange = true;

            List<schedule> lstschedule = new List<schedule>();
            schedule schedule = new schedule();

            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // Loads only schedules whose type number is above SingleRecording, so single
                    // recordings cannot be renamed here.
                    lstschedule = (from p in mpTvDbMySQL.schedules
                                   where (p.scheduleType > (int)ScheduleType.SingleRecording) && 
                                         (p.id_Schedule == pTypeSchedule.ScheduleID)
                                   select p).ToList();
                    if (lstschedule.Count > 0)
                    {
                        schedule = lstschedule.First();
                    }

                    // Check for no changes.
                    if (pprogramName == schedule.programName)
                    {
                        // When no schedule matched, the local is still a new schedule object, so
                        // this compares against its default programName. A null pprogramName then
                        // counts as no change.
                        IsChange = false;
                    }

                    if (!IsChange)
                    {
                        MessageBox.Show("You have not made any changes.\n\nPlease make changes and try again or press Cancel to abandon the edit.",
                                        "Information", MessageBoxButton.OK, MessageBoxImage.Warning);

                        result = 2;
                    }
                    else
                    {
                        if (IsChange)
                        {
                            // The new name is saved only after the user confirms, and only when a
                            // schedule row was actually loaded.
                            if (MessageBox.Show("You are about to change a schedule name to consolidate all episodes for this series." +
                                                " This cannot be undone.\n\nPress Yes to confirm or No to abandon the edit.",
                                                "Question", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                            {
                                // Other schedules and the programmes already stored keep their
                                // names. Renaming the programmes is done separately by
                                // ConsolidateScheduleWithProgramsMySQL.
                                if (lstschedule.Count > 0)
                                {
                                    schedule.programName = pprogramName;
                                    mpTvDbMySQL.SaveChanges();
                                }
                            }
                        }

                        // This line runs after the prompt whatever the answer, and also when no
                        // schedule was found.
                        result = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                result = 1;
                throw new Exception("EditScheduleName: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lstschedule = null;
                schedule = null;
            }

            return result;
        }

        /// <summary>
        /// GetChannelsMySQL
        /// </summary>
        public List<TypeChannel> GetChannelsMySQL()
        {
            // Returns the TV channels that grab EPG data, in sortOrder order, as TypeChannel
            // values. An empty list means no channel matched.
            var result = new List<TypeChannel>();
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    var lstchannel = new List<channel>();

                    // ToList runs the query in full before the loop, so the mapping below runs on
                    // loaded entities while the context is still open.
                    foreach (channel ch in (from p in mpTvDbMySQL.channels
                                              where (p.isTv == true) && (p.grabEpg == true)
                                              orderby p.sortOrder
                                              select p).ToList())
                    {
                        var a = new TypeChannel();

                        // The constructor argument order must match TypeChannel's constructor, and
                        // the same order is repeated in every channel method below.
                        a = new TypeChannel(ch.displayName, ch.lastGrabTime, ch.visibleInGuide, ch.isTv, ch.grabEpg,
                                                 Convert.ToInt32(ch.idChannel), ch.sortOrder, ch.externalId);

                        result.Add(a);
                    }
                }
            }
            catch (Exception ex)
            {
                result = new List<TypeChannel>();
                throw new Exception("GetChannels: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// GetChannelsMySQL
        /// </summary>
        public List<TypeChannel> GetChannelsMySQL(List<favoriteChannel> pFavouriteChannelList)
        {
            // With a non-empty favourites list, returns the channels whose display name equals a
            // favourite's channelName, sorted by SortOrder. With a null or empty list, behaves
            // like the overload without parameters.
            var result = new List<TypeChannel>();
            var r = new TypeChannel();
            var p = new channel();

            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    var lstchannel = new List<channel>();
                    var channel = new List<channel>();

                    // A null list and an empty list both fall through to the full TV and EPG
                    // channel query in the else branch.
                    if ((pFavouriteChannelList != null) && (pFavouriteChannelList.Count > 0))
                    {
                        foreach (favoriteChannel FavoriteChannel in pFavouriteChannelList)
                        {
                            // Each favourite costs one query. The match is by exact display name
                            // only, so unlike the else branch, channels here are not filtered by
                            // isTv or grabEpg.
                            lstchannel = (from p1 in mpTvDbMySQL.channels
                                          where (p1.displayName == FavoriteChannel.channelName)
                                          select p1).ToList();
                    
                            // Favourites with no matching channel are skipped silently. A name
                            // listed twice in the favourites yields the channel twice.
                            if (lstchannel.Count > 0)
                            {
                                r = new TypeChannel();
                                p = lstchannel.First();

                                r = new TypeChannel(p.displayName, p.lastGrabTime, p.visibleInGuide, p.isTv, p.grabEpg,
                                                         Convert.ToInt32(p.idChannel), p.sortOrder, p.externalId);

                                result.Add(r);
                            }
                        }

                        // OrderBy is stable, so channels with equal SortOrder keep the order of
                        // the favourites list.
                        result = result.OrderBy(o1 => o1.SortOrder).ToList();
                    }
                    else
                    {
                        // Same filter and ordering as GetChannelsMySQL without parameters.
                        lstchannel = (from p2 in mpTvDbMySQL.channels
                                              where (p2.isTv == true) && (p2.grabEpg == true) 
                                              orderby p2.sortOrder
                                              select p2).ToList();

                        foreach (channel ch in lstchannel)
                        {
                            r = new TypeChannel();

                            r = new TypeChannel(ch.displayName, ch.lastGrabTime, ch.visibleInGuide, ch.isTv, ch.grabEpg,
                                                        Convert.ToInt32(ch.idChannel), ch.sortOrder, ch.externalId);

                            result.Add(r);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = new List<TypeChannel>();
                throw new Exception("GetChannels: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// GetChannelMySQL
        /// </summary>
        public List<TypeChannel> GetChannelMySQL(bool pIsTv)
        {
            // Returns every channel whose isTv equals pIsTv, so false gives the non-TV channels,
            // ordered by sortOrder with no EPG filter.
            var result = new List<TypeChannel>();
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    var c = new List<channel>();
                    foreach (channel ch in (from p in mpTvDbMySQL.channels
                                              where (p.isTv == pIsTv)
                                              orderby p.sortOrder
                                              select p).ToList())
                    {
                        var a = new TypeChannel();

                        // Get channel
                        a = new TypeChannel(ch.displayName, ch.lastGrabTime, ch.visibleInGuide, ch.isTv, ch.grabEpg,
                                                 Convert.ToInt32(ch.idChannel), ch.sortOrder, ch.externalId);

                        result.Add(a);
                    }
                }
            }
            catch (Exception ex)
            {
                result = new List<TypeChannel>();
                throw new Exception("GetChannel: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// GetChannelEPGMySQL
        /// </summary>
        public List<TypeChannel> GetChannelEPGMySQL(bool pIsTv)
        {
            var result = new List<TypeChannel>();
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    var c = new List<channel>();
                    // Same as GetChannelMySQL but keeps only channels with grabEpg set.
                    foreach (channel ch in (from p in mpTvDbMySQL.channels
                                                 where (p.isTv == pIsTv) && (p.grabEpg == true)
                                                 orderby p.sortOrder
                                                 select p).ToList())
                    {
                        var a = new TypeChannel();

                        a = new TypeChannel(ch.displayName, ch.lastGrabTime, ch.visibleInGuide, ch.isTv, ch.grabEpg,
                                                 Convert.ToInt32(ch.idChannel), ch.sortOrder, ch.externalId);

                        result.Add(a);
                    }
                }
            }
            catch (Exception ex)
            {
                result = new List<TypeChannel>();
                throw new Exception("GetChannelEPG: error " + ex.Message + " " + ex.InnerException);
            }

            return result;
        }

        /// <summary>
        /// GetChannelIDMySQL
        /// </summary>
        public long GetChannelIDMySQL(string pName)
        {
            var lstchannel = new List<channel>();
            var channel = new channel();

            // -1 is returned when no channel has this exact display name and is visible in the
            // guide.
            long result = -1;
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // Hidden channels are excluded, so a name used only by a channel not visible
                    // in the guide also gives -1.
                    lstchannel = (from p in mpTvDbMySQL.channels
                                  where (p.displayName == pName) && (p.visibleInGuide == true)
                                  select p).ToList();
                    
                    if (lstchannel.Count > 0)
                    {
                        // Without an orderby, the row chosen when several visible channels share
                        // the name depends on the database's row order.
                        result = lstchannel.First().idChannel;
                    }

                    lstchannel = null;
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
        /// GetProgramsMySQL
        /// </summary>
        public List<program> GetProgramsMySQL(int pchannelID, DateTime pStartTime, int pNumberOfPrograms)
        {
            // Returns up to pNumberOfPrograms programmes on the channel that start at or after
            // pStartTime, earliest first. These are entities from a context that is disposed when
            // the method returns.
            var result = new List<program>();
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // Get programs
                    result = (from p in mpTvDbMySQL.programs
                              where (p.idChannel == pchannelID) && (p.startTime >= pStartTime)
                              orderby p.startTime
                              select p).Take(pNumberOfPrograms).ToList();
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
        /// GetProgramMySQL
        /// </summary>
        public program GetProgramMySQL(string pTitle, int pchannelID, DateTime pStartTime)
        {
            // Returns the programme with exactly this title, channel and start time, or null when
            // there is none.
            var lstprogram = new List<program>();
            program program = null;
            try
            {
                using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
                {
                    mpTvDbMySQL.Database.CommandTimeout = 900;

                    // Every row that matches already has the same title, so the orderby does not
                    // decide which duplicate comes first.
                    lstprogram = (from p in mpTvDbMySQL.programs
                                  where (p.title == pTitle) && (p.idChannel == pchannelID) && (p.startTime == pStartTime)
                                  orderby p.title
                                  select p).ToList();
                    if (lstprogram.Count > 0)
                    {
                        // The returned entity is no longer tracked once the using block disposes
                        // the context, so changes to it need a new context to be saved.
                        program = lstprogram.First();
                    }
                }
            }
            catch (Exception ex)
            {
                program = null; 
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                lstprogram = null;
            }

            return program;
        }

        #endregion
    }
}
