/*
 * Relies on the card data's own transferCards record: StartTrack clears it, and ShowNewCardsGot
 * shows whatever has gathered there since, one card after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Dravonix.Unity
{
	public class TransferCardPackTracker
	{
		private GameData data;
		
		private bool tracking = false;

		// 构建时自动开始调用一次.
		public TransferCardPackTracker ()
		{
			this.data = Bean<GameData>.Instance;
			StartTrack ();
		}
		
		/// 会自动清除之前记录的所有卡片
		public void StartTrack ()
		{
			tracking = true;
			this.data.net.card.ClearTransferCards ();
		}
		
		public void StopTrack ()
		{
			// Only flips the flag; nothing is snapshotted, so cards added after stopping still
			// appear.
			tracking = false;
		}
		
		public IEnumerator ShowNewCardsGot (string title)
		{
			if (tracking) {
				StopTrack();
			}
			foreach (var card in data.net.card.transferCards.Values) {
				yield return Bean<SceneMainMenu>.Instance.ShowItemGotAndFly(card, title);
			}
		}
	}
}
