/*
 * Fight tutorial shown when the configured cell carries the drop-bottom flag and the configured
 * swap is currently legal. It first highlights that cell with document step 11 and waits for a
 * click. It then guides the swap with document step 12, and on success ends the tutorial and saves
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialDropBottom : TutorialFightBase
    {
        public override bool Satisfy()
        {
            var cell = FightServer.Instance.GetCell(ToCellPos(Const.dropbottom_cell));
            bool canSwap = FightServer.Instance.CanMoveCell(
                ToCellPos(Const.dropbottom_swap.from),
                ToCellPos(Const.dropbottom_swap.to)
            );
            return ((cell.type & CellType.CELL_TYPE_DROP_BOTTOM) == CellType.CELL_TYPE_DROP_BOTTOM
                && canSwap);
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = SceneFight.Instance.GetGui();
            if (gui == null)
            {
                yield break;
            }

            // Tracks whether End already ran on the success path, so the finally block calls it
            // only on early exit or exception.
            bool ended = false;
            try
            {
                gui.AutoSave = false;
                Tutorial.Begin();

                var doc = Tutorial.ShowDocument(conf.tutorial);
                // The document is hidden straight after being fetched. The step methods later move
                // it to specific steps with GoToStep.
                doc.Hide();
                yield return StepDropBottomCell(gui, doc);
                yield return StepMoveCell(gui, Const.dropbottom_swap, doc, 12);

                // Ends the tutorial on the success path. The finally block restores AutoSave and
                // ends the tutorial if it was not ended here.
                Tutorial.End();
                ended = true;
                gui.Save();
            }
            finally
            {
                if (!ended)
                {
                    Tutorial.End();
                }
                gui.AutoSave = true;
            }
        }

        private IEnumerator StepDropBottomCell(GUIFight gui, GUITutorialDocument doc)
        {
            var cells = TutorialFightUtil.GetCellBounds(gui, ToCellPos(Const.dropbottom_cell));
            // Cuts the mask hole and its collider around the single drop-bottom cell before
            // waiting for the click.
            Tutorial.ShowMaskHoled(cells);

            doc.GoToStep(11);

            yield return Tutorial.WaitClick();
        }
    }
}
