/*
 * Stores a resume point for a file: path, file name, stop time, duration, percentage watched and
 * an IsMovie flag.
 */
namespace Dorsavan.MediaDatabase.Common
{
	public class TypeResume
	{
		private	string sPath;
		private	string sFilename;
		private	long nStoptime;
		private	long nDuration;
		private long nPercentageWatched;
		private bool isMovie;
        
		public string Path
		{
			get {return sPath; }
			set {sPath = value; }
		}
		public string Filename
		{
			get {return sFilename; }
			set {sFilename = value; }
		}
		public long Stoptime
		{
			get {return nStoptime; }
			set {nStoptime = value; }
		}
		public long Duration
		{
			get {return nDuration; }
			set {nDuration = value; }
		}
		public long PercentageWatched
		{
			get {return nPercentageWatched; }
			set {nPercentageWatched = value; }
		}
		public bool IsMovie
		{
			get {return isMovie; }
			set {isMovie = value; }
		}
		
		public TypeResume() { }
		/// <summary>
		/// The constructor takes int arguments and widens them into long fields, so stop times or
		/// durations beyond int range can be set only through the properties.
		/// </summary>
		public TypeResume (string pPath, string pFilename, int pStoptime, int pDuration, int pPercentageWatched, bool pIsMovie) 
		{ 
			sPath = pPath;
			sFilename = pFilename;
			nStoptime = pStoptime;
			nDuration = pDuration;
			nPercentageWatched = pPercentageWatched;
			isMovie = pIsMovie;
		}
	}
}
