/*
 * Plays idle animations on random board cells from a per-frame Update. The first call only sets a
 * time; each time that passes plays one or two idle animations and sets the next time 2 +
 * Rand.Random() * 2 seconds later.
 */
using UnityEngine;

namespace Dravonix.Unity
{
    public class SlimeRandomAnimationMan
    {
        public bool enabled;

        private readonly GUIBoard board;
        private float nextIdleTime;

        public SlimeRandomAnimationMan(GUIBoard board)
        {
            this.board = board;
        }

        public void Update()
        {
            // Zero marks that no time has been set yet.
            if (nextIdleTime == 0)
            {
                ScheduleNextRandomTime();
            }
            else
            {
                if (Time.time > nextIdleTime)
                {
                    PlayRandomAnimation();
                    ScheduleNextRandomTime();
                }
            }
        }

        private void PlayRandomAnimation()
        {
            // Two cells play when Rand.Random() falls below 0.2, otherwise one; both may land on
            // the same cell.
            var playCount = Rand.Random() < 0.2 ? 2 : 1;
            for (var i = 0; i < playCount; ++i)
            {
                PlayIdleOnOneCell();
            }
        }

        private void ScheduleNextRandomTime()
        {
            nextIdleTime = Time.time + 2 + Rand.Random() * 2;
        }

        private void PlayIdleOnOneCell()
        {
            var randomCol = Rand.RandomInt(0, board.Cols);
            var randomRow = Rand.RandomInt(0, board.Rows);
            var cell = board.GetCell(randomRow, randomCol);

            // Empty board slots are skipped.
            if (cell)
            {
                cell.PlayRandomIdleAni();
            }
        }
    }
}
