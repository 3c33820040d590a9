/*
 * Holds a schedule name and a name to match against; the class only stores the two strings and
 * does no matching itself.
 */
namespace Dorsavan.MediaDatabase.Common
{
	public class TypeConsolidatedSchedule
	{
		private string sScheduleName;
		private string sNameToMatch;
		
		public string ScheduleName
		{
			get {return sScheduleName; }
			set {sScheduleName = value; }
		}
		public string NameToMatch
		{
			get {return sNameToMatch; }
			set {sNameToMatch = value; }
		}

		public TypeConsolidatedSchedule() { }
		public TypeConsolidatedSchedule (string pScheduleName, string pNameToMatch)
		{ 
			sScheduleName = pScheduleName;
			sNameToMatch = pNameToMatch;
		}
	}
}
