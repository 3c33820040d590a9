/*
 * Searches the TV database through an Entity Framework context for upcoming programs whose titles
 * match a search text, and lists stored recordings, turning each row into a view object for
 * display. GetProgramsSQL joins programs to channels, then looks up each program's schedule and
 * its canceled-schedule rows to derive a status text. GetRecordingsSQL joins recordings to
 * channels. Both methods open a new context through ConnectSQL, keep it in the shared mpTvDbSQL
 * field, dispose it when the using block ends, and rethrow any failure as a plain Exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Objects;
using System.Data.Common;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {

        public List<TypeViewProgram> GetProgramsSQL(string pSearchCriteria)
        {



            List<TypeViewProgram> _programViewList = new List<TypeViewProgram>();

            string _times;
            try
            {


                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    // CommandTimeout is in seconds, so each query may run for up to 15 minutes.
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    // The title match ignores case because both sides are upper-cased, so "news"
                    // matches "Evening News". Only programs starting after the current local time
                    // are kept, and programs whose channel is missing drop out of the inner join.
                    var _programQueries = (from p in mpTvDbSQL.programs
                                           join s in mpTvDbSQL.channels on p.idChannel equals s.idChannel
                                           where (p.title.ToUpper().Contains(pSearchCriteria.ToUpper()) && p.startTime > DateTime.Now)
                                           select new { s, p }).OrderBy(o => o.p.startTime).ThenBy(o => o.p.title);





                    foreach (var programQueries in _programQueries.ToList())
                    {
                        // When no schedule is found, sc is null, so both the status and the
                        // schedule id stay null.
                        schedule sc = ConvertCommonToScheduleSQL(GetScheduleSQL(programQueries.p));
                        string _LongStatus = null;
                        long? _idSchedule = null;
                        if (sc != null)
                        {
                            var _cs = new List<canceledschedule>();
                            var _c = new canceledschedule();
                            var _canceledSchedules = mpTvDbSQL.canceledschedules;
                            // A cancellation counts only when the schedule id and channel match
                            // and the cancel time equals this program's start time.
                            var _cancelQuery = from p in _canceledSchedules where p.idSchedule == sc.id_Schedule && p.idChannel == sc.idChannel && p.cancelDateTime == programQueries.p.startTime select p;

                            int _cancelCount = _cancelQuery.ToList().Count();
                            if (_cancelCount > 0)
                                _LongStatus = "Cancelled";
                            else
                            {
                                // A state of 0 gives no status and 32 gives "Once". Any other
                                // value takes its text from the schedule's type.
                                switch (programQueries.p.state)
                                {
                                    case 0:
                                        _LongStatus = null;
                                        break;
                                    case 32:
                                        _LongStatus = "Once";
                                        break;
                                    default:
                                        _LongStatus = GetScheduleType(sc.scheduleType);
                                        break;
                                }
                            }
                            _idSchedule = sc.id_Schedule;
                        }
                        TypeViewProgram trp = new TypeViewProgram();
                        _times = SetTimes(programQueries.p.startTime, programQueries.p.endTime);
                        // A null _idSchedule converts to 0, so a program without a schedule
                        // carries schedule id 0. An id outside the int range throws, and the catch
                        // block below rewraps that exception.
                        TypeViewProgram _programView = new TypeViewProgram(programQueries.s.displayName, programQueries.p.title, _LongStatus, programQueries.p.startTime, programQueries.p.endTime, _times, programQueries.p.episodeName, programQueries.p.seriesNum, programQueries.p.episodeNum, Convert.ToInt32(programQueries.p.idProgram), Convert.ToInt32(_idSchedule), Convert.ToInt32(programQueries.s.idChannel),programQueries.p.state);

                        _programViewList.Add(_programView);
                    }
                }
            }
            catch (Exception ex)
            {
                _programViewList = new List<TypeViewProgram>();
                // Only the message and the inner exception's text go into the new exception, so
                // the original stack trace is lost.
                throw new Exception("GetPrograms: error " + ex.Message + " " + ex.InnerException);

            }
            // The list is sorted again in memory by start time and then title, the same order the
            // query used.
            _programViewList = _programViewList.OrderBy(o => o.StartTime).ThenBy(o => o.ProgramName).ToList();
            return _programViewList;
        }

        public List<TypeViewRecordings> GetRecordingsSQL()
        {

            List<TypeViewRecordings> _recordingViewList = new List<TypeViewRecordings>();


            string _times;
            try
            {

                using (mpTvDbSQL = (MpTvDbSQL)ConnectSQL())
                {
                    mpTvDbSQL.Database.CommandTimeout = 900;
                    // The query keeps only recordings whose isRecording flag is false.
                    var _programQueries = (from p in mpTvDbSQL.recordings.Join(mpTvDbSQL.channels, p => p.idChannel, s => s.idChannel, (p, s) => new { p, s }).Where(h => h.p.isRecording == false)
                                           select new { p.s, p.p }).OrderBy(o => o.p.title).ThenBy(o => o.p.startTime);
                    foreach (var programQueries in _programQueries.ToList())
                    {

                        TypeViewRecordings _programTvs = new TypeViewRecordings();
                        _times = SetTimes(programQueries.p.startTime, programQueries.p.endTime);
                        // End time is passed on only through the formatted time text.
                        TypeViewRecordings _recordingView = new TypeViewRecordings(programQueries.s.displayName, programQueries.p.title, programQueries.p.startTime, _times, programQueries.p.episodeName, programQueries.p.seriesNum, programQueries.p.episodeNum);
                        _recordingViewList.Add(_recordingView);
                    }
                }
            }
            catch (Exception ex)
            {
                _recordingViewList = new List<TypeViewRecordings>();
                throw new Exception("GetRecordings: error " + ex.Message + " " + ex.InnerException);

            }
            // The list is sorted again in memory by program name and then start time.
            _recordingViewList = _recordingViewList.OrderBy(o => o.ProgramName).ThenBy(o => o.StartTime).ToList();
            return _recordingViewList;

        }

    }
}
