/*
 * Holds card-holder area rows that can be narrowed to those whose card name, card number, first
 * name or last name starts with the filter, ignoring case; a full copy is kept so each filter
 * restarts from all rows.
 */
using System.Collections.Generic;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.Adapters
{
	internal class CardholderAreaAdapter : List<CardholderArea>
	{
		protected IList<CardholderArea> _olist;

		public CardholderAreaAdapter(IEnumerable<CardholderArea> list)
		{
			_olist = new List<CardholderArea>(list);
			AddRange(list);
		}

		public void FilterItems(string filter)
		{
			Clear();
			if (string.IsNullOrEmpty(filter))
				AddRange(_olist);
			else
			{
				foreach (var item in _olist)
				{
					// The else-if chain stops at the first matching field, so a row matching
					// several fields is added once; e.g. filter "jo" adds a row whose FirstName is
					// "John" even when its card name differs.
					if (item.CardName.ToLower().StartsWith(filter.ToLower()))
					{
						Add(item);
					}
					else if (item.CardNumber.ToLower().StartsWith(filter.ToLower()))
					{
						Add(item);
					}
					else if (item.FirstName.ToLower().StartsWith(filter.ToLower()))
					{
						Add(item);
					}
					else if (item.LastName.ToLower().StartsWith(filter.ToLower()))
					{
						Add(item);
					}
				}
			}
		}
	}
}
