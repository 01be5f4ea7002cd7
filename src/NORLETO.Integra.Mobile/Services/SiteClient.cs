/*
 * Reads the list of site ids and the current site id from the service, blocking on Task.Result for
 * each request.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORLETO.Integra.Mobile.Services
{
    public class SiteClient : BaseServiceClient
    {
        private const string URL_GET_ALL = RestRouteTable.Site_Get;
        private const string URL_GET_CURRENT = RestRouteTable.Site_GetCurrentSite;

        public SiteClient(string baseUri) : base(baseUri)
        {
        }

        public IEnumerable<string> GetAllSites()
        {
            IEnumerable<string> sites = Enumerable.Empty<string>();

            using (ServiceClient)
            {
                var result = ServiceClient.GetStringAsync(URL_GET_ALL).Result;
                // Any request or parse failure propagates from here, wrapped in an
                // AggregateException when it comes from the task.
                sites = JsonConvert.DeserializeObject<IEnumerable<string>>(result);

            }

            return sites;
        }

        public string GetCurrentSite()
        {
            // This sentinel is returned on any failure, on an empty body, or when the body is the
            // literal text ERROR.
            string siteId = "ERROR";

            using (ServiceClient)
            {
                try
                {
                    var result = ServiceClient.GetStringAsync(URL_GET_CURRENT).Result;
                    if (!string.IsNullOrEmpty(result) && !result.Equals("ERROR"))
                    {
                        // The body must be a JSON string, e.g. the quoted body "S1" yields S1
                        // without the quotes.
                        siteId = JsonConvert.DeserializeObject<string>(result);
                    }
                }
                catch
                {

                }
            }

            return siteId;
        }      
    }
}
