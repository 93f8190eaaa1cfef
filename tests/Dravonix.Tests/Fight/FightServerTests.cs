/*
 * Drives FightServer through FightTestKit on dungeon 1. It checks the steps each ActionResult
 * holds and the state left in GameData's local fight, covering the start, a matching swap, a card
 * skill, a monster turn, a win, and a loss followed by a revive. Two tests call SkillUtil and a
 * buff's property change directly. Every test that calls Start also ends with Exit, so the shared
 * FightServer bean carries no fight into the next test.
 */
using System.Collections.Generic;
using Dravonix;
using Xunit;

namespace Dravonix.Tests
{
    /// <summary>
    /// A fight played through FightServer the way the game and the simulator call it.
    /// </summary>
    [Collection("Fight")]
    public class FightServerTests
    {
        /// <summary>
        /// Read through Bean on each use rather than cached, because Init calls CreateInstance
        /// again for every test.
        /// </summary>
        private static FightServer Server { get { return Bean<FightServer>.Instance; } }

        private static readonly DataCellPos Origin = new DataCellPos(0, 0);

        [Fact]
        public void StartBuildsPlayerBoardAndFirstBattle()
        {
            FightTestKit.Init();
            ActionResult result = FightTestKit.Start(FightTestKit.Dungeon(new[] { 1 }, new[] { 2 }));

            Assert.Single(FightTestKit.Steps<StepStartDungeon>(result));
            Assert.Single(FightTestKit.Steps<StepBattleStart>(result));
            DataLocalFight fight = FightTestKit.Fight;
            Assert.Equal(0, fight.state.battleIndex);
            Assert.Equal(DataDungeonState.State.NotFinished, fight.state.state);
            // In this config, monster 1 starts the first battle with 1500 hp.
            Assert.Equal(1500, fight.state.battle.GetMonster(0).hp);
            // Five level-5 cards of 900 hp each.
            Assert.Equal(4500, fight.player.hpMax);
            Assert.Equal(fight.player.hpMax, fight.player.hp);
            // The starting board must have no match already in place, so nothing is removed before
            // the first move.
            Assert.False(BoardScanner.CheckBoardRemovable(fight.board));
            Server.Exit();
        }

        [Fact]
        public void MatchingSwapRemovesCellsAndFullStoreDamagesMonster()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 1 }));
            // The bottom row is R R G R and SetBoard's pattern fills the rest. Swapping columns 2
            // and 3 makes R R R in columns 0 to 2.
            FightTestKit.SetBoard("RRGR");
            DataLocalFight fight = FightTestKit.Fight;
            // The store is one cell short of full, so the cells removed by this move fill it and
            // its damage reaches the monster in the same move.
            fight.player.storedCells = fight.player.storedMaxCells - 1;

            ActionResult result = Server.MoveCell(new DataCellPos(0, 2), new DataCellPos(0, 3));

            StepRemoveCells removed = FightTestKit.Steps<StepRemoveCells>(result)[0];
            // Exactly the three red cells in columns 0 to 2 of the bottom row are removed, and
            // nothing else.
            Assert.Equal(new DataCellPosSet(new DataCellPos(0, 0)).Add(new DataCellPos(0, 1)).Add(new DataCellPos(0, 2)), removed.RemovedCells);
            List<StepHurtMonster> hurts = FightTestKit.Steps<StepHurtMonster>(result);
            Assert.NotEmpty(hurts);
            Assert.Equal(CellType.CELL_TYPE_RED, hurts[0].damageType);
            Assert.True(fight.state.battle.GetMonster(0).hp < 1500);
            Server.Exit();
        }

        [Fact]
        public void CardSkillRemovesItsRowAndStartsCooldown()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 1 }));
            DataFightCard card = FightTestKit.Fight.player.cardList[1];
            // The card starts with its cooldown running. Setting skillcd to 0 is what makes
            // CanCastSkill return Success.
            Assert.Equal(Result.CastFail_WaitCd, Server.CanCastSkill(1));
            card.skillcd = 0;
            Assert.Equal(Result.Success, Server.CanCastSkill(1));

            // cardList[1] holds card 2, whose skill removes a row. The row of the target position
            // (2, 3) picks row 2.
            ActionResult result = Server.CastSkill(1, new DataCellPos(2, 3));

            Assert.Single(FightTestKit.Steps<StepCastSkill>(result));
            StepSkillRemoveCells removed = FightTestKit.Steps<StepSkillRemoveCells>(result)[0];
            // The count and the row check together show that seven cells were removed, all taken
            // from row 2.
            Assert.Equal(7, removed.cells.Count);
            foreach (DataCellPos pos in removed.cells)
            {
                Assert.Equal(2, pos.Row);
            }
            Assert.Equal(1, card.castCount);
            // A cast counts once, resets skillcd to the card's normal cooldown, and leaves one
            // more cast of the skill.
            Assert.Equal(card.SkillNormalCd, card.skillcd);
            Assert.Equal(1, card.SkillCountLeft());
            Server.Exit();
        }

        [Fact]
        public void MapAffectedAttackPercentageHurtsAMonster()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 1 }));
            DataLocalFight fight = FightTestKit.Fight;
            DataAttackMonsterParameter parameter = new DataAttackMonsterParameter {
                atk = 300, damage_type = SkillDamageType.SKILL_DAMAGE_TYPE_ATK_PERCENTAGE_WITHCHANGE_MAP,
            };

            // With atk 300 and 250 passed in, the expected 750 equals 300 × 250 / 100.
            long damage = SkillUtil.CalcAttackToMonster(fight.board, fight.state.battle.GetMonster(0), parameter, 250);

            Assert.Equal(750, damage);
            Server.Exit();
        }

        [Fact]
        public void AttackBuffOnEveryAttackColourScalesEachColour()
        {
            PlayerPropertyChangeMap map = new PlayerPropertyChangeMap();
            ConfBuffEffectChangeProperty buff = new ConfBuffEffectChangeProperty {
                cell_type = (int)CellType.CELL_TYPE_ANY_ATTACK, percentage = 150,
                change_type = PropertyChangeType.PROPERTY_CHANGE_ATK_PERCENTAGE,
            };

            // CELL_TYPE_ANY_ATTACK must apply the 150 percent to each attack colour. It is checked
            // here on red and on CELL_TYPE_MACTH_ANY_ATTACK.
            buff.ChangePlayerProperty(map);

            Assert.Equal(150, map.attack.GetAtk(CellType.CELL_TYPE_RED));
            Assert.Equal(150, map.attack.GetAtk(CellType.CELL_TYPE_MACTH_ANY_ATTACK));
        }

        [Fact]
        public void MonsterTurnHurtsPlayer()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 2 }));
            DataLocalFight fight = FightTestKit.Fight;
            StepHurtPlayer hurt = null;
            // Makes up to four best moves and stops at the first result that holds a
            // StepHurtPlayer.
            for (int i = 0; i < 4 && hurt == null; i++)
            {
                DataCellPosPair move = Server.FindBestMove();
                List<StepHurtPlayer> hurts = FightTestKit.Steps<StepHurtPlayer>(Server.MoveCell(move.Pos1, move.Pos2));
                hurt = hurts.Count > 0 ? hurts[0] : null;
            }

            Assert.NotNull(hurt);
            Assert.True(hurt.hurt > 0);
            // The player started at full hp, so after this hit hp is hpMax minus the hurt. The
            // monster has acted exactly once.
            Assert.Equal(fight.player.hpMax - hurt.hurt, fight.player.hp);
            Assert.Equal(1, fight.state.battle.GetMonster(0).actionCount);
            Server.Exit();
        }

        [Fact]
        public void KillingTheLastMonsterWinsTheDungeon()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 1 }));
            // The monster is left with 1 hp and card 0's cooldown is cleared. Card 0's attack
            // skill, cast at the origin, then kills the only monster of the only battle.
            FightTestKit.Fight.state.battle.GetMonster(0).hp = 1;
            FightTestKit.Fight.player.cardList[0].skillcd = 0;

            ActionResult result = Server.CastSkill(0, Origin);

            Assert.Single(FightTestKit.Steps<StepDungeonWin>(result));
            Assert.True(Server.IsWin());
            Assert.True(FightTestKit.Fight.IsSuccess());
            Assert.True(FightTestKit.Fight.log.result.win);
            Server.Exit();
        }

        [Fact]
        public void LosingThenReviveResumesTheFight()
        {
            FightTestKit.Init();
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 2 }));
            DataLocalFight fight = FightTestKit.Fight;
            // With hp and hpMax both at 1, any monster hit loses the fight within the eight moves.
            fight.player.hp = 1;
            fight.player.hpMax = 1;
            bool lost = false;
            for (int i = 0; i < 8 && !lost; i++)
            {
                DataCellPosPair move = Server.FindBestMove();
                lost = FightTestKit.Steps<StepDungeonLose>(Server.MoveCell(move.Pos1, move.Pos2)).Count > 0;
            }
            Assert.True(lost);
            Assert.Equal(DataDungeonState.State.Failed, fight.state.state);
            // Revive must restore full hp, set the state back to NotFinished and count exactly one
            // revive.
            Assert.True(Server.CanRevive());

            Server.Revive();

            Assert.Equal(fight.player.hpMax, fight.player.hp);
            Assert.Equal(DataDungeonState.State.NotFinished, fight.state.state);
            Assert.Equal(1, fight.statistics.reviveCount);
            Server.Exit();
        }
    }
}
