using System;

using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// represents an area of your access control DB.
    /// </summary>
    public class Area
    {
        /// <summary>
        /// the foreign key for the site in the access control DB.
        /// </summary>
        public int fSiteId { get; set; }

        /// <summary>
        /// unique ID for the area.
        /// </summary>
        public int AreaID { get; set; }

        /// <summary>
        /// name of the area.
        /// </summary>
        public string AreaName { get; set; }

        /// <summary>
        /// Field without documentation; none of the shown code reads it.
        /// </summary>
        public DateTime ClearArea { get; set; }

        /// <summary>
        /// foreign key for an in object that affects the area
        /// </summary>
        public int fIPID { get; set; }

        /// <summary>
        /// foreign key for an out object that affects the area
        /// </summary>
        public int fOPID { get; set; }

        /// <summary>
        /// Field without documentation; none of the shown code reads it.
        /// </summary>
        public int OPFlag { get; set; }

        /// <summary>
        /// type of the area.
        /// </summary>
        public int AreaType { get; set; }

    }
}
