/*
 * Holds one movie entry: its path, file name, integer id, and a nullable duration and watched
 * percentage.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
	public class TypeMovie
	{
		private	string sPath;
		private	string sFilename;
		private int nMovieID;
		/// <summary>
		/// With the parameterless constructor, Duration and WatchedPercent start at 0 rather than
		/// null; the five-argument constructor overwrites both and can store null.
		/// </summary>
		private Nullable<int> nDuration = 0;
		private Nullable<int> nWatchedPercent = 0;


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
		public int MovieID
		{
			get {return nMovieID; }
			set {nMovieID = value; }
		}
		public Nullable<int> Duration
		{
			get {return nDuration; }
			set {nDuration = value; }
		}
		public Nullable<int> WatchedPercent
		{
			get {return nWatchedPercent; }
			set {nWatchedPercent = value; }
		}

		public TypeMovie() { }
		public TypeMovie (string pPath, string pFilename, int pMovieID, Nullable<int> pDuration, Nullable<int> pWatchedPercent) 
		{ 
			sPath = pPath;
			sFilename = pFilename;
			nMovieID = pMovieID;
			nDuration = pDuration;
			nWatchedPercent = pWatchedPercent;
		}
	}
}
