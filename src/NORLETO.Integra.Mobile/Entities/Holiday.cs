using System;

using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// Represents a holiday in the access control system
    /// </summary>
    public class Holiday
    {
        /// <summary>
        /// The default range covers all of January 1 of the current year. For example, a 2024 date
        /// gives 2024-01-01 00:00:00 to 2024-01-01 23:59:59.
        /// </summary>
        public Holiday()
        {
            var now = DateTime.Today;
            HolidayTime = new DateTime(now.Year, 1, 1, 0, 0, 0);
            // Ends one second before midnight, so the range stays inside one day and IsValid sees
            // an end later than the start.
            HolidayTimeEnd = HolidayTime.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// Gets or sets the id of the holiday.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the fSiteId of the holiday.
        /// </summary>
        public int fSiteId { get; set; }
        /// <summary>
        /// Gets or sets the site name of the holiday.
        /// </summary>
        public string SiteName { get; set; }
        /// <summary>
        /// Gets or sets the holiday name.
        /// </summary>
        public string HolidayName { get; set; }
        /// <summary>
        /// Gets or sets the holiday number.
        /// </summary>
        public int HolidayNumber { get; set; }
        /// <summary>
        /// Gets or sets the holiday time.
        /// </summary>
        public DateTime HolidayTime { get; set; }
        /// <summary>
        /// Gets or sets the holiday end time.
        /// </summary>
        public DateTime HolidayTimeEnd { get; set; }

        /// <summary>
        /// Validates if a holiday has a valid amount of information.
        /// </summary>
        /// <returns><c>true</c>, if valid was ised, <c>false</c> otherwise.</returns>
        public bool IsValid()
        {
            // Needs a name and an end strictly after the start; an equal start and end fails.
            return !string.IsNullOrEmpty(HolidayName) &&
                HolidayTimeEnd > HolidayTime;
        }
    }
}
