/*
 * Holds outputs that can be narrowed by name. _olist keeps every output given at construction, and
 * FilterItems clears this list and refills it from _olist, so each filter starts from the full
 * set.
 */
using NORLETO.Integra.Mobile.Entities;
using System;
using System.Collections.Generic;

namespace NORLETO.Integra.Mobile.Adapters
{
    internal class OutputAdapter : List<Entities.Output>
    {
        protected IList<Entities.Output> _olist;

        public OutputAdapter(IEnumerable<Entities.Output> list)
        {
            _olist = new List<Entities.Output>(list);
            AddRange(list);
        }

        public void FilterItems(string filter)
        {
            Clear();
            // A null or empty filter restores every output.
            if (string.IsNullOrEmpty(filter))
                AddRange(_olist);
            else
                foreach (Entities.Output item in _olist)
                {
                    if (item.Name.ToLower().StartsWith(filter.ToLower()))
                    {
                        Add(item);
                    }
                }
        }
    }
}
