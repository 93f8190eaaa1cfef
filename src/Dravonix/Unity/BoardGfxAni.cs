/*
 * Turns board events into visuals: each helper hides the affected cells and spawns pooled effect
 * objects in the effects layer, at the screen position the locator gives for a board position.
 * Pools are picked from the factory by cell type or state. PlayAniAtBoardPos is the shared path
 * that places an object and hands its lifetime to the layer, one second unless given.
 */
using Dravonix.UI;
using UnityEngine;

namespace Dravonix.Unity
{
    internal static class BoardGfxAni
    {
        public static void ShowCellsRemoveEffect(GUIBoard uiBoard, GUIFightGFXLayer uiGfxLayer,
            FightElementLocator locator, DataCellPosSet cells)
        {
            foreach (var pos in cells)
            {
                var targetPos = new DataCellPos(pos.Row, pos.Col);
                var cell = uiBoard.GetCell(targetPos);
                // Positions with no cell on the board are skipped, so no effect plays there.
                if (cell != null)
                {
                    cell.Hide();
                    // Two effects can stack on one cell: one picked by its type and one by its
                    // state.
                    PlayCellStandardRemoveAniAtPos(uiGfxLayer, locator, cell.cellType, targetPos);
                    PlayCellStateRemoveAniAtPos(uiGfxLayer, locator, cell.cellState, targetPos);
                }
            }
        }

        public static void ShowGroupRemoveBurnEffect(GUIBoard uiBoard, GUIFightGFXLayer gfxLayer,
            FightElementLocator locator, DataCellPosSet cells)
        {
            foreach (var cellPos in cells)
            {
                var cell = uiBoard.GetCell(cellPos);
                if (cell != null)
                {
                    cell.Hide();
                    PlayBurnedAniAtPos(gfxLayer, locator, cellPos);
                }
            }
        }

        public static void ShowShockEffect(GUIBoard uiBoard, GUIFightGFXLayer uiGfxLayer,
            FightElementLocator locator, DataCellPosSet cells)
        {
            foreach (var cellPos in cells)
            {
                var cell = uiBoard.GetCell(cellPos);
                if (cell != null)
                {
                    cell.Hide();
                    ShockCellShockEffectAtPos(uiGfxLayer, locator, cell.cellType, cellPos);
                }
            }
        }

        public static void HideAllComboEffects(GUIFight gui)
        {
            gui.uiFightPanel.HideCombo();
        }

        public static void ShowCellMoney(GUIFightGFXLayer uiGfxLayer, FightElementLocator locator, DataCellPos pos, int money)
        {
            var pool = uiGfxLayer.uiFactory.poolMoney;
            // The money object goes back to the pool 3 seconds after it is taken.
            var gameObject = pool.Alloc().DeferredDelloc(pool, 3.0f);

            var posInParent = locator.GetCellPos(pos);
            gameObject.SetActive(true);
            // Parenting comes first so that localPosition is measured in the layer's space, where
            // the locator's coordinates apply.
            gameObject.transform.SetParentEx(uiGfxLayer.transform);
            gameObject.transform.localPosition = posInParent;
            
            // The tweener is looked up on the child named number and added there if absent, so a
            // pooled object keeps the one added on its first use.
            var tweener = gameObject.transform.FindChildComponent<NumberTweener>("number");
            if (!tweener)
            {
                var go = gameObject.transform.Find("number").gameObject;
                if (go)
                {
                    tweener = go.AddComponent<NumberTweener>();
                }
            }

            if (tweener)
            {
                // The count rises from half the amount to the full amount; with integer division,
                // 7 starts at 3 and 100 starts at 50.
                tweener.Init(money/2, money, Config.fightani.time_for_money_number, true);
            }
        }

        private static void ShockCellShockEffectAtPos(GUIFightGFXLayer uiGfxLayer,
            FightElementLocator locator, CellType cellType, DataCellPos cellPos)
        {
            var pool = uiGfxLayer.uiFactory.GetCellShockPool(cellType);
            // A cell type without a shock pool shows nothing.
            if (pool != null)
            {
                // Shock effects last half a second, shorter than the one-second default.
                PlayAniAtBoardPos(uiGfxLayer, locator, pool, cellPos, 0.5f);
            }
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static void PlayAniAtBoardPos(GUIFightGFXLayer uiGfxLayer, FightElementLocator locator,
            GameObjectPool pool, DataCellPos pos, float timeToDestroy = 1.0f)
        {
            var gfxPos = locator.GetCellPos(pos);
            uiGfxLayer.ShowObjectFromPool(pool, gfxPos, timeToDestroy);
        }

        public static void PlayBombAniAtPos(GUIFightGFXLayer gfxLayer, FightElementLocator locator, DataCellPos pos)
        {
            PlayAniAtBoardPos(gfxLayer, locator, gfxLayer.uiFactory.poolBomb, pos);
        }

        public static void PlayBurnedAniAtPos(GUIFightGFXLayer gfxLayer, FightElementLocator locator, DataCellPos pos)
        {
            PlayAniAtBoardPos(gfxLayer, locator, gfxLayer.uiFactory.poolBurned, pos);
        }

        private static void PlayCellStandardRemoveAniAtPos(GUIFightGFXLayer uiGfxLayer, FightElementLocator locator,
            CellType cellType, DataCellPos cellPos)
        {
            var pool = uiGfxLayer.uiFactory.GetCellRemoveEffectPool(cellType);
            if (pool != null)
            {
                PlayAniAtBoardPos(uiGfxLayer, locator, pool, cellPos);
            }
        }

        private static void PlayCellStateRemoveAniAtPos(GUIFightGFXLayer uiGfxLayer,
            FightElementLocator locator, CellState state, DataCellPos cellPos)
        {
            GameObjectPool pool = null;
            // Only the freeze state has a removal effect; any other state leaves pool null and
            // plays nothing.
            switch (state)
            {
                case CellState.CELL_STATE_FREEZE:
                    pool = uiGfxLayer.uiFactory.poolFreeze;
                    break;
            }
            
            if (pool != null)
            {
                PlayAniAtBoardPos(uiGfxLayer, locator, pool, cellPos);
            }
        }
    }
}
