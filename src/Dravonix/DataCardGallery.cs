/*
 * Tracks each card's gallery state (Invisible, Visible, Got) and each card group's award state,
 * both keyed by integer id. OnSeenCard and OnGetCard only move a card forward. OnGetCard can also
 * flag one configured group as newly started. NumOfAwardNew counts groups whose members are all
 * Got and whose award is not yet recorded. It computes that count lazily, only on its first call.
 */
using System;

namespace Dravonix
{
	[Serializable]
	public class DataCardGallery
	{
		public SerializableDictionary<int, CardGalleryState> states = new SerializableDictionary<int, CardGalleryState>();
		public SerializableDictionary<int, CardGalleryAwardState> awardStates = new SerializableDictionary<int, CardGalleryAwardState>();

		/// <summary>
		/// Set by the first refresh and never cleared in this class. After that, NumOfAwardNew
		/// keeps returning the stored count, even when OnGetCard or OnGalleryAward change states,
		/// until RefreshNumOfAwardsNew is called again.
		/// </summary>
		private bool hasRefreshNumOfAwardsNew = false;
		public int numOfAwardsNew;

		public enum CardGalleryState
		{
			Invisible,
			Visible,
			Got
		}

		public enum CardGalleryAwardState
		{
			UnGot,
			Got
		}

		public DataCardGallery()
		{
		}

		public void OnGetCard(int cardId, bool needConcernNewFlag = false)
		{
			// Runs only when the caller asks and the card was not already Got. It marks the first
			// configured group that contains this card and no other owned member. Example: group
			// [5,6,7] with nothing owned, getting 6 marks it. If 5 is already Got, the inner loop
			// breaks with hasOnes set and the group is skipped.
			if (needConcernNewFlag && GetState(cardId) != CardGalleryState.Got)
			{
				bool isComplete = false;
				bool hasOnes = false;

				foreach (ConfGallery conf in Config.gallerys.Values)
				{
					hasOnes = false;
					isComplete = false;

					foreach (int aGalleryCardId in conf.members)
					{
						if (aGalleryCardId == cardId)
						{
							isComplete = true;
						}
						else if (GetState(aGalleryCardId) == CardGalleryState.Got)
						{
							hasOnes = true;
							break;
						}
					}

					// 获得新卡前未拥有组合中的其他卡片，则算作新的组合
					if (!hasOnes && isComplete)
					{
						Bean<GameData>.Instance.local.newState.SetGalleryGroupNew(conf.id);
						break;
					}
				}
			}

			// Written after the scan, so GetState inside the scan still sees the card's previous
			// state.
			states[cardId] = CardGalleryState.Got;
		}

		public void OnSeenCard(int cardId)
		{
			// Only a card with no entry becomes Visible, so a Got card is never demoted.
			if (!states.ContainsKey(cardId))
			{
				states[cardId] = CardGalleryState.Visible;
			}
		}

		/**
		 *  通过卡片组合获得了奖励
		 **/
		public void OnGalleryAward(int groupId)
		{
			awardStates[groupId] = CardGalleryAwardState.Got;
		}

		public CardGalleryState GetState(int cardId)
		{
			if (states.ContainsKey(cardId))
			{
				return states[cardId];
			}
			else
			{
				return CardGalleryState.Invisible;
			}
		}

		public CardGalleryAwardState GetAwardState(int groupId)
		{
			// Any stored entry counts as Got, whatever value it holds.
			return awardStates.ContainsKey(groupId) ? CardGalleryAwardState.Got : CardGalleryAwardState.UnGot;
		}

		public void RefreshNumOfAwardsNew()
		{
			hasRefreshNumOfAwardsNew = true;
			numOfAwardsNew = 0;
			bool isComplete = false;

			foreach (ConfGallery conf in Config.gallerys.Values)
			{
				if (GetAwardState(conf.id) != CardGalleryAwardState.UnGot)
					continue;
				// A group with an empty member list never counts as complete.
				isComplete = conf.members.Length > 0;
				foreach (int aGalleryCardId in conf.members)
				{
					if (GetState(aGalleryCardId) != CardGalleryState.Got)
					{
						isComplete = false;
						break;
					}
				}

				if (isComplete)
				{
					++numOfAwardsNew;
				}
			}
		}

		public int NumOfAwardNew()
		{
			if (!hasRefreshNumOfAwardsNew)
			{
				RefreshNumOfAwardsNew();
			}
			return numOfAwardsNew;
		}

	}
}
