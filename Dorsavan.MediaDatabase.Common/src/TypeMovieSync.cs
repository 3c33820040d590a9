/*
 * Holds one sync entry: path, file name, title, a long id and duration, a watched percentage, and
 * an IsMovie flag.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
	public class TypeMovieSync
	{
		private	string sPath;
		private	string sFilename;
		private	string sTitle;
		private	long nMovieID;
		private	long nDuration;
		private int nWatchedPercent;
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
		public string Title
		{
			get {return sTitle; }
			set {sTitle = value; }
		}
		public long MovieID
		{
			get {return nMovieID; }
			set {nMovieID = value; }
		}
		public long Duration
		{
			get {return nDuration; }
			set {nDuration = value; }
		}
		public Int32 WatchedPercent
		{
			get {return nWatchedPercent; }
			set {nWatchedPercent = value; }
		}
		public bool IsMovie
		{
			get {return isMovie; }
			set {isMovie = value; }
		}
		
		public TypeMovieSync() { }
		/// <summary>
		/// The constructor takes int id and duration and widens them into long fields, so values
		/// beyond int range can be set only through the properties.
		/// </summary>
		public TypeMovieSync (string pPath, string pFilename, string pTitle, int pMovieID, int pDuration, int pWatchedPercent, bool pIsMovie) 
		{ 
			sPath = pPath;
			sFilename = pFilename;
			sTitle = pTitle;
			nMovieID = pMovieID;
			nDuration = pDuration;
			nWatchedPercent = pWatchedPercent;
			isMovie = pIsMovie;
		}
	}
}
