/*
 * Fires tutorial triggers during a fight: a cell's type and state are each looked up in configured
 * conversation tables, and castable skill slots fire the forced and unforced cast-skill triggers
 * for the current dungeon. Both methods do nothing when the dungeon id is zero.
 */
using System.Linq;
using Dravonix.Unity;

namespace Dravonix
{

	public class FightTutorial
	{

		public FightTutorial ()
		{
		}
	
		public static void TriggerCellTutorial(DataCell cell)
		{
			// skip outside dungeons and in ignored dungeons
			int dungeonId = Bean<FightServer>.Instance.GetDungeonId();
			if (dungeonId == 0 || Config.tutorialconst.specialcell_ignore_dungeons.Contains(dungeonId)) {
				return;
			}
			// active by type
			if (Config.tutorialconst.special_celltype_conversation.ContainsKey(cell.type)) {
				Bean<TutorialMan>.Instance.Trigger(TutorialTrigger.TUTORIAL_TRIGGER_SPECIAL_CELL_TYPE, (int) cell.type);
			}
			// active by state
			if (Config.tutorialconst.special_cellstate_conversation.ContainsKey(cell.state)) {
				Bean<TutorialMan>.Instance.Trigger(TutorialTrigger.TUTORIAL_TRIGGER_SPECIAL_CELL_STATUS, (int) cell.state);
			}
		}

		public static void TriggerSkillTutorial()
		{
			// Slots 0 to 5 are checked and the loop does not stop early, so with three castable
			// slots each of the two Trigger calls is made three times.
			for (int i = 0; i < 6; i++) {
				if (Bean<FightServer>.Instance.CanCastSkill(i) == Result.Success) {
					var dungeonId = Bean<FightServer>.Instance.GetDungeonId();
					if (dungeonId != 0) {
						// Force guide
						Bean<TutorialMan>.Instance.Trigger(TutorialTrigger.TUTORIAL_TRIGGER_CAST_SKILL, dungeonId);
						// Free Cast
						Bean<TutorialMan>.Instance.Trigger(TutorialTrigger.TUTORIAL_TRIGGER_UNFORCED_CAST_SKILL, dungeonId);
					}
				}
			}
		}
	}

}
