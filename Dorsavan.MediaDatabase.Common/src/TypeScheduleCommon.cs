/*
 * A flat record of one recording schedule made of auto-properties: ids, type, name, time window,
 * keep rules, record intervals and a parent link.
 */
using System;

namespace Dorsavan.MediaDatabase.Common
{
    public class TypeScheduleCommon
    {
        public int id_Schedule { get; set; }
        public int idChannel { get; set; }
        /// <summary>
        /// This is a plain int, so it can hold values outside the ScheduleType enum's 0 to 7, and
        /// nothing here checks the range.
        /// </summary>
        public int scheduleType { get; set; }
        public string programName { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        public int maxAirings { get; set; }
        public int priority { get; set; }
        public string directory { get; set; }
        public int quality { get; set; }
        public int keepMethod { get; set; }
        public DateTime keepDate { get; set; }
        public int preRecordInterval { get; set; }
        public int postRecordInterval { get; set; }
        /// <summary>
        /// canceled, like keepDate, is a non-nullable DateTime, so its unset value is
        /// DateTime.MinValue.
        /// </summary>
        public DateTime canceled { get; set; }
        public int recommendedCard { get; set; }
        public bool series { get; set; }
        public int idParentSchedule { get; set; }

        public TypeScheduleCommon() { }
    }
}
