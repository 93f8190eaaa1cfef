/*
 * Sets up one card-view tutorial that is an alert, is shown once, and is already in the visited
 * list. It then checks that TriggerCardView stops escape only after the visited list no longer
 * holds that tutorial. Config.tutorials is replaced with a one-entry table and restored in
 * finally, so other tests keep the loaded config.
 */
using Dravonix.Unity;
using Xunit;

namespace Dravonix.Tests
{
    public class TutorialTriggerTests
    {
        const int TutorialId = 9001;

        static TutorialMan Setup()
        {
            Bean<GameData>.CreateInstance();
            Bean<UserMan>.CreateInstance().OnInit();
            Bean<FightServer>.CreateInstance();
            var history = new DataTutorialHistory();
            history.visitedTutorials.Add(TutorialId);
            Bean<GameData>.Instance.localchange.tutorials = history;
            Config.tutorials = new ObjectDictionary<int, ConfTutorial>();
            Config.tutorials.Add(TutorialId, new ConfTutorial
            {
                id = TutorialId,
                trigger_type = TutorialTrigger.TUTORIAL_TRIGGER_CARD_VIEW,
                show_once = true,
                tutorial = TutorialType.TUTORIAL_TYPE_ALERT,
            });
            return Bean<TutorialMan>.CreateInstance();
        }

        [Fact]
        public void CardViewStartsItsForcedTutorialOnlyWhileNotSeen()
        {
            var saved = Config.tutorials;
            try
            {
                var man = Setup();
                man.TriggerCardView();
                // While the tutorial is marked visited, the trigger starts nothing, so escape is
                // not stopped.
                Assert.False(man.IsTutorialStopEscape());

                // Clearing the visited list lets the same trigger start the tutorial.
                Bean<GameData>.Instance.localchange.tutorials.visitedTutorials.Clear();
                man.TriggerCardView();
                Assert.True(man.IsTutorialStopEscape());
            }
            finally
            {
                Config.tutorials = saved;
            }
        }
    }
}
