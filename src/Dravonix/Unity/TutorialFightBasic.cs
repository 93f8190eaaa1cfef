/*
 * Runs the basic fight tutorial as a coroutine: a scripted cell swap, two highlights of the attack
 * store toggle and one of the first team card, each tied to a step of the tutorial document.
 * Satisfy allows it only when the configured swap is a legal move on the current board. Play turns
 * autosave off and begins the tutorial before the steps. Its finally block ends the tutorial and
 * restores autosave even if a step throws.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialFightBasic : TutorialFightBase
    {
        public TutorialFightBasic()
        {
        }

        /// <summary>
        /// True only when the fight server would accept moving the cell at the configured 'from'
        /// position to 'to', both converted with ToCellPos.
        /// </summary>
        public override bool Satisfy()
        {
            DataCellPos from = ToCellPos(Const.fightbasic_swap.from);
            DataCellPos to = ToCellPos(Const.fightbasic_swap.to);
            return Bean<FightServer>.Instance.CanMoveCell(from, to);
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            try
            {
                gui.AutoSave = false;
                Tutorial.Begin();
                // The document is created once and hidden at once; each step reopens it at its own
                // step number with GoToStep and hides it again afterwards.
                GUITutorialDocument doc = Tutorial.ShowDocument(conf.tutorial);
                doc.Hide();

                yield return StepMoveCell(gui, Const.fightbasic_swap, doc, 1);
                yield return StepAttackStore(gui, doc, 2);
                yield return StepRedAttack(gui, doc);
                yield return StepAttackStore(gui, doc, 4);

                // Saving is done explicitly after all four steps, because AutoSave stays off for
                // the whole run.
                gui.Save();
            }
            finally
            {
                Tutorial.End();
                gui.AutoSave = true;
            }
        }

        IEnumerator StepRedAttack(GUIFight gui, GUITutorialDocument doc)
        {
            Tutorial.ShowMaskHoled(TutorialFightUtil.GetTeamCardBounds(gui, 0));
            doc.GoToStep(3);
            yield return Tutorial.WaitClick();
            doc.Hide();
        }

        /// <summary>
        /// docIndex picks the document step, so the same highlight of the attack store's detail
        /// toggle serves as step 2 and step 4.
        /// </summary>
        IEnumerator StepAttackStore(GUIFight gui, GUITutorialDocument doc, int docIndex)
        {
            yield return TutorialFightUtil.WaitBeforeNextInput(gui);
            Bean<SceneTutorial>.Instance.ShowMaskHoled(TutorialMan.GetBounds(gui.uiAttackStore.toggleDetailPanel.transform, true, false));
            doc.GoToStep(docIndex);
            yield return Tutorial.WaitClick();
            doc.Hide();
            Bean<SceneTutorial>.Instance.HideMask();
        }
    }
}
