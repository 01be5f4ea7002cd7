/*
 * Loads the holidays of one site through a holiday client taken lazily from ClientContext and
 * caches them in _holidays. Reading Model loads the list again, blocking, whenever the cache is
 * null or empty. GetHolidays both refills the cache and returns the list, so a caller may await it
 * instead of reading Model. SelectedItem stays null unless a holiday is given to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Services;

namespace NORLETO.Integra.Mobile.ViewModels
{
    /// <summary>
    /// Lists the holidays of one site.
    /// </summary>
    public class HolidayViewModel : ViewModelBase
    {
        private IEnumerable<Holiday> _holidays;

        HolidayClient _service;

        public override string Tag
        {
            get { return "HolidayViewModel"; }
        }

        public HolidayClient Service
        {
            get
            {
                if (_service == null)
                    _service = ClientContext.HolidayService;

                return _service;
            }
        }

        public IEnumerable<Holiday> Model
        {
            get
            {
                // An empty list counts as not loaded; Result blocks until the service answers.
                if (_holidays == null || _holidays.Count() < 1)
                    _holidays = GetHolidays().Result;

                return _holidays;
            }
            set
            {
                _holidays = value;
            }
        }

        public Holiday SelectedItem { get; set; }

        public HolidayViewModel(string siteId, Holiday holiday = null)
            : base(siteId)
        {
            if (holiday != null)
                SelectedItem = holiday;
        }

        public Task<IEnumerable<Holiday>> GetHolidays()
        {
            // The continuation runs whether or not the service call failed; reading data.Result
            // there rethrows a failure as an AggregateException, so the returned task faults and
            // Model's .Result throws. On success it stores the list in _holidays itself, so the
            // cache is refreshed even when the caller ignores the returned value.
            return Service.GetAllHolidaysForSite(SiteID).ContinueWith<IEnumerable<Holiday>>(data =>
            {
                _holidays = data.Result;
                return _holidays;
            });
        }
    }
}
