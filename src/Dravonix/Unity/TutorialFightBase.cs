/*
 * Reusable coroutine steps for fight tutorials: guided cell swaps, card skill casts and a slime
 * colour walkthrough. Each step sets up overlays through Tutorial, waits for the matching player
 * input through TutorialFightUtil, and then applies the move or cast on GUIFight. After that it
 * hides the overlays and, where it is a swap, waits until the board accepts input again. Callers
 * wrap these steps between Tutorial.Begin and Tutorial.End.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
    public abstract class TutorialFightBase : TutorialBase
    {
        /// <summary>
        /// Copies the config row and column into a board position.
        /// </summary>
        protected DataCellPos ToCellPos(ConfTutorialConst.BoardPos pos)
        {
            return new DataCellPos(pos.row, pos.col);
        }

        protected IEnumerator StepMoveCell(GUIFight gui,
            ConfTutorialConst.Swap swap, int conversationBefore = 0, int conversationAfter = 0)
        {
            // An illegal swap skips the whole step, so no conversation, mask or arrow is shown.
            if (!Bean<FightServer>.Instance.CanMoveCell(ToCellPos(swap.from), ToCellPos(swap.to)))
            {
                yield break;
            }

            // The opening conversation keeps its last sentence on screen during the swap and is
            // closed only after the player makes the move.
            if (conversationBefore > 0)
            {
                yield return Tutorial.BeginConverstaion();
                yield return Tutorial.PlayConversation(conversationBefore, true);
            }

            DataCellPos from = ToCellPos(swap.from);
            DataCellPos to = ToCellPos(swap.to);
            // The hole spans the rectangle from boundleft to boundright, which can be wider than
            // the two swapped cells.
            var cells = TutorialFightUtil.GetCellBounds(gui,
                ToCellPos(swap.boundleft), ToCellPos(swap.boundright));
            Tutorial.ShowMaskHoled(cells);
            Tutorial.ShowSwapArrow(gui, from, to);

            yield return TutorialFightUtil.WaitForMoveCell(gui, from, to);

            if (conversationBefore > 0)
            {
                yield return Tutorial.EndConversation();
            }

            // The wait only detects the player's gesture. The swap is actually applied here, after
            // the conversation closes.
            gui.MoveCell(from, to);
            Tutorial.HideSwapArrow();
            Tutorial.HideMask();

            yield return TutorialFightUtil.WaitBeforeNextInput(gui);

            if (conversationAfter > 0)
            {
                // conversationAfter plays as a separate, complete conversation once the board is
                // ready again.
                yield return Tutorial.PlayWholeConversation(conversationAfter);
            }

        }

        // Overload for document step
        protected IEnumerator StepMoveCell(GUIFight gui,
            ConfTutorialConst.Swap swap, GUITutorialDocument doc, int docIndex)
        {
            if (!Bean<FightServer>.Instance.CanMoveCell(ToCellPos(swap.from), ToCellPos(swap.to)))
            {
                yield break;
            }

            DataCellPos from = ToCellPos(swap.from);
            DataCellPos to = ToCellPos(swap.to);
            var cells = TutorialFightUtil.GetCellBounds(gui,
                ToCellPos(swap.boundleft), ToCellPos(swap.boundright));
            Tutorial.ShowMaskHoled(cells);
            Tutorial.ShowSwapArrow(gui, from, to);

            // Switches the document to the given step while the swap arrow is shown. The document
            // is hidden again once the gesture is detected.
            doc.GoToStep(docIndex);

            yield return TutorialFightUtil.WaitForMoveCell(gui, from, to);

            doc.Hide();
            gui.MoveCell(from, to);
            Tutorial.HideSwapArrow();
            Tutorial.HideMask();

            yield return TutorialFightUtil.WaitBeforeNextInput(gui);
        }

        protected IEnumerator StepCardSkill(GUIFight gui, int skillCardIndex, DataCellPos[] pos, bool forced, bool auto,
            int conversationBefore = 0, int conversationAfter = 0)
        {
            // GUIMini is taken from the current dialog view, and its dialog area is later used as
            // the hole for the cast prompt.
            var card = gui.uiCardList.GetCard(skillCardIndex);
            var mini = (Bean<UiDialogMan>.Instance.View as GUIMini);
            if (card == null
                || card.Data.CardSkill == null
                || mini == null)
            {
                LogMan.Warning("Cannot play skill cast tutorial");
                yield break;
            }

            yield return TutorialFightUtil.WaitBeforeNextInput(gui);
            yield return new WaitForSeconds(1);

            // Unforced: the player may act anywhere. The tutorial waits for the player's own cast,
            // then waits until the card stops attacking. Forced: the tutorial drives the cast
            // itself.
            if (!forced)
            {
                // Wait player release finger to finish tutorial
                var bound = TutorialFightUtil.GetTeamCardBounds(gui, skillCardIndex);
                Tutorial.SetMaskColliderDisabledAndArrowWithoutHandAt(bound);
                Tutorial.ShowArrowAt(bound, true);

                yield return TutorialFightUtil.WaitForCardSkillCast(gui, skillCardIndex);

                Tutorial.HideArrow();

                while (card.IsAttacking)
                {
                    yield return null;
                }
            }
            else
            {
                // The conversation is left open here. Both the auto and the forced cast steps call
                // EndConversation before the cast.
                if (conversationBefore > 0)
                {
                    yield return Tutorial.BeginConverstaion();
                    yield return Tutorial.PlayConversation(conversationBefore, true);
                }
                

                if (auto)
                {
                    yield return StepCardAutoSkill(gui, skillCardIndex);
                }
                else
                {
                    yield return StepCardForcedSkill(gui, skillCardIndex, pos, card, mini);
                }

                if (conversationAfter > 0)
                {
                    yield return new WaitForSeconds(1);
                    yield return Tutorial.PlayWholeConversation(conversationAfter);
                }
                
            }
        }

        /// <summary>
        /// Repeats until the skill prompt returns true: highlight the card, wait for a click, show
        /// the prompt, and cut a hole over the dialog. After that, it either waits for a click on
        /// all target cells and casts at pos[0], or casts with a default position.
        /// </summary>
        private IEnumerator StepCardForcedSkill(GUIFight gui, int skillCardIndex, DataCellPos[] pos, GUIFightCard card, GUIMini mini)
        {
            WaitResult<bool> waitCastSkillDialog = null;

            do
            {
                Tutorial.ShowMaskHoledAndArrowWithHandAt(
                    TutorialFightUtil.GetTeamCardBounds(gui, skillCardIndex));
                yield return Tutorial.WaitClickHighlight();
                Tutorial.HideArrow();

                yield return Tutorial.EndConversation();

                waitCastSkillDialog = GUIFightCardList.ShowSkillCastPrompt(
                    card.Data);

                Tutorial.ShowMaskHoled(
                    TutorialMan.GetBounds(mini.dialogs.transform, true, true));

                yield return waitCastSkillDialog.Wait();

            } while (waitCastSkillDialog.Result == false);


            if (pos != null && pos.Length > 0)
            {
                Tutorial.ShowMaskHoledAndArrowWithHandAt(
                    TutorialFightUtil.GetCellBounds(gui, pos));
                yield return Tutorial.WaitClickHighlight();

                Tutorial.HideArrow();
                Tutorial.HideMask();

                // Cast skill with target
                gui.CastSkill(card.Index, pos[0]);
            }
            else
            {
                Tutorial.HideArrow();
                Tutorial.HideMask();

                // Cast skill
                gui.CastSkill(card.Index, new DataCellPos());
            }
        }

        /// <summary>
        /// Highlights the card for one second, closes the conversation and casts without a target,
        /// with no player input needed.
        /// </summary>
        private IEnumerator StepCardAutoSkill(GUIFight gui, int skillCardIndex)
        {
            Tutorial.HideArrow();
            Tutorial.ShowMaskHoled(TutorialFightUtil.GetTeamCardBounds(gui, skillCardIndex));
            yield return new WaitForSeconds(1);

            yield return Tutorial.EndConversation();
            
            Tutorial.HideMask();

            gui.CastSkill(skillCardIndex, new DataCellPos());
        }

        /// <summary>
        /// Same grouping as TutorialColorOfSlime.Play, but instead of hiding the board mask it
        /// shows a holed mask. The hole is a 10-unit cube centred at the origin.
        /// </summary>
        protected IEnumerator StepColorOfSlime(GUIFight gui)
        {
            DataFightPlayer player = FightServer.Instance.GetFightPlayer();
            var cards = player.cardList.FindAll((DataFightCard card) => { return card != null; });

            Tutorial.ShowMaskHoled(new Bounds(Vector3.zero, Vector3.one * 10f));

            while (cards.Count > 0)
            {
                CellType type = cards[0].Conf.cell_type;

                for (int i = cards.Count - 1; i >= 0; --i)
                {
                    if (cards[i].Conf.cell_type == type)
                    {
                        gui.uiCardList.GetCard(cards[i].index).ToggleCellTip(true, type);
                        cards.RemoveAt(i);
                    }
                }

                gui.TutorialShowSlimeGfxOfType(type);
                yield return new WaitForSeconds(2);                
                gui.TutorialRemoveSlimeGfxOfType(type);

                foreach (GUIFightCard uiCard in gui.uiCardList)
                {
                    uiCard.ToggleCellTip(false, type);
                }
            }

            Tutorial.HideMask();
        }
    }
}
