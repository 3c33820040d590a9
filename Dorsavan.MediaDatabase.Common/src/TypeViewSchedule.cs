/*
 * Holds one schedule entry as a plain data object: channel, program, episode details, date and end
 * time, plus program, schedule and channel IDs. Fill it through the full constructor, or through
 * the parameterless one and then the setters. Every property reads and writes its own backing
 * field with no checks, so null or empty values are stored as given.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
    public class TypeViewSchedule
    {
        private string sChannel;
        public string Channel
        {
            get { return sChannel; }
            set { sChannel = value; }
        }

        private string sProgramName;
        public string ProgramName
        {
            get { return sProgramName; }
            set { sProgramName = value; }
        }

        private string sScheduleType;
        public string ScheduleType
        {
            get { return sScheduleType; }
            set { sScheduleType = value; }
        }

        /// <summary>
        /// Nullable so that an object built without the full constructor reports no date instead of
        /// a default DateTime.
        /// </summary>
        private DateTime? dtDate;
        public DateTime? DateView
        {
            get { return dtDate; }
            set { dtDate = value; }
        }

        private DateTime? dtEndTime;
        public DateTime? EndTime
        {
            get { return dtEndTime; }
            set { dtEndTime = value; }
        }

        private string sTimes;
        public string Times
        {
            get { return sTimes; }
            set { sTimes = value; }
        }

        private string sEpisodeName;
        public string EpisodeName
        {
            get { return sEpisodeName; }
            set { sEpisodeName = value; }
        }

        private string sSeries;
        public string Series
        {
            get { return sSeries; }
            set { sSeries = value; }
        }

        private string sEpisode;
        public string Episode
        {
            get { return sEpisode; }
            set { sEpisode = value; }
        }

        /// <summary>
        /// The three IDs stay null unless set, and the full constructor also accepts null for each.
        /// </summary>
        private int? nProgramID;
        public int? ProgramID
        {
            get { return nProgramID; }
            set { nProgramID = value; }
        }

        private int? nScheduleID;
        public int? ScheduleID
        {
            get { return nScheduleID; }
            set { nScheduleID = value; }
        }

        private int? nChannelID;
        public int? ChannelID
        {
            get { return nChannelID; }
            set { nChannelID = value; }
        }

        /// <summary>
        /// Leaves every field null, to be filled through the property setters.
        /// </summary>
        public TypeViewSchedule()
        { }

        /// <summary>
        /// Takes both dates as non-nullable DateTime, so an object made here always has DateView
        /// and EndTime set, while its IDs may still be null.
        /// </summary>
        public TypeViewSchedule(string pChannel, string pProgramName, string pScheduleType, DateTime pDate, string pTimes, String pEpisodeName, String pSeries, String pEpisode, Int32? pProgramID, Int32? pScheduleID, Int32? pChannelID, DateTime pEndTime)
        {
            sChannel = pChannel;
            sProgramName = pProgramName;
            sScheduleType = pScheduleType;
            dtDate = pDate;
            sTimes = pTimes;
            sEpisodeName = pEpisodeName;
            sSeries = pSeries;
            sEpisode = pEpisode;
            nProgramID = pProgramID;
            nScheduleID = pScheduleID;
            nChannelID = pChannelID;
            dtEndTime = pEndTime;
        }
    }
}
