/*
 * Fetches access events from the history routes, either for one card or for one door. Each method
 * fills the route template from a HistoryFilter and deserializes the JSON body asynchronously into
 * AccessEvent entities. Both follow the same path: default the locale, format the URL, then parse
 * in a continuation.
 */
using NORLETO.Integra.Mobile.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Services
{
    public class HistoryClient : BaseServiceClient
    {
        private const string URLFORMAT_GET_FOR_CARD = RestRouteTable.History_GetEventsByCard;
        private const string URLFORMAT_GET_FOR_DOOR = RestRouteTable.History_GetEventsByDoor;
        /// <summary>
        /// Used when the filter carries no locale; it becomes the first path segment of both
        /// history routes.
        /// </summary>
        private const string DEFAULT_LOCALE = "en";

        internal HistoryClient(string baseUri)
            : base(baseUri)
        {
        }

        public Task<IEnumerable<AccessEvent>> GetAllEventsForSitePerCard(string siteId, HistoryFilter filter)
        {
            // The default is written back into the caller's filter, so that filter keeps "en"
            // after the call.
            if(string.IsNullOrEmpty(filter.Locale))
            {
                filter.Locale = DEFAULT_LOCALE;
            }
           
            // Argument order follows the placeholders of History_GetEventsByCard; e.g. Locale
            // "en", site "S1", card 1234, 7 days, limit 100 and LogGroups {1,2,5} give
            // api/ae/c/en/S1/1234/7/100/1,2,5. LogGroups must not be null, since string.Join
            // throws on null.
            string getUrl = string.Format(URLFORMAT_GET_FOR_CARD, 
                                            filter.Locale,
                                            siteId, 
                                            filter.CardId, 
                                            filter.BackwardDays, 
                                            filter.MaxLimit,
                                            string.Join(",", filter.LogGroups)
                                        );

            return ServiceClient.GetStringAsync(getUrl).ContinueWith(a => JsonConvert.DeserializeObject<IEnumerable<AccessEvent>>(a.Result));
        }

        public Task<IEnumerable<AccessEvent>> GetAllEventsForSitePerDoor(string siteId, HistoryFilter filter)
        {
            if (string.IsNullOrEmpty(filter.Locale))
            {
                filter.Locale = DEFAULT_LOCALE;
            }

            // The door route takes both PanelId and DeviceId, so it fills seven placeholders
            // against six for the card route.
            string getUrl = string.Format(URLFORMAT_GET_FOR_DOOR, 
                                            filter.Locale,
                                            siteId,
                                            filter.PanelId,
                                            filter.DeviceId,
                                            filter.BackwardDays, 
                                            filter.MaxLimit,
                                            string.Join(",", filter.LogGroups)
                                        );

            // A failed request rethrows in the continuation, faulting the returned task rather
            // than yielding an empty list.
            return ServiceClient.GetStringAsync(getUrl).ContinueWith(a => JsonConvert.DeserializeObject<IEnumerable<AccessEvent>>(a.Result));
        }
    }
}
