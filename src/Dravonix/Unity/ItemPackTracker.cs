/*
 * Snapshots every item id with its count when tracking starts and when it stops. It then presents
 * the items whose count grew, one at a time, either as result dialogs or as fly-in animations.
 * Both show methods take the stop snapshot themselves if tracking is still on.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
	public class ItemPackTracker
	{
		/// <summary>
		/// ids, values are already added
		/// </summary>
		Dictionary<int, int> oldItems = new Dictionary<int, int>(Singleton<Int32EqualityComparer>.Instance);
		Dictionary<int, int> newItems = new Dictionary<int, int>(Singleton<Int32EqualityComparer>.Instance);

		private bool tracking = false;
		
		public ItemPackTracker () 
		{
			StartTrack();
		}
		
		public void StartTrack ()
		{
			tracking = true;
			oldItems.Clear();
			foreach (var item in Bean<GameData>.Instance.net.items.All) {
				// The indexer assignment lets a repeated id overwrite instead of throwing; the
				// last count seen wins.
				oldItems[item.id] = item.count;
			}
		}
		
		public void StopTrack ()
		{
			tracking = false;
			newItems.Clear ();
			foreach (var item in Bean<GameData>.Instance.net.items.All) {
				newItems[item.id] = item.count;
			}
		}
		
		// 在此之前必然有 StopTrack
		private Dictionary<int, int> GetNewItems ()
		{
			var diffs = new Dictionary<int, int>(Singleton<Int32EqualityComparer>.Instance);
			foreach (var pair in newItems)
			{
				// An id already held counts only if its count rose, and its value is the increase,
				// e.g. 3 then 5 gives 2; a drop or no change is skipped.
				if (oldItems.ContainsKey(pair.Key) && oldItems[pair.Key] < pair.Value)
				{
					diffs[pair.Key] = pair.Value - oldItems[pair.Key];
				}
				else if (!oldItems.ContainsKey(pair.Key) && pair.Value > 0)
				{
					// An id first seen at stop counts in full when positive; ids absent at stop
					// are ignored, so used-up items never appear.
					diffs[pair.Key] = pair.Value;
				}
			}
			return diffs;
		}
		
		public IEnumerator ShowNewItemsIcon (string title)
		{
			if (tracking) {
				StopTrack();
			}
			foreach (var item in this.GetNewItems()) {
				var data = new DataItem(item.Key, item.Value);
				// Yields the dialog's Wait() so the coroutine pauses on each item before moving to
				// the next.
				yield return Bean<SceneMainMenu>.Instance.ShowResultDialog(title, data).Wait();
			}
		}
		
		public IEnumerator ShowNewItemsGot (string title)
		{
			if (tracking) {
				StopTrack();
			}
			foreach (var item in this.GetNewItems()) {
				var data = new DataItem(item.Key, item.Value);
				yield return Bean<SceneMainMenu>.Instance.ShowItemGotAndFly(data, title);
			}
		}
	}
}
