/*
 * Defines the defaults for every tutorial: Satisfy is true, IsForced is true and Play ends at
 * once. Subclasses reach the shared SceneTutorial instance through Tutorial, and the tutorial
 * constants config through Const.
 */
using System.Collections;

namespace Dravonix.Unity
{
    public abstract class TutorialBase
    {
        #region particular

        protected SceneTutorial Tutorial
        {
            get { return Bean<SceneTutorial>.Instance; }
        }

        protected ConfTutorialConst Const
        {
            get { return Config.tutorialconst; }
        }

        #endregion

        public virtual bool Satisfy()
        {
            return true;
        }

        public virtual bool IsForced
        {
            get { return true; }
        }

        public virtual IEnumerator Play(ConfTutorial conf)
        {
            yield break;
        }
    }
}
