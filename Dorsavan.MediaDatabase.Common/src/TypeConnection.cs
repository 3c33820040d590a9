/*
 * Pairs a database name with its file name as two plain strings. They are set by the constructor
 * or the properties, and nothing here checks them.
 */
namespace Dorsavan.MediaDatabase.Common
{
	public class TypeConnection
	{
		private string sDatabaseName;
		private string sDatabaseFilename;
		
		public string DatabaseName
		{
			get {return sDatabaseName; }
			set {sDatabaseName = value; }
		}
		public string DatabaseFilename
		{
			get {return sDatabaseFilename; }
			set {sDatabaseFilename = value; }
		}

		public TypeConnection() { }
		public TypeConnection (string pDatabaseName, string pDatabaseFilename)
		{ 
			sDatabaseName = pDatabaseName;
			sDatabaseFilename = pDatabaseFilename;
		}
	}
}
