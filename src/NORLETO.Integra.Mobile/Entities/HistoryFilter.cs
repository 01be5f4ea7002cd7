using System.Collections.Generic;

namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// Holds the filter values used to query history.
    /// </summary>
    public class HistoryFilter
    {
        public int PanelId { get; set; }
        public int DeviceId { get; set; }
        public int CardId { get; set; }
        public List<int> LogGroups { get; set; }
        public int BackwardDays { get; set; }
        public int MaxLimit { get; set; }
        public string Locale { get; set; }

        /// <summary>
        /// gets or sets the search type selected.
        /// true = per door, false=default per card
        /// </summary>
        /// <value>search per door.</value>
        public bool SearchPerDoor { get; set; }

        /// <summary>
        /// gets or sets the search type selected.
        /// true = per card
        /// </summary>
        /// <value>search per card.</value>
        public bool SearchPerCard { get; set; }

        /// <summary>
        /// gets or sets the search all devices option.
        /// </summary>
        /// <value><c>true</c> if should search all; otherwise, <c>false</c>.</value>
        public bool SearchAll { get; set; }
    }
}
