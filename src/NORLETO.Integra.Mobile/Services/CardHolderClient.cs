/*
 * Reads and writes the cardholders of one site. GET methods block on the base HttpClient and
 * deserialize JSON arrays, and name suggestions come from a last-name or first-name route chosen
 * by CardFilterType. Creation and update POST the CardHolder as JSON through the base helper and
 * return its ActionResult. Each route comes from RestRouteTable and receives the site id as its
 * first format argument.
 */
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Common;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NORLETO.Integra.Mobile.Services
{
    /// <summary>
    /// The parameterless constructor passes an empty base URI, so BaseUrl has to be set to an
    /// absolute URI before the first request builds the HttpClient.
    /// </summary>
    public class CardHolderClient : BaseServiceClient
    {
        private const string URLFORMAT_CREATE_CARD = RestRouteTable.CardHolder_Post;
        private const string URLFORMAT_GET_ALL = RestRouteTable.CardHolder_Get;
        private const string URLFORMAT_GET_SUGGESTION_BY_LNAME = RestRouteTable.CardHolder_GetLastNameSuggestions;
        private const string URLFORMAT_GET_SUGGESTION_BY_FNAME = RestRouteTable.CardHolder_GetFirstNameSuggestions;
        private const string URLFORMAT_GET_BY_NUMBER = RestRouteTable.CardHolder_GetByCardNumber;
        private const string URLFORMAT_UPDATE_CARD = RestRouteTable.CardHolder_UpdateCardHolder;
        /// <summary>
        /// c'tor
        /// </summary>
        /// <param name="baseUri"></param>
        public CardHolderClient(string baseUri) : base(baseUri)
        {
        }
        /// <summary>
        /// c'tor
        /// </summary>
        public CardHolderClient() : this("")
        {

        }
        /// <summary>
        /// Creates a new cardholder
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="siteId"></param>
        /// <param name="ct"></param>
        /// <returns>ActionResult of the request</returns>
        public async Task<ActionResult> CreateCardHolder(CardHolder holder, string siteId, CancellationToken ct)
        {
            var uri = string.Format(URLFORMAT_CREATE_CARD, siteId);
            // Awaiting yields the ActionResult from PostAsJsonAsync. If ct is canceled before its
            // continuation runs, the await throws OperationCanceledException instead.
            return await this.PostAsJsonAsync(uri, holder, ct);
        }
        /// <summary>
        /// Fetch all cardholder associatd with a site
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public IEnumerable<CardHolder> GetAllForSite(string siteId)
        {
            var ch = Enumerable.Empty<CardHolder>();
            // A null or empty site id returns an empty sequence without a request.
            if (!string.IsNullOrEmpty(siteId))
            {
                var uri = string.Format(URLFORMAT_GET_ALL, siteId);
                var json = this.ServiceClient.GetStringAsync(uri).Result;
                ch = JsonConvert.DeserializeObject<IEnumerable<CardHolder>>(json);
            }
            return ch;
        }
        /// <summary>
        /// Gets suggestions; cardholders start with something
        /// </summary>
        /// <param name="leadingChars"></param>
        /// <param name="siteId"></param>
        /// <returns>List of first and lastname</returns>
        public IEnumerable<string> GetCardHolders(string leadingChars, CardFilterType cardFilterType, string siteId)
        {
            IEnumerable<string> r = Enumerable.Empty<string>();
            if (!string.IsNullOrEmpty(siteId))
            {
                string uri = string.Empty;
                // Only LastName and FirstName choose a route. Any other filter value leaves uri
                // empty, so no request is sent and the empty sequence is returned.
                switch (cardFilterType)
                {
                    case CardFilterType.LastName:
                        uri = string.Format(URLFORMAT_GET_SUGGESTION_BY_LNAME, siteId, leadingChars);
                        break;
                    case CardFilterType.FirstName:
                        uri = string.Format(URLFORMAT_GET_SUGGESTION_BY_FNAME, siteId, leadingChars);
                        break;
                }
                if (!string.IsNullOrEmpty(uri))
                {
                    var json = this.ServiceClient.GetStringAsync(uri).Result;
                    // The body is read as a JSON array of plain strings.
                    r = JsonConvert.DeserializeObject<IEnumerable<string>>(json);
                }
            }
            return r;
        }
        /// <summary>
        /// Gets cardholders by card number
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public IEnumerable<CardHolder> GetCardHoldersByNumber(string cardNumber, string siteId)
        {
            IEnumerable<CardHolder> r = Enumerable.Empty<CardHolder>();
            // Unlike the other getters, this one sends the request even for an empty site id or
            // card number. The site id fills {0} and the card number fills {1}.
            var uri = string.Format(URLFORMAT_GET_BY_NUMBER, siteId, cardNumber);
            var json = this.ServiceClient.GetStringAsync(uri).Result;
            r = JsonConvert.DeserializeObject<IEnumerable<CardHolder>>(json);
            return r;
        }
        /// <summary>
        /// Updates a card holder
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="siteId"></param>
        /// <param name="ct"></param>
        /// <returns>ActionResult of the request</returns>
        public async Task<ActionResult> UpdateCardHolder(CardHolder holder, string siteId, CancellationToken ct)
        {
            // The update goes out as a POST, like creation; only the route differs.
            var uri = string.Format(URLFORMAT_UPDATE_CARD, siteId);
            return await this.PostAsJsonAsync(uri, holder, ct);
        }
    }
}
