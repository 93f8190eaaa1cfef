/*
 * Decides which tutorial to run when a game event fires, and runs it as a coroutine. Each public
 * trigger method passes a trigger kind and a subject id to Trigger. Trigger picks a configured
 * tutorial whose handler in the tutorials table is satisfied, may break a running one, and hands
 * the choice to Play. PlayRoutine waits for the fight settings panel, locks fight input while the
 * tutorial scene loads, runs the handler and records history. Its finally block clears
 * playingTutorial and currentTutorial, the shared pair that marks a tutorial as running. The class
 * also plays fight conversations and measures UI bounds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dravonix.Unity
{
	public class TutorialMan : Bean<TutorialMan>
	{
		/// <summary>
		/// Maps each TutorialType to the handler that tests its condition (Satisfy), reports
		/// whether it is forced (IsForced) and plays it. A type missing here is skipped by Trigger,
		/// counted as unforced by IsUnforcedTutorial, and logged as unplayable by
		/// GetTutorialRoutine.
		/// </summary>
		readonly Dictionary<TutorialType, TutorialBase> tutorials = new Dictionary<TutorialType, TutorialBase>(Singleton<TutorialTypeEqualityComparer>.Instance)
		{
			{ TutorialType.TUTORIAL_TYPE_BASIC_REMOVE, new TutorialFightBasic() },
			{ TutorialType.TUTORIAL_TYPE_FIRST_SKILL_CAST, new TutorialFirstSkillCast() },
			{ TutorialType.TUTORIAL_TYPE_NORMAL_SKILL_CAST, new TutorialNormalSkillCast() },
			{ TutorialType.TUTORIAL_TYPE_FIRST_TRAINING, new TutorialFirstTraining() },
			{ TutorialType.TUTORIAL_TYPE_SECOND_TRAINING, new TutorialSecondTraining() },
			{ TutorialType.TUTORIAL_TYPE_THIRD_TRAINING, new TutorialThirdTraining() },
			{ TutorialType.TUTORIAL_TYPE_FOURTH_TRAINING, new TutorialFourthTraining() },
			{ TutorialType.TUTORIAL_TYPE_FIFTH_TRAINING, new TutorialFifthTraining() },
			{ TutorialType.TUTORIAL_TYPE_LEADER_SKILL_CAST, new TutorialLeaderSkillCast() },
			{ TutorialType.TUTORIAL_TYPE_DUNGEON_LIST, new TutorialDungeonList() },
			{ TutorialType.TUTORIAL_TYPE_SPECIAL_CELL_TYPE, new TutorialSpecialCellType() },
			{ TutorialType.TUTORIAL_TYPE_SPECIAL_CELL_STATE, new TutorialSpecialCellState() },
			{ TutorialType.TUTORIAL_TYPE_LOTTERY, new TutorialLottery() },
			{ TutorialType.TUTORIAL_TYPE_CASH_TRIGGERED_LOTTERY, new TutorialCashTriggeredLottery() },
			{ TutorialType.TUTORIAL_TYPE_COLUMN_REMOVE, new TutorialColumnRemove() },
			{ TutorialType.TUTORIAL_TYPE_UPGRADE, new TutorialUpgrade() },
			{ TutorialType.TUTORIAL_TYPE_DROP_BOTTOM, new TutorialDropBottom() },
			{ TutorialType.TUTORIAL_TYPE_SUMMON, new TutorialSummon() },
			{ TutorialType.TUTORIAL_TYPE_ACTIVITY, new TutorialActivity() },
			{ TutorialType.TUTORIAL_TYPE_PARTNER, new TutorialPartner() },
			{ TutorialType.TUTORIAL_TYPE_TEAM, new TutorialTeam() },
			{ TutorialType.TUTORIAL_TYPE_WHOLE_TEAM, new TutorialWholeTeam() },
			{ TutorialType.TUTORIAL_TYPE_CONTINUE_MISSION, new TutorialContinueMission() },
			{ TutorialType.TUTORIAL_TYPE_ALERT, new TutorialAlert() },
			{ TutorialType.TUTORIAL_TYPE_SELECT_ENEMY, new TutorialSelectEnemy() },
			{ TutorialType.TUTORIAL_TYPE_TASK, new TutorialTask() },
			{ TutorialType.TUTORIAL_TYPE_ENDLESS_SKILL, new TutorialEndlessSkill() },
			{ TutorialType.TUTORIAL_TYPE_COLOR_OF_SLIME, new TutorialColorOfSlime() },
			{ TutorialType.TUTORIAL_TYPE_MONSTER_TIPS, new TutorialMonsterTips() },
			{ TutorialType.TUTORIAL_TYPE_UNFORCED_DUNGEON, new TutorialUnforcedDungeonList() },
			{ TutorialType.TUTORIAL_TYPE_EQUIP_SYSTEM, new TutorialEquipSystem() },
			{ TutorialType.TUTORIAL_TYPE_EQUIP_ON, new TutorialEquipOn() },
			{ TutorialType.TUTORIAL_TYPE_EQUIP_LINK, new TutorialEquipLink() },
			{ TutorialType.TUTORIAL_TYPE_EQUIP_FORGE, new TutorialEquipForge() },
			{ TutorialType.TUTORIAL_TYPE_EQUIP_EVOLVE, new TutorialEquipEvolve() },
			{ TutorialType.TUTORIAL_TYPE_UNFORCED_UPGRADE, new TutorialUnforcedUpgrade() },
			{ TutorialType.TUTORIAL_TYPE_UNFORCED_EVOLVE, new TutorialUnforcedEvolve() },
			{ TutorialType.TUTORIAL_TYPE_WORDMAP_REGION, new TutorialWorldMapRegion() },
			{ TutorialType.TUTORIAL_TYPE_ABILITY_TEST_TASK, new TutorialAbilityTestTask() },
			{ TutorialType.TUTORIAL_TYPE_STRATEGY_ICECUBE, new TutorialStrategyIceCube() },
			{ TutorialType.TUTORIAL_TYPE_STRATEGY_COOK, new TutorialStrategyCook() },
			{ TutorialType.TUTORIAL_TYPE_STRATEGY_MONSTER, new TutorialStrategyMonster() },
			{ TutorialType.TUTORIAL_TYPE_STRATEGY_LOCKED_CELL, new TutorialStrategyLockedCell() },
			{ TutorialType.TUTORIAL_TYPE_STRATEGY_IRON_CELL, new TutorialStrategyIronCell() },
			{ TutorialType.TUTORIAL_TYPE_STRATEGY_EVIL_CELL, new TutorialStrategyEvilCell() },
			{ TutorialType.TUTORIAL_TYPE_STRATEGY_BOARD_CHAIN, new TutorialStrategyBoardChain() },
		};

		/// <summary>
		/// Uses battle as the conversation's trigger id. The conversation plays only while the
		/// dungeon is not yet cleared, unless it is marked repeat, and the caller waits until it
		/// finishes.
		/// </summary>
		public IEnumerator TriggerDungeonConversation(ConfFightConversation.FightConversationTrigger trigger, int dungeonId, int battle)
		{
			var conf = FindConversation(trigger, battle);
			if (conf != null)
			{
				if (!Bean<DungeonMan>.Instance.IsCleared(dungeonId) || conf.repeat)
				{
					yield return PlayConversation(conf.id);
				}
			}
		}

		public IEnumerator PlayConversation(int id)
		{
			yield return WaitForFightSettingsPanel();

			// Unlike PlayRoutine, the fight stays locked for the whole conversation, not only
			// while the scene loads.
			SetFightLocked(true);
			bool begun = false;
			try
			{
				using (new UILoadingLock(new IUIStaticMessageItem(IUIStaticMessageItem.Reason.ForcedTutorial), false))
				{
					yield return Bean<UISceneMan>.Instance.LoadIfNeed(Bean<SceneTutorial>.Instance);
				}

				Bean<SceneTutorial>.Instance.Begin();
				// begun keeps the finally block from calling End on a scene whose Begin was never
				// reached, for example when loading stops early.
				begun = true;

				yield return Bean<SceneTutorial>.Instance.PlayWholeConversation(id);
			}
			finally
			{
				if (begun)
				{
					Bean<SceneTutorial>.Instance.End();
				}

				SetFightLocked(false);
			}
		}

		/// <summary>
		/// Returns the first match in the dictionary's enumeration order, or null when nothing
		/// matches, which the caller treats as nothing to play.
		/// </summary>
		private static ConfFightConversation FindConversation(ConfFightConversation.FightConversationTrigger trigger, int trigger_id)
		{
			foreach (var conv in Config.fightcoversations.Values)
			{
				if (conv.trigger_type == trigger && conv.trigger_id == trigger_id)
				{
					return conv;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns true only when it starts a tutorial. It returns false when triggers are
		/// disabled, when nothing matches, or when a running tutorial cannot be replaced.
		/// </summary>
		public bool Trigger(TutorialTrigger trigger, int subjectId)
		{
			if (IsDisabled())
			{
				return false;
			}

			ConfTutorial satisfiedTutorial = null;
			foreach (var pair in Config.tutorials)
			{
				// Pre-filter with data & history
				var conf = pair.Value;
				// A trigger_subject_id of 0 matches any subject. A show_once tutorial already in
				// History is skipped.
				if (conf.trigger_type != trigger || (conf.trigger_subject_id != subjectId && conf.trigger_subject_id != 0) || (conf.show_once && History.Contains(conf)))
				{
					continue;
				}

				// Ignore bad tutorials
				if (!tutorials.ContainsKey(conf.tutorial))
				{
					continue;
				}

				// The tutorial satisfy its condition
				if (!tutorials[conf.tutorial].Satisfy())
				{
					continue;
				}

				// Once a tutorial is chosen, further optional ones are skipped;
				// keep looking only for a forced one
				if (satisfiedTutorial != null && IsUnforcedTutorial(conf.tutorial))
				{
					continue;
				}

				// Take this one and stop searching if it is forced
				satisfiedTutorial = conf;
				if (!IsUnforcedTutorial(satisfiedTutorial.tutorial))
				{
					break;
				}
			}

			// Example: if the config order gives satisfied tutorials unforced A, unforced B and
			// forced C, then A is held, B is skipped, and C replaces A and ends the loop. So here
			// satisfiedTutorial is the first forced match, or else the first unforced one.
			if (satisfiedTutorial == null)
			{
				return false;
			}

			// Stop current process if new tutorial has higher priority
			if (playingTutorial != null && currentTutorial != null
				&& !currentTutorial.isBroken
				&& CanReplaceTutorial(playingTutorial.tutorial, satisfiedTutorial.tutorial))
			{
				// Both fields are cleared so the check below sees no running tutorial. If the
				// broken routine's finally block runs later, playingTutorial no longer carries its
				// id, so it leaves the new tutorial's state alone.
				currentTutorial.Break();
				playingTutorial = null;
				currentTutorial = null;
			}

			// A live tutorial that cannot be replaced blocks the new one. The request is dropped,
			// not queued.
			if (currentTutorial == null || currentTutorial.isBroken)
			{
				Play(satisfiedTutorial);
				return true;
			}
			return false;
		}

		public void TriggerBeforeDungeonTutorial()
		{
			if (IsDisabled())
			{
				return;
			}

			// clearedDungeon is set by SetCheckModulesBeforeTutorial and used once here, so unlock
			// messages show only on the first call after a clear.
			if (clearedDungeon > 0)
			{
				ShowModuleOpenMessage();
				
			}
			clearedDungeon = 0;

			MapDungeon dungeon = Bean<MapMan>.Instance.GetCurrentWorldDungeon();
			if (dungeon != null)
			{
				Trigger(TutorialTrigger.TUTORIAL_TRIGGER_BEFORE_DUNGEON, dungeon.dungeonid);
			}
		}

		public void TriggerAfterDungeonTutorial(int dungeonid)
		{
			if (IsDisabled())
			{
				return;
			}
			Trigger(TutorialTrigger.TUTORIAL_TRIGGER_AFTER_DUNGEON, dungeonid);
		}

		public void TriggerSelectPartner(int dungeonid)
		{
			if (IsDisabled())
			{
				return;
			}
			Trigger(TutorialTrigger.TUTORIAL_TRIGGER_SELECT_PARTNER, dungeonid);
		}
		
		public void TriggerOpenRegionMap(MapRegion region)
		{
			if (IsDisabled())
			{
				return;
			}
			// Only the first uncleared dungeon in the region's configured order triggers. A fully
			// cleared region triggers nothing.
			foreach (var id in region.Conf.dungeon_ids)
			{
				if (!Bean<DungeonMan>.Instance.IsCleared(id))
				{
					Trigger(TutorialTrigger.TUTORIAL_TRIGGER_OPEN_DUNGEON_LIST, id);
					break;
				}
			}
		}

		public IEnumerator TriggerBuffCast()
		{
			if (IsDisabled())
			{
				yield break;
			}
			// Card 0 is taken as the leader. If there is no leader or leader skill, no buff is
			// checked.
			DataFightCard leader = Bean<FightServer>.Instance.GetFightPlayer().GetCard(0);
			if (leader != null && leader.Conf.LeaderSkill != null)
			{
				foreach (var buff in Bean<FightServer>.Instance.GetFightPlayer().buffList)
				{
					// Fires on rounds that are positive multiples of the cooldown. With cooldown
					// 3, rounds 3, 6 and 9 qualify and round 0 does not.
					if (buff.isLeaderSkill && buff.round > 0 && buff.round % buff.Conf.cooldown == 0)
					{
						if (Trigger(TutorialTrigger.TUTORIAL_TRIGGER_CAST_LEADER_SKILL, Bean<FightServer>.Instance.GetDungeonId()))
						{
							// Waits frame by frame until PlayRoutine's finally block clears
							// playingTutorial, so the caller resumes only after the tutorial ends.
							while (playingTutorial != null)
							{
								yield return null;
							}
						}
					}
				}
			}
		}

		public IEnumerator TriggerEnterDungeon(int dungeonId)
		{
			// No IsDisabled check is needed here, because Trigger checks it first and then returns
			// false.
			if (Trigger(TutorialTrigger.TUTORIAL_TRIGGER_ENTER_DUNGEON, dungeonId))
			{
				while (playingTutorial != null)
				{
					yield return null;
				}
			}
		}

		public void TriggerCardView()
		{
			if (IsDisabled())
			{
				return;
			}
			Trigger(TutorialTrigger.TUTORIAL_TRIGGER_CARD_VIEW, 0);
		}
		
		public void TriggerAfterMonsterAction(int actionid)
		{
			if (IsDisabled())
			{
				return;
			}
			Trigger(TutorialTrigger.TUTORIAL_TRIGGER_AFTER_MONSTER_ACTION, actionid);
		}

		/// <summary>
		/// True only while a forced tutorial is playing. It is false with no tutorial or with an
		/// unforced one.
		/// </summary>
		public bool IsTutorialStopEscape()
		{
			return playingTutorial != null && !IsUnforcedTutorial(playingTutorial.tutorial);
		}

		/// <summary>
		/// playingTutorial is set before the old routine is broken. If breaking runs the old
		/// PlayRoutine finally block at once, its id check then sees the new tutorial and clears
		/// nothing. Co.Start returns the Breaker for the new routine through currentTutorial.
		/// </summary>
		public void Play(ConfTutorial tutorial)
		{
			playingTutorial = tutorial;
			if (currentTutorial != null)
			{
				currentTutorial.Break();
			}
			Co.Start(PlayRoutine(tutorial), out currentTutorial);
		}

		/// <summary>
		/// Does not clear playingTutorial or currentTutorial itself; that is left to PlayRoutine's
		/// finally block.
		/// </summary>
		public IEnumerator BreakCurrentTutorial()
		{
			if (currentTutorial != null)
			{
				currentTutorial.Break();
			}
			yield return null;
		}

		/// <summary>
		/// An unforced tutorial gives way to any forced one. The second clause only adds a case
		/// when the dungeon-list handler is forced: another forced type may still preempt it. Two
		/// forced tutorials of other types never replace each other.
		/// </summary>
		bool CanReplaceTutorial(TutorialType playingType, TutorialType newType)
		{
			if ((IsUnforcedTutorial(playingType) && !IsUnforcedTutorial(newType))
				|| (playingType == TutorialType.TUTORIAL_TYPE_DUNGEON_LIST && newType != TutorialType.TUTORIAL_TYPE_DUNGEON_LIST && !IsUnforcedTutorial(newType)))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// A type with no handler counts as unforced, so it never blocks escape or resists
		/// replacement.
		/// </summary>
		bool IsUnforcedTutorial(TutorialType type)
		{
			if (tutorials.ContainsKey(type))
				return !tutorials[type].IsForced;
			return true;
		}

		IEnumerator PlayRoutine(ConfTutorial tutorial)
		{
			bool fightLocked = false;
			try
			{
				yield return WaitForFightSettingsPanel();

				SetFightLocked(true);
				fightLocked = true;

				using (new UILoadingLock(new IUIStaticMessageItem(IUIStaticMessageItem.Reason.ForcedTutorial), false))
				{
					yield return Bean<UISceneMan>.Instance.LoadIfNeed(Bean<SceneTutorial>.Instance);
				}

				// Fight input is unlocked before the handler runs; the LoadTutorial lock covers
				// only scene loading.
				SetFightLocked(false);
				fightLocked = false;

				yield return GetTutorialRoutine(tutorial);
				// The shown code adds a record to History only here and in Save. A show_once
				// tutorial without auto_save_after_finish can therefore be chosen again unless
				// Save records it.
				if (tutorial.auto_save_after_finish)
				{
					if (!History.Contains(tutorial))
					{
						LocalHistory.Add(tutorial);
					}
					Bean<UserMan>.Instance.WriteData();
				}
			}
			finally
			{
				// Any exception taken from the handler's sub-coroutine is logged as a warning with
				// its stack trace.
				var e = Co.TakeSubCoroutineException();
				if (e != null)
				{
					LogMan.Warning("Exception thrown in tutorial: " + e.Message + "\n" + e.StackTrace);
				}
				// A routine stopped while the tutorial scene loads still holds the fight lock.
				if (fightLocked)
				{
					SetFightLocked(false);
				}

				// The id check leaves the state alone when another tutorial has already taken over
				// through Play.
				if (playingTutorial != null && playingTutorial.id == tutorial.id)
				{
					playingTutorial = null;
					currentTutorial = null;
					TriggerAgain(tutorial);
				}

				LogMan.Log("Tutorial Finish " + tutorial.id);
			}
		}

		void TriggerAgain(ConfTutorial tutorial)
		{
			// After a show_once before-dungeon tutorial is recorded, triggering again after 0.3
			// seconds lets the next tutorial for the same dungeon play. The recorded one is now
			// filtered out by the History check.
			if (tutorial.show_once && History.Contains(tutorial) && tutorial.trigger_type == TutorialTrigger.TUTORIAL_TRIGGER_BEFORE_DUNGEON)
			{
				Co.DeferredCall(() =>
				{
					Trigger(tutorial.trigger_type, tutorial.trigger_subject_id);
				}, 0.3f);
			}
		}

		/// <summary>
		/// Polls once per frame while the settings panel is visible. It ends at once when there is
		/// no fight GUI or panel.
		/// </summary>
		IEnumerator WaitForFightSettingsPanel()
		{
			var guiFight = Bean<SceneFight>.Instance.GetGui();
			if (guiFight != null && guiFight.uiSettingsPanel != null)
			{
				while (guiFight.uiSettingsPanel.IsVisible)
				{
					yield return null;
				}
			}
		}

		void SetFightLocked(bool locked)
		{
			// Does nothing when SceneFight has no GUI. Lock and Unlock use the single LoadTutorial
			// reason, so callers pair each true with a false in a finally block.
			var guiFight = Bean<SceneFight>.Instance.GetGui();
			if (guiFight != null)
			{
				if (locked)
					guiFight.fightOpMan.Lock(FightOpMan.LockReason.LoadTutorial);
				else
					guiFight.fightOpMan.Unlock(FightOpMan.LockReason.LoadTutorial);
			}
		}

		IEnumerator GetTutorialRoutine(ConfTutorial conf)
		{
			LogMan.Log("Tutorial Start " + conf.id);

			Bean<SceneTutorial>.Instance.HideDocument();

			if (tutorials.ContainsKey(conf.tutorial))
			{
				yield return null;
				yield return tutorials[conf.tutorial].Play(conf);
			}
			else
			{
				LogMan.Error(string.Concat("Cannot play tutorial: ", conf.tutorial, " on subject #", conf.trigger_subject_id));
			}
		}

		/// <summary>
		/// Local changes take precedence over the network copy once they exist.
		/// </summary>
		DataTutorialHistory History { get { return Bean<GameData>.Instance.localchange.tutorials ?? Bean<GameData>.Instance.net.tutorials; } }

		public DataTutorialHistory LocalHistory
		{
			get
			{
				// On first access, creates localchange.tutorials from net.tutorials.Clone(). From
				// then on History reads this local record too.
				return Bean<GameData>.Instance.localchange.tutorials ?? (Bean<GameData>.Instance.localchange.tutorials = Bean<GameData>.Instance.net.tutorials.Clone());
			}
		}

		/// <summary>
		/// Dungeon id whose module unlocks are announced by the next TriggerBeforeDungeonTutorial;
		/// 0 means none.
		/// </summary>
		int clearedDungeon;
		public void SetCheckModulesBeforeTutorial(int dungeon)
		{
			clearedDungeon = dungeon;
		}

		/// <summary>
		/// Set by SetTutorialTriggerDisabled and read by IsDisabled to block every trigger.
		/// </summary>
		bool triggerDisabled;
		public void SetTutorialTriggerDisabled(bool disable)
		{
			triggerDisabled = disable;
		}

		public void Save()
		{
			// Records the running show_once tutorial as seen before it finishes and writes user
			// data, so it is not chosen again by Trigger.
			if (currentTutorial != null && playingTutorial != null)
			{
				if (playingTutorial.show_once && !History.Contains(playingTutorial))
				{
					LocalHistory.Add(playingTutorial);
					Bean<UserMan>.Instance.WriteData();
				}
			}
		}

		void ShowModuleOpenMessage()
		{
			if (clearedDungeon > 0)
			{
				var msg = new List<string>();
				// Builds one localized line per access-control entry unlocked by the cleared
				// dungeon, and shows them for 3 seconds. Nothing shows when no entry matches.
				foreach (var kv in Config.accesscontrols)
				{
					ConfAccess conf = kv.Value;
					if (conf.dungeon_id == clearedDungeon)
						msg.Add(Locale.L("mainmenu.dungeonwin.open", conf.module.ToLocaleName()));
				}
				if (msg.Count > 0)
				{
					Bean<SceneMainMenu>.Instance.ShowAutoHideText(msg, 3.0f);
				}
			}
		}

		bool IsDisabled()
		{
			// Triggers are off when disabled by flag, while the user is in block mode, or while a
			// fight replay runs.
			return triggerDisabled || Bean<UserMan>.Instance.IsInBlockMode || Bean<FightServer>.Instance.IsInReplay();
		}

		/// <summary>
		/// Breaker of the running PlayRoutine; null when no tutorial runs.
		/// </summary>
		Co.Breaker currentTutorial;
		/// <summary>
		/// Config of the running tutorial. Play sets it together with currentTutorial, and
		/// PlayRoutine clears both.
		/// </summary>
		ConfTutorial playingTutorial;

		/// <summary>
		/// A fixed axis (fixX, fixY) takes its extent from the object's colliders alone, the touch
		/// area, so art drawn outside a button does not widen the hole or move the arrow on it.
		/// </summary>
		public static Bounds GetBounds(Transform obj, bool includeWidgets = true, bool includeColliders = true, bool fixX = false, bool fixY = false)
		{
			var bounds = GetBounds(new[] { obj }, includeWidgets, includeColliders);
			// When neither axis is fixed, touch stays at default with zero size, so the method
			// returns the full bounds unchanged. The same happens when there are no colliders.
			var touch = (fixX || fixY) ? GetBounds(new[] { obj }, false, true) : default(Bounds);
			if (touch.size == Vector3.zero)
			{
				return bounds;
			}
			// Example: widgets span x from -60 to 60 and the collider spans -40 to 40. With fixX
			// the result spans -40 to 40 on x and keeps the widget extent on y.
			Vector3 min = bounds.min, max = bounds.max;
			if (fixX)
			{
				min.x = touch.min.x;
				max.x = touch.max.x;
			}
			if (fixY)
			{
				min.y = touch.min.y;
				max.y = touch.max.y;
			}
			bounds.SetMinMax(min, max);
			return bounds;
		}

		public static Bounds GetBounds(IEnumerable<Transform> objs, bool includeWidgets = true, bool includeColliders = true)
		{
			// A null or empty sequence, and a sequence with nothing to measure, both give a
			// zero-size box at the origin.
			if (objs == null || !objs.Any()) return default(Bounds);
			var bounds = new List<Bounds>();
			if (includeWidgets)
			{
				bounds.AddRange(from x in objs where x != null select NGUIMath.CalculateAbsoluteWidgetBounds(x));
			}
			if (includeColliders)
			{
				// Collects both 3D and 2D collider bounds from each transform and all of its
				// children.
				bounds.AddRange(from x in objs where x != null from c in x.GetComponentsInChildren<Collider>() select c.bounds);
				bounds.AddRange(from x in objs where x != null from c in x.GetComponentsInChildren<Collider2D>() select c.bounds);
			}
			// Bounds is a struct, so each step grows a copy with Encapsulate and returns it,
			// giving one box around every collected box.
			if (bounds.Any()) return bounds.Aggregate((b1, b2) => {b1.Encapsulate(b2); return b1;});
			return new Bounds();
		}
	}
}
