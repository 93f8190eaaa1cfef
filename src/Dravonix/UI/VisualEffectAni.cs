/*
 * Plays configured fight visual effects as coroutines that a caller yields on. The VisualEffect
 * overload of PlayVisualEffect picks a handler by the runtime type of the config, and group
 * configs loop back into it through SingleEffectInGroup, so groups can nest. Each handler fetches
 * a GameObjectPool by effect name and places pooled objects on the 2D gfx layer or under a 3D
 * scene root. The flag selects a one-shot object, or a persistent object that is added or released
 * under a string key such as "Board(row,col)". Most handlers then wait the configured duration
 * before the next effect starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravonix.Unity;
using UnityEngine;

namespace Dravonix.UI
{
    /// <summary>
    /// Holds no state of its own apart from the GUIFight, so several effect coroutines from one
    /// instance can run at the same time; persistent effects live in gui.uiVisualEffects, not here.
    /// </summary>
    public class VisualEffectAni
    {
        /// <summary>
        /// Supplies the cameras, layers, locator, pools and card and monster views that every
        /// handler reads; it is set once, in the constructor.
        /// </summary>
        private readonly GUIFight gui;

        public VisualEffectAni(GUIFight gui)
        {
            this.gui = gui;
        }

        /// <summary>
        /// Main entry point. The caller resumes only after the chosen handler's coroutine,
        /// including its waits, has finished, because each handler is yielded rather than started
        /// separately.
        /// </summary>
        public IEnumerator PlayVisualEffect(VisualEffect effect)
        {
            // A missing config means there is nothing to play, so the coroutine ends at once
            // without waiting.
            if (effect.effect == null)
            {
                yield break;
            }

            // Under the simplify setting, skippable effects are dropped along with their waits, so
            // a chain of effects spends no time on them.
            if (effect.effect.can_skip && Bean<GameData>.Instance.settings.simplify_visual_effect)
            {
                yield break;
            }

            // The first matching type wins, which matters only if one of these config types
            // derives from another.
            if (effect.effect is ConfVisualEffectOnBoard)
            {
                yield return PlayVisualEffectOnBoard(effect);
            }
            else if (effect.effect is ConfVisualEffectGroup)
            {
                yield return PlayVisualEffectGroup(effect);
            }
            else if (effect.effect is ConfVisualEffectOnPosition)
            {
                yield return PlayVisualEffectOnPosition(effect);
            }
            else if (effect.effect is ConfVisualEffectOnMonster)
            {
                yield return PlayVisualEffectOnMonster(effect);
            }
            else if (effect.effect is ConfVisualEffectOnCard)
            {
                yield return PlayVisualEffectOnCard(effect);
            }
            else if (effect.effect is ConfVisualEffectFly)
            {
                yield return PlayVisualEffectFly(effect);
            }
            else
            {
                // Unknown config subtypes only log and then finish without waiting.
                LogMan.Warning("Cannot Play Visual Effect: " + effect.effect);
            }
        }

        /// <summary>
        /// Convenience overload for callers that have only an effect id and some targets. An id of
        /// 0 means no effect. The given cards, monsters and cells become the target sets, the
        /// source sets are empty, and the flag is the enum's default value.
        /// </summary>
        public IEnumerator PlayVisualEffect(
            int effectId,
            DataIndexSet cards = default(DataIndexSet),
            DataIndexSet monsters = default(DataIndexSet),
            DataCellPosSet cells = default(DataCellPosSet))
        {
            if (effectId == 0)
            {
                yield break;
            }

            // The result is not checked here; a null config is caught by the null check in the
            // VisualEffect overload, which ends playback.
            var confVisualEffect = Config.Get<ConfVisualEffect>(effectId);
            var visualEffectFlag = default(VisualEffect.Flag);
            var sourceCells = default(DataCellPosSet);
            var targetCells = cells;
            var sourceCards = default(DataIndexSet);
            var targetCards = cards;
            var sourceMonsters = new DataIndexSet();
            var e = new VisualEffect(
                confVisualEffect, visualEffectFlag, sourceCells, targetCells, sourceCards, targetCards, sourceMonsters, monsters);
            yield return PlayVisualEffect(e);
        }

        /// <summary>
        /// Maps a card slot of the 3D card list into gfx-layer local space. The card's local point
        /// goes to world space through cardList, then to screen space through the 3D UI camera,
        /// back to world space through the 2D UI camera, and finally into gfxLayer's local frame.
        /// ShowCard2D repeats this chain inline.
        /// </summary>
        public Vector3 GetCard2DPos(int cardIndex)
        {
            return gui.gfxLayer.transform.InverseTransformPoint(
                gui.ui2DCamera.ScreenToWorldPoint(
                    gui.ui3DCamera.WorldToScreenPoint(
                        gui.cardList.transform.TransformPoint(
                            gui.uiCardList.GetCardPos(cardIndex)))));
        }

        /// <summary>
        /// Spawns a named effect on the 2D gfx layer at a local position, and does nothing when no
        /// pool exists for that name. Nothing waits on the object. Its lifetime is left to
        /// DeferredDellocOnInactive rather than to a timed DeferredDelloc as in the other handlers.
        /// </summary>
        public void PlayGfxOn2D(string effect_name, Vector3 pos)
        {
            GameObjectPool pool = gui.uiVisualEffects.GetPool(effect_name);
            if (pool == null)
            {
                return;
            }

            GameObject go = pool.Alloc().DeferredDellocOnInactive(pool);
            // The parent is set before the local transform values, so the position is read in
            // gfx-layer space. Activation comes last, so the effect starts already in place.
            go.transform.parent = gui.gfxLayer.transform;
            go.transform.localPosition = pos;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
        }

        /// <summary>
        /// Runs a group's children either all at once or one after another. Each child goes through
        /// SingleEffectInGroup, so its delay and any nesting apply. The group is then padded with a
        /// wait so that it lasts at least group.duration. A group type other than these two runs no
        /// children but is still padded.
        /// </summary>
        private IEnumerator PlayVisualEffectGroup(VisualEffect effect)
        {
            ConfVisualEffectGroup group = effect.effect as ConfVisualEffectGroup;
            if (group == null)
            {
                yield break;
            }

            switch (group.type)
            {
                case ConfVisualEffectGroup.VisualEffectGroupType.VISUAL_EFFECT_GROUP_PARALLEL:
                    // The Select is lazy, so each child coroutine is created only when Co.Parallel
                    // enumerates it.
                    yield return
                        Co.Parallel(
                            group.visualeffects.Select(e => SingleEffectInGroup(effect, e)));
                    break;
                case ConfVisualEffectGroup.VisualEffectGroupType.VISUAL_EFFECT_GROUP_SEQUENTIAL:
                    // Each child starts only after the previous child's coroutine has ended, so a
                    // child's delay counts from that end.
                    foreach (var visualeffect in group.visualeffects)
                    {
                        yield return SingleEffectInGroup(effect, visualeffect);
                    }
                    break;
            }

            // The padding comes from configured durations, not from measured time. Example:
            // parallel children of 0.5+1.0 and 0+2.0 give 2.0; with group.duration 3.0 the group
            // then waits 1.0 more. A result of zero or less adds no wait.
            var durationLeft = group.duration - GetSubEffectDuration(group);
            if (durationLeft > 0.0f)
            {
                yield return new WaitForSeconds(durationLeft);
            }
        }

        /// <summary>
        /// Estimates the children's running time from config alone. Each child counts as its delay
        /// plus its effect's duration, or plus 0 when the id resolves to nothing. A parallel group
        /// takes the largest child, a sequential group the sum: children of 1.5 and 2.0 give 2.0 in
        /// parallel and 3.5 in sequence. A child that is itself a group counts its own configured
        /// duration, not its children's.
        /// </summary>
        private static float GetSubEffectDuration(ConfVisualEffectGroup group)
        {
            var subDuration = 0.0f;
            foreach (var sub in group.visualeffects)
            {
                var subEffect = Config.Get<ConfVisualEffect>(sub.effect_id);
                var effectDuration = sub.delay + (subEffect != null ? subEffect.duration : 0.0f);
                switch (group.type)
                {
                    case ConfVisualEffectGroup.VisualEffectGroupType.VISUAL_EFFECT_GROUP_PARALLEL:
                        if (subDuration < effectDuration)
                        {
                            subDuration = effectDuration;
                        }
                        break;
                    case ConfVisualEffectGroup.VisualEffectGroupType.VISUAL_EFFECT_GROUP_SEQUENTIAL:
                        subDuration += effectDuration;
                        break;
                }
            }
            return subDuration;
        }

        /// <summary>
        /// Waits the child's delay, resolves the child's config id, and then plays it with the
        /// parent's flag and all six target sets, so the child acts on the same cells, cards and
        /// monsters as its group.
        /// </summary>
        private IEnumerator SingleEffectInGroup(VisualEffect e, ConfVisualEffectGroup.VisualEffect effect)
        {
            if (effect.delay > 0.0f)
            {
                yield return new WaitForSeconds(effect.delay);
            }

            var eff = Config.Get<ConfVisualEffect>(effect.effect_id);
            // The child goes through the public entry point, so the skip check and type dispatch
            // apply to it too, and a child that is a group recurses.
            yield return PlayVisualEffect(new VisualEffect(eff, e.flag, e.sourceCells, e.targetCells, e.sourceCards, e.cards, e.sourceMonsters, e.monsters));
        }

        /// <summary>
        /// Needs at least one source or target cell and a pool; a missing pool is logged. The board
        /// type picks which cells receive an object, and each object is placed through
        /// ShowBoardGfxEffect. An unknown type logs and ends without waiting.
        /// </summary>
        private IEnumerator PlayVisualEffectOnBoard(VisualEffect effect)
        {
            ConfVisualEffectOnBoard eff = effect.effect as ConfVisualEffectOnBoard;

            if (eff == null)
            {
                yield break;
            }

            if ((!effect.sourceCells.Any()) && (!effect.targetCells.Any()))
            {
                yield break;
            }

            GameObjectPool pool = gui.uiVisualEffects.GetPool(eff.effect_name);
            if (pool == null)
            {
                LogMan.Warning("Cannot find visual effect " + eff.effect_name);
                yield break;
            }

            switch (eff.type)
            {
                case ConfVisualEffectOnBoard.VisualEffectOnBoardType.VISUAL_EFFECT_ON_BOARD_TARGET_CELL:
                    OnBoardTargetCells(effect, pool, eff);
                    break;
                case ConfVisualEffectOnBoard.VisualEffectOnBoardType.VISUAL_EFFECT_ON_BOARD_SOURCE_CELL:
                    OnBoardSourceCell(effect, pool, eff);
                    break;
                case ConfVisualEffectOnBoard.VisualEffectOnBoardType.VISUAL_EFFECT_ON_BOARD_SOURCE_AND_TARGET_CELL:
                    OnBoardSourceAndTargetCell(effect, pool, eff);
                    break;
                case ConfVisualEffectOnBoard.VisualEffectOnBoardType.VISUAL_EFFECT_ON_BOARD_SELECTED_COLUMN:
                    OnBoardSelectedCellColumn(effect, pool, eff);
                    break;
                case ConfVisualEffectOnBoard.VisualEffectOnBoardType.VISUAL_EFFECT_ON_BOARD_SELECTED_ROW:
                    OnBoardSelectedCellRow(effect, pool, eff);
                    break;
                default:
                    LogMan.Warning("Unknown ConfVisualEffectOnBoard.type: " + eff.type);
                    yield break;
            }

            // RemovePersist returns at once, while play-once and add wait eff.duration before the
            // caller continues.
            if (effect.flag == VisualEffect.Flag.PlayOnce || effect.flag == VisualEffect.Flag.AddPersist)
            {
                yield return new WaitForSeconds(eff.duration);
            }
        }

        /// <summary>
        /// Places one effect for a whole row. It uses the first source cell, or the first target
        /// cell when there are no source cells; the check at the top of PlayVisualEffectOnBoard
        /// guarantees that one of the two sets is non-empty. The position is the locator's point
        /// for column 3 of that row. The key uses the cell's own row and column.
        /// </summary>
        private void OnBoardSelectedCellRow(VisualEffect effect, GameObjectPool pool, ConfVisualEffectOnBoard eff)
        {
            DataCellPos cellPos = effect.sourceCells.Any() ? effect.sourceCells.First() : effect.targetCells.First();
            Vector2 pos = gui.locator.GetCellPos(cellPos.Row, 3);
            ShowBoardGfxEffect(
                pool, effect, pos,
                string.Format("Board({0},{1})", cellPos.Row, cellPos.Col), eff.alive_time);
        }

        /// <summary>
        /// Places the column effect midway between rows 2 and 3 of the chosen column by averaging
        /// two locator points: for example, (100,40) and (100,-40) give (100,0). Its key
        /// "Board.Col(c)" is separate from the per-cell keys.
        /// </summary>
        private void OnBoardSelectedCellColumn(VisualEffect effect, GameObjectPool pool, ConfVisualEffectOnBoard eff)
        {
            DataCellPos cellPos = effect.sourceCells.Any() ? effect.sourceCells.First() : effect.targetCells.First();

            Vector2 pos =
                (gui.locator.GetCellPos(2, cellPos.Col)
                 + gui.locator.GetCellPos(3, cellPos.Col)) / 2.0f;

            ShowBoardGfxEffect(
                pool, effect, pos,
                String.Format("Board.Col({0})", cellPos.Col), eff.alive_time);
        }

        /// <summary>
        /// Places one effect per source cell, each at its own locator point and keyed by its own
        /// cell.
        /// </summary>
        private void OnBoardSourceCell(VisualEffect effect, GameObjectPool pool, ConfVisualEffectOnBoard eff)
        {
            foreach (var cellPos in effect.sourceCells)
            {
                ShowBoardGfxEffect(
                    pool, effect, gui.locator.GetCellPos(cellPos),
                    string.Format("Board({0},{1})", cellPos.Row, cellPos.Col), eff.alive_time);
            }
        }

        /// <summary>
        /// Places one effect per target cell; otherwise it works the same way as OnBoardSourceCell.
        /// </summary>
        private void OnBoardTargetCells(VisualEffect effect, GameObjectPool pool, ConfVisualEffectOnBoard eff)
        {
            foreach (var cellPos in effect.targetCells)
            {
                ShowBoardGfxEffect(
                    pool, effect, gui.locator.GetCellPos(cellPos),
                    string.Format("Board({0},{1})", cellPos.Row, cellPos.Col), eff.alive_time);
            }
        }

        private void OnBoardSourceAndTargetCell(VisualEffect effect, GameObjectPool pool, ConfVisualEffectOnBoard eff)
        {
            // Union drops duplicates by DataCellPos equality, so a cell found in both sets gets
            // one object rather than two under the same key.
            var cells = effect.sourceCells.Union(effect.targetCells);
            foreach (var cellPos in cells)
            {
                ShowBoardGfxEffect(
                    pool, effect, gui.locator.GetCellPos(cellPos),
                    string.Format("Board({0},{1})", cellPos.Row, cellPos.Col), eff.alive_time);
            }
        }

        /// <summary>
        /// Applies the flag for one board object. PlayOnce shows a pooled object for aliveTime
        /// through the gfx layer. AddPersist allocates a static effect under posKey and shows it at
        /// pos. RemovePersist releases the object stored under posKey. Unknown flags only log.
        /// </summary>
        private void ShowBoardGfxEffect(
            GameObjectPool pool, VisualEffect effect, Vector2 pos, string posKey, float aliveTime)
        {
            switch (effect.flag)
            {
                case VisualEffect.Flag.PlayOnce:
                    gui.uiGfxLayer.ShowObjectFromPool(pool, pos, aliveTime);
                    break;
                case VisualEffect.Flag.AddPersist:
                case VisualEffect.Flag.RemovePersist:
                    // Only one effect can playing in a cell each time
                    // Because the static effect is keyed by the cell pos (row,col)
                    if (effect.flag == VisualEffect.Flag.AddPersist)
                    {
                        GameObject go = gui.uiVisualEffects.AllocStaticEffect(pool, posKey);
                        gui.uiGfxLayer.ShowAtPos(go, pos);
                    }
                    else
                    {
                        // Release finds the object by pool and key, so the remove config must
                        // resolve to the same effect name and cells that the add used.
                        gui.uiVisualEffects.ReleaseStaticEffect(pool, posKey);
                    }
                    break;
                default:
                    LogMan.Warning("Unknown VisualEffect.Flag: " + effect.flag);
                    break;
            }
        }

        /// <summary>
        /// Places one effect at a fixed spot chosen by conf.type rather than at cards or monsters.
        /// Persistent effects are keyed by the position type, so there is one persistent effect per
        /// type and pool. Removal ends at once; the other flags wait conf.duration.
        /// </summary>
        private IEnumerator PlayVisualEffectOnPosition(VisualEffect effect)
        {
            var conf = effect.effect as ConfVisualEffectOnPosition;
            if (conf == null)
            {
                yield break;
            }

            var pool = gui.uiVisualEffects.GetPool(conf.effect_name);
            if (pool == null)
            {
                yield break;
            }

            Vector3 position;
            Transform root;
            // The position is resolved before the flag is checked, so this lookup also runs for
            // removal.
            LocatePosition(conf.type, out position, out root);

            GameObject go;
            switch (effect.flag)
            {
                case VisualEffect.Flag.PlayOnce:
                    go = pool.Alloc().DeferredDelloc(pool, conf.alive_time);
                    break;
                case VisualEffect.Flag.AddPersist:
                    go = gui.uiVisualEffects.AllocStaticEffect(pool, "Position(" + conf.type + ")");
                    break;
                case VisualEffect.Flag.RemovePersist:
                    gui.uiVisualEffects.ReleaseStaticEffect(pool, "Position(" + conf.type + ")");
                    yield break;
                default:
                    LogMan.Warning("Unknown VisualEffect.Flag: " + effect.flag);
                    yield break;
            }

            // Parenting under root first means that the position, rotation and scale below are all
            // in root's local space.
            go.transform.parent = root;
            go.transform.localPosition = position;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);

            yield return new WaitForSeconds(conf.duration);
        }

        /// <summary>
        /// Turns a position type into a parent transform and a local position. The 2D types parent
        /// to the gfx layer, and the 3D centre type parents to the current dungeon scene root at
        /// its origin. An unknown type calls Global.Fail and returns a null root.
        /// </summary>
        private void LocatePosition(
            ConfVisualEffectOnPosition.VisualEffectOnPositionType pos,
            out Vector3 position, out Transform root)
        {
            switch (pos)
            {
                // The board centre is the midpoint of locator cells (2,3) and (3,3).
                case ConfVisualEffectOnPosition.VisualEffectOnPositionType.VISUAL_EFFECT_ON_POSITION_2D_BOARD:
                    root = gui.gfxLayer.transform;
                    var p0 = gui.locator.GetCellPos(2, 3);
                    var p1 = gui.locator.GetCellPos(3, 3);
                    position = (p0 + p1) / 2.0f;
                    position.z = 0.0f;
                    break;
                // The card-slot centre is the midpoint of locator card slots 2 and 3.
                case ConfVisualEffectOnPosition.VisualEffectOnPositionType.VISUAL_EFFECT_ON_POSITION_2D_CARD_SLOT:
                    root = gui.gfxLayer.transform;
                    var cp0 = gui.locator.GetCardPos(2);
                    var cp1 = gui.locator.GetCardPos(3);
                    position = (cp0 + cp1) / 2.0f;
                    position.z = 0.0f;
                    break;
                // The fight panel's origin, expressed relative to the 2D camera through
                // GameObjectUtil.GetRelativePos.
                case ConfVisualEffectOnPosition.VisualEffectOnPositionType.VISUAL_EFFECT_ON_POSITION_2D_CENTER:
                    root = gui.gfxLayer.transform;
                    position = GameObjectUtil.GetRelativePos(
                        gui.uiFightPanel.transform, gui.ui2DCamera.transform, Vector3.zero);
                    position.z = 0.0f;
                    break;
                // The centre of the HP slider's absolute widget bounds from NGUIMath, brought into
                // the fight panel's local space.
                case ConfVisualEffectOnPosition.VisualEffectOnPositionType.VISUAL_EFFECT_ON_POSITION_2D_HEALTHBAR:
                    root = gui.gfxLayer.transform;
                    position = gui.uiFightPanel.transform.InverseTransformPoint(
                        NGUIMath.CalculateAbsoluteWidgetBounds(gui.uiPlayerHpBar.slider.transform).center);
                    position.z = 0.0f;
                    break;
                // The attack store's origin is taken to world space and then into the fight
                // panel's local space.
                case ConfVisualEffectOnPosition.VisualEffectOnPositionType.VISUAL_EFFECT_ON_POSITION_2D_ATTACK_STORE:
                    root = gui.gfxLayer.transform;
                    position = gui.fightPanel.transform.InverseTransformPoint(
                        gui.uiAttackStore.transform.TransformPoint(Vector3.zero));
                    position.z = 0.0f;
                    break;
                // Projects the point on the 3D UI camera's near clip plane straight ahead of it to
                // screen space. That point then goes back through the 2D camera into fight-panel
                // space, which gives the 2D point over the centre of the 3D view.
                case ConfVisualEffectOnPosition.VisualEffectOnPositionType.VISUAL_EFFECT_ON_POSITION_2D_SCENE_CENTER:
                    root = gui.gfxLayer.transform;
                    // Assigning to a Vector2 drops the screen depth, so ScreenToWorldPoint
                    // receives a z of 0.
                    Vector2 screenPos = gui.ui3DCamera.WorldToScreenPoint(
                        gui.ui3DCamera.transform.position + gui.ui3DCamera.transform.forward * gui.ui3DCamera.nearClipPlane);
                    position = gui.uiFightPanel.transform.InverseTransformPoint(gui.ui2DCamera.ScreenToWorldPoint(screenPos));
                    break;
                case ConfVisualEffectOnPosition.VisualEffectOnPositionType.VISUAL_EFFECT_ON_POSITION_3D_CENTER:
                    root = gui.dungeonSceneMan.currentScene.root.transform;
                    position = Vector3.zero;
                    break;
                default:
                    Global.Fail("Not a valid VisualEffectOnPositionType: " + pos);
                    root = null;
                    position = Vector3.zero;
                    break;
            }
        }

        /// <summary>
        /// Needs a source or target monster and a pool. The 2D and 3D types place one object per
        /// filtered monster. The close-up type plays the shared close-up scene for the first source
        /// monster. Any other type does nothing.
        /// </summary>
        private IEnumerator PlayVisualEffectOnMonster(VisualEffect effect)
        {
            var conf = effect.effect as ConfVisualEffectOnMonster;
            if (conf == null)
            {
                yield break;
            }

            if (!effect.sourceMonsters.Any() &&
                !effect.monsters.Any())
            {
                yield break;
            }

            var pool = gui.uiVisualEffects.GetPool(conf.effect_name);
            if (pool == null)
            {
                yield break;
            }

            switch (conf.type)
            {
                case ConfVisualEffectOnMonster.VisualEffectOnMonsterType.VISUAL_EFFECT_ON_MONSTER_2D:
                case ConfVisualEffectOnMonster.VisualEffectOnMonsterType.VISUAL_EFFECT_ON_MONSTER_3D:
                    yield return ShowMonsterEffect(conf, effect, pool);
                    break;
                case ConfVisualEffectOnMonster.VisualEffectOnMonsterType.VISUAL_EFFECT_ON_MONSTER_3D_CLOSE_UP:
                    yield return ShowMonster3DCloseUp(conf, effect, pool);
                    break;
            }
        }

        /// <summary>
        /// Plays only once; a persistent flag logs and ends. Without a source monster it shows
        /// nothing, even when target monsters exist. It stages the current model of the first
        /// source monster through ShowCloseUp.
        /// </summary>
        private IEnumerator ShowMonster3DCloseUp(
            ConfVisualEffectOnMonster conf,
            VisualEffect effect,
            GameObjectPool pool)
        {
            if (effect.flag != VisualEffect.Flag.PlayOnce)
            {
                LogMan.Warning("VisualEffectOnCard3D#" + conf.id + " cannot played as a static effect");
                yield break;
            }

            if (!effect.sourceMonsters.Any())
            {
                yield break;
            }

            GUIMonster monster = gui.dungeonSceneMan.currentScene.GetMonster(effect.sourceMonsters.First());
            yield return ShowCloseUp(pool, monster.Data.CurrentModel, conf.alive_time, conf.duration);
        }

        /// <summary>
        /// For each monster kept by conf.FilterMonsters, places a pooled object under the root
        /// chosen by CalcPosAndRoot. RemovePersist releases the key "Monster(index)" and skips
        /// placement, and an unknown flag logs and skips that monster. The wait happens once for
        /// all monsters, not once per monster, and not for removal.
        /// </summary>
        private IEnumerator ShowMonsterEffect(
            ConfVisualEffectOnMonster conf, VisualEffect effect, GameObjectPool pool)
        {
            var monsters = conf.FilterMonsters(effect);
            foreach (var monster in monsters)
            {
                Transform root;
                Vector3 pos;
                Quaternion rot;
                CalcPosAndRoot(conf.type, monster, out root, out pos, out rot);

                GameObject go;
                switch (effect.flag)
                {
                    case VisualEffect.Flag.PlayOnce:
                        go = pool.Alloc().DeferredDelloc(pool, conf.alive_time);
                        break;
                    case VisualEffect.Flag.AddPersist:
                        go = gui.uiVisualEffects.AllocStaticEffect(pool, "Monster(" + monster + ")");
                        break;
                    case VisualEffect.Flag.RemovePersist:
                        gui.uiVisualEffects.ReleaseStaticEffect(pool, "Monster(" + monster + ")");
                        continue;
                    default:
                        LogMan.Warning("Unknown VisualEffect.Flag: " + effect.flag);
                        continue;
                }

                go.transform.parent = root;
                go.transform.localPosition = pos;
                go.transform.localRotation = rot;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
            }

            if (effect.flag == VisualEffect.Flag.PlayOnce || effect.flag == VisualEffect.Flag.AddPersist)
            {
                yield return new WaitForSeconds(conf.duration);
            }
        }

        /// <summary>
        /// For 2D, the locator's monster point is taken from fight-panel space to world space and
        /// then into gfx-layer space, with no rotation. For 3D, the object goes under the scene
        /// root and takes the monster's localPosition and localRotation as they are. Other types
        /// get a null root.
        /// </summary>
        private void CalcPosAndRoot(
            ConfVisualEffectOnMonster.VisualEffectOnMonsterType type, int index,
            out Transform root, out Vector3 pos, out Quaternion rot)
        {
            var monster = gui.dungeonSceneMan.currentScene.GetMonster(index);
            switch (type)
            {
                case ConfVisualEffectOnMonster.VisualEffectOnMonsterType.VISUAL_EFFECT_ON_MONSTER_2D:
                    root = gui.gfxLayer.transform;
                    pos = gui.gfxLayer.transform.InverseTransformPoint(
                            gui.uiFightPanel.transform.TransformPoint(
                                gui.locator.CalcMonsterPos(index)));
                    rot = Quaternion.identity;
                    break;
                case ConfVisualEffectOnMonster.VisualEffectOnMonsterType.VISUAL_EFFECT_ON_MONSTER_3D:
                    root = gui.dungeonSceneMan.currentScene.root.transform;
                    pos = monster.transform.localPosition;
                    rot = monster.transform.localRotation;
                    break;
                default:
                    root = null;
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    break;
            }
        }

        /// <summary>
        /// Needs a source or target card and a pool. The 2D type places one object per card, and
        /// the close-up type plays on the model of the first source card.
        /// </summary>
        private IEnumerator PlayVisualEffectOnCard(VisualEffect effect)
        {
            var conf = effect.effect as ConfVisualEffectOnCard;
            if (conf == null)
            {
                yield break;
            }

            if (!effect.sourceCards.Any() && !effect.cards.Any())
            {
                yield break;
            }

            var pool = gui.uiVisualEffects.GetPool(conf.effect_name);
            if (pool == null)
            {
                yield break;
            }

            switch (conf.type)
            {
                case ConfVisualEffectOnCard.VisualEffectOnCardType.VISUAL_EFFECT_ON_CARD_2D:
                    yield return ShowCard2D(conf, effect, pool);
                    break;
                case ConfVisualEffectOnCard.VisualEffectOnCardType.VISUAL_EFFECT_ON_CARD_3D_CLOSE_UP:
                    yield return ShowCard3DCloseUp(conf, effect, pool);
                    break;
            }
        }

        /// <summary>
        /// Has the same play-once and source-card requirements as the monster close-up. The model
        /// name comes from the config of the first source card.
        /// </summary>
        private IEnumerator ShowCard3DCloseUp(
            ConfVisualEffectOnCard conf,
            VisualEffect effect,
            GameObjectPool pool)
        {
            if (effect.flag != VisualEffect.Flag.PlayOnce)
            {
                LogMan.Warning("VisualEffectOnCard3D#" + conf.id + " cannot played as a static effect");
                yield break;
            }

            if (!effect.sourceCards.Any())
            {
                yield break;
            }

            GUIFightCard card = gui.uiCardList.GetCard(effect.sourceCards.First());
            yield return ShowCloseUp(pool, card.Data.Conf.model, conf.alive_time, conf.duration);
        }

        /// <summary>
        /// Shared close-up routine for cards and monsters. It marks the previous single-model
        /// resources for release before requesting the new model's bundle and its dependencies,
        /// then runs LoadAndUnload and clones the model under the close-up scene. After that it
        /// plays the stand clip, shows the scene, spawns the effect, switches to the AoE clip,
        /// waits duration, hides the scene and cleans up.
        /// </summary>
        private IEnumerator ShowCloseUp(GameObjectPool pool, string model, float aliveTime, float duration)
        {
            GUIFightCardCloseUpScene closeup = gui.uiCardCloseUpScene;

            Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.SingleModel);

            string path = BundlePath.GetByName(model);
            Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(
                path, ResourceMan.Reason.SingleModel);
            Bean<ResourceMan>.Instance.LoadAndUnload();

            var monster = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(path);

            // If the clone fails, the coroutine ends before the scene is shown, so no effect
            // object is taken from the pool.
            if (monster == null)
            {
                LogMan.Warning("Cannot Load of model" + model + ", skip the close up animation");
                yield break;
            }

            monster.transform.parent = closeup.monsterRoot;
            monster.transform.localPosition = Vector3.zero;
            monster.transform.localRotation = Quaternion.identity;
            monster.transform.localScale = Vector3.one;

            // The two ErrorBehaviour arguments choose how lookup problems are logged; a null
            // result only means that both clips are skipped.
            var monsterAni = monster.GetComponentInChildrenEx<Animation>(ErrorBehaviour.LogError, ErrorBehaviour.LogWarn);

            // A clip is played only when the Animation component has it, which the indexer check
            // confirms.
            string animName = Config.cardconst.stand_animation;
            if (monsterAni != null && monsterAni[animName] != null)
            {
                monsterAni.Play(animName);
            }

            // The effect object is taken only after the show-scene coroutine has finished, so the
            // effect starts on a visible scene.
            yield return gui.ShowCloseUpScene();

            // This object is returned explicitly with pool.Dealloc at the end rather than through
            // DeferredDelloc.
            var gfx = pool.Alloc();
            gfx.transform.parent = closeup.gfxRoot;
            gfx.transform.localPosition = Vector3.zero;
            gfx.transform.localRotation = Quaternion.identity;
            gfx.transform.localScale = Vector3.one;
            gfx.SetActive(true);

            animName = Config.fightani.model_aoe_animation;
            if (monsterAni != null && monsterAni[animName] != null)
            {
                monsterAni.Play(animName);
            }

            yield return new WaitForSeconds(duration);

            yield return gui.HideCloseUpScene();

            // The clone is destroyed rather than pooled, and the effect object goes back to its
            // pool only after the scene is hidden.
            GameObject.Destroy(monster);
            pool.Dealloc(gfx);
        }

        /// <summary>
        /// Puts an effect on each card in the union of source and target cards, mapping each slot
        /// into gfx-layer space with the same camera chain as GetCard2DPos. A card found in both
        /// sets gets one object. Persistent effects are keyed "Card(index)".
        /// </summary>
        private IEnumerator ShowCard2D(ConfVisualEffectOnCard conf, VisualEffect effect, GameObjectPool pool)
        {
            var cards = effect.sourceCards.Union(effect.cards);
            foreach (var card in cards)
            {
                var pos = gui.gfxLayer.transform.InverseTransformPoint(
                    gui.ui2DCamera.ScreenToWorldPoint(
                        gui.ui3DCamera.WorldToScreenPoint(
                            gui.cardList.transform.TransformPoint(
                                gui.uiCardList.GetCardPos(card)))));

                GameObject go;
                switch (effect.flag)
                {
                    case VisualEffect.Flag.PlayOnce:
                        go = pool.Alloc().DeferredDelloc(pool, conf.alive_time);
                        break;
                    case VisualEffect.Flag.AddPersist:
                        go = gui.uiVisualEffects.AllocStaticEffect(pool, "Card(" + card + ")");
                        break;
                    case VisualEffect.Flag.RemovePersist:
                        gui.uiVisualEffects.ReleaseStaticEffect(pool, "Card(" + card + ")");
                        continue;
                    default:
                        LogMan.Warning("Unknown VisualEffect.Flag: " + effect.flag);
                        continue;
                }

                go.transform.parent = gui.gfxLayer.transform;
                go.transform.localPosition = pos;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
            }

            yield return new WaitForSeconds(conf.duration);
        }

        /// <summary>
        /// Fly effects play only once. The coroutine builds every from-to pair with GetPaths and
        /// launches one tweened object per pair. It then waits fly.duration whatever the tween
        /// times are, and an unknown speed mode launches nothing but still waits.
        /// </summary>
        private IEnumerator PlayVisualEffectFly(VisualEffect effect)
        {
            if (gui == null)
            {
                yield break;
            }

            var fly = effect.effect as ConfVisualEffectFly;
            if (fly == null)
            {
                yield break;
            }

            if (effect.flag != VisualEffect.Flag.PlayOnce)
            {
                LogMan.Warning("VisualEffectFly#" + fly.id + " cannot played as a static effect");
                yield break;
            }

            var pool = gui.uiVisualEffects.GetPool(fly.effect_name);
            if (pool == null)
            {
                yield break;
            }

            // The sequence is lazy and is only enumerated inside PlayBySpeed or PlayByTime.
            var paths = GetPaths(effect, fly, gui);

            switch (fly.speed)
            {
                case ConfVisualEffectFly.VisualEffectFlySpeed.VISUAL_EFFECT_FLY_SPEED_SAME:
                    PlayBySpeed(paths, fly, pool);
                    break;
                case ConfVisualEffectFly.VisualEffectFlySpeed.VISUAL_EFFECT_FLY_SPEED_KEEP_TIME:
                    PlayByTime(paths, fly, pool);
                    break;
            }

            yield return new WaitForSeconds(fly.duration);
        }

        /// <summary>
        /// Keep-time mode: every path tweens over fly.fly_time, so longer paths move faster and all
        /// of them land together.
        /// </summary>
        private void PlayByTime(IEnumerable<PathPos> paths, ConfVisualEffectFly fly, GameObjectPool pool)
        {
            foreach (var p in paths)
            {
                PlaySingle(p, fly.fly_time, fly, pool);
            }
        }

        /// <summary>
        /// Same-speed mode: the longest path takes fly_time and every path moves at that speed, so
        /// shorter paths arrive earlier. Example: lengths 100 and 50 with fly_time 0.5 give a speed
        /// of 200 and times of 0.5 and 0.25. No paths means nothing is launched.
        /// </summary>
        private void PlayBySpeed(IEnumerable<PathPos> paths, ConfVisualEffectFly fly, GameObjectPool pool)
        {
            // The sequence is materialised once because it is read twice, once by Max and once by
            // the loop.
            var ps = paths as PathPos[] ?? paths.ToArray();
            if (ps.Length == 0)
            {
                return;
            }
            var maxLength = ps.Max(x => (x.from - x.to).magnitude);
            var speed = maxLength / fly.fly_time;
            foreach (var p in ps)
            {
                PlaySingle(p, (p.from - p.to).magnitude / speed, fly, pool);
            }
        }

        /// <summary>
        /// Spawns one flying object at p.from on the gfx layer and tweens its local position to
        /// p.to over the given time. A null object from the pool skips this path.
        /// </summary>
        private void PlaySingle(
            PathPos p, float time, ConfVisualEffectFly fly, GameObjectPool pool)
        {
            var go = pool.Alloc().DeferredDelloc(pool, fly.alive_time);
            if (go == null)
            {
                return;
            }

            go.transform.parent = gui.gfxLayer.transform;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            // The start position is set before the tween begins, so the movement starts from
            // p.from.
            go.transform.localPosition = p.from;
            TweenPosition.Begin(go, time, p.to);
        }

        /// <summary>
        /// One flight, holding its start and end points in gfx-layer local space as GetPaths builds
        /// them.
        /// </summary>
        private struct PathPos
        {
            public Vector2 from;
            public Vector2 to;
        }

        /// <summary>
        /// Pairs every from-point with every to-point, so 2 sources and 3 targets give 6 paths.
        /// Both ends are mapped from fight-panel space into gfx-layer space with GetRelativePos.
        /// The to-list is rebuilt for each from-point.
        /// </summary>
        private IEnumerable<PathPos> GetPaths(VisualEffect p, ConfVisualEffectFly fly, GUIFight gui)
        {
            foreach (var fromPos in GetPosList(fly.from, p, gui))
            {
                foreach (var toPos in GetPosList(fly.to, p, gui))
                {
                    yield return new PathPos()
                    {
                        from = gui.gfxLayer.transform.GetRelativePos(gui.uiFightPanel.transform, fromPos),
                        to = gui.gfxLayer.transform.GetRelativePos(gui.uiFightPanel.transform, toPos),
                    };
                }
            }
        }

        /// <summary>
        /// Lists raw locator points for one end of a fly path. The single-point cases give at most
        /// one point, preferring a source over a target. The "all" cases list sources first, then
        /// only the targets not already among the sources. A position value not handled here gives
        /// no points, and therefore no paths.
        /// </summary>
        private static IEnumerable<Vector2> GetPosList(ConfVisualEffectFly.VisualEffectFlyPosition pos, VisualEffect p, GUIFight gui)
        {
            switch (pos)
            {
                case ConfVisualEffectFly.VisualEffectFlyPosition.VISUAL_EFFECT_FLY_POSITION_TARGET_CELL:
                    foreach (var cellPos in p.targetCells)
                    {
                        yield return gui.locator.GetCellPos(cellPos.Row, cellPos.Col);
                    }
                    break;
                case ConfVisualEffectFly.VisualEffectFlyPosition.VISUAL_EFFECT_FLY_POSITION_SOURCE_CELL:
                    foreach (var cellPos in p.sourceCells)
                    {
                        yield return gui.locator.GetCellPos(cellPos.Row, cellPos.Col);
                    }
                    break;
                // Unlike the target-cell case, this yields at most one point.
                case ConfVisualEffectFly.VisualEffectFlyPosition.VISUAL_EFFECT_FLY_POSITION_FIRST_TARGET_CELL:
                    // An empty targetCells gives no position; the IsValid check only filters an
                    // invalid first cell.
                    if (!p.targetCells.Any())
                    {
                        break;
                    }
                    var c = p.targetCells.First();
                    if (c.IsValid)
                    {
                        yield return gui.locator.GetCellPos(c.Row, c.Col);
                    }
                    break;
                case ConfVisualEffectFly.VisualEffectFlyPosition.VISUAL_EFFECT_FLY_POSITION_SOURCE_CARD:
                    if (p.sourceCards.Any() || p.cards.Any())
                    {
                        int cardIndex = p.sourceCards.Any() ? p.sourceCards.First() : p.cards.First();
                        yield return gui.locator.GetCardPos(cardIndex);
                    }
                    break;
                case ConfVisualEffectFly.VisualEffectFlyPosition.VISUAL_EFFECT_FLY_POSITION_ALL_CARD:
                    foreach (var card in p.sourceCards)
                    {
                        yield return gui.locator.GetCardPos(card);
                    }
                    // Except also removes repeats within p.cards, so each remaining target card is
                    // listed once.
                    foreach (var card in p.cards.Except(p.sourceCards))
                    {
                        yield return gui.locator.GetCardPos(card);
                    }
                    break;
                case ConfVisualEffectFly.VisualEffectFlyPosition.VISUAL_EFFECT_FLY_POSITION_ALL_MONSTER:
                    foreach (var monster in p.sourceMonsters)
                    {
                        // Monster positions are returned as raw locator values, like the other
                        // cases; GetPaths maps them into gfx-layer space.
                        yield return gui.locator.CalcMonsterPos(monster);
                    }
                    // Targets that are also sources were already listed above and are left out
                    // here.
                    foreach (var monster in p.monsters.Except(p.sourceMonsters))
                    {
                        yield return gui.locator.CalcMonsterPos(monster);
                    }
                    break;
                case ConfVisualEffectFly.VisualEffectFlyPosition.VISUAL_EFFECT_FLY_POSITION_SOURCE_MONSTER:
                    if (p.sourceMonsters.Any() || p.monsters.Any())
                    {
                        int monsterIndex = p.sourceMonsters.Any()
                                               ? p.sourceMonsters.First()
                                               : p.monsters.First();
                        yield return gui.locator.CalcMonsterPos(monsterIndex);
                    }
                    break;
                // Gives exactly one point, whatever targets the effect has.
                case ConfVisualEffectFly.VisualEffectFlyPosition.VISUAL_EFFECT_FLY_POSITION_PLAYER_HP_BAR:
                    yield return gui.locator.CalcHpBarPos();
                    break;
            }
        }
    }
}
