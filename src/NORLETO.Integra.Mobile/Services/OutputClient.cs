/*
 * Wraps the output routes for one site in the same shape as the input client: list outputs with
 * status, read one output's status, build suggestion URLs and post panel commands through the
 * inherited ServiceClient. List and status calls return tasks that parse JSON in a continuation.
 * GetAllSuggestionsForSite blocks on Task.Result.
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
    public class OutputClient : BaseServiceClient
    {
        /// <summary>
        /// Despite its name this template is the output list route, api/op/{0}/e.
        /// </summary>
        private const string URLFORMAT_GET_ALL = RestRouteTable.Outputs_GetDoorsWithStatus;
        private const string URLFORMAT_GET_STATUS = RestRouteTable.Outputs_GetOutputStatus;
        private const string URLFORMAT_POST_COMMAND = RestRouteTable.Outputs_Post;

        internal OutputClient(string baseUri)
            : base(baseUri)
        {
        }

        public Task<IEnumerable<Output>> GetAllOutputsForSite(string siteId)
        {
            string postUrl = string.Format(URLFORMAT_GET_ALL, siteId);
            return ServiceClient.GetStringAsync(postUrl).ContinueWith(a => JsonConvert.DeserializeObject<IEnumerable<Output>>(a.Result));
        }

        public Task<int> GetOutputStatus(string siteId, int outputId)
        {
            string url = string.Format(URLFORMAT_GET_STATUS, siteId, outputId);

            // A body that is not a JSON integer makes the continuation throw, faulting the
            // returned task.
            return ServiceClient.GetStringAsync(url).ContinueWith(a => JsonConvert.DeserializeObject<int>(a.Result));
        }

        public IEnumerable<Output> GetAllSuggestionsForSite(string siteId, string suggestionRequest)
        {
            List<Output> suggestions = new List<Output>();

            // A null or empty siteId yields the empty list and sends no request.
            if (!string.IsNullOrEmpty(siteId))
            {
                string serviceUrl = ServiceUrl;

                // Every case-sensitive "Output" in the service URL becomes "op", e.g. a URL ending
                // ".../Output" ends ".../op".
                ReplaceControllerName(ref serviceUrl);

                string suggestionUrl = BuildFullUrl(new string[] { serviceUrl, siteId, suggestionRequest });

                string result = ServiceClient.GetStringAsync(suggestionUrl).Result;
                // A body of null deserializes to null, which is then returned in place of the
                // empty list.
                suggestions = JsonConvert.DeserializeObject<List<Output>>(result);
            }
            return suggestions;
        }

        public async Task<HttpResponseMessage> PostCommand(string siteId, int deviceId, PanelCommand signal)
        {
            // The enum value goes straight into the third segment; this template gets no
            // controller-name substitution.
            string uri = string.Format(URLFORMAT_POST_COMMAND, siteId, deviceId, signal);

            return await ServiceClient.PostAsync(uri, new StringContent(""));
        }

        private void ReplaceControllerName(ref string input)
        {
            input = input.Replace("Output", "op");
        }
    }
}
