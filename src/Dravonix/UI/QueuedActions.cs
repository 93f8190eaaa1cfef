/*
 * Holds fight actions in first-in, first-out order so they can be run later. Queuing a skill cast
 * first drops an earlier queued cast of the same card, so a repeated cast replaces the old one and
 * moves to the end.
 */
using System.Collections.Generic;

namespace Dravonix.UI
{
	public class QueuedActions
	{
		public List<DataFightLogItem> actions = new List<DataFightLogItem>();

		public QueuedActions()
		{
		}

		public int Count {
			get {
				return actions.Count;
			}
		}

		public void Clear() {
			actions.Clear();
		}

		public void QueueCastSkill(int index, DataCellPos pos)
		{
			RemoveCast(index);
			actions.Add(new DataFightLogActionCastSkill() { cardIndex = index, skillPos = pos });
		}

		/// <summary>
		/// Only the first matching cast is removed; the break also stops the loop before RemoveAt
		/// shifts the remaining indexes.
		/// </summary>
		void RemoveCast(int index) {
			for (int i = 0; i < actions.Count; ++i) {
				var item = actions[i];
				if (item is DataFightLogActionCastSkill) {
					var cast = item as DataFightLogActionCastSkill;
					if (cast.cardIndex == index) {
						actions.RemoveAt(i);
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Takes from the front so actions run in the order queued; an empty queue gives null.
		/// </summary>
		public DataFightLogItem GetNext() {
			if (actions.Count > 0) {
				DataFightLogItem item = actions[0];
				actions.RemoveAt(0);
				return item;
			} else {
				return null;
			}
		}
	}
}
