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
        internal CardholderAreaClient(string baseUri) : base(baseUri)
        {
        }
        public Task<IEnumerable<CardholderArea>> GetAllCardsInArea(string siteId, int area)
        {
            // The area id fills the second segment, e.g. site "5", area 3 gives "api/cardlog/5/3".
            return GetAsJsonAsync<CardholderArea>("api/cardlog/{0}/{1}", siteId, area);
        }
        public Task<IEnumerable<CardholderArea>> GetCardInArea(string siteId, string cardnumber)
        {
            return GetAsJsonAsync<CardholderArea>("api/cardlogcard/{0}/{1}", siteId, cardnumber);
        }
        public Task<IEnumerable<CardholderArea>> GetCardholderInArea(string siteId, string cardholderid)
        {
            return GetAsJsonAsync<CardholderArea>("api/cardlogcardholder/{0}/{1}", siteId, cardholderid);
        }
    }
}
