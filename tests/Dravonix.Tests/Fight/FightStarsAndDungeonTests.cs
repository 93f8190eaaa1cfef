/*
 * Checks the star flags that DataFightStatistics.GetStars gives for dungeon 1 as rounds and
 * removed life cells change. It also checks the score DungeonMan computes from the rounds and the
 * battles DungeonMan generates offline for dungeon 1. Neither test starts a fight; Init only loads
 * the config and creates the beans.
 */
using System.Collections.Generic;
using Dravonix;
using Xunit;

namespace Dravonix.Tests
{
    /// <summary>
    /// Stars and score of dungeon 1 (star 2: at most 15 rounds; star 3: six life cells removed;
    /// score: fewer rounds), and DungeonMan's offline dungeon generation.
    /// </summary>
    [Collection("Fight")]
    public class FightStarsAndDungeonTests
    {
        [Fact]
        public void StarsFollowTheDungeonRequirementsAndScoreTheRounds()
        {
            FightTestKit.Init();
            ConfDungeon dungeon = Config.Get<ConfDungeon>(1);
            DataFightStatistics statistics = new DataFightStatistics();
            statistics.rounds = 12;
            for (int i = 0; i < 5; i++)
            {
                statistics.AddRemoveCells(CellType.CELL_TYPE_LIFE, CellState.CELL_STATE_NORMAL);
            }
            // 12 rounds are within the limit, but five life cells fall short of six, so only Star2
            // is set along with Cleared.
            Assert.Equal(DungeonStatus.Cleared | DungeonStatus.Star2, statistics.GetStars(dungeon));

            // A sixth life cell with state EFFECT_X2 completes star 3. That state is also tallied
            // on its own, once.
            statistics.AddRemoveCells(CellType.CELL_TYPE_LIFE, CellState.CELL_STATE_EFFECT_X2);
            Assert.Equal(DungeonStatus.AllStar, statistics.GetStars(dungeon));
            Assert.Equal(1, statistics.GetRemoveCellState(CellState.CELL_STATE_EFFECT_X2));

            statistics.rounds = 16;
            // At 16 rounds the round limit is exceeded, so star 2 drops while star 3 stays.
            Assert.Equal(DungeonStatus.Cleared | DungeonStatus.Star3, statistics.GetStars(dungeon));
            // Here the score comes out equal to the round count of 16.
            Assert.Equal(16, Bean<DungeonMan>.Instance.CalcFightScore(dungeon, statistics));
        }

        [Fact]
        public void OfflineDungeonHasTheConfiguredBattles()
        {
            FightTestKit.Init();
            Bean<DungeonMan>.Instance.OnInit();
            var param = new DungeonCreateParam { dungeon = new MapDungeon { dungeonid = 1 } };
            long serial = 100;

            DataDungeon generated = Bean<DungeonMan>.Instance.GenerateDungeonLocalDebug(param, ref serial);

            Assert.Equal(1, generated.dungeonId);
            Assert.Equal(2, generated.BattleCount);
            List<int> first = generated.battleAndDrops[0].monsters;
            // The first battle may hold one or two monsters, so only the count range and the id
            // are fixed.
            Assert.InRange(first.Count, 1, 2);
            Assert.All(first, id => Assert.Equal(1, id));
            Assert.Equal(new List<int> { 2 }, generated.battleAndDrops[1].monsters);
            Assert.NotNull(generated.award);
        }
    }
}
