/*
 * Explains the leader skill in a fight. With the leader card highlighted, it plays a conversation
 * chosen by the leader's cell type. Autosave stays off and the tutorial open until the finally
 * block restores both.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialLeaderSkillCast : TutorialFightBase
    {
        public TutorialLeaderSkillCast()
        {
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
                Tutorial.ShowMaskHoled(TutorialFightUtil.GetTeamCardBounds(gui, 0));
                DataFightCard leader = Bean<FightServer>.Instance.GetFightPlayer().GetCard(0);
                // A cell type missing from the table falls back to conversation 0.
                int talk = Const.leaderskill_cast_conversation.ContainsKey(leader.Conf.cell_type) ? Const.leaderskill_cast_conversation[leader.Conf.cell_type] : 0;
                yield return Tutorial.PlayWholeConversation(talk);
                Tutorial.HideMask();
            }
            finally
            {
                Tutorial.End();
                gui.AutoSave = true;
            }
        }
    }
}
