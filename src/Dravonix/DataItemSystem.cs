/*
 * An inventory keyed by item id, holding one DataItem per id whose count is adjusted in place. A
 * separate transfer collection accumulates items the same way and is emptied by
 * ClearTransferItems. Gifts and SpecialItems are lazy LINQ filters over the current values, so
 * they are re-evaluated on each enumeration.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace Dravonix
{
	[Serializable]
	public class DataItemSystem
	{
		public SerializableDictionary<int, DataItem> items = new SerializableDictionary<int, DataItem>();

		[NonSerialized]
		public SerializableDictionary<int, DataItem> tranfserItems = new SerializableDictionary<int, DataItem>();

		[XmlIgnore]
		public IEnumerable<DataItem> All
		{
			get { return items.Values; }
		}

		[XmlIgnore]
		public IEnumerable<DataItem> Gifts
		{
			get { return items.Values.Where(i => i.Conf is ConfGiftItem); }
		}

		[XmlIgnore]
		public IEnumerable<DataItem> SpecialItems
		{
			get { return items.Values.Where(i => i.Conf is ConfSpecialItem); }
		}

		[XmlIgnore]
		public IEnumerable<DataItem> TransferItems
		{
			get { return tranfserItems.Values; }
		}

		public void SetItems(IEnumerable<DataItem> items)
		{
			this.items.Clear();
			foreach (DataItem item in items)
			{
				// Later entries with the same id replace earlier ones.
				this.items[item.id] = item;
			}
		}

		public bool HasItem(int id)
		{
			// An entry whose count is zero or less is treated as absent.
			return items.ContainsKey(id) && items[id].count > 0;
		}

		public DataItem GetItem(int id)
		{
			if (items.ContainsKey(id))
			{
				return items[id];
			}
			return null;
		}

		public int Count(int itemid)
		{
			// Returns the stored count even when it is zero or negative; a missing id gives 0.
			return items.ContainsKey(itemid) ? items[itemid].count : 0;
		}

        /*
         * 魂石数量
         */
        public int Count(ConfSpecialItem.Type type)
        {
            // Sums the counts of all special item entries of the given type.
            return items.Values.Where(o => o.Conf is ConfSpecialItem && (o.Conf as ConfSpecialItem).special_item_key == type).Sum(o => o.count);
        }

		public void AddItem(int id, int count, int new_items_count = 0)
		{
			// Adds count to an existing entry in place, or creates a new DataItem for a new id.
			// The count is applied as given, with no sign check.
			if (items.ContainsKey(id))
			{
				items[id].count += count;
			}
			else
			{
				items[id] = new DataItem(id, count);
			}
		}

		public void RemoveOneItem(int id)
		{
			// Precondition, checked by Global.Assert: the id is present with a positive count. At
			// count 1 the entry is removed rather than left at zero.
			Global.Assert(items.ContainsKey(id) && items[id].count > 0);
			if (items[id].count == 1)
			{
				items.Remove(id);
			}
			else
			{
				items[id].count -= 1;
			}
		}

		public void RemoveItems(int id, int count)
		{
			Global.Assert(items.ContainsKey(id) && items[id].count > 0);
			// Removing at least the held amount deletes the entry. Example: holding 3 and removing
			// 5 removes the id instead of leaving -2.
			if (items[id].count <= count)
			{
				items.Remove(id);
			}
			else
			{
				items[id].count -= count;
			}
		}

		public void AddTransferItem(int id, int count)
		{
			// Same merge rule as AddItem, applied to the transfer collection.
			if (tranfserItems.ContainsKey(id))
			{
				tranfserItems[id].count += count;
			}
			else
			{
				tranfserItems[id] = new DataItem(id, count);
			}
		}

		public void ClearTransferItems()
		{
			tranfserItems.Clear();
		}
	}
}
