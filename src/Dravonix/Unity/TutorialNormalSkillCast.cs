/*
 * An optional tutorial that, while any card skill is ready, runs the skill-cast step for the first
 * ready card, then writes user data. Satisfy and the loop share IndexOfCardSkill, which scans the
 * six card slots in order.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public class TutorialNormalSkillCast : TutorialFightBase
    {
        public TutorialNormalSkillCast()
        {
        }

        public override bool Satisfy()
        {
            return IndexOfCardSkill(Bean<SceneFight>.Instance.GetGui()) >= 0;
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
            GUIFight gui = Bean<SceneFight>.Instance.GetGui();
            if (gui == null)
                yield break;

            try
            {
                Tutorial.Begin();
                gui.AutoSave = false;
                int index = IndexOfCardSkill(gui);
                // The index is looked up again after every cast, so a skill that became ready in
                // the meantime is covered too; the loop ends only when no slot reports a ready
                // skill.
                while (index >= 0)
                {
                    yield return StepCardSkill(gui, index, null, false, false, 0, 0);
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

        /// <summary>
        /// Returns the lowest slot from 0 to 5 whose card and card data exist and whose skill is
        /// ready, or -1 if there is none. For example, with slots 2 and 4 ready it returns 2. A
        /// null GUI also gives -1.
        /// </summary>
        int IndexOfCardSkill(GUIFight gui)
        {
            if (gui == null)
                return -1;
            for (int i = 0; i < 6; ++i)
            {
                GUIFightCard card = gui.uiCardList.GetCard(i);
                if (card != null && card.Data != null && card.Data.IsCardSkillReady())
                    return i;
            }
            return -1;
        }
    }
}
