/*
 * Wraps each given string in a MyDataType that holds it unchanged, in input order; unlike the
 * other adapters it has no filter.
 */
using System.Collections.Generic;

namespace NORLETO.Integra.Mobile.Adapters
{
	internal class CardHolderAdapter : List<MyDataType>
	{
		public CardHolderAdapter(IEnumerable<string> list)
		{
			foreach (var item in list)
			{
				Add(new MyDataType(item));
			}
		}
	}

	internal class MyDataType
	{
		public MyDataType(string data)
		{
			myData = data;
		}

		public string myData { get; set; }
	}
}
