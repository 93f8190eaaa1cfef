/*
 * Drives the opening of a dungeon fight. StartDungeonAni sets the animating flag, puts the panels
 * into their pre-animation state and hides the cells; AfterStartDungeonAni then plays the status
 * panel and fight panel animations one after the other, and ShowBoardAndCards reveals the board.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
    public static class FightGuiAni
    {
        public static bool animating;

        public static void StartDungeonAni(GUIFight gui)
        {
            animating = true;
            gui.uiFightPanel.BeforeStartDungeonAnim();
            gui.uiCardList.BeforeStartDungeonAnim();
            gui.uiBoard.HideAllCells();
            gui.uiCardStatusPanel.BeforeEnterDungeon();
        }

        public static IEnumerator AfterStartDungeonAni(GUIFight gui)
        {
            yield return gui.uiCardStatusPanel.EnterDungeonAnim();
            yield return gui.uiFightPanel.StartDungeonAnim();
        }

        public static IEnumerator ShowBoardAndCards(GUIFight gui)
        {
            yield return Co.Parallel(gui.uiBoard.PlayBoardShowAnimation(DataCellPosSet.All), Delay(gui));
        }

        private static IEnumerator Delay(GUIFight gui)
        {
            // The card list starts 0.5 seconds after the board reveal begins, so the two overlap.
            yield return new WaitForSeconds(0.5f);
            yield return gui.uiCardList.StartDungeonAnim();
        }
    }
}
