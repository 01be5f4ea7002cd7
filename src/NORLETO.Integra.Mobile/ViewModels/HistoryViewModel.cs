/*
 * Loads a site's access events through the history client, filtered by a HistoryFilter that must
 * be set before Events is read. Events fetches lazily and waits on GetEvents, whose continuation
 * writes the result back through the Events setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NORLETO.Integra.Mobile.Services;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.ViewModels
{
    public class HistoryViewModel : ViewModelBase
    {
        HistoryClient _service;

        IEnumerable<AccessEvent> _events;

        public HistoryClient Service
        {
            get
            {
                if (_service == null)
                    _service = ClientContext.HistoryService;

                return _service;
            }
        }

        public HistoryFilter Filter { get; set; }

        public IEnumerable<AccessEvent> Events
        {
            get
            {
                // This check runs before the cache check, so a null Filter throws even when events
                // are already loaded.
                if (Filter == null)
                    throw new ArgumentNullException("Filter must be provided");

                if (_events == null || _events.Count() < 1)
                    _events = GetEvents(Filter).Result;

                return _events;
            }
            set
            {
                _events = value;
            }
        }

        public AccessEvent SelectedItem { get; set; }


        public HistoryViewModel(string siteId) : base(siteId)
        {


        }

        public Task<IEnumerable<AccessEvent>> GetEvents(HistoryFilter filter)
        {
            // SearchPerCard takes precedence when both flags are set.
            if (filter.SearchPerCard)
                return Service.GetAllEventsForSitePerCard(SiteID, filter).ContinueWith<IEnumerable<AccessEvent>>(data =>
                {
                    Events = data.Result;
                    return _events;
                });
            else if (filter.SearchPerDoor)
                return Service.GetAllEventsForSitePerDoor(SiteID, filter).ContinueWith<IEnumerable<AccessEvent>>(data =>
                {
                    Events = data.Result;
                    return _events;
                });

            // With neither flag set, the exception is thrown directly rather than returned as a
            // faulted task.
            throw new InvalidOperationException("Filter must specify SearchPerDoor or SearchPerCard!");
        }
    }
}
