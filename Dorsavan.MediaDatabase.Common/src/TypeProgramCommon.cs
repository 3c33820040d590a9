/*
 * A flat record for one program entry made of auto-properties: channel and program ids, start and
 * end times, descriptive text, ratings and a state code.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
	public class TypeProgramCommon
	{
        public int idProgram { get; set; }
        public int idChannel { get; set; }
	    public DateTime startTime { get; set; }
		public DateTime endTime { get; set; }
		public string title { get; set; }
        public string description { get; set; }
        public string seriesNum { get; set; }
        public string episodeNum { get; set; }
        public string genre { get; set; }
        /// <summary>
        /// originalAirDate is not nullable, so an unset date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime originalAirDate { get; set; }
        public string classification { get; set; }
        public Int32 starRating { get; set; }
        public Int32 parentalRating { get; set; }
        public string episodeName { get; set; }
        public string episodePart { get; set; }
        public Int32 state { get; set; }

        public TypeProgramCommon() { }
	}
}
