/*
 * Gives callers one set of TV channel, program, schedule, recording, settings and maintenance
 * operations, with the storage backend chosen at call time. Nearly every method reads
 * StorageHelper.DataSourceType and sends the call to a SQL Server counterpart, a MySQL
 * counterpart, or, for any other value, a generic SQL counterpart. Backend calls sit inside a try
 * whose catch discards the exception and keeps the value set before the try, so callers get a
 * fallback value instead of an error: an empty object or list, null, 1, -1 or false.
 * PopulateScheduleType is the exception, since it neither dispatches nor catches. The list methods
 * that yield TypeProgramCommon fetch backend entities and then convert each one through
 * ConvertProgramToCommon, which reads the same setting a second time.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using Dorsavan.MediaDatabase.Common;
using Dorsavan.MediaDatabase.Storage;

namespace Dorsavan.MediaDatabase.DataManager
{
    public partial class GlobalMethodClass : IDisposable
    {
        #region "Public methods"
        /// <summary>
        /// Takes an untyped entity so callers need not name the backend type, but the runtime type
        /// must match the active source: Program for SQL Server, and lower-case program for MySQL
        /// and for any other source. A mismatched type throws InvalidCastException inside the try,
        /// the catch swallows it, and the caller gets the blank TypeProgramCommon created first.
        /// </summary>
        public TypeProgramCommon ConvertProgramToCommon(Object pProgram)
        {
            TypeProgramCommon ACommon = new TypeProgramCommon();
            try
            {
                // The setting is read afresh on every call and compared as an int with the
                // DataSourceType enum values. Any value other than SQLServer or MySQL falls
                // through to the final branch.
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ACommon = ConvertProgramToCommonSQLServer((Program) pProgram);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    // MySQL and the fallback branch share the same lower-case entity and converter
                    // here. By contrast, the edit and query methods below call separate MySQL and
                    // generic SQL methods.
                    ACommon = ConvertProgramToCommonSQL((program)pProgram);
                }
                else
                {
                    ACommon = ConvertProgramToCommonSQL((program)pProgram);
                }
            }
            catch (Exception)
            {
            }
            // Any failed conversion returns the freshly constructed instance, never null, so
            // callers do not need a null check here.
            return ACommon;
        }

        /// <summary>
        /// Follows the same pattern as ConvertProgramToCommon, for schedules. It expects Schedule
        /// under SQL Server and lower-case schedule under every other source. If the cast or the
        /// converter throws, it returns a blank TypeScheduleCommon.
        /// </summary>
        public TypeScheduleCommon ConvertScheduleToCommon(Object pSchedule)
        {
            TypeScheduleCommon ACommon = new TypeScheduleCommon();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ACommon = ConvertScheduleToCommonSQLServer((Schedule) pSchedule);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ACommon = ConvertScheduleToCommonSQL((schedule)pSchedule);
                }
                else
                {
                    ACommon = ConvertScheduleToCommonSQL((schedule)pSchedule);
                }
            }
            catch (Exception)
            {
            }
            return ACommon;
        }

        /// <summary>
        /// The episode name, episode number and series number strings go to the backend unchanged,
        /// and any validation or parsing of them happens there.
        /// </summary>
        public int EditProgram(TypeViewProgram pTypeViewProgram, string pEpisodeName, string pEpisodeNumber, string pSeriesNumber)
        {
            // ReturnCode starts at 1 and the catch leaves it there, so an exception in any backend
            // comes back as 1. A caller cannot tell that apart from a backend that itself returned
            // 1.
            int ReturnCode = 1;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ReturnCode = EditProgramSQLServer(pTypeViewProgram, pEpisodeName, pEpisodeNumber, pSeriesNumber);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    // Unlike the converters, MySQL has its own edit method here, separate from the
                    // generic SQL one used on the last branch.
                    ReturnCode = EditProgramMySQL(pTypeViewProgram, pEpisodeName, pEpisodeNumber, pSeriesNumber);
                }
                else
                {
                    ReturnCode = EditProgramSQL(pTypeViewProgram, pEpisodeName, pEpisodeNumber, pSeriesNumber);
                }
            }
            catch (Exception)
            {
            }
            return ReturnCode;
        }

        /// <summary>
        /// Uses the same dispatch and error rule as EditProgram. Both the new program name and the
        /// episode name are forwarded as given, and a thrown exception shows up only as the initial
        /// 1.
        /// </summary>
        public int EditProgramName(TypeViewProgram pTypeViewProgram, string pProgramName, string pEpisodeName)
        {
            int ReturnCode = 1;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ReturnCode = EditProgramNameSQLServer(pTypeViewProgram, pProgramName, pEpisodeName);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ReturnCode = EditProgramNameMySQL(pTypeViewProgram, pProgramName, pEpisodeName);
                }
                else
                {
                    ReturnCode = EditProgramNameSQL(pTypeViewProgram, pProgramName, pEpisodeName);
                }
            }
            catch (Exception)
            {
            }
            return ReturnCode;
        }

        /// <summary>
        /// The whole TypeViewProgram is handed over, and the backend decides which of its fields
        /// identify the schedule and which are written. An exception again yields 1.
        /// </summary>
        public int EditSchedule(TypeViewProgram pTypeViewProgram)
        {
            int ReturnCode = 1;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ReturnCode = EditScheduleSQLServer(pTypeViewProgram);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ReturnCode = EditScheduleMySQL(pTypeViewProgram);
                }
                else
                {
                    ReturnCode = EditScheduleSQL(pTypeViewProgram);
                }
            }
            catch (Exception)
            {
            }
            return ReturnCode;
        }

        /// <summary>
        /// Takes a TypeSchedule rather than a TypeViewProgram, so callers holding a view row must
        /// obtain the schedule object, for example from GetSchedule(int), before renaming.
        /// </summary>
        public int EditScheduleName(TypeSchedule pTypeSchedule, string pProgramName)
        {
            int ReturnCode = 1;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ReturnCode = EditScheduleNameSQLServer(pTypeSchedule, pProgramName);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ReturnCode = EditScheduleNameMySQL(pTypeSchedule, pProgramName);
                }
                else
                {
                    ReturnCode = EditScheduleNameSQL(pTypeSchedule, pProgramName);
                }
            }
            catch (Exception)
            {
            }
            return ReturnCode;
        }

        /// <summary>
        /// If the backend throws, the caller gets the empty list built above, not null. If a
        /// backend returns null itself, that null is passed straight back, because nothing after
        /// the assignment checks it.
        /// </summary>
        public List<TypeChannel> GetChannels()
        {
            List<TypeChannel> ChannelList = new List<TypeChannel>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ChannelList = GetChannelsSQLServer();
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ChannelList = GetChannelsMySQL();
                }
                else
                {
                    ChannelList = GetChannelsSQL();
                }
            }
            catch (Exception)
            {
            }
            return ChannelList;
        }

        /// <summary>
        /// The favourites list is forwarded as given, including when it is empty or null, and
        /// whatever use is made of it happens in the backend methods.
        /// </summary>
        public List<TypeChannel> GetChannels(List<favoriteChannel> pFavouriteChannelList)
        {
            List<TypeChannel> ChannelList = new List<TypeChannel>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ChannelList = GetChannelsSQLServer(pFavouriteChannelList);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ChannelList = GetChannelsMySQL(pFavouriteChannelList);
                }
                else
                {
                    ChannelList = GetChannelsSQL(pFavouriteChannelList);
                }
            }
            catch (Exception)
            {
            }
            return ChannelList;
        }

        /// <summary>
        /// The pIsTv flag is forwarded unchanged, and the selection it drives is made by the
        /// backend.
        /// </summary>
        public List<TypeChannel> GetChannel(bool pIsTv)
        {
            List<TypeChannel> ChannelList = new List<TypeChannel>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ChannelList =  GetChannelSQLServer(pIsTv);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ChannelList = GetChannelMySQL(pIsTv);
                }
                else
                {
                    ChannelList = GetChannelSQL(pIsTv);
                }
            }
            catch (Exception)
            {
            }
            return ChannelList;
        }

        /// <summary>
        /// Has the same shape as GetChannel but calls the EPG-named backend family. Any difference
        /// between the two result sets therefore comes entirely from those backends.
        /// </summary>
        public List<TypeChannel> GetChannelEPG(bool pIsTv)
        {
            List<TypeChannel> ChannelList = new List<TypeChannel>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ChannelList = GetChannelEPGSQLServer(pIsTv);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ChannelList = GetChannelEPGMySQL(pIsTv);
                }
                else
                {
                    ChannelList = GetChannelEPGSQL(pIsTv);
                }
            }
            catch (Exception)
            {
            }
            return ChannelList;
        }

        public int GetChannelID(string pName)
        {
            // -1 is the value returned whenever anything in the lookup throws, so callers should
            // test for it before using the ID.
            int ChannelID = -1;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ChannelID = GetChannelIDSQLServer(pName);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    // Only the MySQL and generic SQL results pass through Convert.ToInt32, while
                    // the SQL Server result is assigned directly. If the value cannot be
                    // converted, the exception is caught and -1 is returned.
                    ChannelID = System.Convert.ToInt32(GetChannelIDMySQL(pName));
                }
                else
                {
                    ChannelID = System.Convert.ToInt32(GetChannelIDSQL(pName));
                }
            }
            catch (Exception)
            {
            }
            return ChannelID;
        }

        /// <summary>
        /// Channel, start time and count reach the backend unchanged. Of the two typed lists, only
        /// the one that matches the active source is filled, and the other stays empty and unused.
        /// </summary>
        public List<TypeProgramCommon> GetPrograms(int pChannelID, DateTime pStartTime, int pNumberOfPrograms)
        {
            List<TypeProgramCommon> ProgrammeList = new List<TypeProgramCommon>();
            List<Program> programSQLServerList = new List<Program>();
            List<program> programSQLList = new List<program>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // If the backend returns null, the foreach below throws, the catch swallows
                    // it, and the caller receives the empty ProgrammeList.
                    programSQLServerList = GetProgramsSQLServer(pChannelID, pStartTime, pNumberOfPrograms);
                    // Each entity goes through ConvertProgramToCommon, which swallows its own
                    // errors. A row that fails to convert therefore adds a blank TypeProgramCommon
                    // instead of ending the loop: three fetched programs give three entries.
                    foreach (Program program in programSQLServerList)
                    {
                        ProgrammeList.Add(ConvertProgramToCommon(program));
                    }
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    // MySQL yields lower-case program entities, which ConvertProgramToCommon casts
                    // back to program, the same as on the generic branch.
                    programSQLList = GetProgramsMySQL(pChannelID, pStartTime, pNumberOfPrograms);
                    foreach (program program in programSQLList)
                    {
                        ProgrammeList.Add(ConvertProgramToCommon(program));
                    }
                }
                else
                {
                    programSQLList = GetProgramsSQL(pChannelID, pStartTime, pNumberOfPrograms);
                    foreach (program program in programSQLList)
                    {
                        ProgrammeList.Add(ConvertProgramToCommon(program));
                    }
                }
            }
            catch (Exception)
            {
            }
            return ProgrammeList;
        }

        /// <summary>
        /// Looks up one program by title, channel and start time. Unlike ConvertProgramToCommon,
        /// this calls the source-specific converter directly and starts from null, so an exception
        /// in either the lookup or the conversion returns null rather than a blank object.
        /// </summary>
        public TypeProgramCommon GetProgram(string pTitle, int pChannelID, DateTime pStartTime)
        {
            TypeProgramCommon ProgrammeCommon = null;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ProgrammeCommon = ConvertProgramToCommonSQLServer(GetProgramSQLServer(pTitle,pChannelID,pStartTime));
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ProgrammeCommon = ConvertProgramToCommonSQL(GetProgramMySQL(pTitle, pChannelID, pStartTime));
                }
                else
                {
                    ProgrammeCommon = ConvertProgramToCommonSQL(GetProgramSQL(pTitle, pChannelID, pStartTime));
                }
            }
            catch (Exception)
            {
            }
            return ProgrammeCommon;
        }

        public List<TypeViewGuide> GetProgram(TypeChannel pChannel, DateTime? pStartDate, DateTime? pStartTime, bool pIsNew, List<favoriteChannel> pFavouriteChannelList)
        {
            // This is the only list-returning method here that starts from null. If the backend
            // throws, the caller gets null, not an empty list, and must handle it.
            List<TypeViewGuide> ProgrammeList = null;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // The nullable date and time, the new-only flag and the favourites list are
                    // all forwarded unchanged, and their combination into a query is left to the
                    // backend.
                    ProgrammeList = GetProgramSQLServer(pChannel,pStartDate,pStartTime,pIsNew, pFavouriteChannelList);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ProgrammeList = GetProgramMySQL(pChannel,pStartDate,pStartTime,pIsNew, pFavouriteChannelList);
                }
                else
                {
                    ProgrammeList = GetProgramSQL(pChannel,pStartDate,pStartTime,pIsNew, pFavouriteChannelList);
                }
            }
            catch (Exception)
            {
            }
            return ProgrammeList;
        }

        /// <summary>
        /// Overload resolution matters here. A call with a plain int argument, such as
        /// GetProgram(5), binds to GetProgram(int pMinTitleLength), not to this method. A program
        /// ID has to be passed as an int? value to reach this lookup, and a blank TypeViewProgram
        /// comes back on exception.
        /// </summary>
        public TypeViewProgram GetProgram(int? pProgramID)
        {
            TypeViewProgram programme = new TypeViewProgram();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    programme = GetProgramSQLServer(pProgramID);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    programme = GetProgramMySQL(pProgramID);
                }
                else
                {
                    programme = GetProgramSQL(pProgramID);
                }
            }
            catch (Exception)
            {
            }
            return programme;
        }

        /// <summary>
        /// Follows the same fetch-then-convert pattern as GetPrograms(int, DateTime, int), with the
        /// pColon string as the only query input. A backend exception, or a null list from the
        /// backend, gives an empty result.
        /// </summary>
        public List<TypeProgramCommon> GetProgram(string pColon)
        {
            List<TypeProgramCommon> ProgrammeCommonList = new List<TypeProgramCommon>();
            List<Program> programSQLServerList = new List<Program>();
            List<program> programSQLList = new List<program>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    programSQLServerList = GetProgramSQLServer(pColon);
                    foreach (Program program in programSQLServerList)
                    {
                        ProgrammeCommonList.Add(ConvertProgramToCommon(program));
                    }
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    programSQLList = GetProgramMySQL(pColon);
                    foreach (program program in programSQLList)
                    {
                        ProgrammeCommonList.Add(ConvertProgramToCommon(program));
                    }
                }
                else
                {
                    programSQLList = GetProgramSQL(pColon);
                    foreach (program program in programSQLList)
                    {
                        ProgrammeCommonList.Add(ConvertProgramToCommon(program));
                    }
                }
            }
            catch (Exception)
            {
            }
            return ProgrammeCommonList;
        }

        /// <summary>
        /// The int value is forwarded unchanged, and the backend alone decides which programs it
        /// selects. The results are then converted one by one, exactly as in the other list
        /// overloads.
        /// </summary>
        public List<TypeProgramCommon> GetProgram(int pMinTitleLength)
        {
            List<TypeProgramCommon> ProgrammeCommonList = new List<TypeProgramCommon>();
            List<Program> programSQLServerList = new List<Program>();
            List<program> programSQLList = new List<program>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    programSQLServerList = GetProgramSQLServer(pMinTitleLength);
                    foreach (Program program in programSQLServerList)
                    {
                        ProgrammeCommonList.Add(ConvertProgramToCommon(program));
                    }
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    programSQLList = GetProgramMySQL(pMinTitleLength);
                    foreach (program program in programSQLList)
                    {
                        ProgrammeCommonList.Add(ConvertProgramToCommon(program));
                    }
                }
                else
                {
                    programSQLList = GetProgramSQL(pMinTitleLength);
                    foreach (program program in programSQLList)
                    {
                        ProgrammeCommonList.Add(ConvertProgramToCommon(program));
                    }
                }
            }
            catch (Exception)
            {
            }
            return ProgrammeCommonList;
        }

        /// <summary>
        /// Unlike the other GetPrograms overload, this returns TypeViewProgram objects built by the
        /// backend, so no ConvertProgramToCommon step runs. The search criteria string is passed
        /// through as given.
        /// </summary>
        public List<TypeViewProgram> GetPrograms(string pSearchCriteria)
        {
            List<TypeViewProgram> ProgrammeList = new List<TypeViewProgram>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ProgrammeList =  GetProgramsSQLServer(pSearchCriteria);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ProgrammeList =  GetProgramsMySQL(pSearchCriteria);
                }
                else
                {
                    ProgrammeList =  GetProgramsSQL(pSearchCriteria);
                }
            }
            catch (Exception)
            {
            }
            return ProgrammeList;
        }

        /// <summary>
        /// Recordings are read through the same three-way dispatch. The file-share list is not
        /// consulted here, because only ManageRecordings receives it.
        /// </summary>
        public List<TypeViewRecordings> GetRecordings()
        {
            List<TypeViewRecordings> RecordingList = new List<TypeViewRecordings>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    RecordingList = GetRecordingsSQLServer();
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    RecordingList = GetRecordingsMySQL();
                }
                else
                {
                    RecordingList = GetRecordingsSQL();
                }
            }
            catch (Exception)
            {
            }
            return RecordingList;
        }

        /// <summary>
        /// The four GetSchedule overloads differ in both parameters and return shape. This one and
        /// the (int?, int?) one yield TypeViewProgram data, while the int and bool ones yield
        /// TypeSchedule lists, so GetSchedule(5) binds to the int overload.
        /// </summary>
        public List<TypeViewProgram> GetSchedule()
        {
            List<TypeViewProgram> ScheduleList = new List<TypeViewProgram>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ScheduleList = GetScheduleSQLServer();
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ScheduleList = GetScheduleMySQL();
                }
                else
                {
                    ScheduleList = GetScheduleSQL();
                }
            }
            catch (Exception)
            {
            }
            return ScheduleList;
        }

        /// <summary>
        /// Either ID may be null. Both are forwarded unchanged, and the backend decides how they
        /// combine. A blank TypeViewProgram, not null, comes back after an exception.
        /// </summary>
        public TypeViewProgram GetSchedule(int? pScheduleID, int? pProgramID)
        {
            TypeViewProgram ProgrammeSchedule = new TypeViewProgram();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ProgrammeSchedule = GetScheduleSQLServer(pScheduleID, pProgramID);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ProgrammeSchedule = GetScheduleMySQL(pScheduleID, pProgramID);
                }
                else
                {
                    ProgrammeSchedule = GetScheduleSQL(pScheduleID, pProgramID);
                }
            }
            catch (Exception)
            {
            }
            return ProgrammeSchedule;
        }

        /// <summary>
        /// Returns a list even though it takes a single ID, and the list is empty when the backend
        /// throws.
        /// </summary>
        public List<TypeSchedule> GetSchedule(int pScheduleID)
        {
            List<TypeSchedule> ScheduleList = new List<TypeSchedule>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ScheduleList = GetScheduleSQLServer(pScheduleID);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ScheduleList = GetScheduleMySQL(pScheduleID);
                }
                else
                {
                    ScheduleList = GetScheduleSQL(pScheduleID);
                }
            }
            catch (Exception)
            {
            }
            return ScheduleList;
        }

        /// <summary>
        /// The pAll flag is forwarded unchanged to the backend, which decides what it selects.
        /// </summary>
        public List<TypeSchedule> GetSchedule(bool pAll)
        {
            List<TypeSchedule> ScheduleList = new List<TypeSchedule>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ScheduleList = GetScheduleSQLServer(pAll);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ScheduleList = GetScheduleMySQL(pAll);
                }
                else
                {
                    ScheduleList = GetScheduleSQL(pAll);
                }
            }
            catch (Exception)
            {
            }
            return ScheduleList;
        }

        /// <summary>
        /// Looks up one schedule and converts it with the source-specific converter directly.
        /// Unlike GetProgram(string, int, DateTime), the fallback here is a blank
        /// TypeScheduleCommon, so a failed lookup still returns a non-null object.
        /// </summary>
        public TypeScheduleCommon GetScheduleByID(int pScheduleID)
        {
            TypeScheduleCommon ScheduleCommon = new TypeScheduleCommon();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ScheduleCommon = ConvertScheduleToCommonSQLServer(GetScheduleByIDSQLServer(pScheduleID));
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ScheduleCommon = ConvertScheduleToCommonSQL(GetScheduleByIDMySQL(pScheduleID));
                }
                else
                {
                    ScheduleCommon = ConvertScheduleToCommonSQL(GetScheduleByIDSQL(pScheduleID));
                }
            }
            catch (Exception)
            {
            }
            return ScheduleCommon;
        }

        /// <summary>
        /// The name and the pAll flag both go to the backend unchanged, and an exception gives an
        /// empty list.
        /// </summary>
        public List<TypeViewProgram> GetSchedulePrograms(string pName, bool pAll)
        {
            List<TypeViewProgram> ProgramList = new List<TypeViewProgram>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ProgramList = GetScheduleProgramsSQLServer(pName, pAll);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ProgramList = GetScheduleProgramsMySQL(pName, pAll);
                }
                else
                {
                    ProgramList = GetScheduleProgramsSQL(pName, pAll);
                }
            }
            catch (Exception)
            {
            }
            return ProgramList;
        }

        /// <summary>
        /// Only reads from the backend. Nothing in this method writes to storage, and an exception
        /// yields an empty list.
        /// </summary>
        public List<TypeSchedule> GetScheduleToConsolidate()
        {
            List<TypeSchedule> ScheduleList = new List<TypeSchedule>();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ScheduleList = GetScheduleToConsolidateSQLServer();
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ScheduleList = GetScheduleToConsolidateMySQL();
                }
                else
                {
                    ScheduleList = GetScheduleToConsolidateSQL();
                }
            }
            catch (Exception)
            {
            }
            return ScheduleList;
        }

        /// <summary>
        /// If the backend throws, callers receive whatever a new TypeSetting holds rather than an
        /// exception, so a failed read looks like a successful one with default contents.
        /// </summary>
        public TypeSetting GetSettings()
        {
            TypeSetting SettingCommonList = new TypeSetting();
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    SettingCommonList = GetSettingsSQLServer();
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    SettingCommonList = GetSettingsMySQL();
                }
                else
                {
                    SettingCommonList = GetSettingsSQL();
                }
            }
            catch (Exception)
            {
            }
            return SettingCommonList;
        }

        /// <summary>
        /// An exception in the backend is reported as false, as is a false from the backend itself.
        /// </summary>
        public bool ManageRecordings(string pFileShares)
        {
            // The initial true is never returned as such. A normal backend call overwrites it and
            // the catch sets false, so the result always comes from one of those two. The same
            // holds for every bool method below.
            bool result = true;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // The file-share string reaches the backend unchanged, and its format is for
                    // the backend to interpret.
                    result = ManageRecordingsSQLServer(pFileShares);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    result = ManageRecordingsMySQL(pFileShares);
                }
                else
                {
                    result = ManageRecordingsSQL(pFileShares);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Builds the schedule-type list without touching storage. It holds eight entries for codes
        /// 0 through 7, each paired with what GetScheduleType returns for that code, so the entry
        /// at index 3 is built with 3. There is no try block, so an exception from GetScheduleType
        /// reaches the caller.
        /// </summary>
        public List<TypeScheduleType> PopulateScheduleType()
        {
            List<TypeScheduleType> cScheduleTypeList = new List<TypeScheduleType>();
            for (int i = 0; i < 8; i++)
            {
                cScheduleTypeList.Add(new TypeScheduleType(i,GetScheduleType(i)));
            }
            return cScheduleTypeList;
        }

        /// <summary>
        /// The pattern string is passed unchanged to the backend. As with the other bool jobs, an
        /// exception returns false.
        /// </summary>
        public bool ProcessEpisode(string pRegex)
        {
            bool result = true;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // The same pattern string is handed to whichever backend is active, so it must
                    // be understood by all three backends alike.
                    result = ProcessEpisodeSQLServer(pRegex);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    result = ProcessEpisodeMySQL(pRegex);
                }
                else
                {
                    result = ProcessEpisodeSQL(pRegex);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// This clean-up job reports false when it throws or when the backend returns false.
        /// </summary>
        public bool ProcessTruncations()
        {
            bool result = true;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // Takes no input, and what counts as a truncation to process is decided by the
                    // backend.
                    result = ProcessTruncationsSQLServer();
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    result = ProcessTruncationsMySQL();
                }
                else
                {
                    result = ProcessTruncationsSQL();
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Purging follows the same rule: exceptions are swallowed, and the caller sees false.
        /// </summary>
        public bool PurgeData()
        {
            bool result = true;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // Takes no parameters, so the scope of the purge is fixed by each backend.
                    result = PurgeDataSQLServer();
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    result = PurgeDataMySQL();
                }
                else
                {
                    result = PurgeDataSQL();
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public int ReinstateSchedule(TypeViewProgram pTypeViewProgram)
        {
            // Follows the contract of EditSchedule: the whole TypeViewProgram goes to the backend,
            // and an exception is reported only as the initial 1.
            int ReturnCode = 1;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    ReturnCode = ReinstateScheduleSQLServer(pTypeViewProgram);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    ReturnCode =ReinstateScheduleMySQL(pTypeViewProgram);
                }
                else
                {
                    ReturnCode = ReinstateScheduleSQL(pTypeViewProgram);
                }
            }
            catch (Exception)
            {
            }
            return ReturnCode;
        }

        /// <summary>
        /// This returns true unless the backend returns false or throws.
        /// </summary>
        public bool RemoveIllegalCharacters()
        {
            bool result = true;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // Takes no input, and the set of characters removed is defined in the
                    // backends, not here.
                    result = RemoveIllegalCharactersSQLServer();
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    result = RemoveIllegalCharactersMySQL();
                }
                else
                {
                    result = RemoveIllegalCharactersSQL();
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The parameter is forwarded unchanged to the backend, and the caller receives false
        /// after an exception.
        /// </summary>
        public bool RemovePrefix(string pParameter)
        {
            bool result = true;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    result = RemovePrefixSQLServer(pParameter);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    result = RemovePrefixMySQL(pParameter);
                }
                else
                {
                    result = RemovePrefixSQL(pParameter);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// When the removal throws, false is returned, so the caller can use the result to confirm
        /// that the schedule was deleted.
        /// </summary>
        public bool RemoveProgramSchedule(TypeViewProgram pProgram)
        {
            bool result = true;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // A single TypeViewProgram is passed as is, and the backend decides which
                    // schedule it identifies.
                    result = RemoveProgramScheduleSQLServer(pProgram);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    result = RemoveProgramScheduleMySQL(pProgram);
                }
                else
                {
                    result = RemoveProgramScheduleSQL(pProgram);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The whole list goes to one backend call. If it throws partway through, false is
        /// returned, and it is not visible here how many items were removed.
        /// </summary>
        public bool RemoveProgramSchedules(List<TypeViewProgram> pProgramList)
        {
            bool result = true;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // The same list reference goes to exactly one backend per call. No items are
                    // removed or split here first.
                    result = RemoveProgramSchedulesSQLServer(pProgramList);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    result = RemoveProgramSchedulesMySQL(pProgramList);
                }
                else
                {
                    result = RemoveProgramSchedulesSQL(pProgramList);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// This has the same list semantics as RemoveProgramSchedules. An exception yields false,
        /// and any partial progress depends on the backend.
        /// </summary>
        public bool RemoveSchedule(List<TypeSchedule> pScheduleList)
        {
            bool result = true;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // Takes TypeSchedule objects rather than TypeViewProgram rows, so this pairs
                    // with lists obtained from the TypeSchedule-returning GetSchedule overloads.
                    result = RemoveScheduleSQLServer(pScheduleList);
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    result = RemoveScheduleMySQL(pScheduleList);
                }
                else
                {
                    result = RemoveScheduleSQL(pScheduleList);
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The reset is reported as false when it throws or when the backend returns false.
        /// </summary>
        public bool ResetEPG()
        {
            bool result = true;
            try
            {
                if (StorageHelper.DataSourceType == (int)DataSourceType.SQLServer)
                {
                    // Takes no parameters, and the extent of the reset is decided entirely by the
                    // chosen backend.
                    result = ResetEPGSQLServer();
                }
                else if (StorageHelper.DataSourceType == (int)DataSourceType.MySQL)
                {
                    result = ResetEPGMySQL();
                }
                else
                {
                    result = ResetEPGSQL();
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        #endregion
    }
}
