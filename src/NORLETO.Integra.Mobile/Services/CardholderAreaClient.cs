/*
 * Asks which cards or cardholders are in areas of a site. Each call fills a RestRouteTable route
 * with the site id and one key, and returns the base GET helper's unawaited task of CardholderArea
 * records.
 */
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NORLETO.Integra.Mobile.Services
{
    /// <summary>
    /// CardholderAreaClient
    /// </summary>
    public class CardholderAreaClient : BaseServiceClient
    {
        /// <summary>
        /// Internal, so code outside this assembly gets it through
        /// ClientContext.CardholderAreaService.
        /// </summary>
        internal CardholderAreaClient(string baseUri) : base(baseUri)
        {
        }
        public Task<IEnumerable<CardholderArea>> GetAllCardsInArea(string siteId, int area)
        {
            return GetAsJsonAsync<CardholderArea>(RestRouteTable.AllCardsInArea_Get, siteId, area);
        }
        public Task<IEnumerable<CardholderArea>> GetCardInArea(string siteId, string cardnumber)
        {
            return GetAsJsonAsync<CardholderArea>(RestRouteTable.CardInArea_Get, siteId, cardnumber);
        }
        public Task<IEnumerable<CardholderArea>> GetCardholderInArea(string siteId, string cardholderid)
        {
            return GetAsJsonAsync<CardholderArea>(RestRouteTable.CardholderInArea_Get, siteId, cardholderid);
        }
    }
}
