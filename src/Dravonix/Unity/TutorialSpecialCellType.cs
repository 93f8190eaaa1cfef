/*
 * Explains a special cell type during a dungeon fight. The type comes from the tutorial config's
 * subject id. A conversation plays only if one is mapped for that type and the board still has a
 * cell of it once the fight accepts input.
 */
using System;
using System.Collections;
using System.Linq;
using Dravonix.Unity;

namespace Dravonix.Unity
{
    public class TutorialSpecialCellType : TutorialFightBase
    {
        public TutorialSpecialCellType()
        {
        }

        /// <summary>
        /// Requires an open fight GUI and a dungeon id that is non-zero and not on the configured
        /// ignore list.
        /// </summary>
        public override bool Satisfy()
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                return false;
            int dungeonid = Bean<FightServer>.Instance.GetDungeonId();
            return dungeonid != 0 && !Config.tutorialconst.specialcell_ignore_dungeons.Contains(dungeonid);
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            // trigger_subject_id is cast straight to CellType, so the config must store the enum's
            // numeric value.
            CellType specialType = (CellType)conf.trigger_subject_id;
            if (Const.special_celltype_conversation.ContainsKey(specialType))
            {
                // The board is checked only after waiting for input, so a cell of the type must
                // still exist at that point for the conversation to play.
                yield return TutorialFightUtil.WaitBeforeNextInput(gui);
                if (HasType(specialType))
                {
                    Tutorial.Begin();
                    Tutorial.HideMask();
                    yield return Tutorial.PlayWholeConversation(Const.special_celltype_conversation[specialType]);
                    Tutorial.End();
                }
            }
        }

        /// <summary>
        /// Scans all 42 cells, rows 0 to 6 and columns 0 to 5, and stops at the first cell whose
        /// type matches.
        /// </summary>
        bool HasType(CellType type)
        {
            for (int r = 0; r < 7; ++r)
            {
                for (int c = 0; c < 6; ++c)
                {
                    DataCell cell = Bean<FightServer>.Instance.GetCell(new DataCellPos(c, r));
                    if (type == cell.type)
                        return true;
                }
            }
            return false;
        }
    }
}
