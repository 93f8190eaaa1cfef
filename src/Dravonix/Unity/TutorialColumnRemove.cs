/*
 * Fight tutorial that applies only when the player holds the card with the configured id, that
 * card's skill can be cast, and some column holds drop-bottom cells. It then walks the player
 * through a forced cast of that skill on the chosen column. A finally block ends the tutorial and
 * turns AutoSave back on whether the steps complete or throw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialColumnRemove : TutorialFightBase
    {
        public override bool Satisfy()
        {
            // Satisfy needs only the column index, so the row output is discarded.
            int dummy;
            int cardIndex = CardToCastSkill();
            return cardIndex >= 0
                && Bean<FightServer>.Instance.CanCastSkill(cardIndex) == Result.Success
                && ColumnToRemove(out dummy) >= 0;
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = SceneFight.Instance.GetGui();
            if (gui == null)
            {
                yield break;
            }

            try
            {
                Tutorial.Begin();
                // Automatic saving is paused during the guided steps. One explicit Save is made
                // after they succeed.
                gui.AutoSave = false;

                int row = 0;
                int index = CardToCastSkill();
                int col = ColumnToRemove(out row);
                // Targets rows 0 and 5 of the chosen column. The forced path highlights both cells
                // and casts at pos[0], row 0. The row found by ColumnToRemove is not used here.
                DataCellPos[] cellCol = new DataCellPos[] { 
                    new DataCellPos(0, col), 
                    new DataCellPos(5, col), 
                };

                // forced true with auto false takes the click-through path in StepCardSkill, with
                // the prompt confirmation and target click.
                yield return StepCardSkill(gui, index, cellCol, true, false);

                gui.Save();
            }
            finally
            {
                Tutorial.End();
                gui.AutoSave = true;
            }
        }

        /// <summary>
        /// Returns the first card-list index whose card has the configured id, or -1 when none
        /// matches.
        /// </summary>
        private int CardToCastSkill()
        {
            int cardId = Const.columnremove_find_card_id;
            DataFightPlayer player = FightServer.Instance.GetFightPlayer();
            for (int i = 0; i < player.cardList.Count; ++i)
            {
                if (player.cardList[i] != null && player.cardList[i].id == cardId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Scans 7 columns by 6 rows and counts cells carrying the drop-bottom flag. The strict
        /// greater-than keeps the earliest column on ties. Example: column 2 has flags at rows 1
        /// and 4, column 5 only at row 3. The result is column 2, and row is 4, the last flagged
        /// row. With no flagged cells, both outputs stay -1.
        /// </summary>
        private int ColumnToRemove(out int row)
        {
            int result = -1;
            int maxMark = 0;
            row = -1;

            for (int i = 0; i < 7; ++i)
            {
                int mark = 0;
                int stubRow = 0;
                for (int j = 0; j < 6; ++j)
                {
                    if ((FightServer.Instance.GetCell(new DataCellPos(j, i)).type & CellType.CELL_TYPE_DROP_BOTTOM) == CellType.CELL_TYPE_DROP_BOTTOM)
                    {
                        ++mark;
                        stubRow = j;
                    }
                }

                if (mark > maxMark)
                {
                    maxMark = mark;
                    result = i;
                    row = stubRow;
                }
            }

            return result;
        }
    }
}
