/*
 * Holds a list of doors that can be narrowed by name prefix; a full copy is kept aside so each
 * filter starts again from every door.
 */
using System.Collections.Generic;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.Adapters
{
	internal class DoorAdapter : List<Door>
	{
		protected IList<Door> _olist;

		public DoorAdapter(IEnumerable<Door> list)
		{
			_olist = new List<Door>(list);
			AddRange(list);
		}

		public void FilterItems(string filter)
		{
			Clear();
			if (string.IsNullOrEmpty(filter))
				AddRange(_olist);
			else
			{
				foreach (var door in _olist)
				{
					// Both sides are lowercased, so the match ignores case; a null Name throws
					// here.
					if (door.Name.ToLower().StartsWith(filter.ToLower()))
					{
						Add(door);
					}
				}
			}
		}
	}
}
