/*
 * Holds one time window of a schedule: the days, the start and end times, and a TZID, numbered 1
 * to 8 when Schedule.InitTimeZones creates them.
 */
using System;

using Newtonsoft.Json;

using NORLETO.Integra.Mobile.Common;

namespace NORLETO.Integra.Mobile.Entities
{
    public class TimeZone
    {
        /// <summary>
        /// the foreign key for schedule.
        /// </summary>
        public int fTGID { get; set; }

        public int TZID { get; set; }

        public TimeZoneDay Days { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }
}
