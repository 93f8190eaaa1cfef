/*
 * Shows the player which slime colour belongs to each card. The player's non-null cards are
 * grouped by cell type. For each group, the tutorial turns on cell tips on those cards and shows
 * that type's slime graphics for two seconds, then clears both. The board mask is hidden for the
 * whole run and shown again afterwards. The tutorial exits quietly when there is no fight GUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialColorOfSlime : TutorialBase
    {
        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = SceneFight.Instance.GetGui();
            if (gui == null)
            {
                yield break;
            }

            DataFightPlayer player = FightServer.Instance.GetFightPlayer();
            var cards = player.cardList.FindAll((DataFightCard card) => { return card != null; });

            Tutorial.Begin();

            gui.uiBoardMask.Hide();

            while (cards.Count > 0)
            {
                CellType type = cards[0].Conf.cell_type;

                // Iterates backwards so RemoveAt does not skip entries. For types [A, B, A], group
                // A removes index 2 and then index 0, leaving [B] for the next pass.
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

                // Turns the tip off on every UI card, not only the ones turned on, before moving
                // to the next type.
                foreach (GUIFightCard uiCard in gui.uiCardList)
                {
                    uiCard.ToggleCellTip(false, type);
                }
            }

            gui.uiBoardMask.Show();

            Tutorial.End();
        }
    }
}
