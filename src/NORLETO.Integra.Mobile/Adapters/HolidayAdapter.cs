/*
 * Holds a list of holidays that can be narrowed by name prefix; a full copy is kept aside so each
 * filter starts again from every holiday, and an empty filter restores them all.
 */
using System.Collections.Generic;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.Adapters
{
	internal class HolidayAdapter : List<Holiday>
	{
		protected IList<Holiday> _olist;

		public HolidayAdapter(IEnumerable<Holiday> list)
		{
			_olist = new List<Holiday>(list);
			AddRange(list);
		}

		public void FilterItems(string filter)
		{
			Clear();
			if (string.IsNullOrEmpty(filter))
				AddRange(_olist);
			else
			{
				foreach (var holiday in _olist)
				{
					// Both sides are lowercased, so the match ignores case; a null HolidayName
					// throws here.
					if (holiday.HolidayName.ToLower().StartsWith(filter.ToLower()))
					{
						Add(holiday);
					}
				}
			}
		}
	}
}
