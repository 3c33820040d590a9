/*
 * A mutable record for one channel: its name, ids, sort position, last grab time and three flags
 * (visible in guide, IsTv, grab EPG). The properties pass values through unchanged, and the
 * eight-argument constructor sets every field at once.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
	public class TypeChannel
	{
		private string sChannelName;
		/// <summary>
		/// Starts at DateTime.MinValue, so with the parameterless constructor this property reads
		/// MinValue until it is set.
		/// </summary>
		private	DateTime dtLastGrabTime = DateTime.MinValue;
		private bool isVisibleInGuide;
		private bool isTv;
		private bool isGrabEPG;
		private int nChannelID;
		private int nSortOrder;
		private string sExternalId;

		public string ChannelName
		{
			get {return sChannelName; }
			set {sChannelName = value; }
		}
		public DateTime LastGrabTime
		{
			get {return dtLastGrabTime; }
			set {dtLastGrabTime = value; }
		}
		public bool IsVisibleInGuide
		{
			get {return isVisibleInGuide; }
			set {isVisibleInGuide = value; }
		}
		public bool IsTv
		{
			get {return isTv; }
			set {isTv = value; }
		}
		public bool IsGrabEPG
		{
			get {return isGrabEPG; }
			set {isGrabEPG = value; }
		}
		public int ChannelID
		{
			get {return nChannelID; }
			set {nChannelID = value; }
		}
		public int SortOrder
		{
			get {return nSortOrder; }
			set {nSortOrder = value; }
		}
		public string ExternalId
		{
			get {return sExternalId; }
			set {sExternalId = value; }
		}

		public TypeChannel() { }
		/// <summary>
		/// The argument order is name, last grab time, the three bools, channel id, sort order,
		/// external id; swapping the adjacent bools or ints still compiles.
		/// </summary>
		public TypeChannel (string pChannelName, DateTime pLastGrabTime, bool pIsVisibleInGuide, bool pIsTv, bool pIsGrabEPG, int pChannelID, int pSortOrder, string pExternalId)
		{ 
			sChannelName = pChannelName;
			dtLastGrabTime = pLastGrabTime;
			isVisibleInGuide = pIsVisibleInGuide;
			isTv = pIsTv;
			isGrabEPG = pIsGrabEPG;
			nChannelID = pChannelID;
			nSortOrder = pSortOrder;
			sExternalId = pExternalId;
		}
	}
}
