/*
 * Sets a list to exactly sz items, raising capacity first, trimming the tail, or appending fill.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravonix.UI
{
	public class ListUtil
	{
		public static void Resize<T>(List<T> list, int sz, T fill)
		{
			int cur = list.Count;

			if (sz > list.Capacity)
			{
				list.Capacity = sz;
			}
			
			if(sz < cur)
			{   
				list.RemoveRange(sz, cur - sz);
			}
			else if (sz > cur)
			{
				for (int i = cur; i < sz; ++i)
				{
					list.Add(fill);
				}
			}
		}
	}
}
