/*
 * Reads TV recording schedules from a MySQL database through an Entity Framework context and turns
 * them into display records. The public list method opens its own context with ConnectSQL and
 * keeps it in the shared mpTvDbMySQL field. It filters schedules by whether programs with the same
 * title start in the future, joins each one to its channel, and builds a TypeSchedule holding a
 * type description and formatted times. The private overload taking a program uses mpTvDbMySQL
 * without opening it, so it must run while a caller's context is still open. The ID lookup opens
 * its own context and yields null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Dorsavan.MediaDatabase.Storage;
using Dorsavan.MediaDatabase.Common;
using System.Data.Entity;

namespace Dorsavan.MediaDatabase.DataManager
{
  public partial class GlobalMethodClass : IDisposable
  {
      public List<TypeSchedule> GetScheduleMySQL(bool pAll)
      {
          List<TypeSchedule> TypeScheduleList = new List<TypeSchedule>();
          String scheduleDescription = null;
          String programTime = null;

          try
          {
              // The using block disposes the context when it ends, but the field still refers to
              // it afterwards.
              using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
              {
                  // Entity Framework reads this timeout in seconds, so the queries may run up to
                  // 15 minutes.
                  mpTvDbMySQL.Database.CommandTimeout = (900);

                  List<Dorsavan.MediaDatabase.Storage.schedule> recSchedule = new List<Dorsavan.MediaDatabase.Storage.schedule>();

                  if (pAll)
                  {
                      // A schedule is kept if its scheduleType is above 0, or if it is
                      // EveryTimeOnEveryChannel and a program with its title starts later on any
                      // channel. Any other type also needs that future program on its own channel.
                      // Results are sorted by programName.
                      recSchedule = mpTvDbMySQL.schedules.Where(p => p.scheduleType > 0 || (p.scheduleType==(int)ScheduleType.EveryTimeOnEveryChannel && mpTvDbMySQL.programs.Any(t=>t.title==p.programName && t.startTime>DateTime.Now)) || (p.scheduleType!=(int)ScheduleType.EveryTimeOnEveryChannel && mpTvDbMySQL.programs.Any(t => t.title == p.programName && t.idChannel==p.idChannel && t.startTime > DateTime.Now))).OrderBy(o => o.programName).ToList();
                  }
                  else
                  {
                      // Same filter as above, except the last branch also drops a schedule when a
                      // program with its title is airing now on any channel (started before now
                      // and not yet ended).
                      recSchedule = mpTvDbMySQL.schedules.Where(p => p.scheduleType > 0 || (p.scheduleType==(int)ScheduleType.EveryTimeOnEveryChannel && mpTvDbMySQL.programs.Any(t=>t.title==p.programName && t.startTime>DateTime.Now)) || (p.scheduleType!=(int)ScheduleType.EveryTimeOnEveryChannel && (mpTvDbMySQL.programs.Any(t => t.title == p.programName && t.idChannel==p.idChannel && t.startTime > DateTime.Now) && !mpTvDbMySQL.programs.Any(s => s.title == p.programName && s.startTime < DateTime.Now && s.endTime > DateTime.Now)))).OrderBy(o => o.programName).ToList();
                  }

                  foreach (Dorsavan.MediaDatabase.Storage.schedule record in recSchedule)
                  {
                      // The inner join on idChannel gives no rows for a schedule whose channel is
                      // not found, so that schedule adds nothing to the list.
                      var sch = (from p in mpTvDbMySQL.schedules
                                 join s in mpTvDbMySQL.channels on p.idChannel equals s.idChannel
                                 where p.id_Schedule == record.id_Schedule
                                 select new { p, s }).Where(h => h.p.id_Schedule == record.id_Schedule);

                      // One entry is produced for each schedule and channel pair the join returns.
                      foreach (var recordChannel in (from rec in sch
                                      select new
                                      {
                                          displayName = rec.s.displayName,
                                          scheduleType = rec.p.scheduleType,
                                          programName = rec.p.programName,
                                          id_Schedule = rec.p.id_Schedule
                                      } into o
                                      orderby o.programName
                                      select o).ToList())
                      {
                          TypeSchedule recordType = new TypeSchedule();
                          // scheduleDescription is declared outside both loops, so a type value
                          // not listed here keeps the previous record's description, or null for
                          // the first record.
                          switch (recordChannel.scheduleType)
                          {
                              case (int)ScheduleType.Daily:
                                  scheduleDescription = StorageHelper.GetDescription(ScheduleType.Daily);
                                  break;
                              case (int)ScheduleType.EveryTimeOnEveryChannel:
                                  scheduleDescription = StorageHelper.GetDescription(ScheduleType.EveryTimeOnEveryChannel);
                                  break;
                              case (int)ScheduleType.EveryTimeOnThisChannel:
                                  scheduleDescription = StorageHelper.GetDescription(ScheduleType.EveryTimeOnThisChannel);
                                  break;
                              case (int)ScheduleType.Once:
                                  scheduleDescription = StorageHelper.GetDescription(ScheduleType.Once);
                                  break;
                              case (int)ScheduleType.Weekly:
                                  scheduleDescription = StorageHelper.GetDescription(ScheduleType.Weekly);
                                  break;
                              case (int)ScheduleType.WeekDays:
                                  scheduleDescription = StorageHelper.GetDescription(ScheduleType.WeekDays);
                                  break;
                              case (int)ScheduleType.WeekEnds:
                                  scheduleDescription = StorageHelper.GetDescription(ScheduleType.WeekEnds);
                                  break;
                              case (int)ScheduleType.WorkingDays:
                                  scheduleDescription = StorageHelper.GetDescription(ScheduleType.WorkingDays);
                                  break;
                          }
                          // The times come from the outer record. The joined row matches it on
                          // id_Schedule, so both describe the same schedule.
                          programTime = SetTimes(record.startTime, record.endTime);

                          recordType = new TypeSchedule(recordChannel.displayName, scheduleDescription, recordChannel.programName, programTime, Convert.ToInt32(recordChannel.id_Schedule));
                          
                          TypeScheduleList.Add(recordType);
                      }
                  }
              }
          }
          catch (Exception ex)
          {
              TypeScheduleList = new List<TypeSchedule>();
              // Callers get a new Exception whose message holds the original message and the inner
              // exception's text. The list is not returned on this path.
              throw new Exception("GetSchedule: error "+ ex.Message +" "+ ex.InnerException);
          }

          return TypeScheduleList;
      }

      /// <summary>
      /// Finds schedules with the program's title and channel and converts the one with the
      /// earliest startTime using ConvertScheduleToCommonSQL. It returns null when none match.
      /// </summary>
      private TypeScheduleCommon GetScheduleMySQL(program pProgram)
      {
          List<Dorsavan.MediaDatabase.Storage.schedule> schedule = null;
          TypeScheduleCommon result = null;

          mpTvDbMySQL.Database.CommandTimeout = (900);
          schedule = mpTvDbMySQL.schedules.Where(p=>p.programName==pProgram.title && p.idChannel==pProgram.idChannel).OrderBy(o => o.startTime).ToList();
          
          if(schedule.Count() > 0)
             result = ConvertScheduleToCommonSQL(schedule.First());
          return result;
      }

      /// <summary>
      /// Returns the first schedule with the given id_Schedule, or null when there is none. The
      /// entity is read inside its own context, which is disposed before it is returned.
      /// </summary>
      public schedule GetScheduleByIDMySQL(int pscheduleID)
      {
          List<Dorsavan.MediaDatabase.Storage.schedule> Schedule = new List<Dorsavan.MediaDatabase.Storage.schedule>();

          schedule result = new schedule();
          try
          {
              
              using (mpTvDbMySQL = (MpTvDbMySQL)ConnectSQL())
              {
                  mpTvDbMySQL.Database.CommandTimeout = (900);
                  Schedule = mpTvDbMySQL.schedules.Where(p => p.id_Schedule == pscheduleID).ToList();
                  if (Schedule.Count() > 0)
                  {
                      result = Schedule.First();
                  }
                  else
                  {
                      result = null;
                  }
              }
          }
          catch (Exception ex)
          {
              result = null;
              // Any failure, including a failure to connect, becomes a new Exception with the
              // message and inner exception text joined together.
              throw new Exception("GetScheduleByID: error " + ex.Message + " "+ ex.InnerException);
          }
          finally
          {
              Schedule = null;
          }
          return result;
      }

  }
}
