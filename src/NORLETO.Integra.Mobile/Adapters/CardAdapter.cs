/*
 * Holds a list of cards that can be narrowed by card-name prefix; a full copy is kept aside so
 * each filter starts again from every card.
 */
using System.Collections.Generic;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.Adapters
{
	internal class CardAdapter : List<Card>
	{
		protected IList<Card> _olist;

		public CardAdapter(IEnumerable<Card> list)
		{
			_olist = new List<Card>(list);
			AddRange(list);
		}

		public void FilterItems(string filter)
		{
			Clear();
			if (string.IsNullOrEmpty(filter))
				AddRange(_olist);
			else
			{
				foreach (var card in _olist)
				{
					// Both sides are lowercased, so the match ignores case; a null CardName throws
					// here.
					if (card.CardName.ToLower().StartsWith(filter.ToLower()))
					{
						Add(card);
					}
				}
			}
		}
	}
}
