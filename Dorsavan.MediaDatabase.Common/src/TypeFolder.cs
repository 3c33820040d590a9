/*
 * Wraps one folder string, which is set by the constructor or the property.
 */
namespace Dorsavan.MediaDatabase.Common
{
	public class TypeFolder
	{
		private string sFolder;
		
		public string Folder
		{
			get {return sFolder; }
			set {sFolder = value; }
		}

		public TypeFolder() { }
		public TypeFolder (string pFolder) { sFolder = pFolder; }
	}
}
