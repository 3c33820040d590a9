/*
 * Edits the TV guide and recording rules held in a SQL Server database through the MpTvDb context.
 * It cleans and shortens program titles, rewrites program times and text, cancels or deletes
 * schedules, empties the guide, and aligns recurring schedules with the global pre- and
 * post-record settings. Each method creates its own MpTvDb, stores it in the shared field
 * mpTvDbSQLServer and disposes it when its using block ends, so no tracked entity or pending
 * change carries over from one call to the next. Changes are made on tracked entities and
 * committed with SaveChanges; only the guide reset sends raw SQL. Each method returns true
 * whenever it returns normally, and any failure is rethrown as a plain Exception whose message
 * holds the method's label, the original message and the inner-exception text.
 */
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        /// <summary>
        /// Works in two passes with separate saves. The first pass covers only programs on channels
        /// flagged both isTv and visibleInGuide, and swaps each listed character in their titles
        /// for a hyphen. The second pass trims one trailing hyphen from every program title that
        /// ends in one, on any channel. For example, "News!" becomes "News-" and then "News";
        /// "Why?!" becomes "Why--" and then "Why-".
        /// </summary>
        public bool RemoveIllegalCharactersSQLServer()
        {
            bool result = true;
            List<Program> tmpProgramList = null;
            try
            {
                // The new context replaces whatever the shared field held before and is disposed
                // when this block ends.
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    // Gives each SQL command up to 900 seconds, because the queries and saves here
                    // can touch the whole guide in one go.
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    tmpProgramList = new List<Program>();
                    
                    //Reemplaza todos los pogramas con caracteres no PERMITIDOS
                    tmpProgramList = (from p in mpTvDbSQLServer.Programs
                                      join s in mpTvDbSQLServer.Channels
                                      on p.idChannel equals s.idChannel
                                      where
                                      s.isTv == true && s.visibleInGuide == true
                                      && (p.title.Contains(":") || p.title.Contains("\\") || p.title.Contains("/") || p.title.Contains("*") || p.title.Contains("?")
                                      || p.title.Contains("\"") || p.title.Contains("<") || p.title.Contains(">") || p.title.Contains("!") || p.title.Contains("|"))
                                      select p).ToList();
                    // On an empty result, nothing is saved and the method goes on to the hyphen
                    // pass.
                    if (tmpProgramList.Count > 0)
                    {
                        foreach (Program tmpProgram in tmpProgramList)
                        {
                            //Los Caracteres no permitidos son los siguientes:
                            //:   ()
                            //\   (0x5C)
                            ///   (0x2F)
                            //*   (0x2A)
                            //?   (0x3F)
                            //"   (0x22)
                            //<   (0x3C)
                            //>   (0x3E)
                            //!   (0x21)
                            //|   (0x7C)
                            tmpProgram.title = tmpProgram.title.Replace(":", "-");
                            // The replacements run in sequence on the same string, so a title
                            // holding several of the listed characters ends with a hyphen for each
                            // of them, and the order of these calls does not change the outcome.
                            tmpProgram.title = tmpProgram.title.Replace("\x5C", "-");
                            tmpProgram.title = tmpProgram.title.Replace("/", "-");
                            tmpProgram.title = tmpProgram.title.Replace("\x2A", "-");
                            tmpProgram.title = tmpProgram.title.Replace("\x3F", "-");
                            tmpProgram.title = tmpProgram.title.Replace("\x22", "-");
                            tmpProgram.title = tmpProgram.title.Replace("\x3C", "-");
                            tmpProgram.title = tmpProgram.title.Replace("\x3E", "-");
                            tmpProgram.title = tmpProgram.title.Replace("\x21", "-");
                            tmpProgram.title = tmpProgram.title.Replace("\x7C", "-");
                        }
                        // One SaveChanges writes every title changed in the loop. If it fails, the
                        // catch block is reached and the hyphen pass never runs.
                        mpTvDbSQLServer.SaveChanges();
                    }
                    //los caracteres no permitidos generan final de titulo con "-", por esto es necesario quitarlos
                    tmpProgramList = new List<Program>();
                    // This query has no channel filter, so it also matches titles that already
                    // ended in a hyphen before the first pass, not only the ones that pass
                    // produced.
                    tmpProgramList = (from p in mpTvDbSQLServer.Programs
                                      where p.title.EndsWith("-")
                                      select p).ToList();
                    
                    if (tmpProgramList.Count > 0)
                    {
                        foreach (Program tmpProgram in tmpProgramList)
                        {
                            // The EndsWith filter guarantees at least one character, so a title of
                            // just "-" becomes an empty string rather than throwing.
                            tmpProgram.title = tmpProgram.title.Substring(0, tmpProgram.title.Length-1);
                        }
                        mpTvDbSQLServer.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                // The new exception carries only text, so the caller gets the labelled message and
                // not the original exception object.
                throw new Exception("RemoveIllegalCharacters: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                tmpProgramList = null;
            }
            return result;
        }

        /// <summary>
        /// pParameter is a list of prefixes separated by semicolons. Each prefix is trimmed, and
        /// empty entries are skipped. Each prefix gets its own context and its own save, in list
        /// order, so a later prefix can match a title already shortened by an earlier one. For
        /// example, with "A;B" the title "A B Show" becomes "B Show" and then "Show", and its
        /// description becomes "B A " followed by the old text.
        /// </summary>
        public bool RemovePrefixSQLServer(string pParameter)
        {
            bool result = true;
            bool changeDescription = false;
            string sParameter = null;
            // Splitting "A; ;B" gives "A", " " and "B"; the blank middle entry becomes empty after
            // trimming and is then skipped.
            string[] parameterArray = pParameter.Split(new char[] { ';' });
            if (parameterArray.Length == 0)
            {
                parameterArray[0] = pParameter;
            }
            
            //para cada palabra a borrar, busco los programas que comience con dicha palabra y la elimino
            for (int i = 0; i < parameterArray.Length; i++)
            {
                // Trimming happens only on non-empty entries, and the emptiness check is repeated
                // afterwards so that entries made only of spaces are skipped.
                if (!string.IsNullOrEmpty(parameterArray[i]))
                {
                    parameterArray[i] = parameterArray[i].Trim();    
                }
                if (!string.IsNullOrEmpty(parameterArray[i]))
                {
                    sParameter = parameterArray[i];
                    List<Program> tmpProgramList = null;
                    // An exception here stops the loop, but prefixes already processed stay saved
                    // because each one was committed on its own.
                    try
                    {
                        using (mpTvDbSQLServer = new MpTvDb())
                        {
                            mpTvDbSQLServer.Database.CommandTimeout = 900;
                            tmpProgramList = new List<Program>();

                            //Quita cantidad de caracteres del prefijo en todos los programas de la guía con el objetivo de acortar los nombres
                            tmpProgramList = (from p in mpTvDbSQLServer.Programs
                                              join s in mpTvDbSQLServer.Channels
                                              on p.idChannel equals s.idChannel
                                              where
                                              s.isTv == true && s.visibleInGuide == true
                                              && (p.title.StartsWith(sParameter))
                                              select p).ToList();
                            if (tmpProgramList.Count > 0)
                            {
                                foreach (Program tmpProgram in tmpProgramList)
                                {
                                    changeDescription = false;
                                    // The match is checked again in memory, and only titles that
                                    // pass this check are shortened and have their description
                                    // changed.
                                    if (tmpProgram.title.StartsWith(sParameter))
                                    {
                                        // Removes exactly the prefix's length and then trims, so
                                        // "Cine: Matrix" with prefix "Cine:" becomes "Matrix".
                                        tmpProgram.title = tmpProgram.title.Substring(sParameter.Length).Trim();    
                                        changeDescription = true;
                                    }
                                    if (changeDescription)
                                    {
                                        // The removed prefix and a space are put in front of the
                                        // description; with a null description the result is the
                                        // prefix followed by a space.
                                        tmpProgram.description = sParameter + " " + tmpProgram.description;
                                    }
                                }
                                mpTvDbSQLServer.SaveChanges();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        throw new Exception("RemovePrefix: error " + ex.Message + " " + ex.InnerException);
                    }
                    finally
                    {
                        tmpProgramList = null;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes the program row whose idProgram equals pProgramID. If no row matches, nothing is
        /// removed and the method still returns true.
        /// </summary>
        public bool RemoveProgramByIDSQLServer(int pProgramID)
        {
            bool result = true;
            List<Program> tmpProgramList = null;
            Program tmpProgram = null;
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    tmpProgramList = new List<Program>();
                    tmpProgram = new Program();
                    //selecciona el programa
                    tmpProgramList = (from p in mpTvDbSQLServer.Programs
                                      where p.idProgram == pProgramID
                                      select p).ToList();
                    if (tmpProgramList.Count > 0)
                    {
                        // idProgram is matched by equality, so First picks the single row that can
                        // match.
                        tmpProgram = tmpProgramList.First();
                        //Elimina el Programa
                        mpTvDbSQLServer.Programs.Remove(tmpProgram);
                        mpTvDbSQLServer.SaveChanges();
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
                tmpProgramList = null;
                tmpProgram = null;
            }
            return result;
        }

        /// <summary>
        /// Cancels a single program occurrence. If the program carries a schedule ID, a
        /// CanceledSchedule row keyed by schedule, channel and start time is added, unless one with
        /// those values is already in the database. The program's state is then set to
        /// ProgramState.None. Both changes are committed by one SaveChanges call at the end.
        /// </summary>
        public bool RemoveProgramScheduleSQLServer(TypeViewProgram pProgram)
        {
            int? nScheduleID = null;
            bool result = true;
            CanceledSchedule cs = null;
            List<Program> tmpProgramList = null;
            try 
	        {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    List<CanceledSchedule> tmpCanceledSchedules = new List<CanceledSchedule>();
                    cs = new CanceledSchedule();
                    // Without a schedule ID, no cancellation row is written; only the state change
                    // applies.
                    if (pProgram.ScheduleID != null)
                    {
                        nScheduleID = pProgram.ScheduleID;
                        tmpCanceledSchedules = (from p in mpTvDbSQLServer.CanceledSchedules
                                                where p.idSchedule == nScheduleID && p.idChannel == pProgram.ChannelID && p.cancelDateTime == pProgram.StartTime
                                                select p).ToList();
                        // The existence check keeps the same occurrence from being cancelled twice
                        // when this method is called again for it.
                        if (tmpCanceledSchedules.Count == 0)
                        {
                            cs.idSchedule = Convert.ToInt32(pProgram.ScheduleID);
                            cs.idChannel = Convert.ToInt32(pProgram.ChannelID);
                            cs.cancelDateTime = Convert.ToDateTime(pProgram.StartTime);
                            mpTvDbSQLServer.CanceledSchedules.Add(cs);
                        }
                    }
                    tmpProgramList = new List<Program>();
                    Program tmpProgram = new Program();
                    //Selecciono el programa
                    tmpProgramList = (from p in mpTvDbSQLServer.Programs
                                      where p.idProgram == pProgram.ProgramID && p.state != (int)ProgramState.None
                                      select p).ToList();
                    if (tmpProgramList.Count > 0)
                    {
                        //Cambio su estado a None
                        tmpProgramList.First().state = (int)ProgramState.None;
                    }

                    // Called even when nothing was added or changed; in that case it has no
                    // pending work.
                    mpTvDbSQLServer.SaveChanges();
                }
            }
	        catch (Exception ex)
	        {
                result = false;
                throw new Exception("RemoveProgramSchedule: error " + ex.Message + " " + ex.InnerException);
	        }
            finally
            {
                cs = null;
                tmpProgramList = null;
            }

            return result;
        }

        /// <summary>
        /// Applies the same per-program cancellation as RemoveProgramScheduleSQLServer to each
        /// entry in the list, inside one context. Everything is committed by a single SaveChanges
        /// after the loop, so if any entry throws, none of the list's changes are written. An empty
        /// list saves nothing and returns true.
        /// </summary>
        public bool RemoveProgramSchedulesSQLServer(List<TypeViewProgram> pProgramList)
        {
            int? nScheduleID = null;
            bool result = true;
            CanceledSchedule cs = null;
            List<Program> tmpProgramList = null;
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    foreach (TypeViewProgram pProgram in pProgramList)
                    {
                        List<CanceledSchedule> tmpCanceledSchedules = new List<CanceledSchedule>();
                        cs = new CanceledSchedule();
                        if (pProgram.ScheduleID != null)
                        {
                            nScheduleID = pProgram.ScheduleID;
                            // The duplicate check only queries rows already stored in the
                            // database, not cancellation rows added earlier in this loop and not
                            // yet saved.
                            tmpCanceledSchedules = (from p in mpTvDbSQLServer.CanceledSchedules
                                                    where p.idSchedule == nScheduleID && p.idChannel == pProgram.ChannelID && p.cancelDateTime == pProgram.StartTime
                                                    select p).ToList();
                            if (tmpCanceledSchedules.Count == 0)
                            {
                                cs.idSchedule = Convert.ToInt32(pProgram.ScheduleID);
                                cs.idChannel = Convert.ToInt32(pProgram.ChannelID);
                                cs.cancelDateTime = Convert.ToDateTime(pProgram.StartTime);
                                mpTvDbSQLServer.CanceledSchedules.Add(cs);
                            }
                        }
                        tmpProgramList = new List<Program>();
                        Program tmpProgram = new Program();
                        //Selecciono el programa
                        tmpProgramList = (from p in mpTvDbSQLServer.Programs
                                          where p.idProgram == pProgram.ProgramID && p.state != (int)ProgramState.None
                                          select p).ToList();
                        if (tmpProgramList.Count > 0)
                        {
                            //Cambio su estado a None
                            tmpProgramList.First().state = (int)ProgramState.None;
                        }
                    }
                    // This is the only save, so the cancellation rows and the state changes of all
                    // entries are committed together.
                    mpTvDbSQLServer.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("RemoveProgramSchedules: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                cs = null;
                tmpProgramList = null;
            }

            return result;
        }

        /// <summary>
        /// Deletes each listed schedule rule that exists. For each rule it first removes that
        /// rule's cancellation rows and puts the matching programs back to state None, then removes
        /// the rule itself. IDs with no matching rule are skipped. Each rule is saved on its own,
        /// so rules handled before a failure stay deleted.
        /// </summary>
        public bool RemoveScheduleSQLServer(List<TypeSchedule> pScheduleList)
        {
            bool result = true;
            List<CanceledSchedule> tmpCanceledSchedules = null;
            List<Schedule> tmpScheduleList = null;
            Schedule schedule = null;
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    foreach (TypeSchedule schedules in pScheduleList)
                    {
                        tmpScheduleList = new List<Schedule>();
                        schedule = new Schedule();
                        //Seleccion la Regla
                        tmpScheduleList = (from p in mpTvDbSQLServer.Schedules
                                           where p.id_Schedule == schedules.ScheduleID
                                           select p).ToList();
                        if (tmpScheduleList.Count > 0)
                        {
                            //Selecciono su programa cancelado
                            schedule = tmpScheduleList.First();
                            tmpCanceledSchedules = new List<CanceledSchedule>();
                            CanceledSchedule tmpCanceledSchedule = new CanceledSchedule();
                            // All cancellation rows for the rule are removed, whatever their
                            // channel or date.
                            tmpCanceledSchedules = (from p in mpTvDbSQLServer.CanceledSchedules
                                                    where p.idSchedule == schedules.ScheduleID
                                                    select p).ToList();
                            if (tmpCanceledSchedules.Count > 0)
                            {
                                foreach (CanceledSchedule tmpCanceled in tmpCanceledSchedules)
                                {
                                    //Elimina el programa de la tabla programas canceladospor la regla
                                    mpTvDbSQLServer.CanceledSchedules.Remove(tmpCanceled);
                                }
                            }
                            List<Program> tmpProgramList = new List<Program>();
                            Program tmpProgram = new Program();
                            //Selecciona el estado del programa a eliminar
                            tmpProgramList = (from p in mpTvDbSQLServer.Programs
                                              where p.idChannel == schedule.idChannel && p.title == schedule.programName && p.state != (int)ProgramState.None
                                              select p).ToList();
                            foreach (Program tmpView in tmpProgramList)
                            {
                                //Cambia a none
                                tmpView.state = (int)ProgramState.None;
                            }
                            //Elimina finalmente el programa
                            mpTvDbSQLServer.Schedules.Remove(schedule);
                            mpTvDbSQLServer.SaveChanges();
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
                tmpScheduleList = null;
                schedule = null;
            }
            return result;
        }

        /// <summary>
        /// Empties the Program table with raw SQL and resets its identity seed to 0, so SQL Server
        /// gives the next inserted program ID 1. The delete must come first: reseeding a table that
        /// still has rows would let new IDs collide with old ones. ExecuteSqlCommand runs each
        /// statement at once outside the change tracker, so the SaveChanges calls have no tracked
        /// changes to write.
        /// </summary>
        public bool ResetEPGSQLServer()
        {
            bool result = true;
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    mpTvDbSQLServer.Database.ExecuteSqlCommand("DELETE from Program");
                    mpTvDbSQLServer.SaveChanges();
                    // DBCC CHECKIDENT is specific to SQL Server, so this method fits only that
                    // database.
                    mpTvDbSQLServer.Database.ExecuteSqlCommand("DBCC CHECKIDENT (Program, RESEED, 0)");
                    mpTvDbSQLServer.SaveChanges();
                    mpTvDbSQLServer.Database.ExecuteSqlCommand("DBCC CHECKIDENT (Program, RESEED, 0)");
                    mpTvDbSQLServer.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("ResetEPG: error " + ex.Message + " " + ex.InnerException);
            }
            return result;
        }

        /// <summary>
        /// Overwrites title, start time, end time and state of the program with ID pIdProgram,
        /// using the values exactly as given. No check is made that the end time falls after the
        /// start time. If no program matches, nothing changes and true is still returned.
        /// </summary>
        public bool SaveProgramSQLServer(int pIdProgram, string pTitle, DateTime pStartTime, DateTime pEndTime, int pState)
        {
            bool result = true;
            List<Program> tmpProgramList = new List<Program>();
            Program tmpProgram = new Program();
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    tmpProgramList = (from p in mpTvDbSQLServer.Programs
                                      where p.idProgram == pIdProgram
                                      select p).ToList();
                    if (tmpProgramList.Count > 0)
                    {
                        tmpProgram = tmpProgramList.First();
                        tmpProgram.title = pTitle;
                        tmpProgram.startTime = pStartTime;
                        tmpProgram.endTime = pEndTime;
                        // pState is stored as a raw int; the other methods here compare state
                        // against ProgramState values cast to int.
                        tmpProgram.state = pState;
                        mpTvDbSQLServer.SaveChanges();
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
                tmpProgramList = null;
            }
            return result;
        }

        /// <summary>
        /// Replaces only the end time of the program with ID pIdProgram and leaves its other fields
        /// alone. An unknown ID leaves the database unchanged.
        /// </summary>
        public bool SaveProgramEndTimeSQLServer(int pIdProgram, DateTime pTime)
        {
            bool result = true;
            List<Program> tmpProgramList = new List<Program>();
            Program tmpProgram = new Program();
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    tmpProgramList = (from p in mpTvDbSQLServer.Programs
                                      where p.idProgram == pIdProgram
                                      select p).ToList();
                    if (tmpProgramList.Count > 0)
                    {
                        tmpProgram = tmpProgramList.First();
                        tmpProgram.endTime = pTime;
                        mpTvDbSQLServer.SaveChanges();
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
                tmpProgramList = null;
            }
            return result;
        }

        /// <summary>
        /// Replaces only the start time of the program with ID pIdProgram and does not touch the
        /// end time, so the caller must keep the two in a sensible order. An unknown ID leaves the
        /// database unchanged.
        /// </summary>
        public bool SaveProgramStartTimeSQLServer(int pIdProgram, DateTime pTime)
        {
            bool result = true;
            List<Program> tmpProgramList = new List<Program>();
            Program tmpProgram = new Program();
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    tmpProgramList = (from p in mpTvDbSQLServer.Programs
                                      where p.idProgram == pIdProgram
                                      select p).ToList();
                    if (tmpProgramList.Count > 0)
                    {
                        tmpProgram = tmpProgramList.First();
                        tmpProgram.startTime = pTime;
                        mpTvDbSQLServer.SaveChanges();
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
                tmpProgramList = null;
            }
            return result;
        }

        /// <summary>
        /// Overload for text fields: overwrites title, description, episode name, series number and
        /// episode number of the program with ID pIdProgram. Null or empty arguments are written
        /// exactly as given. The program's times and state are left unchanged.
        /// </summary>
        public bool SaveProgramSQLServer(int pIdProgram, string pTitle, string pDescription, string pEpisodeName, string pSeriesNum, string pEpisodeNum)
        {
            bool result = true;
            List<Program> tmpProgramList = new List<Program>();
            Program tmpProgram = new Program();
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    tmpProgramList = (from p in mpTvDbSQLServer.Programs
                               where p.idProgram == pIdProgram
                               select p).ToList();
                    if (tmpProgramList.Count > 0)
                    {
                        tmpProgram = tmpProgramList.First();
                        tmpProgram.title = pTitle;
                        tmpProgram.description = pDescription;
                        tmpProgram.episodeName = pEpisodeName;
                        tmpProgram.seriesNum = pSeriesNum;
                        tmpProgram.episodeNum = pEpisodeNum;
                        mpTvDbSQLServer.SaveChanges();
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
                tmpProgramList = null;
            }
            return result;
        }

        /// <summary>
        /// Copies the global pre- and post-record interval settings onto every schedule whose type
        /// is not Once. A schedule is changed only if at least one of its intervals differs and
        /// none of its recordings has isRecording set. For example, with settings 300 and 600, a
        /// schedule holding 120 and 600 and no active recording gets 300 and 600. With one
        /// recording in progress, it keeps 120.
        /// </summary>
        public bool SynchronizeScheduleSQLServer()
        {
            bool result = true;
            List<Setting> tmpSettingList = null;
            Schedule schedule = null;
            int seconds = 0;
            int secondsPre = 0;
            int numRecordingActive = 0;
            try
            {
                using (mpTvDbSQLServer = new MpTvDb())
                {
                    mpTvDbSQLServer.Database.CommandTimeout = 900;
                    tmpSettingList = new List<Setting>();
                    Setting setting = new Setting();
                    // A missing setting leaves its value at 0, so all recurring schedules would
                    // then be moved to 0 for that interval. A value that is not an integer makes
                    // Convert.ToInt32 throw, which is rethrown below.
                    tmpSettingList = (from p in mpTvDbSQLServer.Settings
                                      where p.tag == "preRecordInterval"
                                      select p).ToList();
                    if (tmpSettingList.Count > 0)
                    {
                        setting = tmpSettingList.First();
                        secondsPre = Convert.ToInt32(setting.value.Trim());
                    }
                    tmpSettingList = new List<Setting>();
                    setting = new Setting();
                    tmpSettingList = (from p in mpTvDbSQLServer.Settings
                                      where p.tag == "postRecordInterval"
                                      select p).ToList();
                    if (tmpSettingList.Count > 0)
                    {
                        setting = tmpSettingList.First();
                        seconds = Convert.ToInt32(setting.value.Trim());
                    }
                    List<Schedule> tmpScheduleList = new List<Schedule>();
                    schedule = new Schedule();
                    // Schedules of type Once are never touched by this method.
                    tmpScheduleList = (from p in mpTvDbSQLServer.Schedules
                                       where p.scheduleType != (int)ScheduleType.Once
                                       select p).ToList();
                    foreach (Schedule schedules in tmpScheduleList)
                    {
                        // Starting at -1 marks a schedule as already in line with the settings;
                        // only the mismatch branch resets the count to 0, and only a count of
                        // exactly 0 allows an update.
                        numRecordingActive = -1;
                        schedule = schedules;
                        if (schedules.preRecordInterval != secondsPre || schedules.postRecordInterval != seconds)
                        {
                            //recording variable que contendrá todos los recording, incluso los canceled.
                            numRecordingActive = 0;
                            List<Recording> tmpRecording = new List<Recording>();
                            Recording recording = new Recording();
                            //obténgo los recordings, incluyendo los canceled 
                            tmpRecording = (from p in mpTvDbSQLServer.Recordings
                                            where p.idSchedule == schedules.id_Schedule
                                            select p).ToList();
                            //Si estoy grabando por lo menos una grabación, no podré editar
                            foreach (Recording tmpRecordingView in tmpRecording)
                            {
                                if (tmpRecordingView.isRecording)
                                {
                                    // This counts recordings in progress; any
                                    // count above zero leaves the rule unchanged so an active
                                    // recording keeps its times.
                                    numRecordingActive++;
                                }
                            }
                        }
                        //Si el número de grabaciones editables es cero, podré editar, sino no 
                        if (numRecordingActive == 0)
                        {
                            // schedule and schedules point to the same tracked object, so setting
                            // fields on schedule changes the entity being enumerated.
                            if (schedules.preRecordInterval != secondsPre)
                            {
                                schedule.preRecordInterval = secondsPre;
                            }
                            if (schedules.postRecordInterval != seconds)
                            {
                                schedule.postRecordInterval = seconds;
                            }
                            // Each updated schedule is saved right away, so schedules updated
                            // before a later failure keep their new intervals.
                            mpTvDbSQLServer.SaveChanges();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                throw new Exception("SynchronizeSchedule: error " + ex.Message + " " + ex.InnerException);
            }
            finally
            {
                tmpSettingList = null;
                schedule = null;
            }
            return result;
        }
    }
}
