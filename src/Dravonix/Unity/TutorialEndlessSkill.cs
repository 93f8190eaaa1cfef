/*
 * Optional tutorial (IsForced is false) for a dungeon not yet cleared and still in its first three
 * battles (battleIndex below 3), offered while the board holds an emergency cell. It repeatedly
 * points at the first card whose skill is ready. It stops when no card is ready or no emergency
 * cell remains. User data is written only on normal completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialEndlessSkill : TutorialFightBase
    {
        public override bool Satisfy()
        {
            int dungeon = Bean<FightServer>.Instance.GetDungeonId();
            var state = Bean<FightServer>.Instance.GetDungeonState();
            if (Bean<DungeonMan>.Instance.IsCleared(dungeon)
                || state.battleIndex >= 3)
            {
                return false;
            }

            return HasEmergencyCook();
        }

        public override bool IsForced
        {
            get
            {
                return false;
            }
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
                gui.AutoSave = false;

                int index = IndexOfCardSkill(gui);
                // The outer loop moves to the next ready card after each wait. It ends when no
                // card slot has a ready skill or the emergency has cleared.
                while (index >= 0 && HasEmergencyCook())
                {
                    var bound = TutorialFightUtil.GetTeamCardBounds(gui, index);
                    // Disables the mask collider and points a handless arrow at the card, then
                    // redraws the arrow with a hand at the same bounds.
                    Tutorial.SetMaskColliderDisabledAndArrowWithoutHandAt(bound);
                    Tutorial.ShowArrowAt(bound, true);

                    var uiCard = gui.uiCardList.GetCard(index);

                    var wait = TutorialFightUtil.WaitForFightAnimationCheckpoint("CardAttack", 5f);

                    // Polls each frame until the skill is no longer ready, the card is
                    // deactivated, a CardAttack checkpoint arrives (with a 5 s limit in the wait),
                    // or the emergency is gone.
                    while (uiCard.Data.IsCardSkillReady() 
                        && uiCard.gameObject.activeInHierarchy
                        && wait.IsFinished == false
                        && HasEmergencyCook() )
                    {
                        yield return null;
                    }

                    index = IndexOfCardSkill(gui);                   
                }
                Bean<UserMan>.Instance.WriteData();
            }
            finally
            {
                Tutorial.End();
                gui.AutoSave = true;
            }
        }

        private int IndexOfCardSkill(GUIFight gui)
        {
            if (gui == null)
            {
                return -1;
            }

            // Checks card slots 0 to 5 and returns the first with a ready skill, or -1.
            for (int i = 0; i < 6; ++i)
            {
                var card = gui.uiCardList.GetCard(i);
                if (card != null 
                    && card.Data != null
                    && card.Data.IsCardSkillReady() )
                {
                    return i;
                }
            }

            return -1;
        }

        private bool HasEmergencyCook()
        {
            GUIFight gui = SceneFight.Instance.GetGui();
            if (gui == null)
            {
                return false;
            }

            // Visits every board cell and passes the board size to IsEmergency, returning as soon
            // as one cell reports an emergency.
            for (int row = 0; row < gui.uiBoard.Rows; ++row)
            {
                for (int col = 0; col < gui.uiBoard.Cols; ++col)
                {
                    if (gui.uiBoard.GetCellData(row, col).IsEmergency(gui.uiBoard.Rows, gui.uiBoard.Cols))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
