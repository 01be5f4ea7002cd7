/*
 * Sends card requests for one site. Lookups and the existence check are synchronous and block on
 * the GET task's Result, while creation and update serialize the Card to JSON and POST it through
 * the base helper. The bool methods reduce the ActionResult to Succeeded, and the async variants
 * return it whole with its error code.
 */
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;

namespace NORLETO.Integra.Mobile.Services
{
    /// <summary>
    /// Card service client
    /// </summary>
    public class CardClient : BaseServiceClient
    {
        private const string URLFORMAT_CREATE_CARD = RestRouteTable.Card_Post;
        private const string URLFORMAT_GET_CARDS = RestRouteTable.Card_Get;
        private const string URLFORMAT_EXISTS_CARD = RestRouteTable.Card_ExistsCardNumber;
        private const string URLFORMAT_GET_CARD_NUMBERS = RestRouteTable.Card_GetSuggestions;
        /// <summary>
        /// Unlike the other routes this one is a literal, and its one placeholder {0} takes the
        /// site id.
        /// </summary>
        private const string URLFORMAT_UPDATE_CARD = @"api/c/u/{0}";

        public CardClient(string baseUri) : base(baseUri)
        {
        }
        /// <summary>
        /// Passes an empty base URI, so BaseUrl must be set to an absolute URI before the first
        /// request, when ServiceClient builds its HttpClient from it.
        /// </summary>
        public CardClient() : this("")
        {

        }
        /// <summary>
        /// A null card returns false without a request. Otherwise it blocks until the POST finishes
        /// and drops the error code, which CreateCard keeps.
        /// </summary>
        public bool CreateCardHolder(Card card, string siteId, CancellationToken ct)
        {
            var r = false;
            if (card != null)
            {
                var uri = string.Format(URLFORMAT_CREATE_CARD, siteId);
                var res = this.PostAsJsonAsync(uri, card, ct).Result;
                r = res.Succeeded;
            }
            return r;
        }
        public async Task<ActionResult> CreateCard(Card card, string siteId, CancellationToken ct)
        {
            var uri = string.Format(URLFORMAT_CREATE_CARD, siteId);
            return await this.PostAsJsonAsync(uri, card, ct);
        }
        public IEnumerable<Card> GetCards(int cardId, string siteId)
        {
            var r = Enumerable.Empty<Card>();
            if (!string.IsNullOrEmpty(siteId))
            {
                // The route receives the site id as {0} and cardId as {1}.
                var uri = string.Format(URLFORMAT_GET_CARDS, siteId, cardId);
                var json = this.ServiceClient.GetStringAsync(uri).Result;
                r = JsonConvert.DeserializeObject<IEnumerable<Card>>(json);
            }
            return r;
        }
        public bool CheckCardNumber(string cardNumber, string siteId)
        {
            var r = false;
            if (!string.IsNullOrEmpty(cardNumber))
            {
                var uri = string.Format(URLFORMAT_EXISTS_CARD, siteId, cardNumber);
                var json = this.ServiceClient.GetStringAsync(uri).Result;
                // Convert.ToBoolean accepts only "true" or "false" in any letter case, with
                // optional surrounding whitespace. A JSON boolean body therefore parses, and any
                // other body throws FormatException.
                r = Convert.ToBoolean(json);
            }
            return r;
        }

        public IEnumerable<string> GetCardNumbers(string leadingChars, string siteId)
        {
            IEnumerable<string> r = new List<string>();
            // An empty prefix returns the empty list without a request.
            if (leadingChars.Length > 0)
            {
                var uri = string.Format(URLFORMAT_GET_CARD_NUMBERS, siteId, leadingChars);
                var json = this.ServiceClient.GetStringAsync(uri).Result;
                r = JsonConvert.DeserializeObject<IEnumerable<string>>(json);
            }
            return r;

        }

        public bool UpdateCard(Card card, string siteId, CancellationToken ct)
        {
            var r = false;
            if (card != null)
            {
                var uri = string.Format(URLFORMAT_UPDATE_CARD, siteId);
                var res = this.PostAsJsonAsync(uri, card, ct).Result;
                r = res.Succeeded;
            }
            return r;
        }
        public async Task<ActionResult> UpdateCardAction(Card card, string siteId, CancellationToken ct)
        {
            var uri = string.Format(URLFORMAT_UPDATE_CARD, siteId);
            return await this.PostAsJsonAsync(uri, card, ct);
        }
    }
}
