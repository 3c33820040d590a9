/*
 * A display row that combines a program with optional schedule details. It holds text for channel,
 * names, schedule type and times, nullable start and end times, and nullable program, schedule,
 * channel and state values. Because these are nullable, a row can lack any of them.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
	public class TypeViewProgram
	{
		private string sChannel;
		private string sProgramName;
		private string sScheduleType;
		/// <summary>
		/// With the parameterless constructor both times start as null. The long constructor takes
		/// plain DateTime values, so after it both times always have a value.
		/// </summary>
		private Nullable<DateTime> dtStartTime;
		private Nullable<DateTime> dtEndTime;
		private string sTimes;
		private string sEpisodeName;
		private string sSeries;
		private string sEpisode;
		private Nullable<int> nProgramID;
		private Nullable<int> nScheduleID;
		private Nullable<int> nChannelID;
		/// <summary>
		/// State is an int code with no meaning assigned here, and it stays null until it is set.
		/// </summary>
		private Nullable<int> nState;
		
		public string Channel
		{
			get {return sChannel; }
			set {sChannel = value; }
		}
		public string ProgramName
		{
			get {return sProgramName; }
			set {sProgramName = value; }
		}
		public string ScheduleType
		{
			get {return sScheduleType; }
			set {sScheduleType = value; }
		}
		public Nullable<DateTime> StartTime
		{
			get {return dtStartTime; }
			set {dtStartTime = value; }
		}
		public Nullable<DateTime> EndTime
		{
			get {return dtEndTime; }
			set {dtEndTime = value; }
		}
		public string Times
		{
			get {return sTimes; }
			set {sTimes = value; }
		}
		public string EpisodeName
		{
			get {return sEpisodeName; }
			set {sEpisodeName = value; }
		}
		public string Series
		{
			get {return sSeries; }
			set {sSeries = value; }
		}
		public string Episode
		{
			get {return sEpisode; }
			set {sEpisode = value; }
		}
		public Nullable<int> ProgramID
		{
			get {return nProgramID; }
			set {nProgramID = value; }
		}
		public Nullable<int> ScheduleID
		{
			get {return nScheduleID; }
			set {nScheduleID = value; }
		}
		public Nullable<int> ChannelID
		{
			get {return nChannelID; }
			set {nChannelID = value; }
		}
		public Nullable<int> State
		{
			get {return nState; }
			set {nState = value; }
		}
		
		public TypeViewProgram() { }
		/// <summary>
		/// Takes thirteen arguments. The two DateTime arguments are wrapped into non-null
		/// nullables. The four trailing nullable ints are copied as given, so null ids pass
		/// straight through.
		/// </summary>
		public TypeViewProgram (string pChannel, string pProgramName, string pScheduleType, DateTime pStartTime, DateTime pEndTime, string pTimes, string pEpisodeName, string pSeries, string pEpisode, Nullable<int> pProgramID, Nullable<int> pScheduleID, Nullable<int> pChannelID, Nullable<int> pState) 
		{ 
			sChannel = pChannel;
			sProgramName = pProgramName;
			sScheduleType = pScheduleType;
			dtStartTime = pStartTime;
			dtEndTime = pEndTime;
			sTimes = pTimes;
			sEpisodeName = pEpisodeName;
			sSeries = pSeries;
			sEpisode = pEpisode;
			nProgramID = pProgramID;
			nScheduleID = pScheduleID;
			nChannelID = pChannelID;
			nState = pState;
		}
	}
}
