/*
 * A display row for one recorded-history entry: channel, program name, a nullable date, a times
 * string, description, episode name, series and episode.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
	public class TypeViewRecordedHistory
	{
		private string sChannel;
		private string sProgramName;
		private Nullable<DateTime> dtDate;
		private string sTimes;
		private string sDescription;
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
		/// <summary>
		/// The property is named DateView, while its field is dtDate and the constructor argument
		/// is pDate. It is null only until it is set.
		/// </summary>
		public DateTime? DateView
		{
			get {return dtDate; }
			set {dtDate = value; }
		}
		public string Times
		{
			get {return sTimes; }
			set {sTimes = value; }
		}
		public string Description
		{
			get {return sDescription; }
			set {sDescription = value; }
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
		
		public TypeViewRecordedHistory() { }
		/// <summary>
		/// The description comes third, before the date. pDate is a plain DateTime, so DateView is
		/// never null after this constructor runs.
		/// </summary>
		public TypeViewRecordedHistory (string pChannel, string pProgramName, string pDescription, DateTime pDate, string pTimes, string pEpisodeName, string pSeries, string pEpisode) 
		{ 
			sChannel = pChannel;
			sProgramName = pProgramName;
			sDescription = pDescription;
			dtDate = pDate;
			sTimes = pTimes;
			sEpisodeName = pEpisodeName;
			sSeries = pSeries;
			sEpisode = pEpisode;
		}
	}
}
