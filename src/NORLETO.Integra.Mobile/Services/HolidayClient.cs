/*
 * Creates, lists, checks, updates and deletes the holidays of a site through the inherited JSON
 * helpers. Each helper gets a RestRouteTable template plus the values for its placeholders, in
 * placeholder order.
 */
namespace NORLETO.Integra.Mobile.Services
{
    using NORLETO.Integra.Mobile.Common;
    using NORLETO.Integra.Mobile.Entities;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public class HolidayClient : BaseServiceClient
    {
        internal HolidayClient(string baseUri) : base(baseUri)
        {
        }

        public async Task<ActionResult> Create(string siteId, bool downloadNow, Holiday holiday, CancellationToken ct)
        {
            // siteId and downloadNow fill the two placeholders of Holiday_Post, and holiday is
            // handed over as the body object.
            return await PostAsJsonAsync(holiday, ct, RestRouteTable.Holiday_Post, siteId, downloadNow);
        }

        public Task<IEnumerable<Holiday>> GetAllHolidaysForSite(string siteId)
        {
            return GetAsJsonAsync<Holiday>(RestRouteTable.Holiday_RetrieveAll, siteId);
        }

        public Task<bool> ExistsHoliday(string siteId, string holidayName, int holidayNumber)
        {
            // The three values map in order to the site, name and number placeholders of
            // Holiday_ExistsHoliday.
            return GetAsAsync<bool>(RestRouteTable.Holiday_ExistsHoliday, siteId, holidayName, holidayNumber);

        }

        public async Task<ActionResult> Update(string siteId, bool downloadNow, Holiday holiday, CancellationToken ct)
        {
            return await PostAsJsonAsync(holiday, ct, RestRouteTable.Holiday_UpdateHoliday, siteId, downloadNow);
        }

        public async Task<ActionResult> Delete(string siteId, int holidayId, bool downloadNow, CancellationToken ct)
        {
            // No holiday object is sent; the id travels in the path, between siteId and
            // downloadNow.
            return await PostEmptyAsync<int>(ct, RestRouteTable.Holiday_DeleteHoliday, siteId, holidayId, downloadNow);
        }
    }
}
