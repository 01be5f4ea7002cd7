using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// Plain record for one access level, keyed by site and level number.
    /// </summary>
    public class AccessLevel
    {
        /// <summary>
        ///  Gets or sets the fID.
        /// </summary>
        /// <value>The fID.</value>
        public int fSiteID { get; set; }
        /// <summary>
        /// Gets or sets the number of the al.
        /// </summary>
        /// <value>The number of the al.</value>
        public int ALNumber { get; set; }
        /// <summary>
        /// gets or sets the name of the al.
        /// </summary>
        /// <value>The name of the al.</value>
        public string ALName { get; set; }
    }
}
