/*
 * Holds a list of areas that can be narrowed by name prefix; a full copy is kept aside so each
 * filter starts again from every area.
 */
using System.Collections.Generic;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.Adapters
{
	internal class AreaAdapter : List<Area>
	{
		protected IList<Area> _olist;

		public AreaAdapter(IEnumerable<Area> list)
		{
			_olist = new List<Area>(list);
			AddRange(list);
		}

		public void FilterItems(string filter)
		{
			Clear();
			if (string.IsNullOrEmpty(filter))
				AddRange(_olist);
			else
			{
				foreach (var area in _olist)
				{
					// Both sides are lowercased, so the match ignores case; a null AreaName throws
					// here.
					if (area.AreaName.ToLower().StartsWith(filter.ToLower()))
					{
						Add(area);
					}
				}
			}
		}
	}
}
