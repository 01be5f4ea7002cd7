/*
 * Holds schedules that can be filtered by name prefix. FilterItems clears and rebuilds this list
 * from the _olist copy taken in the constructor, so later changes to the source sequence are not
 * seen.
 */
using System;
using System.Collections.Generic;

namespace NORLETO.Integra.Mobile.Adapters
{
    internal class ScheduleAdapter : List<Entities.Schedule>
    {
        protected IList<Entities.Schedule> _olist;

        public ScheduleAdapter(IEnumerable<Entities.Schedule> list)
        {
            _olist = new List<Entities.Schedule>(list);
            AddRange(list);
        }

        public void FilterItems(string filter)
        {
            Clear();
            if (string.IsNullOrEmpty(filter))
                AddRange(_olist);
            else
                foreach (Entities.Schedule item in _olist)
                {
                    // Matching ignores case: "wk" matches "Weekend".
                    if (item.Name.ToLower().StartsWith(filter.ToLower()))
                    {
                        Add(item);
                    }
                }
        }
    }
}
