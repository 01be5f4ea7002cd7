/*
 * Wraps the input routes for one site: listing inputs with status, reading one input's status,
 * building suggestion URLs and posting panel commands. All of these go over the inherited
 * ServiceClient, with JSON bodies turned into Input entities or an integer. The list and status
 * calls are asynchronous, while GetAllSuggestionsForSite blocks on Task.Result.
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
    public class InputClient : BaseServiceClient
    {
        /// <summary>
        /// Despite its name this template is the input list route, api/ip/{0}/e.
        /// </summary>
        private const string URLFORMAT_GET_ALL = RestRouteTable.Input_GetDoorsWithStatus;
        private const string URLFORMAT_GET_STATUS = RestRouteTable.Input_GetInputStatus;
        private const string URLFORMAT_POST_COMMAND = RestRouteTable.Input_Post;

        internal InputClient(string baseUri)
            : base(baseUri)
        {
        }

        public Task<IEnumerable<Input>> GetAllInputsForSite(string siteId)
        {
            string postUrl = string.Format(URLFORMAT_GET_ALL, siteId);
            return ServiceClient.GetStringAsync(postUrl).ContinueWith(a => JsonConvert.DeserializeObject<IEnumerable<Input>>(a.Result));
        }

        public Task<int> GetInputStatus(string siteId, int inputId)
        {
            string url = string.Format(URLFORMAT_GET_STATUS, siteId, inputId);

            // The body must be a JSON integer; any other text makes DeserializeObject throw and
            // the returned task fault, with no -1 fallback as for doors.
            return ServiceClient.GetStringAsync(url).ContinueWith(a => JsonConvert.DeserializeObject<int>(a.Result));
        }


        public IEnumerable<Input> GetAllSuggestionsForSite(string siteId, string suggestionRequest)
        {
            List<Input> suggestions = new List<Input>();

            // A null or empty siteId returns the empty list without a request.
            if (!string.IsNullOrEmpty(siteId))
            {
                string serviceUrl = ServiceUrl;

                // Each case-sensitive "Input" in the service URL becomes "ip" before siteId and
                // the request are appended.
                ReplaceControllerName(ref serviceUrl);

                string suggestionUrl = BuildFullUrl(new string[] { serviceUrl, siteId, suggestionRequest });

                string result = ServiceClient.GetStringAsync(suggestionUrl).Result;
                suggestions = JsonConvert.DeserializeObject<List<Input>>(result);
            }
            return suggestions;
        }

        public async Task<HttpResponseMessage> PostCommand(string siteId, int deviceId, PanelCommand signal)
        {
            string uri = URLFORMAT_POST_COMMAND;

            // The substitution runs before string.Format, so it touches only the template text and
            // never siteId.
            ReplaceControllerName(ref uri);

            // signal is passed as the enum itself, so string.Format writes its name when the value
            // is a defined member.
            uri = string.Format(uri, siteId, deviceId, signal);

            return await ServiceClient.PostAsync(uri, new StringContent(""));
        }


        private void ReplaceControllerName(ref string input)
        {
            input = input.Replace("Input", "ip");
        }
    }
}
