/*
 * Fetches the access levels of one site. It fills the site id into a route from RestRouteTable,
 * blocks on a GET through the base HttpClient and deserializes the JSON array into AccessLevel
 * objects.
 */
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Services
{
    /// <summary>
    /// AccessLevelClient
    /// </summary>
    public class AccessLevelClient : BaseServiceClient
    {
        private const string URLFORMAT_GET_ALL = RestRouteTable.AccessLevel_Get;

        internal AccessLevelClient(string baseUri) : base(baseUri)
        {
        }

        public IEnumerable<AccessLevel> GetAllForSite(string siteId)
        {
            var accessLevels = new List<AccessLevel>();
            // A null or empty site id sends no request and returns the empty list.
            if (!string.IsNullOrEmpty(siteId))
            {
                var uri = string.Format(URLFORMAT_GET_ALL, siteId);
                var json = this.ServiceClient.GetStringAsync(uri).Result;
                accessLevels = JsonConvert.DeserializeObject<List<AccessLevel>>(json);
            }
            return accessLevels;
        }
    }
}
