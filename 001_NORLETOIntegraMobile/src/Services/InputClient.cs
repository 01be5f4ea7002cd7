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
            string result = ServiceClient.GetStringAsync(postUrl).Result;

            return Task.Factory.StartNew(() => JsonConvert.DeserializeObject<IEnumerable<Input>>(result));
        }

        public Task<int> GetInputStatus(string siteId, int inputId)
        {
            string url = string.Format(URLFORMAT_GET_STATUS, siteId, inputId);

            var result = ServiceClient.GetStringAsync(url).Result;
            
            return Task.Factory.StartNew(() => JsonConvert.DeserializeObject<int>(result));
        }


        public IEnumerable<Input> GetAllSuggestionsForSite(string siteId, string suggestionRequest)
        {
            List<Input> suggestions = new List<Input>();

            if (!string.IsNullOrEmpty(siteId))
            {
                string suggestionUrl = BuildFullUrl(new string[] { ServiceUrl, siteId, suggestionRequest });

                ReplaceControllerName(ref suggestionUrl);

                string result = ServiceClient.GetStringAsync(suggestionUrl).Result;
                suggestions = JsonConvert.DeserializeObject<List<Input>>(result);
            }
            return suggestions;
        }

        public async Task<HttpResponseMessage> PostCommand(string siteId, int deviceId, PanelCommand signal)
        {
            string response = string.Empty;

            string uri = string.Format(URLFORMAT_POST_COMMAND, siteId, deviceId, signal);

            ReplaceControllerName(ref uri);

            return await ServiceClient.PostAsync(uri, new StringContent(""));
        }


        private void ReplaceControllerName(ref string input)
        {
            input = input.Replace("Input", "ip");
        }
    }
}
