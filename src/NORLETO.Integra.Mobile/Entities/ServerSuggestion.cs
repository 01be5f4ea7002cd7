using System.Collections.Generic;
using Newtonsoft.Json;
namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// Server suggestion object
    /// </summary>
    public class ServerSuggestion
    {
        /// <summary>
        /// gets or sets the server name/IP
        /// </summary>
        /// <value>The server.</value>
        public string Server { get; set; }
        /// <summary>
        /// gets or sets the server's port
        /// </summary>
        /// <value>The port.</value>
        public int Port { get; set; }
        /// <summary>
        /// gets or sets the server's sites
        /// </summary>
        /// <value>The sites.</value>
        public IEnumerable<string> Sites { get; set; }
        /// <summary>
        /// gets or sets the current site.
        /// </summary>
        /// <value>The current site.</value>
        public string CurrentSite { get; set; }
    }
}
