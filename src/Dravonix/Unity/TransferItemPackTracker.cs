/*
 * Relies on the item data's own transfer record: StartTrack clears it, and ShowNewItemsGot shows
 * each item gathered there since.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
	public class TransferItemPackTracker
	{
		private GameData data;
		
		private bool tracking = false;

		// 构建时自动开始调用一次.
		public TransferItemPackTracker ()
		{
			this.data = Bean<GameData>.Instance;
			StartTrack ();
		}
		
		public void StartTrack ()
		{
			tracking = true;
			this.data.net.items.ClearTransferItems ();
		}
		
		public void StopTrack ()
		{
			// Only flips the flag; the show method reads the live record, not a snapshot.
			tracking = false;
		}
		
		public IEnumerator ShowNewItemsGot (string title)
		{
			if (tracking) {
				StopTrack();
			}
			foreach (var item in data.net.items.tranfserItems.Values) {
				yield return Bean<SceneMainMenu>.Instance.ShowItemGotAndFly(item, title);
			}
		}
	}
}
