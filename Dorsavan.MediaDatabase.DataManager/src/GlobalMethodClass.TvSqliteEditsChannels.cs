/*
 * Reads and edits channel, programme and schedule rows in the TV database, and maps programmes and
 * schedules to and from the Common types. Each database method opens its own context through
 * ConnectSQL into the shared mpTvDbSQL member inside a using block, sets a fifteen-minute command
 * timeout, queries or changes tracked entities, and calls SaveChanges at most once before the
 * context is disposed. The edit methods return int status codes: 0 after a save, 2 when the input
 * matches what is stored, and 1 when the user declines. Several methods stop and wait on WPF
 * message boxes. Every failure is rethrown as a new Exception whose message names the method and
 * carries only the text of the original error.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Data.Entity;
using System.Windows;
using System.Configuration;
using Dorsavan.MediaDatabase.Common;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass: IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Renames future programmes so they share the name of one repeating schedule. It takes
        /// programmes that start after now, whose title begins with pprogramName and is not already
        /// pscheduleName, and sets their title to pscheduleName. For example, with pprogramName
        /// "News" and pscheduleName "News at Six", a later "News Extra" is renamed, while a
        /// programme already titled "News at Six" is skipped even though it also starts with
        /// "News". Returns true when it finishes, and also when no schedule matches, in which case
        /// nothing is saved.
        /// </summary>
        public bool ConsolidateScheduleWithProgramsSQL(int? pscheduleID, string pscheduleName, string pprogramName, bool pIsTodayCheck)
        {
            bool result = true;
            program item = null;
            List<schedule> scheduleList = null;
            schedule schedule = null;
            string episode = null;

            try
            {
                // The using block assigns the shared mpTvDbSQL member and disposes it at the end,
                // so nothing may use that context after the block closes.
                using(mpTvDbSQL =(MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;

                       scheduleList = new List<schedule>();
                       schedule = new schedule();
                       // Schedules of type Once are excluded, so a one-off schedule never drives a
                       // rename; when no row matches, the method changes nothing.
                       scheduleList = mpTvDbSQL.schedules.Where(p => p.scheduleType != (int)ScheduleType.Once && p.id_Schedule == pscheduleID).ToList();

                                              
                       if (scheduleList.Count > 0)
                       {
                           // id_Schedule picks out a single row, so the first match is the
                           // schedule to use.
                           schedule = scheduleList.First();
                          
                           //Get all programs that start with this name.
                           var itemList = new List<program>();
                           item = new program();
                           // The schedule's type and channel are captured in the query.
                           // EveryTimeOnEveryChannel matches programmes on any channel, and every
                           // other type matches only the schedule's own channel. ToList loads all
                           // matches before the loop, so the title changes inside the loop do not
                           // affect which rows are visited.
                           foreach (program itemTemp in mpTvDbSQL.programs.Where(p => p.startTime > DateTime.Now && (schedule.scheduleType == (int)ScheduleType.EveryTimeOnEveryChannel || (schedule.scheduleType != (int)ScheduleType.EveryTimeOnEveryChannel && p.idChannel == schedule.idChannel)) && p.title.StartsWith(pprogramName) && p.title != pscheduleName).ToList())
                           {
                               item = itemTemp;

                               if (string.IsNullOrEmpty(item.episodeName) == true)
                               {
                                   episode = ExtractEpisode(item.title);

                                   if (string.IsNullOrEmpty(episode) == false)
                                   {
                                       // An existing episode name is never replaced, and an empty
                                       // result from ExtractEpisode leaves the field as it was.
                                       item.episodeName = episode;
                                   }
                               }
                               
                               // The change is only tracked here and reaches the database at the
                               // single SaveChanges after the loop.
                               item.title = pscheduleName;

                               //Set checkbox in TV Guide. But only if it's not shown on the Upcoming screen.
                               //And program is today.
                               if (pIsTodayCheck == true && globalMethod.IsToday(item.startTime) == true && item.state == 0)
                               {
                                   var canceledList = new List<canceledschedule>();
                                   var canceled = new canceledschedule();
                                   // A cancellation must match the schedule, its channel and the
                                   // programme's exact start time; any match leaves the
                                   // programme's state as it was.
                                   canceledList = mpTvDbSQL.canceledschedules.Where(p => p.idSchedule == schedule.id_Schedule && p.idChannel == schedule.idChannel && p.cancelDateTime == item.startTime).ToList();
                                   if (canceledList.Count <= 0)
                                   {
                                       // Value 64 is written only for today's programmes whose
                                       // state was 0 and only when pIsTodayCheck is set, so
                                       // programmes with any other state keep their value.
                                       item.state = 64;
                                   }
                               }
                           }

                           // All renames, episode names and state changes for this schedule are
                           // committed together in one call.
                           mpTvDbSQL.SaveChanges();
                       }
                }

                return result;
            }
            catch (Exception ex)
            {
                result = false;
                // The caught exception is not attached as InnerException; only its message and the
                // text of its inner exception go into the new message.
                throw new Exception("ConsolidateScheduleWithPrograms: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                item = null;
                scheduleList = null;
                schedule = null;
            }
        }
        /// <summary>
        /// Copies each field of a TypeProgramCommon into a new Program and returns it. A null
        /// argument returns null instead of an empty object, so callers must check the result. The
        /// object is only created here and is not added to any context.
        /// </summary>
        public Program ConvertCommonToProgramSQL(TypeProgramCommon pProgram)
        {
            Program program = new Program();

            if (pProgram != null)
            {
                //Common
                program.idProgram = pProgram.idProgram;
                program.idChannel = pProgram.idChannel;
                program.startTime = pProgram.startTime;
                program.endTime = pProgram.endTime;
                program.title = pProgram.title;
                program.description = pProgram.description;
                program.seriesNum = pProgram.seriesNum;
                program.episodeNum = pProgram.episodeNum;
                program.genre = pProgram.genre;
                program.originalAirDate = pProgram.originalAirDate;
                program.classification = pProgram.classification;
                program.starRating = pProgram.starRating;
                program.parentalRating = pProgram.parentalRating;
                program.episodeName = pProgram.episodeName;
                program.episodePart = pProgram.episodePart;
                program.state = pProgram.state;
            }
            else
            {
                program = null;
            }
            
            return program;
        }
        /// <summary>
        /// Builds a schedule entity field by field from a TypeScheduleCommon, id_Schedule included.
        /// A null input gives null. The result is never added to mpTvDbSQL here, so a caller that
        /// wants it stored must add it to a context and save.
        /// </summary>
        public schedule ConvertCommonToScheduleSQL(TypeScheduleCommon pSchedule)
        {
            schedule schedule = new schedule();
            if (pSchedule != null)
            {
                //Common
                schedule.id_Schedule = pSchedule.id_Schedule;
                schedule.idChannel = pSchedule.idChannel;
                schedule.scheduleType = pSchedule.scheduleType;
                schedule.programName = pSchedule.programName;
                schedule.startTime = pSchedule.startTime;
                schedule.endTime = pSchedule.endTime;
                schedule.maxAirings = pSchedule.maxAirings;
                schedule.priority = pSchedule.priority;
                schedule.directory = pSchedule.directory;
                schedule.quality = pSchedule.quality;
                schedule.keepMethod = pSchedule.keepMethod;
                schedule.keepDate = pSchedule.keepDate;
                schedule.preRecordInterval = pSchedule.preRecordInterval;
                schedule.postRecordInterval = pSchedule.postRecordInterval;
                schedule.canceled = pSchedule.canceled;
                schedule.recommendedCard = pSchedule.recommendedCard;
                schedule.series = pSchedule.series;
                schedule.idParentSchedule = pSchedule.idParentSchedule;
            }
            else
            {
                schedule = null;
            }

            return schedule;
        }
        /// <summary>
        /// Does the reverse of ConvertCommonToProgramSQL, from a database program row to a
        /// TypeProgramCommon. If idProgram is wider than int, Convert.ToInt32 throws
        /// OverflowException for a value outside the int range instead of truncating it. A null
        /// input returns null.
        /// </summary>
        public TypeProgramCommon ConvertProgramToCommonSQL(program pProgram)
        {
            TypeProgramCommon program = new TypeProgramCommon();

            if (pProgram != null)
            {
                program.idProgram = Convert.ToInt32(pProgram.idProgram);
                program.idChannel = pProgram.idChannel;
                program.startTime = pProgram.startTime;
                program.endTime = pProgram.endTime;
                program.title = pProgram.title;
                program.description = pProgram.description;
                program.seriesNum = pProgram.seriesNum;
                program.episodeNum = pProgram.episodeNum;
                program.genre = pProgram.genre;
                program.originalAirDate = pProgram.originalAirDate;
                program.classification = pProgram.classification;
                program.starRating = pProgram.starRating;
                program.parentalRating = pProgram.parentalRating;
                program.episodeName = pProgram.episodeName;
                program.episodePart = pProgram.episodePart;
                program.state = pProgram.state;
            }
            else
            {
                program = null;
            }

            return program;
        }
        /// <summary>
        /// Maps a schedule entity to TypeScheduleCommon with the same field list as
        /// ConvertCommonToScheduleSQL, so a round trip keeps every copied field. id_Schedule goes
        /// through Convert.ToInt32, which throws on values outside the int range. A null input
        /// returns null.
        /// </summary>
        public TypeScheduleCommon ConvertScheduleToCommonSQL(schedule pSchedule)
        {
            TypeScheduleCommon schedule = new TypeScheduleCommon();
            if (pSchedule != null)
            {
                schedule.id_Schedule = Convert.ToInt32(pSchedule.id_Schedule);
                schedule.idChannel = pSchedule.idChannel;
                schedule.scheduleType = pSchedule.scheduleType;
                schedule.programName = pSchedule.programName;
                schedule.startTime = pSchedule.startTime;
                schedule.endTime = pSchedule.endTime;
                schedule.maxAirings = pSchedule.maxAirings;
                schedule.priority = pSchedule.priority;
                schedule.directory = pSchedule.directory;
                schedule.quality = pSchedule.quality;
                schedule.keepMethod = pSchedule.keepMethod;
                schedule.keepDate = pSchedule.keepDate;
                schedule.preRecordInterval = pSchedule.preRecordInterval;
                schedule.postRecordInterval = pSchedule.postRecordInterval;
                schedule.canceled = pSchedule.canceled;
                schedule.recommendedCard = pSchedule.recommendedCard;
                schedule.series = pSchedule.series;
                schedule.idParentSchedule = pSchedule.idParentSchedule;
            }
            else
            {
                schedule = null;
            }

            return schedule;
        }
        /// <summary>
        /// Updates the episode name, episode number and series number of the programme found by
        /// ProgramID. If all three equal the stored values, it shows a warning and returns 2
        /// without saving; otherwise it writes them and returns 0. Comparisons use string equality,
        /// so they are case-sensitive and two nulls count as equal: "Pilot" stored and "pilot"
        /// given counts as a change. If no programme has that ID, nothing is modified, yet
        /// SaveChanges still runs and the result is 0.
        /// </summary>
        public int EditProgramSQL(TypeViewProgram pTypeViewProgram, string pEpisodeName, string pEpisodeNumber, string pSeriesNumber)
        {
            int result = 1;
            bool isChanged = true;
            List<program> programList = new List<program>();
            program program = new program();
            
            try
            {
                using(mpTvDbSQL =(MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;

                    // The programme is loaded through this context so that the property changes
                    // below are tracked and saved by it.
                    programList = mpTvDbSQL.programs.Where(p => p.idProgram == pTypeViewProgram.ProgramID).ToList();
                    if (programList.Count > 0)
                    {
                        program = programList.First();
                    }
                    // The Count check keeps a missing row from being treated as unchanged, because
                    // program is then only a blank object.
                    if (programList.Count > 0 && pEpisodeName == program.episodeName && pEpisodeNumber == program.episodeNum && pSeriesNumber == program.seriesNum)
                    {
                        isChanged = false;   
                    }
                    if (isChanged == false)
                    {
                        // The call blocks until the user closes the box, and only after that is
                        // the status 2 set.
                        MessageBox.Show("You have not made any changes." + "\n\n" + "Please make changes and try again or press Cancel to abandon the edit.", "Information", MessageBoxButton.OK, MessageBoxImage.Warning);
                        result = 2;
                    }
                    
                    else if (programList.Count > 0)
                    {
                        // The three values are set on the tracked entity, and the save below
                        // writes them.
                        program.episodeName = pEpisodeName;
                        program.episodeNum = pEpisodeNumber;
                        program.seriesNum = pSeriesNumber;
                    }

                    if (isChanged == true)
                    {
                        // SaveChanges runs only on the changed branch, so an unchanged edit makes
                        // no database call.
                        mpTvDbSQL.SaveChanges();
                    }

                     // This sets 0 only in the changed branch. When nothing changed, the 2 set
                     // above is kept.
                     if (isChanged == true)
                     {
                         result = 0;
                     }
                }
                
                return result;
            }
            catch (Exception ex)
            {
                result = 1;
                throw new Exception("SaveProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                programList = null;
                program = null;
            }
        }
        /// <summary>
        /// Same flow as EditProgramSQL, but for title and episode name. The status 2 is likewise
        /// kept when nothing changed.
        /// </summary>
        public int EditProgramNameSQL(TypeViewProgram pTypeViewProgram, string pprogramName, string pEpisodeName)
        {
            int result = 1;
            bool isChanged = true;
            List<program> programList = new List<program>();
            program program = new program();
            
            try
            {
                using(mpTvDbSQL =(MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;

                    programList = mpTvDbSQL.programs.Where(p => p.idProgram == pTypeViewProgram.ProgramID).ToList();
                    if (programList.Count > 0)
                    {
                        program = programList.First();
                    }
                    // Title and episode name must both match the stored values for the edit to
                    // count as unchanged; a difference in either one, including letter case, leads
                    // to a save.
                    if (programList.Count > 0 && pprogramName == program.title && pEpisodeName == program.episodeName)
                    {
                        isChanged = false;
                    }
                    if (isChanged == false)
                    {
                        MessageBox.Show("You have not made any changes." + "\n\n" + "Please make changes and try again or press Cancel to abandon the edit.", "Information", MessageBoxButton.OK, MessageBoxImage.Warning);
                        result = 2;
                    }

                    else if (programList.Count > 0)
                    {
                        // These values are set only when the row exists; with no row the later
                        // SaveChanges has nothing to write and the method still returns 0.
                        program.title = pprogramName;
                        program.episodeName = pEpisodeName;
                    }

                    if (isChanged == true)
                    {
                        mpTvDbSQL.SaveChanges();
                    }

                    // This sets 0 only in the changed branch, so the "unchanged" result of 2 is
                    // kept.
                    if (isChanged == true)
                    {
                        result = 0;
                    }
                }
               
                return result;
            }
            catch (Exception ex)
            {
                result = 1;
                throw new Exception("SaveProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                programList = null;
                program = null;
            }
        }
        /// <summary>
        /// After the user confirms, creates a Record schedule for the viewed programme with pre-
        /// and post-record intervals from the settings. It also sets the programme's state to 32
        /// and removes any cancellation of the programme's own schedule at that start time. All of
        /// this is saved in one SaveChanges and the method returns 0. If the user answers No,
        /// nothing is added and the initial 1 is returned.
        /// </summary>
        public int EditScheduleSQL(TypeViewProgram pTypeViewProgram)
        {
            int result = 1;
            List<canceledschedule> canceledScheduleList = null;

            TypeSetting TypeSetting = new TypeSetting();
            //Canceled
            canceledschedule canceledSchedule = null;
            //Schedule
            List<program> programList = null;
            program program = null;
            List<schedule> scheduleList =  new List<schedule>();
           schedule schedule =  new schedule();
            try
            {
                // Settings are read before the context opens and supply the two recording
                // intervals used below.
                TypeSetting = GetSettings();

           
              using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;

                    // The dialog opens while the context is already open; the schedule is only
                    // built and added on Yes.
                    if (MessageBox.Show("You are about to add a new schedule." + "\n\n" + "Press Yes to confirm or No to abandon the edit.", "Question", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        // The Convert calls throw when a view value can't be converted, and that
                        // error is rethrown from the catch block as an EditSchedule error.
                        schedule.idChannel = Convert.ToInt32(pTypeViewProgram.ChannelID);
                        schedule.startTime = Convert.ToDateTime (pTypeViewProgram.StartTime);
                        schedule.endTime = Convert.ToDateTime(pTypeViewProgram.EndTime);
                        schedule.scheduleType = Convert.ToInt32(ScheduleType.Record);
                        schedule.programName = pTypeViewProgram.ProgramName;
                        schedule.preRecordInterval = TypeSetting.PreRecordInterval;
                        schedule.postRecordInterval = TypeSetting.PostRecordInterval;
                        schedule.maxAirings = int.MaxValue;
                        schedule.priority = 0;
                        schedule.quality = 73;
                        schedule.keepMethod = 0;
                        // keepDate and canceled are both set by parsing the same fixed date string
                        // with Convert.ToDateTime.
                        schedule.keepDate = Convert.ToDateTime("2000-01-01");
                        schedule.canceled = Convert.ToDateTime("2000-01-01");
                        schedule.recommendedCard = -1;
                        schedule.series = false;
                        schedule.idParentSchedule = -1;       
                        schedule.directory = "";
                        // Add only queues the insert; the row and its key are created by
                        // SaveChanges at the end of this branch.
                        mpTvDbSQL.schedules.Add(schedule);

                        programList = new List<program>();
                        program = new program();
                        // A missing programme is not an error: the schedule is still saved, but no
                        // state is set and no cancellation is removed.
                        programList = mpTvDbSQL.programs.Where(p => p.idProgram == pTypeViewProgram.ProgramID).ToList();
                        if (programList.Count > 0)
                        {
                            program = programList.First();
                            // State 32 is set on the tracked programme and saved in the same call
                            // as the new schedule.
                            program.state = 32;

                            canceledScheduleList = new List<canceledschedule>();
                            canceledSchedule = new canceledschedule();
                            // The new schedule has not been saved yet and has no key, so this
                            // lookup matches on the programme's own schedule.
                            canceledScheduleList = mpTvDbSQL.canceledschedules.Where(p => p.idSchedule == pTypeViewProgram.ScheduleID && p.idChannel == schedule.idChannel && p.cancelDateTime == program.startTime).ToList();
                            if (canceledScheduleList.Count > 0)
                            {
                                canceledSchedule = canceledScheduleList.First();
                                // Only the first matching cancellation is removed, even if more
                                // rows match.
                                mpTvDbSQL.canceledschedules.Remove(canceledSchedule);
                            }
                        }
                     

                        // The insert, the programme update and the cancellation removal are sent
                        // together, so they are committed in one call.
                        mpTvDbSQL.SaveChanges();

                        result = 0;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                result = 1;
                throw new Exception("EditSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                canceledScheduleList = null;
                //Canceled
                canceledSchedule = null;
                //Schedule.    
                schedule = null;
            }
        }
        /// <summary>
        /// Renames the schedule found by ScheduleID, as long as its scheduleType is above 0. It
        /// returns 2 with a warning when the new name equals the stored one. Otherwise it asks for
        /// confirmation and returns 0 whether the user answers Yes or No. Only Yes with a found
        /// schedule saves, so a caller can't tell a declined rename from a completed one by the
        /// result.
        /// </summary>
        public int EditScheduleNameSQL(TypeSchedule pTypeSchedule, string pprogramName)
        {
            int result = 1;
            bool isChanged = true;
            List<schedule> scheduleList = new List<schedule>();
            schedule schedule = new schedule();
            try
            {
                using(mpTvDbSQL =(MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;

                    // The scheduleType > 0 filter means a schedule of type 0 is never found and
                    // never renamed.
                    scheduleList = mpTvDbSQL.schedules.Where(p => p.scheduleType > 0 && p.id_Schedule == pTypeSchedule.ScheduleID).ToList();
                    if (scheduleList.Count > 0)
                    {
                        schedule = scheduleList.First();
                    }
                    // When no schedule was found, the name is compared with a new, blank schedule
                    // object, so a null pprogramName then gives 2.
                    if (pprogramName == schedule.programName)
                    {
                        isChanged = false;
                    }
                    if (isChanged == false)
                    {
                        MessageBox.Show("You have not made any changes." + "\n\n" + "Please make changes and try again or press Cancel to abandon the edit.", "Information", MessageBoxButton.OK, MessageBoxImage.Warning);
                        result = 2;
                    }
                    else
                    {
                   
                        if (isChanged == true && MessageBox.Show("You are about to change a schedule name to consolidate all episodes for this series." + " This cannot be undone." + "\n\n" + "Press Yes to confirm or No to abandon the edit.", "Question", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            // This guard keeps the blank object from being renamed when no row
                            // matched; the user has still been asked before it is checked.
                            if (scheduleList.Count > 0)
                            {
                                schedule.programName = pprogramName;
                                mpTvDbSQL.SaveChanges();
                            }
                        }

                        // 0 is set after the dialog whatever the answer was.
                        result = 0;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                result = 1;
                throw new Exception("EditScheduleName: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                scheduleList = null;
                schedule = null;
            }
        }
        /// <summary>
        /// Returns the TV channels that have grabEpg set, in sortOrder order, as TypeChannel
        /// objects. idChannel is narrowed with Convert.ToInt32. An empty table gives an empty list,
        /// and any error is rethrown.
        /// </summary>
        public List<TypeChannel> GetChannelsSQL()
        {
            List<TypeChannel> ChannelList = new List<TypeChannel>();
            try
            {
                using(mpTvDbSQL =(MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;

                    var voChannelList = new List<channel>();
                  
                    // The filter and the ordering run in the database, and ToList loads the rows
                    // before the context is disposed.
                    voChannelList = mpTvDbSQL.channels.Where(p => p.isTv == true && p.grabEpg == true).OrderBy(o => o.sortOrder).ToList();

                    foreach (var voChannel in voChannelList)
                    {
                        var Channel = new TypeChannel();
                        Channel = new TypeChannel(voChannel.displayName, voChannel.lastGrabTime, voChannel.visibleInGuide, voChannel.isTv, voChannel.grabEpg, Convert.ToInt32(voChannel.idChannel), voChannel.sortOrder, voChannel.externalId);
                        ChannelList.Add(Channel);
                    }
                }

            }
            catch (Exception ex)
            {
                ChannelList = new List<TypeChannel>();
                throw new Exception("GetChannels: error " + ex.Message + " " + ex.InnerException);
            }
            return ChannelList;
        }  
        /// <summary>
        /// With a non-empty favourites list, it looks up each favourite by display name, keeps the
        /// first match, and sorts the result by SortOrder. For example, favourites B, A, X where X
        /// has no channel and A and B have sort orders 1 and 2 give A then B. A null or empty list
        /// returns the same channels as the overload without parameters.
        /// </summary>
        public List<TypeChannel> GetChannelsSQL(List<favoriteChannel> pFavouriteChannelList)
        {
            var ChannelList = new List<TypeChannel>();
            var Channel = new TypeChannel();
            var voChannel = new channel();

            try
            {
                using(mpTvDbSQL =(MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;
                   
                    var voChannelList = new List<channel>();
                    var voOrderedList = new List<channel>();

                    if (pFavouriteChannelList != null && pFavouriteChannelList.Count > 0)
                    {
                        foreach (var FavoriteChannel in pFavouriteChannelList)
                        {
                            // This branch runs one query per favourite and does not filter on isTv
                            // or grabEpg, so a favourite that is a radio channel or has grabEpg
                            // off is still returned.
                            voChannelList = mpTvDbSQL.channels.Where(p => p.displayName == FavoriteChannel.channelName).ToList();
                            if (voChannelList.Count > 0)
                            {
                                Channel = new TypeChannel();
                                voChannel = voChannelList.First();
                                Channel = new TypeChannel(voChannel.displayName, voChannel.lastGrabTime, voChannel.visibleInGuide, voChannel.isTv, voChannel.grabEpg, Convert.ToInt32(voChannel.idChannel), voChannel.sortOrder, voChannel.externalId);
                                // A favourite named twice in the list adds the same channel twice.
                                ChannelList.Add(Channel);
                            }
                        }
                        // The sort runs in memory on the collected list; LINQ OrderBy is stable,
                        // so channels with equal SortOrder keep the order of the favourites.
                        ChannelList = ChannelList.OrderBy(o => o.SortOrder).ToList();
                    }
                    else
                    {
                        // This branch matches the overload without parameters: TV channels with
                        // grabEpg set, sorted in the database.
                        voChannelList = mpTvDbSQL.channels.Where(p => p.isTv == true && p.grabEpg == true).OrderBy(o => o.sortOrder).ToList();

                        foreach (var voChannel2 in voChannelList)
                        {
                            Channel = new TypeChannel();
                            Channel = new TypeChannel(voChannel2.displayName, voChannel2.lastGrabTime, voChannel2.visibleInGuide, voChannel2.isTv, voChannel2.grabEpg, Convert.ToInt32(voChannel2.idChannel), voChannel2.sortOrder, voChannel2.externalId);
                            ChannelList.Add(Channel);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                ChannelList = new List<TypeChannel>();
                throw new Exception("GetChannels: error " + ex.Message + " " + ex.InnerException);
            }
            return ChannelList;
        }
        /// <summary>
        /// Returns every channel whose isTv equals pIsTv, whatever its grabEpg setting, in
        /// sortOrder order. Passing false gives the channels that are not TV.
        /// </summary>
        public List<TypeChannel> GetChannelSQL(bool pIsTv)
        {
            List<TypeChannel> ChannelList = new List<TypeChannel>();
            try
            {
                using(mpTvDbSQL =(MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;

                    var voChannelList = new List<channel>();

                    voChannelList = mpTvDbSQL.channels.Where(p => p.isTv == pIsTv).OrderBy(o => o.sortOrder).ToList();

                    foreach (var voChannel in voChannelList)
                    {
                        var Channel = new TypeChannel();
                        Channel = new TypeChannel(voChannel.displayName, voChannel.lastGrabTime, voChannel.visibleInGuide, voChannel.isTv, voChannel.grabEpg, Convert.ToInt32(voChannel.idChannel), voChannel.sortOrder, voChannel.externalId);
                        ChannelList.Add(Channel);
                    }
                }
                
            }
            catch (Exception ex)
            {
                ChannelList = new List<TypeChannel>();
                throw new Exception("GetChannel: error " + ex.Message + " " + ex.InnerException);
            }
            return ChannelList;
        }
        /// <summary>
        /// Same as GetChannelSQL, but only channels with grabEpg set are included, so the result
        /// can be a subset of GetChannelSQL for the same pIsTv.
        /// </summary>
        public List<TypeChannel> GetChannelEPGSQL(bool pIsTv)
        {
            List<TypeChannel> ChannelList = new List<TypeChannel>();
            try
            {
                using(mpTvDbSQL =(MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;

                    var voChannelList = new List<channel>();

                    voChannelList = mpTvDbSQL.channels.Where(p => p.isTv == pIsTv && p.grabEpg == true).OrderBy(o => o.sortOrder).ToList();

                    foreach (var voChannel in voChannelList)
                    {
                        var Channel = new TypeChannel();
                        Channel = new TypeChannel(voChannel.displayName, voChannel.lastGrabTime, voChannel.visibleInGuide, voChannel.isTv, voChannel.grabEpg, Convert.ToInt32(voChannel.idChannel), voChannel.sortOrder, voChannel.externalId);
                        ChannelList.Add(Channel);
                    }
                }
                
            }
            catch (Exception ex)
            {
                ChannelList = new List<TypeChannel>();
                throw new Exception("GetChannelEPG: error " + ex.Message + " " + ex.InnerException);
            }
            return ChannelList;
        }
        /// <summary>
        /// Returns the idChannel of a channel that is visible in the guide and has exactly this
        /// display name, or -1 when none matches. The query has no ordering, so if several channels
        /// share the name, which one's ID comes back is left to the database. The ID is returned as
        /// Int64 without narrowing.
        /// </summary>
        public Int64 GetChannelIDSQL(string pName)
        {
            List<channel> voChannelList = new List<channel>();
            channel voChannel = new channel();
            Int64 id = -1;

            try
            {
                using(mpTvDbSQL =(MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;

                    voChannelList = mpTvDbSQL.channels.Where(p => p.displayName == pName && p.visibleInGuide == true).ToList();
                    if (voChannelList.Count > 0)
                    {
                        id = voChannelList.First().idChannel;
                    }
                    voChannelList = null;
                }
               
            }
            catch (Exception ex)
            {
                id = -1;
                throw new Exception("GetChannel: error " + ex.Message + " " + ex.InnerException);
            }
            return id;
        }
        /// <summary>
        /// Returns up to pNumberOfPrograms programmes on one channel that start at or after
        /// pStartTime, ordered by start time. For example, with programmes at 19:30, 20:00, 21:00
        /// and 22:00, a start of 20:00 and a count of 2 give the 20:00 and 21:00 programmes. The
        /// result holds the entity objects loaded through a context that is disposed before they
        /// are returned.
        /// </summary>
        public List<program> GetProgramsSQL(int pchannelID, DateTime pStartTime, int pNumberOfPrograms)
        {
            List<program> programList = new List<program>();

            try
            {
                using(mpTvDbSQL =(MpTvDbSQL)ConnectSQL())
                {
                    //Setting for the set of commands within this context.
                    mpTvDbSQL.Database.CommandTimeout = 15 * 60;

                    // Filtering, ordering and Take all run in the database, so only the requested
                    // rows are loaded, and a count of 0 gives an empty list.
                    programList = mpTvDbSQL.programs.Where(p => p.idChannel == pchannelID && p.startTime >= pStartTime).OrderBy(o => o.startTime).Take(pNumberOfPrograms).ToList();
                }
                    
            }
            catch (Exception ex)
            {
                programList = null;
                throw new Exception("GetProgram: error " + ex.Message + " " + ex.InnerException);
            }
            return programList;
        }


        #endregion public Methods
    }
}
