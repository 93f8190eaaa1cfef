/*
 * Teaches skill casting in the first fight. For each configured card index it waits until that
 * card's skill is ready and runs the skill-cast step with an optional conversation. Afterwards it
 * triggers scripted bomb explosions and monster kills, then writes user data. Satisfy requires
 * every configured index to pass the fight server's cast check.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialFirstSkillCast : TutorialFightBase
    {
        public TutorialFirstSkillCast()
        {
        }

        public override bool Satisfy()
        {
            // All returns true for an empty index list, so an empty configuration satisfies the
            // check.
            return Config.tutorialconst.first_skillcast_indices.All((int index) => Bean<FightServer>.Instance.CanCastSkill(index) == Result.Success);
        }

        public override IEnumerator Play(ConfTutorial conf)
        {
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            try
            {
                Tutorial.Begin();
                gui.AutoSave = false;
                for (int i = 0; i < Const.first_skillcast_indices.Length; ++i)
                {
                    int index = Const.first_skillcast_indices[i];
                    // Conversation ids are paired with indices by position, and an index without
                    // one gets 0; for example, three indices and two ids leave the third index
                    // with 0.
                    int conversation = i < Const.first_skillcast_conversation.Length ? Const.first_skillcast_conversation[i] : 0;
                    yield return TutorialFightUtil.WaitForCardSkillReady(gui, index);
                    yield return StepCardSkill(gui, index, null, true, true, conversation, 0);
                }
                // The fight must accept input again before the bombs explode and again before the
                // monsters are killed, with an extra half second before the bombs.
                yield return TutorialFightUtil.WaitBeforeNextInput(gui);
                yield return new WaitForSeconds(0.5f);
                gui.TutorialExplodeBombs();
                yield return TutorialFightUtil.WaitBeforeNextInput(gui);
                gui.TutorialKillMonsters();
                Bean<UserMan>.Instance.WriteData();
            }
            finally
            {
                Tutorial.End();
                gui.AutoSave = true;
            }
        }
    }
}
