/*
 * Records owned cards by serial, with id, level and experience, together with the gallery ids in
 * the Got state. It takes one snapshot when tracking starts and another when it stops, then
 * compares the two. ShowNewCardsGot and IsNewCardGalleryId take the stop snapshot themselves if
 * tracking is still on, so callers may skip StopTrack. GetCardBefore and GetCardAfter rebuild a
 * card from either snapshot, letting a caller compare one card's level and experience across the
 * tracked span.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Dravonix.Unity
{
	public class CardPackTracker
	{
		private bool tracking = false;
		private Dictionary<long, CardExp> startCardSerials = new Dictionary<long, CardExp>();
		private Dictionary<long, CardExp> stopCardSerials = new Dictionary<long, CardExp>();
		
		private HashSet<int> startCardGallery = new HashSet<int>();
		private HashSet<int> stopCardGallery = new HashSet<int>();
		
		private struct CardExp
		{
			public readonly int id;
			public readonly int lv;
			public readonly int exp_in_current_lv;
			
			public CardExp (int id, int lv, int exp_in_current_lv) {
				this.id = id;
				this.lv = lv;
				this.exp_in_current_lv = exp_in_current_lv;
			}
		}
		
		// 构建时自动开始调用一次.
		public CardPackTracker ()
		{
			StartTrack ();
		}
		
		public void StartTrack ()
		{
			tracking = true;
			startCardSerials.Clear();
			foreach (var card in Bean<GameData>.Instance.net.card.Cards) {
				// Dictionary.Add throws if the live card list ever repeats a serial.
				startCardSerials.Add(card.serial, new CardExp(card.id, card.lv, card.exp_in_current_lv));
			}
			startCardGallery.Clear();
			foreach (KeyValuePair<int, DataCardGallery.CardGalleryState> pair in Bean<GameData>.Instance.net.cardgallery.states)
			{
				if (pair.Value == DataCardGallery.CardGalleryState.Got)
				{
					startCardGallery.Add(pair.Key);
				}
			}
		}
		
		public void StopTrack ()
		{
			tracking = false;
			stopCardSerials.Clear ();
			foreach (var card in Bean<GameData>.Instance.net.card.Cards) {
				stopCardSerials.Add(card.serial, new CardExp(card.id, card.lv, card.exp_in_current_lv));
			}
			foreach (KeyValuePair<int, DataCardGallery.CardGalleryState> pair in Bean<GameData>.Instance.net.cardgallery.states)
			{
				if (pair.Value == DataCardGallery.CardGalleryState.Got)
				{
					stopCardGallery.Add(pair.Key);
				}
			}
		}
		
		public IEnumerator ShowNewCardsGot (string title)
		{
			if (tracking) {
				StopTrack();
			}
			// Serials in the stop snapshot but not in the start one are the cards gained; each
			// serial is resolved through FindCard and shown in turn.
			foreach (var card in stopCardSerials.Keys.Except(startCardSerials.Keys).Select(s=>Bean<GameData>.Instance.net.card.FindCard(s))) {
				yield return Bean<SceneMainMenu>.Instance.ShowItemGotAndFly(card, title);
			}
		}
		
		public bool IsNewCardGalleryId(int id)
		{
			if (tracking) {
				StopTrack();
			}
			// True only for an id that is Got at stop but not at start. For example, id 5 absent
			// at start and Got at stop gives true; an id already Got at start gives false.
			return stopCardGallery.Contains(id) && !startCardGallery.Contains(id);
		}
		
		public DataCard GetCardBefore(long serial)
		{
			if (startCardSerials.ContainsKey(serial))
			{
				var pair = startCardSerials[serial];
				// Only id, level and experience are snapshotted, so the remaining constructor
				// arguments are zero; a serial not owned at start returns null.
				return new DataCard(serial, pair.id, pair.lv, pair.exp_in_current_lv, 0, 0, 0, 0, 0);
			}
			
			return null;
		}
		
		public DataCard GetCardAfter(long serial)
		{
			if (stopCardSerials.ContainsKey(serial))
			{
				var pair = stopCardSerials[serial];
				// Same rebuild from the stop snapshot; it is only filled after StopTrack has run.
				return new DataCard(serial, pair.id, pair.lv, pair.exp_in_current_lv, 0, 0, 0, 0, 0);
			}
			
			return null;
		}
	}
}
