/*
 * A display row for one schedule. It keeps the channel, program name, schedule type and times as
 * strings, plus the numeric schedule id.
 */
namespace Dorsavan.MediaDatabase.Common
{
	public class TypeSchedule
	{
		private string sChannel;
		private string sProgramName;
		private string sScheduleType;
		private string sTimes;
		private int nScheduleID;
		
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
		public string Times
		{
			get {return sTimes; }
			set {sTimes = value; }
		}
		public int ScheduleID
		{
			get {return nScheduleID; }
			set {nScheduleID = value; }
		}

		public TypeSchedule() { }
		/// <summary>
		/// The schedule type comes before the program name here, unlike the field order, and
		/// swapping these two strings at a call site compiles without error.
		/// </summary>
		public TypeSchedule (string pChannel, string pScheduleType, string pProgramName, string pTimes, int pScheduleID)
		{ 
			sChannel = pChannel;
			sScheduleType = pScheduleType;
			sProgramName = pProgramName;
			sTimes = pTimes;
			nScheduleID = pScheduleID;
		}
	}
}
