/*
 * Pairs a schedule-type id with its display text; the constructor takes the id first, then the
 * text.
 */
namespace Dorsavan.MediaDatabase.Common
{
	public class TypeScheduleType
	{
		private string sScheduleType;
		private int nScheduleTypeID;
		
		public string ScheduleType
		{
			get {return sScheduleType; }
			set {sScheduleType = value; }
		}
		public int ScheduleTypeID
		{
			get {return nScheduleTypeID; }
			set {nScheduleTypeID = value; }
		}

		public TypeScheduleType() { }
		public TypeScheduleType (int pScheduleTypeID, string pScheduleType)
		{ 
			nScheduleTypeID = pScheduleTypeID;
			sScheduleType = pScheduleType;
		}
	}
}
