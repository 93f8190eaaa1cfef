/*
 * Save tests write a GameData to a temp folder in the codegen format, read it into a new GameData
 * and compare the fields. One test goes through GameDataLoader and also compares the bytes of a
 * second write. The other goes through GameData.Write/Read and the fight info file. xUnit builds a
 * new instance for each test, so each test gets its own folder, and Dispose deletes it.
 */
using System;
using System.IO;
using Xunit;

namespace Dravonix.Tests
{
    public class GameSaveTests : IDisposable
    {
        /// <summary>
        /// The "N" Guid format gives 32 hex digits with no dashes, so each test instance gets a
        /// folder name no other run uses.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "dravonix-save-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The check lets Dispose pass when a test failed before anything was written.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void GameSaveReadsBackWhatWasWritten()
        {
            var data = new GameData();
            data.hasRole = true;
            data.settings.useFakeId = true;
            data.settings.fakeIdentity = "fake-7";
            data.settings.play_music = false;
            data.net.role.id = 42;
            data.net.role.name = "Alys";
            data.net.role.level = 12;
            data.net.role.money = 3400;

            GameDataLoader.WriteFile(data, folder, DravonixDataFormat.DATA_FORMAT_CODEGEN);
            var read = new GameData();
            GameDataLoader.ReadFile(read, folder, DravonixDataFormat.DATA_FORMAT_CODEGEN);

            Assert.True(read.hasRole);
            Assert.True(read.settings.useFakeId);
            Assert.Equal("fake-7", read.settings.fakeIdentity);
            Assert.False(read.settings.play_music);
            Assert.Equal(42L, read.net.role.id);
            Assert.Equal("Alys", read.net.role.name);
            Assert.Equal(12, read.net.role.level);
            Assert.Equal(3400, read.net.role.money);
            // Everything else too: the read save writes the same bytes again.
            string again = folder + "-again";
            try
            {
                GameDataLoader.WriteFile(read, again, DravonixDataFormat.DATA_FORMAT_CODEGEN);
                // Comparing the bytes of game.save from both writes covers every field, including
                // the ones not asserted above.
                Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "game.save")), File.ReadAllBytes(Path.Combine(again, "game.save")));
            }
            finally
            {
                // The "-again" folder sits beside folder rather than inside it, so Dispose would
                // not remove it; the finally block deletes it even when the assertion fails.
                Directory.Delete(again, true);
            }
        }

        [Fact]
        public void LocalFightIsSavedAndRestored()
        {
            var data = new GameData();
            data.localfight.ApplyStartDungeon(new DataDungeon { dungeonId = 1203, fightId = 77 }, null);
            data.localfight.state = new DataDungeonState { battleIndex = 2, round = 5 };
            // The first test hands WriteFile a folder that does not exist yet. Here the folder is
            // made before the direct Write and WriteFightInfo calls.
            Directory.CreateDirectory(folder);

            data.Write(folder, DravonixDataFormat.DATA_FORMAT_CODEGEN);
            data.WriteFightInfo(folder);
            var restored = new GameData();
            restored.Read(folder, DravonixDataFormat.DATA_FORMAT_CODEGEN);
            // ReadFightInfo returns its own record. The asserts below expect it to carry the 1203
            // and 77 given to ApplyStartDungeon.
            DataLocalFightInfo info = restored.ReadFightInfo(folder);

            Assert.True(restored.localfight.IsInFight());
            Assert.Equal(DataLocalFight.Type.Normal, restored.localfight.type);
            Assert.Equal(1203, restored.localfight.dungeon.dungeonId);
            Assert.Equal(2, restored.localfight.state.battleIndex);
            Assert.Equal(5, restored.localfight.state.round);
            Assert.Equal(1203, info.dungeonid);
            Assert.Equal(77, info.fightid);

            // With the fight over and cleared, the fight info file goes away.
            restored.localfight.Clear();
            restored.WriteFightInfo(folder);
            Assert.Null(restored.ReadFightInfo(folder));
        }
    }
}
