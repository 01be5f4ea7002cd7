/*
 * Holds access events that can be narrowed by a prefix matched against message, card holder name,
 * card number or short event date; a full copy is kept so each filter restarts from all events.
 */
using System;
using System.Collections.Generic;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.Adapters
{
	internal class HistoryListByDoorAdapter : List<AccessEvent>
	{
		protected IList<AccessEvent> _olist;

		public HistoryListByDoorAdapter(IEnumerable<AccessEvent> list)
		{
			_olist = new List<AccessEvent>(list);
			AddRange(list);
		}

		public void FilterItems(string filter)
		{
			Clear();
			if (string.IsNullOrEmpty(filter))
				AddRange(_olist);
			else
			{
				foreach (var accessEvent in _olist)
				{
					// Null text fields count as empty, so they never match a non-empty filter; the
					// date uses the current culture's short pattern "d", so what a date filter
					// matches depends on the device locale.
					var matches = (accessEvent.Message ?? "").StartsWith(filter, StringComparison.CurrentCultureIgnoreCase)
						|| (accessEvent.CardHolderName ?? "").StartsWith(filter, StringComparison.CurrentCultureIgnoreCase)
						|| (accessEvent.CardNumber ?? "").StartsWith(filter, StringComparison.CurrentCultureIgnoreCase)
						|| accessEvent.EventDate.ToString("d").StartsWith(filter, StringComparison.OrdinalIgnoreCase);
					if (matches)
					{
						Add(accessEvent);
					}
				}
			}
		}
	}
}
