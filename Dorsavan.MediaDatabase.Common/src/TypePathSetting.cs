/*
 * Stores one setting as three strings: the path it belongs to, a tag name and that tag's value.
 * The constructor takes them in that order.
 */
namespace Dorsavan.MediaDatabase.Common
{
	public class TypePathSetting
	{
		private string sPathName;
		private string sTagName;
		private string sTagValue;
		
		public string PathName
		{
			get {return sPathName; }
			set {sPathName = value; }
		}
		public string TagName
		{
			get {return sTagName; }
			set {sTagName = value; }
		}
		public string TagValue
		{
			get {return sTagValue; }
			set {sTagValue = value; }
		}

		public TypePathSetting() { }
		public TypePathSetting (string pPathName, string pTagName, string pTagValue)
		{ 
			sPathName = pPathName;
			sTagName = pTagName;
			sTagValue = pTagValue;
		}
	}
}
