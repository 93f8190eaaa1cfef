/*
 * Tests the board rules through a running fight. Each test starts a FightTestKit fight, sets the
 * board from row strings, swaps or casts through FightServer, and inspects the steps of the
 * returned ActionResult. Other tests check the weighted drop draw, the pairing of drop sources and
 * targets, the sync visitor, the reset of a board with no moves, which board a fight opens on, and
 * bomb chains. Tests that start a fight call Server.Exit at the end so the next start finds none.
 */
using System.Collections.Generic;
using Dravonix;
using Xunit;

namespace Dravonix.Tests
{
    /// <summary>
    /// The board rules as a swap or a skill in a running fight meets them. Boards are written
    /// row 0 (bottom) first; '.' is a filler pattern with no three in a line.
    /// </summary>
    [Collection("Fight")]
    public class FightBoardRuleTests
    {
        /// <summary>
        /// Read through Bean each time, so it is always whichever FightServer instance is current.
        /// </summary>
        private static FightServer Server { get { return Bean<FightServer>.Instance; } }

        /// <summary>
        /// The arguments are rows, the two swapped positions, then the expected removed count,
        /// join-4, join-5 and cross styles. In the first case, "RRGR" with (0,2) and (0,3) swapped
        /// becomes R R R G: three removed and no style.
        /// </summary>
        [Theory]
        // three in row 0
        [InlineData(new[] { "RRGR" }, 0, 2, 0, 3, 3, 0, 0, 0)]
        // four in row 0 (the red at (1,2) comes down)
        [InlineData(new[] { "RRGR" }, 0, 2, 1, 2, 4, 1, 0, 0)]
        // five in row 0
        [InlineData(new[] { "RRGRRB" }, 0, 2, 1, 2, 5, 0, 1, 0)]
        // row 0 and column 2 meet at (0,2)
        [InlineData(new[] { "RRGR", "", "..R" }, 0, 2, 0, 3, 5, 0, 0, 1)]
        public void SwapRemovesTheMatchAndItsStyle(string[] rows, int r1, int c1, int r2, int c2, int removed, int join4, int join5, int cross)
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 2 }));
            FightTestKit.SetBoard(rows);
            DataCellPos p1 = new DataCellPos(r1, c1), p2 = new DataCellPos(r2, c2);
            // Before the swap the board has no match, so every removed cell counted below comes
            // from the swap.
            Assert.False(BoardScanner.CheckBoardRemovable(FightTestKit.Fight.board));
            Assert.True(Server.CanMoveCell(p1, p2));

            ActionResult result = Server.MoveCell(p1, p2);

            // Only the first StepRemoveCells is counted, which is the swap's own match and not any
            // later cascade.
            Assert.Equal(removed, FightTestKit.Steps<StepRemoveCells>(result)[0].RemovedCells.Count);
            List<StepRemoveStyle> styles = FightTestKit.Steps<StepRemoveStyle>(result);
            // With no style step, each style count is taken as 0.
            Assert.Equal(join4, styles.Count > 0 ? styles[0].styleJoin4 : 0);
            Assert.Equal(join5, styles.Count > 0 ? styles[0].styleJoin5 : 0);
            Assert.Equal(cross, styles.Count > 0 ? styles[0].styleCross : 0);
            Server.Exit();
        }

        [Fact]
        public void SwapWithoutMatchIsRefused()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 2 }));
            FightTestKit.SetBoard();

            // The filler board makes no line from this swap.
            Assert.Equal(BoardSwapState.NotSwapable, Server.CheckSwapable(new DataCellPos(0, 0), new DataCellPos(0, 1)));
            Assert.False(Server.CanMoveCell(new DataCellPos(0, 0), new DataCellPos(0, 1)));
            // (2,2) is not beside (0,0).
            Assert.False(Server.CanMoveCell(new DataCellPos(0, 0), new DataCellPos(2, 2)));
            Server.Exit();
        }

        [Fact]
        public void RemovedCellsAreRefilledFromAbove()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 2 }));
            FightTestKit.SetBoard("RRGR");
            DataBoard board = FightTestKit.Fight.board;

            ActionResult result = Server.MoveCell(new DataCellPos(0, 2), new DataCellPos(0, 3));

            Assert.NotEmpty(FightTestKit.Steps<StepDropAndGenerateCells>(result));
            // After the refill, no cell on the board is left empty.
            Assert.Equal(0, board.Filter(CellType.CELL_TYPE_EMPTY).Count);
            Server.Exit();
        }

        [Fact]
        public void DropDrawSkipsTypesWithNoWeight()
        {
            FightTestKit.Init();
            ConfBoard conf = new ConfBoard();
            // Only green is given a drop weight.
            conf.drop_type_weight[CellType.CELL_TYPE_GREEN] = 1;
            FightRandomMan random = new FightRandomMan();
            random.Start(7);

            // Begin and End bracket the single draw made with a random source seeded with 7.
            BoardDropProbability.Instance.Begin(conf, new PlayerPropertyChangeMap());
            DataCell cell = BoardDropProbability.Instance.Rand(random);
            BoardDropProbability.Instance.End();

            // Red comes first but has no weight; no state has weight, so the first (normal) stays.
            Assert.Equal(CellType.CELL_TYPE_GREEN, cell.type);
            Assert.Equal(CellState.CELL_STATE_NORMAL, cell.state);
        }

        [Fact]
        public void DropsKeepEachSourceWithItsOwnTarget()
        {
            // The two groups are in different columns. The expected list shows the drops come out
            // in group order, each source paired with its own target.
            StepDropAndGenerateCells step = StepDropAndGenerateCells.Create(new List<CellDropGroup> {
                new CellDropGroup { posFrom = new DataCellPos(4, 1), posTo = new DataCellPos(2, 1) },
                new CellDropGroup { posFrom = new DataCellPos(3, 2), posTo = new DataCellPos(2, 2) },
            }, new DataCellPosSet(), null);

            List<string> drops = new List<string>();
            foreach (StepDropAndGenerateCells.Item d in step.Drops)
            {
                drops.Add(d.from + ">" + d.to);
            }
            Assert.Equal(new[] { "[4, 1]>[2, 1]", "[3, 2]>[2, 2]" }, drops);
        }

        [Fact]
        public void SyncAppliesDropsOfAStepWithNoNewCells()
        {
            FightTestKit.Init();
            SyncDataStepVisitor sync = new SyncDataStepVisitor();
            // The visitor takes its board from the fight's start step.
            FightTestKit.Steps<StepStartDungeon>(FightTestKit.Start(FightTestKit.Dungeon(new[] { 2 })))[0].Accept(sync);
            sync.Board.SetCell(0, 0, CellType.CELL_TYPE_GREEN, CellState.CELL_STATE_NORMAL);
            // Green sits at the bottom of column 0 with red above it. The drop moves the red from
            // (1,0) down to (0,0).
            sync.Board.SetCell(1, 0, CellType.CELL_TYPE_RED, CellState.CELL_STATE_NORMAL);
            StepDropAndGenerateCells step = StepDropAndGenerateCells.Create(new List<CellDropGroup> {
                new CellDropGroup { posFrom = new DataCellPos(1, 0), posTo = new DataCellPos(0, 0) },
            }, new DataCellPosSet(), null);

            step.Accept(sync);

            // No new cells were given, so generateCells is null, yet the drop is still applied.
            Assert.Null(step.generateCells);
            Assert.Equal(CellType.CELL_TYPE_RED, sync.Board.GetCell(0, 0).type);
            Server.Exit();
        }

        [Fact]
        public void BoardWithoutMovesIsReset()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 2 }));
            CellType[] types = {
                CellType.CELL_TYPE_RED, CellType.CELL_TYPE_GREEN, CellType.CELL_TYPE_BLUE,
                CellType.CELL_TYPE_YELLOW, CellType.CELL_TYPE_PURPLE, CellType.CELL_TYPE_LIFE,
            };
            DataBoard board = FightTestKit.Fight.board;
            for (int r = 0; r < board.RowCount; r++)
            {
                for (int c = 0; c < board.ColCount; c++)
                {
                    // Index (3r+c)%6 gives a row six different types and shifts the next row by
                    // three. Column 0 reads R, Y, R, Y and so on, so no three match and NeedReset
                    // must be true.
                    board.SetCell(r, c, types[(3 * r + c) % 6], CellState.CELL_STATE_NORMAL);
                }
            }
            Assert.True(BoardScanner.NeedReset(board));
            FightTestKit.Fight.player.cardList[0].skillcd = 0;

            ActionResult result = Server.CastSkill(0, new DataCellPos(0, 0));

            // Exactly one reset step is expected. Afterwards the board has a move again and holds
            // no ready match.
            Assert.Single(FightTestKit.Steps<StepResetBoard>(result));
            Assert.False(BoardScanner.NeedReset(board));
            Assert.False(BoardScanner.CheckBoardRemovable(board));
            Server.Exit();
        }

        [Fact]
        public void FightOpensOnTheDungeonBoardBeforeItsResetBoards()
        {
            FightTestKit.Init();
            ConfBoard board1 = Config.Get<ConfBoard>(1);
            // Board 2 is added only when the config lacks it, so later runs in the same process
            // reuse the one added first. It shares board 1's weight tables.
            if (Config.Get<ConfBoard>(2, false) == null)
            {
                // Board 1 with five rows, only for the reset list below.
                Config.boards.Add(2, new ConfBoard(5, 7) { id = 2, init_type_weight = board1.init_type_weight, init_state_weight = board1.init_state_weight,
                    drop_type_weight = board1.drop_type_weight, drop_state_weight = board1.drop_state_weight });
            }
            ConfDungeon dungeon = Config.Get<ConfDungeon>(1);
            int[] resetIds = dungeon.reset_board_ids;
            // dungeon 1's config row is shared, so its reset list is replaced only for this start
            // and restored in finally.
            dungeon.reset_board_ids = new[] { 2 };
            try
            {
                FightTestKit.Start(FightTestKit.Dungeon(new[] { 2 }));
            }
            finally
            {
                dungeon.reset_board_ids = resetIds;
            }

            // The row count equals board 1's rather than the five rows of board 2, so the fight
            // opens on the dungeon's own board.
            Assert.Equal(board1.row_count, FightTestKit.Fight.board.RowCount);
            Server.Exit();
        }

        [Fact]
        public void MatchedBombExplodesItsNeighbours()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 2 }));
            FightTestKit.SetBoard("RRGR");
            // The red at (0,1) becomes a bomb and is part of the three-red line the swap makes.
            FightTestKit.Fight.board.SetCell(0, 1, CellType.CELL_TYPE_RED, CellState.CELL_STATE_BOMB);

            ActionResult result = Server.MoveCell(new DataCellPos(0, 2), new DataCellPos(0, 3));

            List<StepRemoveSpecialCells> special = FightTestKit.Steps<StepRemoveSpecialCells>(result);
            Assert.NotEmpty(special);
            bool bombed = false;
            foreach (StepRemoveSpecialCells.RemoveStyleGroup group in special[0])
            {
                if (group.trigger.state == CellState.CELL_STATE_BOMB)
                {
                    bombed = true;
                    // (1,1), directly above the bomb, must be in the bomb's group.
                    Assert.True(group.cells.Contains(new DataCellPos(1, 1)));
                }
            }
            Assert.True(bombed);
            Server.Exit();
        }

        [Fact]
        public void BombAnyReachedByABombLeavesOutItsOwnTakenCell()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 2 }));
            FightTestKit.SetBoard("RRGR");
            FightTestKit.Fight.board.SetCell(0, 1, CellType.CELL_TYPE_RED, CellState.CELL_STATE_BOMB);
            // The bomb at (0,1) reaches a BOMB_ANY cell placed directly above it.
            FightTestKit.Fight.board.SetCell(1, 1, CellType.CELL_TYPE_BOMB_ANY, CellState.CELL_STATE_NORMAL);

            ActionResult result = Server.MoveCell(new DataCellPos(0, 2), new DataCellPos(0, 3));

            bool chained = false;
            foreach (StepRemoveSpecialCells step in FightTestKit.Steps<StepRemoveSpecialCells>(result))
            {
                foreach (StepRemoveSpecialCells.RemoveStyleGroup group in step)
                {
                    if (group.trigger.type == CellType.CELL_TYPE_BOMB_ANY)
                    {
                        chained = true;
                        // The group triggered by BOMB_ANY leaves out (1,1), the cell it stands on.
                        Assert.False(group.cells.Contains(new DataCellPos(1, 1)));
                    }
                }
            }
            Assert.True(chained);
            Server.Exit();
        }
    }
}
