using NORLETO.Integra.Mobile.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NORLETO.Integra.Mobile.Services
{
    /// <summary>
    /// AreaClient
    /// </summary>
    public class AreaClient : BaseServiceClient
    {
        internal AreaClient(string baseUri) : base(baseUri)
        {
        }
        /// <summary>
        /// Gets all areas for a given site.
        /// </summary>
        /// <param name="siteId">string</param>
        /// <returns>Areas</returns>
        public Task<IEnumerable<Area>> GetAllAreasForSite(string siteId)
        {
            // The format arguments fill {0} with siteId, giving for example "api/area/5" relative
            // to the base address.
            return GetAsJsonAsync<Area>(RestRouteTable.Area_Get, siteId);
        }
    }
}
