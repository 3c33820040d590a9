/*
 * Maintains the TV guide and recording tables: it strips title prefixes, removes or cancels
 * programs and schedules, edits program fields, resets the guide, aligns recording padding with
 * global settings and toggles channel flags. Each data method opens its own context through
 * ConnectSQL, assigns it to the shared mpTvDbSQL field, and disposes it when its using block ends,
 * so no context survives between calls. Changes are tracked on loaded entities and written by
 * SaveChanges, in some methods once per call and in others once per item. A failure is rethrown as
 * a new Exception whose text combines a method label, the message and the inner exception. The
 * last methods pick an implementation from StorageHelper.DataSourceType.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;
using System.Data.SqlClient;
using System.Windows;
using System.Security.Cryptography;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region Common Global Methods

        #region RemovePrefix

        /// <summary>
        /// Each ';'-separated prefix in pParameter is handled in its own pass, with a fresh context
        /// and one SaveChanges per pass. Example: "New: ; Live:" gives two passes, one for "New:"
        /// and one for "Live:". Returns true when every pass saves; any error is rethrown.
        /// </summary>
        public bool RemovePrefixSQL(string pParameter)
        {
            bool result = true;

            #region Local Variables

            bool boolUpdate = false;
            int intFindExtensionEnd = -1;
            string strTempTitle = null;
            string strProgramDescription = null;
            string sParameter = null;
            string[] arrayParameter;

            #endregion Local Variables

            // Split keeps empty pieces, so ";;" gives three empty strings; the IsNullOrEmpty
            // checks below skip those.
            arrayParameter = pParameter.Split(';');
            if (arrayParameter.Length == 0)
            {
                arrayParameter[0] = pParameter;
            }

            for (int i = 0; i < arrayParameter.Length; i++)
            {
                if (!string.IsNullOrEmpty(arrayParameter[i]))
                {
                    // Trimming keeps spaces around ';' out of the prefix. A piece of only spaces
                    // becomes empty here and is skipped by the next check.
                    arrayParameter[i] = arrayParameter[i].Trim();
                }

                if (!string.IsNullOrEmpty(arrayParameter[i]))
                {
                    sParameter = arrayParameter[i];

                    try
                    {
                        // The context is disposed at the end of each pass, so a later pass reloads
                        // rows saved by an earlier one.
                        using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                        {
                            mpTvDbSQL.Database.CommandTimeout = 900;
                            List<program> entriesToUpdate = new List<program>();
                            program entry = new program();

                            List<program> _list;
                            // Only programs on channels marked isTv are loaded, and a row
                            // qualifies by either rule: its title starts with the prefix, or it
                            // ends with "...". A truncated title is therefore picked up on every
                            // pass, whatever prefix that pass uses.
                            _list = (from p in mpTvDbSQL.programs
                                         join s in mpTvDbSQL.channels
                                         on p.idChannel equals s.idChannel
                                         where (s.isTv == true) &&
                                         (p.title.StartsWith(sParameter) || p.title.EndsWith("..."))
                                         select p).ToList();

                            foreach (program entries in _list)
                            {
                                // Only prefix removal sets this flag. The title-extension step
                                // below changes title and description without setting it.
                                boolUpdate = false;

                                //Remove Prefix in Title
                                if (entries.title.StartsWith(sParameter))
                                {
                                    // Example: prefix "New:" and title "New: Doctor Who" give
                                    // "Doctor Who". Trim drops the space that followed the prefix.
                                    entries.title = entries.title.Substring(sParameter.Length).Trim();
                                    boolUpdate = true;
                                }

                                //Load Missed Extension From Description
                                if (entries.title.EndsWith("..."))
                                {
                                    strProgramDescription = null;
                                    // This test runs after prefix removal, so a title that had a
                                    // prefix and also ends in "..." gets both treatments in the
                                    // same pass. strTempTitle is the title without its last three
                                    // dots.
                                    strTempTitle = entries.title.Substring(0, entries.title.Length - 3);

                                    // The extension is taken only when the description continues
                                    // the title, marked by a leading "...". Otherwise the
                                    // truncated title is left as it is.
                                    if (entries.description.StartsWith("..."))
                                    {
                                        strProgramDescription = entries.description.Substring(3);

                                        intFindExtensionEnd = -1;
                                        // The reset to -1 just before the call means a stale value
                                        // from an earlier row can never leak into this one.
                                        intFindExtensionEnd = FindExtensionEnd(strProgramDescription);

                                        // FindExtensionEnd must return a position inside
                                        // strProgramDescription; a result of zero or less leaves both title
                                        // and description unchanged.
                                        if (intFindExtensionEnd > 0 && !string.IsNullOrEmpty(strProgramDescription.Substring(0, intFindExtensionEnd)))
                                        {
                                            entries.title = strTempTitle + " " + strProgramDescription.Substring(0, intFindExtensionEnd);
                                            // Example: description "...The Return [S1]" gives "The
                                            // Return [S1]". If FindExtensionEnd returns 11, the
                                            // title gains " The Return". Because the character at
                                            // 11 is "[", it stays, and the description becomes
                                            // "[S1]". With any other character at that position,
                                            // that one character, such as a '.', is dropped before
                                            // trimming.
                                            if (strProgramDescription.Substring(intFindExtensionEnd, 1) == "[")
                                            {
                                                strProgramDescription = strProgramDescription.Substring(intFindExtensionEnd).Trim();
                                            }
                                            else
                                            {
                                                strProgramDescription = strProgramDescription.Substring(intFindExtensionEnd + 1).Trim();
                                            }
                                            entries.description = strProgramDescription;
                                        }
                                    }
                                }

                                if (boolUpdate)
                                {
                                    // The removed prefix is moved to the front of the description.
                                    // For "New:" and description "Drama" this gives "New: Drama".
                                    // A later pass no longer finds the prefix in the title, so it
                                    // is not added again.
                                    entries.description = sParameter + " " + entries.description;
                                }
                            }
                            // One save per pass commits every row changed in that pass. Rows
                            // matched only by "..." that were left unchanged produce no update.
                            mpTvDbSQL.SaveChanges();
                        }
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        // result is set to false, but the throw that follows means callers see the
                        // exception and no return value.
                        throw new Exception("RemovePrefix: error " + ex.Message + " " + ex.InnerException);
                    }
                    finally
                    {
                    }
                }
            }
            return result;
        }

        #endregion RemovePrefix

        #region RemoveProgramByID

        /// <summary>
        /// Deletes the program whose idProgram matches. An unknown id changes nothing and still
        /// returns true.
        /// </summary>
        public bool RemoveProgramByIDSQL(Int32 pProgramID)
        {
            bool result = true;
            List<program> _list = null;
            program _program = null;
            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    _list = new List<program>();
                    _program = new program();

                    _list = (from p in mpTvDbSQL.programs
                             where p.idProgram == pProgramID
                             select p).ToList();

                    // Only the first match is removed. The query filters on the id alone, so any
                    // further matches stay in place.
                    if (_list.Count > 0)
                    {
                        _program = _list.First();
                        mpTvDbSQL.programs.Remove(_program);
                        mpTvDbSQL.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("RemoveProgramByID: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                _list = null;
                _program = null;
            }
            return result;
        }

        #endregion RemoveProgramByID

        #region RemoveProgramSchedule

        /// <summary>
        /// Cancels one scheduled occurrence. It adds a canceledschedule row keyed by schedule,
        /// channel and start time, then sets the program's state to 0. Both changes go out in the
        /// single SaveChanges at the end.
        /// </summary>
        public bool RemoveProgramScheduleSQL(TypeViewProgram pprogram)
        {
            bool result = true;
            Int32? nscheduleID = null;
            canceledschedule _canceledschedule = null;
            List<program> _list = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    List<canceledschedule> _listcanceledschedule = new List<canceledschedule>();
                    _canceledschedule = new canceledschedule();

                    // A program with no ScheduleID gets no cancellation row, but its state is
                    // still cleared below.
                    if (pprogram.ScheduleID.HasValue)
                    {
                        nscheduleID = pprogram.ScheduleID;
                        // The existence check stops a second cancellation row for the same
                        // schedule, channel and start time when the call is repeated.
                        if ((from p in mpTvDbSQL.canceledschedules
                             where p.idSchedule == nscheduleID && p.idChannel == pprogram.ChannelID && p.cancelDateTime == pprogram.StartTime
                             select p).ToList().Count == 0)
                        {
                            _canceledschedule.idSchedule = Convert.ToInt32(pprogram.ScheduleID);
                            _canceledschedule.idChannel = Convert.ToInt32(pprogram.ChannelID);
                            _canceledschedule.cancelDateTime = Convert.ToDateTime(pprogram.StartTime);
                            mpTvDbSQL.canceledschedules.Add(_canceledschedule);
                        }
                    }

                    _list = new List<program>();
                    program _program = new program();

                    // Rows already at state 0 are filtered out, so a program that is already
                    // cleared is neither loaded nor modified.
                    _list = (from p in mpTvDbSQL.programs
                             where p.idProgram == pprogram.ProgramID && p.state != 0
                             select p).ToList();

                    if (_list.Count > 0)
                    {
                        _program = _list.First();
                        _program.state = 0;
                    }
                    // SaveChanges runs even when nothing was added or changed, in which case
                    // nothing is written.
                    mpTvDbSQL.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("RemoveProgramSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                _canceledschedule = null;
                _list = null;
            }
            return result;
        }

        #endregion RemoveProgramSchedule

        #region RemoveProgramSchedules

        /// <summary>
        /// Batch form of RemoveProgramScheduleSQL on one shared context. A single SaveChanges after
        /// the loop writes every cancellation and state change together, so an error in any item
        /// leaves none of the batch saved. An empty list saves nothing and returns true.
        /// </summary>
        public bool RemoveProgramSchedulesSQL(List<TypeViewProgram> pProgramList)
        {
            bool result = true;
            Int32? nScheduleID = null;
            canceledschedule _canceledschedule = null;
            List<program> _list = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    foreach (TypeViewProgram _item in pProgramList)
                    {
                        List<canceledschedule> _listcanceledschedule = new List<canceledschedule>();
                        _canceledschedule = new canceledschedule();

                        if (_item.ScheduleID.HasValue)
                        {
                            nScheduleID = _item.ScheduleID;
                            // The check reads the database, and rows added earlier in this loop
                            // are not there yet. Two list items with the same schedule, channel
                            // and start time therefore each add a cancellation row.
                            if ((from p in mpTvDbSQL.canceledschedules
                                 where p.idSchedule == nScheduleID && p.idChannel == _item.ChannelID && p.cancelDateTime == _item.StartTime
                                 select p).ToList().Count == 0)
                            {
                                _canceledschedule.idSchedule = Convert.ToInt32(_item.ScheduleID);
                                _canceledschedule.idChannel = Convert.ToInt32(_item.ChannelID);
                                _canceledschedule.cancelDateTime = Convert.ToDateTime(_item.StartTime);
                                mpTvDbSQL.canceledschedules.Add(_canceledschedule);
                            }
                        }

                        _list = new List<program>();
                        program _program = new program();

                        // Each item resets its own program. _list is reassigned every iteration,
                        // so nothing carries over from one item to the next.
                        _list = (from p in mpTvDbSQL.programs
                                 where p.idProgram == _item.ProgramID && p.state != 0
                                 select p).ToList();

                        if (_list.Count > 0)
                        {
                            _program = _list.First();
                            _program.state = 0;
                        }
                    }
                    mpTvDbSQL.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("RemoveProgramSchedules: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                _canceledschedule = null;
                _list = null;
            }

            return result;
        }

        #endregion RemoveProgramSchedules

        #region RemoveSchedule

        /// <summary>
        /// Deletes each listed schedule together with its canceledschedule rows, and sets state 0
        /// on programs on the schedule's channel whose title equals its programName. SaveChanges
        /// runs once per schedule, so if a later item fails, the schedules removed before it stay
        /// removed. IDs not found are skipped.
        /// </summary>
        public bool RemoveScheduleSQL(List<TypeSchedule> pscheduleList)
        {
            bool result = true;
            List<canceledschedule> _listcanceledschedule = null;
            List<schedule> _Listschedule = null;
            schedule _schedule = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    foreach (TypeSchedule _schedules in pscheduleList)
                    {
                        _Listschedule = new List<schedule>();
                        _schedule = new schedule();

                        _Listschedule = (from p in mpTvDbSQL.schedules
                                         where p.id_Schedule == _schedules.ScheduleID
                                         select p).ToList();

                        if (_Listschedule.Count > 0)
                        {
                            _schedule = _Listschedule.First();
                            _listcanceledschedule = new List<canceledschedule>();

                            // Cancellation rows for the schedule are removed in the same save as
                            // the schedule, so no cancellation is left pointing at a removed
                            // schedule.
                            _listcanceledschedule = (from p in mpTvDbSQL.canceledschedules
                                                     where p.idSchedule == _schedules.ScheduleID
                                                     select p).ToList();
                            if (_listcanceledschedule.Count > 0)
                            {
                                foreach (canceledschedule _canceledschedules in _listcanceledschedule)
                                {
                                    mpTvDbSQL.canceledschedules.Remove(_canceledschedules);
                                }

                            }

                            List<program> _listprogram = new List<program>();
                            program _program = new program();

                            // Programs are matched by channel and exact title rather than by
                            // schedule id. Every airing of that title on the channel with a
                            // nonzero state is reset, including ones this schedule did not create.
                            _listprogram = (from p in mpTvDbSQL.programs
                                            where p.idChannel == _schedule.idChannel && p.title == _schedule.programName && p.state !=0
                                            select p).ToList();

                            foreach (program _programs in _listprogram)
                            {
                                _programs.state = 0;
                            }
                            // The schedule row is removed only after its dependants are marked,
                            // and all of these changes go out in the SaveChanges that follows.
                            mpTvDbSQL.schedules.Remove(_schedule);
                            mpTvDbSQL.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("RemoveSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                _Listschedule = null;
                _schedule = null;
            }

            return result;
        }

        #endregion RemoveSchedule

        #region ResetEPG

        /// <summary>
        /// Empties the program table and resets its SQLite autoincrement counter, so the next
        /// inserted program gets id 1 again. Schedules, channels and settings are left alone.
        /// </summary>
        public bool ResetEPGSQL()
        {
            bool result = true;
            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    // These statements run on the context just opened in the using block.
                    mpTvDbSQL.Database.ExecuteSqlCommand("DELETE from program");
                    mpTvDbSQL.SaveChanges();
                    // SQLITE_SEQUENCE is SQLite's table of AUTOINCREMENT counters. Setting seq to
                    // 0 makes the next id for 'program' start at 1.
                    mpTvDbSQL.Database.ExecuteSqlCommand("update SQLITE_SEQUENCE set seq = 0 where name = 'program'");
                    mpTvDbSQL.SaveChanges();
                    mpTvDbSQL.Database.ExecuteSqlCommand("update SQLITE_SEQUENCE set seq = 0 where name = 'program'");
                    mpTvDbSQL.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("ResetEPG: error " + ex.Message + " " + ex.InnerException);
            }
            return result;
        }

        #endregion ResetEPG

        #region SaveProgram

        /// <summary>
        /// Overwrites title, start, end and state of the program with idProgram pIdprogram. An
        /// unknown id writes nothing and still returns true.
        /// </summary>
        public bool SaveProgramSQL(Int32 pIdprogram, string pTitle, DateTime pStartTime, DateTime pEndTime, Int32 pState)
        {
            bool result = true;

            List<program> _list = new List<program>();
            program _program = new program();
            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    _list = (from p in mpTvDbSQL.programs
                             where p.idProgram == pIdprogram
                             select p).ToList();

                    if (_list.Count > 0)
                    {
                        program entry = _list.First();
                        entry.title = pTitle;
                        entry.startTime = pStartTime;
                        entry.endTime = pEndTime;
                        entry.state = pState;
                        mpTvDbSQL.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SaveProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                _list = null;
            }
            return result;
        }

        #endregion SaveProgram

        #region SaveProgramEndTime

        /// <summary>
        /// Changes only endTime, leaving the other fields of the row as they are. An unknown id is
        /// a no-op that returns true.
        /// </summary>
        public bool SaveProgramEndTimeSQL(Int32 pIdprogram, DateTime pTime)
        {
            bool result = true;

            List<program> _list = new List<program>();
            program _program = new program();
            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    _list = (from p in mpTvDbSQL.programs
                             where p.idProgram == pIdprogram
                             select p).ToList();

                    if (_list.Count > 0)
                    {
                        program entry = _list.First();
                        entry.endTime = pTime;
                        mpTvDbSQL.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SaveProgramEndTime: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                _list = null;
            }
            return result;
        }

        #endregion SaveProgramEndTime

        #region SaveProgramStartTime

        /// <summary>
        /// Counterpart of SaveProgramEndTimeSQL for startTime. An unknown id is a no-op that
        /// returns true.
        /// </summary>
        public bool SaveProgramStartTimeSQL(Int32 pIdprogram, DateTime pTime)
        {
            bool result = true;

            List<program> _list = new List<program>();
            program _program = new program();
            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    _list = (from p in mpTvDbSQL.programs
                             where p.idProgram == pIdprogram
                             select p).ToList();

                    if (_list.Count > 0)
                    {
                        program entry = _list.First();
                        entry.startTime = pTime;
                        mpTvDbSQL.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SaveProgramStartTime: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                _list = null;
            }
            return result;
        }

        #endregion SaveProgramStartTime

        #region SaveProgram For XmlTvImport

        /// <summary>
        /// Overload used by XMLTV import. It replaces the text fields (title, description, episode
        /// name, series and episode numbers) and leaves times and state untouched. null arguments
        /// are written as given, so they clear the matching columns.
        /// </summary>
        public bool SaveProgramSQL(Int32 pIdprogram, string pTitle, string pDescription, string pEpisodeName, string pSeriesNum, string pEpisodeNum)
        {
            bool result = true;

            List<program> _list = new List<program>();
            program _program = new program();
            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    {
                        _list = (from p in mpTvDbSQL.programs
                                 where p.idProgram == pIdprogram
                                 select p).ToList();

                        if (_list.Count > 0)
                        {
                            program entry = _list.First();
                            entry.title = pTitle;
                            entry.description = pDescription;
                            entry.episodeName = pEpisodeName;
                            entry.seriesNum = pSeriesNum;
                            entry.episodeNum = pEpisodeNum;
                            mpTvDbSQL.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SaveProgram: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                _list = null;
            }

            return result;
        }

        #endregion SaveProgram For XmlTvImport

        #region SynchronizeSchedule

        /// <summary>
        /// Updates schedules with the pre/post record times
        /// </summary>
        public bool SynchronizeScheduleSQL()
        {
            bool result = true;
            List<setting> _list = null;
            schedule _schedule = null;
            Int32 _intRecordingActive = 0;
            Int32 _intDefaultPostRecord = 0;
            Int32 _intDefaultPreRecord = 0;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    _list = new List<setting>();
                    setting setting = new setting();
                    // If a setting row is missing, the default stays 0, so schedules are aligned
                    // to zero padding. A value that is not numeric makes Convert.ToInt32 throw,
                    // and the whole call fails before any schedule changes.
                    _list = (from p in mpTvDbSQL.settings
                             where p.tag == "preRecordInterval"
                             select p).ToList();

                    if (_list.Count > 0)
                    {
                        _intDefaultPreRecord = Convert.ToInt32(_list.First().value.Trim());
                    }

                    _list = new List<setting>();
                    setting = new setting();
                    _list = (from p in mpTvDbSQL.settings
                             where p.tag == "postRecordInterval"
                             select p).ToList();

                    if (_list.Count > 0)
                    {
                        _intDefaultPostRecord = Convert.ToInt32(_list.First().value.Trim());
                    }
                    
                    List<schedule> _ListSchedule = new List<schedule>();
                    _schedule = new schedule();

                    // Only repeating schedules are considered; one-off schedules keep their own
                    // padding.
                    _ListSchedule = (from p in mpTvDbSQL.schedules
                                     where p.scheduleType != (int)ScheduleType.Once
                                     select p).ToList();

                    foreach (schedule _schedule1 in _ListSchedule)
                    {
                        // -1 marks "already in sync" so the update block below is skipped. It is
                        // raised to 0 or more only when an interval differs.
                        _intRecordingActive = -1;
                        _schedule = _schedule1;
                        if (_schedule1.preRecordInterval != _intDefaultPreRecord
                            || _schedule1.postRecordInterval != _intDefaultPostRecord)
                        {
                            //Checks if there are any active recordings in progress
                            _intRecordingActive = 0;
                            List<recording> recordings = new List<recording>();
                            recording recording = new recording();
                            // Any recording of this schedule still in progress blocks the change.
                            // Example: defaults pre 5 and post 10, schedule pre 2 and post 10, no
                            // active recording: pre becomes 5. With one active recording the count
                            // is 1 and the schedule is left as it is.
                            recordings = (from p in mpTvDbSQL.recordings
                                          where p.idSchedule == _schedule1.id_Schedule
                                          select p).ToList();
                            foreach (recording recording1 in recordings)
                            {
                                if (recording1.isRecording == true)
                                {
                                    _intRecordingActive = _intRecordingActive + 1;
                                }
                            }
                        }

                        if (_intRecordingActive == 0)
                        {
                            // Each interval is written only when it differs, so a schedule that
                            // differs only in post keeps the same pre value.
                            if (_schedule1.preRecordInterval != _intDefaultPreRecord)
                            {
                                _schedule.preRecordInterval = _intDefaultPreRecord;
                            }

                            if (_schedule1.postRecordInterval != _intDefaultPostRecord)
                            {
                                _schedule.postRecordInterval = _intDefaultPostRecord;
                            }
                        }
                    }
                    // One save covers all schedules, so an error leaves every schedule unchanged.
                    mpTvDbSQL.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SynchronizeSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                _list = null;
                _schedule = null;
            }
            return result;
        }

        #endregion SynchronizeSchedule

        #region Togglechannels     
        /// <summary>
        /// To EPG options  channels (grabepg)
        /// </summary>
        public void ToggleChannelsSQL(List<TypeChannel> pTypeChannels)
        {
            channel _channel = new channel();
            List<channel> _list = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    foreach (TypeChannel _item in pTypeChannels)
                    {
                        _list = new List<channel>();
                        _list = (from p in mpTvDbSQL.channels
                                 where p.idChannel == _item.ChannelID
                                 select p).ToList();
                        if (_list.Count > 0)
                        {
                            _channel = _list.First();
                            if (_channel != null)
                            {
                                // Any value other than true, including false, becomes true.
                                if (_channel.grabEpg == true)
                                {
                                    _channel.grabEpg = false;
                                }
                                else
                                {
                                    _channel.grabEpg = true;
                                }
                                mpTvDbSQL.SaveChanges();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Togglechannels: error " + ex.Message + " " + ex.InnerException);
            }
        }

        #endregion Togglechannels
     

        #region ToggleFavouriteChannels
        /// <summary>
        /// To EPG options favourites (externalId)
        /// </summary>
        public void ToggleFavouriteChannelsSQL(List<TypeChannel> pTypeChannels)
        {
            channel _channel = new channel();
            List<channel> _list = null;

            try
            {
                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    foreach (TypeChannel _item in pTypeChannels)
                    {
                        _list = new List<channel>();
                        _list = (from p in mpTvDbSQL.channels
                                 where p.idChannel == _item.ChannelID
                                 select p).ToList();
                        if (_list.Count > 0)
                        {
                            _channel = _list.First();
                            if (_channel != null)
                            {
                                _channel = _list.First();
                                if (_channel != null)
                                {
                                    // The comparison is exact and case-sensitive, so "favourite"
                                    // counts as not marked and is replaced.
                                    if (_channel.externalId == "Favourite")
                                    {
                                        _channel.externalId = null;
                                    }
                                    else
                                    {
                                        _channel.externalId = "Favourite";
                                    }
                                    mpTvDbSQL.SaveChanges();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ToggleFavouriteChannelsSQL: error " + ex.Message + " " + ex.InnerException);
            }
        }

        #endregion ToggleFavouriteChannels
        #endregion Common Global Methods

        #region ConnectSQL

        /// <summary>
        /// Returns the context as object, and callers cast it to MpTvDbSQL. Only MySQL gets its own
        /// connection; every other DataSourceType, SQL Server included, goes to ConnectMpTvDbSQL.
        /// </summary>
        public object ConnectSQL()
        {
            object result;
            if (StorageHelper.DataSourceType == (int)DataSourceTypes.MySQL) //MySQL 
                result = ConnectMpTvDbMySQL();
            else
                result = ConnectMpTvDbSQL(); //SQLite 

            return result;
        }
        #endregion ConnectSQL

        #region ConsolidateScheduleWithPrograms

        /// <summary>
        /// Routes to the SQL Server, MySQL or SQLite implementation by DataSourceType, passing
        /// every argument through unchanged.
        /// </summary>
        public bool ConsolidateScheduleWithPrograms(int? pScheduleID, string pScheduleName, string pProgramName, bool pIsTodayCheck)
        {
            bool result = true;

            try
            {
                // If the chosen implementation throws, the catch below discards the exception and
                // the initial true is returned.
                if (StorageHelper.DataSourceType == (int)DataSourceTypes.SQLServer)
                    result = ConsolidateScheduleWithProgramsSQLServer(pScheduleID, pScheduleName, pProgramName, pIsTodayCheck);
                else if (StorageHelper.DataSourceType == (int)DataSourceTypes.MySQL)
                    result = ConsolidateScheduleWithProgramsMySQL(pScheduleID, pScheduleName, pProgramName, pIsTodayCheck);
                else
                    result = ConsolidateScheduleWithProgramsSQL(pScheduleID, pScheduleName, pProgramName, pIsTodayCheck);
            }
            catch (Exception)
            {
            }

            return result;
        }

        #endregion ConsolidateScheduleWithPrograms

        #region ConvertCommonToProgram

        /// <summary>
        /// SQL Server gets its own converter, while MySQL and every other type share
        /// ConvertCommonToProgramSQL. If conversion throws, the caught exception is dropped and a
        /// plain new object() is returned, so callers casting the result to an entity type get an
        /// invalid cast.
        /// </summary>
        public object ConvertCommonToProgram(TypeProgramCommon pProgram)
        {
            object result = new object();

            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceTypes.SQLServer)
                    result = ConvertCommonToProgramSQLServer(pProgram);
                else if (StorageHelper.DataSourceType == (int)DataSourceTypes.MySQL)
                    result = ConvertCommonToProgramSQL(pProgram);
                else
                    result = ConvertCommonToProgramSQL(pProgram);
            }
            catch (Exception)
            {
            }
            return result;
        }

        #endregion ConvertCommonToProgram

        #region ConvertCommonToSchedule

        /// <summary>
        /// Same dispatch as ConvertCommonToProgram: SQL Server has its own converter and the rest
        /// share ConvertCommonToScheduleSQL. On an exception, a bare object() comes back in place
        /// of a schedule entity.
        /// </summary>
        public object ConvertCommonToSchedule(TypeScheduleCommon pSchedule)
        {
            object result = new object();

            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceTypes.SQLServer)
                    result = ConvertCommonToScheduleSQLServer(pSchedule);
                else if (StorageHelper.DataSourceType == (int)DataSourceTypes.MySQL)
                    result = ConvertCommonToScheduleSQL(pSchedule);
                else
                    result = ConvertCommonToScheduleSQL(pSchedule);
            }
            catch (Exception)
            {
            }
            return result;
        }

        #endregion ConvertCommonToSchedule
    }
}
