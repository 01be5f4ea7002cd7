using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using NORLETO.Integra.Mobile.Common;

namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// represents a schedule for the cache op
    /// </summary>
    public class Schedule
    {
        /// <summary>
        /// InitTimeZones always builds this many entries.
        /// </summary>
        public const int MAX_TIME_ZONE_COUNT = 8;

        /// <summary>
        /// the unique id.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// the name of the schedule.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// the list of time zones in a schedule.
        /// </summary>
        public List<TimeZone> TimeZones { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Schedule"/> class.
        /// </summary>
        public Schedule()
        {
            // Starts empty. InitTimeZones fills in the full set of slots.
            TimeZones = new List<TimeZone>();
        }

        /// <summary>
        /// initializes the TimeZones.
        /// </summary>
        public void InitTimeZones()
        {
            // Replaces any existing list, so zones set up earlier are thrown away.
            TimeZones = new List<TimeZone>();
            for(var i = 0; i < MAX_TIME_ZONE_COUNT; i++)
            {
                // TZIDs are 1-based: 1 through 8. Each slot starts with no days and both times at
                // DateTime.MinValue.
                TimeZones.Add(new TimeZone { TZID = i + 1, 
                    Days = TimeZoneDay.None, 
                    EndTime = new DateTime(1, 1, 1, 0, 0, 0), 
                    StartTime = new DateTime(1, 1, 1, 0, 0, 0) }); 
            }
        }
    }
}
