/*
 * Wraps the door routes of the REST service for one site. Each public method fills a
 * RestRouteTable template or builds a suggestion URL, then sends it through the inherited
 * ServiceClient. The reply is turned into Door entities, a status number or the raw HTTP response.
 * GetAllDoorsForSite and PostCommand are asynchronous, while GetAllSuggestionsForSite and
 * GetDoorStatusById block on Task.Result, so failures from them surface as AggregateException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;
using System.Net.Http;

namespace NORLETO.Integra.Mobile.Services
{
    public class DoorClient : BaseServiceClient
    {
        private const string URLFORMAT_GET_ALL = RestRouteTable.Door_GetDoorsWithStatus;
        private const string URLFORMAT_POST_COMMAND = RestRouteTable.Door_Post;
        private const string URLFORMAT_GET_STATUS = RestRouteTable.Door_GetDoorStatus;

        internal DoorClient(string baseUri)
            : base(baseUri)
        {
        }

        public Task<IEnumerable<Door>> GetAllDoorsForSite(string siteId)
        {
            string postUrl = string.Format(URLFORMAT_GET_ALL, siteId);
            // The continuation reads a.Result, so a failed request rethrows inside it and the
            // returned task faults instead of yielding a list.
            return ServiceClient.GetStringAsync(postUrl).ContinueWith(a => JsonConvert.DeserializeObject<IEnumerable<Door>>(a.Result));
        }

        public IEnumerable<Door> GetAllSuggestionsForSite(string siteId, string suggestionRequest)
        {
            List<Door> suggestions = new List<Door>();

            // A null or empty siteId skips the request and returns the empty list.
            if (!string.IsNullOrEmpty(siteId))
            {
                string serviceUrl = ServiceUrl;

                // Every case-sensitive "Door" in the service URL becomes "dr" before siteId and
                // the request are appended, e.g. a URL ending ".../Door" ends ".../dr".
                ReplaceControllerName(ref serviceUrl);

                string suggestionUrl = BuildFullUrl(new string[] { serviceUrl, siteId, suggestionRequest });

                string result = ServiceClient.GetStringAsync(suggestionUrl).Result;
                suggestions = JsonConvert.DeserializeObject<List<Door>>(result);
            }
            return suggestions;
        }

        public async Task<HttpResponseMessage> PostCommand(string siteId, int deviceId, PanelCommand signal)
        {
            // The cast puts the command's numeric value, not its enum name, into the third path
            // segment.
            string uri = string.Format(URLFORMAT_POST_COMMAND, siteId, deviceId, (int)signal);

            return await ServiceClient.PostAsync(uri, new StringContent(""));
        }

        private void ReplaceControllerName(ref string input)
        {
            input = input.Replace("Door", "dr");
        }

        public int GetDoorStatusById(string siteId, int doorId)
        {
            int status = -1;

            string url = string.Format(URLFORMAT_GET_STATUS, siteId, doorId);
            string result = ServiceClient.GetStringAsync(url).Result;

            if (!string.IsNullOrEmpty(result))
            {
                // TryParse leaves 0 in status on failure, so -1 is restored; e.g. body "3" yields
                // 3, body "open" yields -1, and an empty body also yields -1.
                if (!Int32.TryParse(result, out status))
                {
                    status = -1;
                }
            }

            return status;
        }
    }
}
