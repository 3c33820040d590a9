/*
 * A display row for one guide entry: channel, program name, description, start date, a times
 * string, episode name, series, episode and a sort order.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
	public class TypeViewGuide
	{
		private string sChannel;
		private string sProgramName;
		private string sDescription;
		/// <summary>
		/// Starts at DateTime.MinValue, so this is the value seen when the parameterless
		/// constructor is used.
		/// </summary>
		private DateTime dtStartDate = DateTime.MinValue;
		private string sTimes;
		private string sEpisodeName;
		private string sSeries;
		private string sEpisode;
		private int nSortOrder;
		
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
		public string Description
		{
			get {return sDescription; }
			set {sDescription = value; }
		}
		public DateTime StartDate
		{
			get {return dtStartDate; }
			set {dtStartDate = value; }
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
		public int SortOrder
		{
			get {return nSortOrder; }
			set {nSortOrder = value; }
		}
		
		public TypeViewGuide() { }
		/// <summary>
		/// The argument order is channel, program, start date, times, then description, then the
		/// episode fields and sort order, so the description follows the times rather than the
		/// program name.
		/// </summary>
		public TypeViewGuide (string pChannel, string pProgramName, DateTime pStartDate, string pTimes, string pDescription, string pEpisodeName, string pSeries, string pEpisode, int pSortOrder) 
		{ 
			sChannel = pChannel;
			sProgramName = pProgramName;
			dtStartDate = pStartDate;
			sTimes = pTimes;
			sDescription = pDescription;
			sEpisodeName = pEpisodeName;
			sSeries = pSeries;
			sEpisode = pEpisode;
			nSortOrder = pSortOrder;
		}
	}
}
