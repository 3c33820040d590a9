/*
 * A display row for one recording: channel, program name, a nullable start time, a times string,
 * episode name, series and episode.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
	public class TypeViewRecordings
	{
		private string sChannel;
		private string sProgramName;
		/// <summary>
		/// Null with the parameterless constructor until it is set.
		/// </summary>
		private Nullable<DateTime> dtStartTime;
		private string sTimes;
		private string sEpisodeName;
		private string sSeries;
		private string sEpisode;
		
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
		public Nullable<DateTime> StartTime
		{
			get {return dtStartTime; }
			set {dtStartTime = value; }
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
		
		public TypeViewRecordings() { }
		/// <summary>
		/// pdtStartTime is a plain DateTime, so after this constructor StartTime always has a
		/// value; the arguments follow the field order.
		/// </summary>
		public TypeViewRecordings (string pChannel, string pProgramName, DateTime pdtStartTime, string pTimes, string pEpisodeName, string pSeries, string pEpisode) 
		{ 
			sChannel = pChannel;
			sProgramName = pProgramName;
			dtStartTime = pdtStartTime;
			sTimes = pTimes;
			sEpisodeName = pEpisodeName;
			sSeries = pSeries;
			sEpisode = pEpisode;
		}
	}
}
