/*
 * Holds the pre-record and post-record intervals as two ints, set in that order by the constructor
 * or through the properties; no unit or range is enforced.
 */
namespace Dorsavan.MediaDatabase.Common
{
	public class TypeSetting
	{
		private int nPreRecordInterval;
		private int nPostRecordInterval;
		
		public int PreRecordInterval
		{
			get {return nPreRecordInterval; }
			set {nPreRecordInterval = value; }
		}
		public int PostRecordInterval
		{
			get {return nPostRecordInterval; }
			set {nPostRecordInterval = value; }
		}

		public TypeSetting() { }
		public TypeSetting (int pPreRecordInterval, int pPostRecordInterval)
		{ 
			nPreRecordInterval = pPreRecordInterval;
			nPostRecordInterval = pPostRecordInterval;
		}
	}
}
