/*
 * Runs fights without a player. BatchedFightSimulator.Main works through each overwrite_config
 * variant, and the test checks the row format of the two result files written for each one.
 * FightSimulator.AutoRun plays a fight on dungeon 1 with card 1's skill and two monsters weakened
 * for the test only. It must end in a win with the server out of the fight.
 */
using System.IO;
using System.Linq;
using Dravonix;
using Xunit;

namespace Dravonix.Tests
{
    /// <summary>
    /// The batch simulator as its README command runs it: one fight per variant in
    /// data/overwrite_config, result files written to the working directory.
    /// </summary>
    [Collection("Fight")]
    public class FightBatchSimulatorTests
    {
        [Fact]
        public void BatchRunWritesResultsForEveryVariant()
        {
            string data = FightTestKit.DataFolder;
            // A fight left open by an earlier test is exited first.
            if (Bean<FightServer>.Instance != null && Bean<FightServer>.Instance.IsInFight())
            {
                Bean<FightServer>.Instance.Exit();
            }
            string output = Path.Combine(Path.GetTempPath(), "dravonix-batch-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(output);
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                // The simulator writes its result files into the working directory, so the temp
                // folder becomes that directory for the run.
                Directory.SetCurrentDirectory(output);
                BatchedFightSimulator.Main(new[] { data });
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }

            // The variant names are the subfolder names of overwrite_config, and each must have
            // produced both files.
            foreach (string variant in Directory.GetDirectories(Path.Combine(data, "overwrite_config")).Select(Path.GetFileName))
            {
                string[] rows = File.ReadAllLines(Path.Combine(output, variant + "_result.txt"));
                Assert.NotEmpty(rows);
                // The first row is a round number followed by 0 and must mention startDungeon.
                Assert.Matches("^\\d+, 0, ", rows[0]);
                Assert.Contains("startDungeon(", rows[0]);
                string[] info = File.ReadAllLines(Path.Combine(output, variant + "_inforesult.txt"));
                Assert.Equal(5, info.Length);
                Assert.StartsWith("nextround, phase", info[0]);
                Assert.StartsWith("Total CellCount: ", info[2]);
                Assert.StartsWith("Total Dmg: ", info[3]);
                Assert.Matches("^finish: (True|False), win: (True|False)$", info[4]);
                // Every row after the start is a swap (1) or a skill (2) of a round within max_round.
                Assert.All(rows.Skip(1), row => Assert.Matches("^\\d+, [12], ", row));
            }
            // The folder is deleted only when every assertion passes, so a failure leaves it
            // behind for inspection.
            Directory.Delete(output, true);
        }

        [Fact]
        public void AutoRunExitsAFightThatASkillEnds()
        {
            FightTestKit.Init();
            ConfCardSkill skill = Config.Get<ConfCardSkill>(1);
            ConfMonster[] monsters = { Config.Get<ConfMonster>(1), Config.Get<ConfMonster>(2) };
            int cooldown = skill.cooldown;
            // The original cooldown and hp values are kept, because these config rows are shared
            // with other tests and the finally block puts them back.
            long[] hps = monsters.Select(m => m.hp).ToArray();
            // Card 1's attack skill, ready from round 1, kills each monster before a swap fills the store.
            skill.cooldown = 0;
            foreach (ConfMonster m in monsters) m.hp = 1;
            try
            {
                new FightSimulator().AutoRun(1, FightTestKit.Team());
            }
            finally
            {
                skill.cooldown = cooldown;
                for (int i = 0; i < monsters.Length; i++) monsters[i].hp = hps[i];
            }

            Assert.True(FightTestKit.Fight.state.IsWin());
            // After AutoRun returns, the server must have left the fight.
            Assert.False(Bean<FightServer>.Instance.IsInFight());
        }
    }
}
