/*
 * Keeps a list of inputs that can be narrowed by name. The constructor stores a full copy in
 * _olist, and FilterItems clears this list and refills it from that copy each time, so one filter
 * never narrows another.
 */
using System;
using System.Collections.Generic;

namespace NORLETO.Integra.Mobile.Adapters
{
    internal class InputAdapter : List<Entities.Input>
    {
        protected IList<Entities.Input> _olist;

        public InputAdapter(IEnumerable<Entities.Input> list)
        {
            _olist = new List<Entities.Input>(list);
            AddRange(list);
        }

        public void FilterItems(string filter)
        {
            Clear();
            if (string.IsNullOrEmpty(filter))
                AddRange(_olist);
            else
                foreach (Entities.Input item in _olist)
                {
                    // Matching ignores case and checks the start of the name: "fr" keeps "Front
                    // Door" but not "Rear Front".
                    if (item.Name.ToLower().StartsWith(filter.ToLower()))
                    {
                        Add(item);
                    }
                }
        }
    }
}
