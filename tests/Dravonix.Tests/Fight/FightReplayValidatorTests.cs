/*
 * Plays a short fight, saves its replay, sends it through a Serialize and Deserialize round trip
 * in FightReplay, and gives the result to ClientFightValidator. The unchanged replay must pass
 * with All_Clear. A replay whose first team member's level was changed must report an error.
 * PlayAndSave calls Exit before it returns, so validation starts with no live fight.
 */
using Dravonix;
using Xunit;

namespace Dravonix.Tests
{
    /// <summary>
    /// A fight saved as a replay (XML, as FightReplay writes it) and checked by playing it again.
    /// </summary>
    [Collection("Fight")]
    public class FightReplayValidatorTests
    {
        private static DataFightReplay PlayAndSave()
        {
            FightTestKit.Init();
            FightServer server = Bean<FightServer>.Instance;
            FightTestKit.Start(FightTestKit.Dungeon(new[] { 1 }, new[] { 2 }));
            // Makes at most four best moves and stops early once IsWin reports a win, so the
            // replay ends at the win.
            for (int i = 0; i < 4 && !server.IsWin(); i++)
            {
                DataCellPosPair move = server.FindBestMove();
                server.MoveCell(move.Pos1, move.Pos2);
            }
            DataFightReplay replay = server.SaveReplay();
            server.Exit();
            // The round trip means the validator gets what a stored replay gives back, not the
            // live object.
            return FightReplay.Deserialize(FightReplay.Serialize(replay));
        }

        [Fact]
        public void SavedReplayValidates()
        {
            DataFightReplay replay = PlayAndSave();
            replay.AssetValid();

            FightValidator validator = ClientFightValidator.Validate(replay);

            Assert.False(validator.HasError(), validator.ErrorReason);
            Assert.Equal(FightValidator.ResultFlags.All_Clear, validator.ValidationResult);
        }

        [Fact]
        public void TamperedReplayFails()
        {
            DataFightReplay replay = PlayAndSave();
            // The team was built at level 5, so a saved level of 9 no longer matches the fight the
            // replay records.
            replay.team.members[0].lv = 9;

            FightValidator validator = ClientFightValidator.Validate(replay);

            Assert.True(validator.HasError());
            // Validation must leave FightServer with no fight running, even when validation fails.
            Assert.False(Bean<FightServer>.Instance.IsInFight());
        }
    }
}
