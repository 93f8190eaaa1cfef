/*
 * Coroutines that stage removals by special cells: each plays its beams, bolts or blast and a
 * sound, then shows per-cell removal effects and removes the cells from the board. The two chain
 * coroutines repeat in rounds: after removing, they settle the board, take the cells it reports as
 * the next targets and bolt to those, stopping when none come back or after at most eleven rounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
    using Dravonix.UI;
    internal static partial class SpecialRemoveAni
    {
        public static IEnumerator CastCrossRemove(GUIBoard board, GUIFightAudioPlayer audio, GUIFightGFXLayer gfxLayer,
            FightElementLocator locator, DataCellPos cellPos, DataCellPosSet cells)
        {
            yield return new WaitForSeconds(0.1f);
            var startPos = locator.GetCellPos(cellPos);
            // A belt goes from the cell to each edge it is not already on, with rows 0 and 5 and
            // columns 0 and 6 as the edges; a cell at (0,3) sends three belts, to (5,3), (0,0) and
            // (0,6).
            if (cellPos.Row > 0)
            {
                var endPos = locator.GetCellPos(new DataCellPos(0, cellPos.Col));
                ShowCrossBeltEffect(gfxLayer, startPos, endPos);
            }

            if (cellPos.Row < 5)
            {
                var endPos = locator.GetCellPos(new DataCellPos(5, cellPos.Col));
                ShowCrossBeltEffect(gfxLayer, startPos, endPos);
            }

            if (cellPos.Col > 0)
            {
                var endPos = locator.GetCellPos(new DataCellPos(cellPos.Row, 0));
                ShowCrossBeltEffect(gfxLayer, startPos, endPos);
            }

            if (cellPos.Col < 6)
            {
                var endPos = locator.GetCellPos(new DataCellPos(cellPos.Row, 6));
                ShowCrossBeltEffect(gfxLayer, startPos, endPos);
            }

            audio.PlayCross();
            // The shock plays at once; the removal effects and RemoveCells follow 0.5 seconds
            // later.
            BoardGfxAni.ShowShockEffect(board, gfxLayer, locator, cells);
            yield return new WaitForSeconds(0.5f);
            BoardGfxAni.ShowCellsRemoveEffect(board, gfxLayer, locator, cells);
            board.RemoveCells(cells);
        }

        public static IEnumerator CastScatterChainRemove(GUIBoard board, GUIFightAudioPlayer audio,
            GUIFightGFXLayer gfxLayer, FightElementLocator locator, DataCellPos source, DataCellPosSet cells)
        {
            var sourcePos = locator.GetCellPos(source);
            // destPoses is built by iterating cells in the same order as the loop below, so
            // destPoses[chainer] is the position of the current cell.
            var destPoses = new List<Vector2>();
            foreach (var cellPos in cells)
            {
                destPoses.Add(locator.GetCellPos(cellPos));
            }

            var count = 0;
            // This is a do-while, so one round runs even with no targets: the chain sound plays
            // and the board settles once.
            do
            {
                if (destPoses.Count > 0)
                {
                    using (var tmp = TempList<DataCellPos>.Alloc())
                    {
                        var chainer = 0;
                        foreach (var cellPos in cells)
                        {
                            var dest = destPoses[chainer];
                            ShowChainBoltEffect(gfxLayer, sourcePos, dest);
                            // dest is declared inside the loop, so each deferred call captures its
                            // own position; the spot appears 0.2 seconds after its bolt, as the
                            // wait below ends.
                            Co.DeferredCall(() => PlayChainBoltSpotEffect(gfxLayer, dest), 0.2f);
                            tmp.Add(cellPos);
                            chainer++;
                        }

                        // All bolts of a round fire together and share this single wait.
                        yield return new WaitForSeconds(0.2f);
                        foreach (var cellPos in tmp) //用临时变量是为了在动画期间消除不影响
                        {
                            BoardGfxAni.ShowCellsRemoveEffect(board, gfxLayer, locator, DataCellPosSet.Empty.Add(cellPos));
                            board.RemoveCells(DataCellPosSet.Empty.Add(cellPos));
                        }
                    }
                }

                audio.PlayChain();
                var gotNew = board.SettleAndGiveBirth();
                // The cells the settle step reports become the targets of the next round.
                cells = gotNew.Item1;

                destPoses = new List<Vector2>();
                foreach (var cellPos in cells)
                {
                    destPoses.Add(locator.GetCellPos(cellPos));
                }

                count++;
            } while (count <= (20/2) && (destPoses.Count > 0));
        }

        // ReSharper disable once CyclomaticComplexity
        // ReSharper disable once FunctionComplexityOverflow
        public static IEnumerator CastChainRemove(GUIBoard board, GUIFightAudioPlayer audio, GUIFightGFXLayer gfxLayer,
            FightElementLocator locator, DataCellPos source, DataCellPosSet cells)
        {
            var sourcePos = locator.GetCellPos(source);
            var destPoses = new List<Vector2>();
            foreach (var cellPos in cells)
            {
                destPoses.Add(locator.GetCellPos(cellPos));
            }

            var count = 0;
            do
            {
                if (destPoses.Count > 0)
                {
                    // 消除图标动画
                    using (var tmp = TempList<DataCellPos>.Alloc())
                    {
                        var chainer = 0;
                        foreach (var cellPos in cells)
                        {
                            var dest = destPoses[chainer];
                            // A target in the same screen column as the source gets a vertical
                            // bolt, one in the same screen row a horizontal bolt, and any other a
                            // diagonal one.
                            if (sourcePos.x == dest.x)
                            {
                                ShowChainBoltEffectVert(gfxLayer, sourcePos, dest);
                            }
                            else if (sourcePos.y == dest.y)
                            {
                                ShowChainBoltEffectHoriz(gfxLayer, sourcePos, dest);
                            }
                            else
                            {
                                ShowChainBoltEffect(gfxLayer, sourcePos, dest);
                            }

                            // Unlike the scatter form, each bolt waits for its spot effect before
                            // the next fires, so targets are struck one after another.
                            yield return ShowChainBoltSpotEffect(gfxLayer, dest);

                            tmp.Add(cellPos);
                            chainer++;
                        }

                        foreach (var cellPos in tmp) //用临时变量是为了在动画期间消除不影响
                        {
                            BoardGfxAni.ShowCellsRemoveEffect(board, gfxLayer, locator, DataCellPosSet.Empty.Add(cellPos));
                            board.RemoveCells(DataCellPosSet.Empty.Add(cellPos));
                        }
                    }
                }

                audio.PlayChain();
                var newlyGotCellPoses = board.SettleAndGiveBirth();
                cells = newlyGotCellPoses.Item1;

                destPoses = new List<Vector2>();
                foreach (var cellPos in cells)
                {
                    destPoses.Add(locator.GetCellPos(cellPos));
                }

                count++;
            } while (count <= (20/2) && (destPoses.Count > 0));
        }

        public static IEnumerator CastBombRemove(GUIBoard board, GUIFightAudioPlayer audio, GUIFightGFXLayer gfxLayer,
            FightElementLocator locator, DataCellPos sourcePos, DataCellPosSet cells)
        {
            // The bomb effect and sound start together; 0.05 seconds later the hit cells burn and
            // are removed.
            BoardGfxAni.PlayBombAniAtPos(gfxLayer, locator, sourcePos);
            audio.PlayBomb();

            yield return new WaitForSeconds(0.05f);
            BoardGfxAni.ShowGroupRemoveBurnEffect(board, gfxLayer, locator, cells);
            board.RemoveCells(cells);
        }

        private static void ShowCrossBeltEffect(GUIFightGFXLayer uiGfxLayer, Vector3 startPos, Vector3 endPos)
        {
            PlayFlyCrossBelt(uiGfxLayer, startPos, endPos, 0.2f);
            // The belt flies for 0.2 seconds and the spot is delayed by the same 0.2, so it
            // appears as the belt arrives.
            Co.Start(ShowSpotEffect(uiGfxLayer, endPos, 0.2f));
        }

        private static IEnumerator ShowSpotEffect(GUIFightGFXLayer uiGfxLayer, Vector3 pos, float delay)
        {
            yield return new WaitForSeconds(delay);
            PlayChainBoltSpotEffect(uiGfxLayer, pos);
        }

        private static void PlayFlyCrossBelt(GUIFightGFXLayer uiGfxLayer, Vector2 startPos, Vector2 endPos,
            float timeToFly)
        {
            var pool = uiGfxLayer.uiFactory.poolFlyCrossBelt;
            var go = pool.Alloc();
            FlyAni.FlyObject(uiGfxLayer, FlyAni.FlyPathType.FLY_PATH_STRAIGHT,
                go, startPos, endPos, timeToFly, go1 => go1.DeferredDelloc(pool));
        }
        
        private static void PlayChainBoltSpotEffect(GUIFightGFXLayer uiGfxLayer, Vector2 currentPos)
        {
            var pool = uiGfxLayer.uiFactory.poolThunderBoltSpot;
            // Spot objects go back to the pool half a second after they are taken.
            var go = pool.Alloc().DeferredDelloc(pool, 0.5f);
            uiGfxLayer.ShowAtPos(go, currentPos);
        }
    }
}
