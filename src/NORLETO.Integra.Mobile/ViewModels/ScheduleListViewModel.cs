/*
 * Loads the schedules of one site, each with its time zones, through a schedule client taken
 * lazily from ClientContext, and caches them in _schedules. Reading Model loads the list again,
 * blocking, whenever the cache is null or empty. GetSchedules refills that cache and returns the
 * same list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Services;

namespace NORLETO.Integra.Mobile.ViewModels
{
    /// <summary>
    /// Lists the schedules of one site, each with its time zones.
    /// </summary>
    public class ScheduleListViewModel : ViewModelBase
    {
        private IEnumerable<Schedule> _schedules;

        ScheduleClient _service;

        public override string Tag
        {
            get { return "ScheduleListViewModel"; }
        }

        public ScheduleClient Service
        {
            get
            {
                if (_service == null)
                    _service = ClientContext.ScheduleService;

                return _service;
            }
        }

        public IEnumerable<Schedule> Model
        {
            get
            {
                // An empty list counts as not loaded; Result blocks until the service answers.
                if (_schedules == null || _schedules.Count() < 1)
                    _schedules = GetSchedules().Result;

                return _schedules;
            }
            set
            {
                _schedules = value;
            }
        }

        public ScheduleListViewModel(string siteId)
            : base(siteId)
        {
        }

        public Task<IEnumerable<Schedule>> GetSchedules()
        {
            // On success the continuation stores the list in _schedules before returning it. A
            // failed service call rethrows from data.Result, which faults the returned task and
            // makes Model throw.
            return Service.GetAllSchedulesWithTimeZoneForSite(SiteID).ContinueWith<IEnumerable<Schedule>>(data =>
            {
                _schedules = data.Result;
                return _schedules;
            });
        }
    }
}
