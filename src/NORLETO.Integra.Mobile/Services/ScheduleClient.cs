/*
 * Manages the schedules of a site. Create, update and delete go through the inherited JSON post
 * helpers with a RestRouteTable template and its placeholder values. The two list calls format the
 * URL themselves and deserialize the body in a continuation.
 */
namespace NORLETO.Integra.Mobile.Services
{
    using NORLETO.Integra.Mobile.Common;
    using NORLETO.Integra.Mobile.Entities;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public class ScheduleClient : BaseServiceClient
    {
        internal ScheduleClient(string baseUri) : base(baseUri)
        {
        }

        public async Task<ActionResult> Create(string siteId, bool downloadNow, Schedule schedule, CancellationToken ct)
        {
            return await PostAsJsonAsync(schedule, ct, RestRouteTable.Schedule_Post, siteId, downloadNow);
        }

        public Task<IEnumerable<Schedule>> GetAllSchedulesForSite(string siteId)
        {
            string getUrl = string.Format(RestRouteTable.Schedule_Get, siteId);
            // A failed request rethrows in the continuation, so the task faults rather than
            // returning an empty list.
            return ServiceClient.GetStringAsync(getUrl).ContinueWith(a => JsonConvert.DeserializeObject<IEnumerable<Schedule>>(a.Result));
        }

        public Task<IEnumerable<Schedule>> GetAllSchedulesWithTimeZoneForSite(string siteId)
        {
            string getUrl = string.Format(RestRouteTable.Schedule_GetWithTimeZones, siteId);
            // Parsing is the same as for the plain list; only the route differs, selecting the
            // variant with time zones.
            return ServiceClient.GetStringAsync(getUrl).ContinueWith(a => JsonConvert.DeserializeObject<IEnumerable<Schedule>>(a.Result));
        }

        public async Task<ActionResult> Update(string siteId, bool downloadNow, Schedule schedule, CancellationToken ct)
        {
            return await PostAsJsonAsync(schedule, ct, RestRouteTable.Schedule_Update, siteId, downloadNow);
        }

        public async Task<ActionResult> Delete(string siteId, int scheduleId, bool downloadNow, CancellationToken ct)
        {
            // The schedule id and downloadNow fill the second and third placeholders of
            // Schedule_Delete; no body object is sent.
            return await PostEmptyAsync<int>(ct, RestRouteTable.Schedule_Delete, siteId, scheduleId, downloadNow);
        }
    }
}
