/*
 * Runs the config command-line programs against a temp ConfigFolder and checks what they leave
 * behind. ConfigGen turns XML into binary config plus patched copies. ConfigCodeGen writes
 * serializer sources only into its output folder. GameConfigValidator flags a reference to a
 * missing monster and skips a duplicate id. Results are read back through ConfigSerializer, file
 * contents or collected log lines.
 */
using System;
using System.IO;
using System.Linq;
using Dravonix;
using Xunit;

namespace Dravonix.Tests
{
    [Collection("Config")]
    public class ConfigProgramTests
    {
        [Fact]
        public void ConfigGenWritesBinaryConfigAndPatchedCopies()
        {
            using (var dir = new ConfigFolder())
            {
                // serverconst is copied from the repository's data folder. Its server address is
                // checked later in the patch output.
                dir.Write("config/serverconst.xml", File.ReadAllText(ConfigFolder.RepoFolder("data/config/serverconst.xml")));
                dir.Write("config/battles.xml", ConfigFolder.Battles(ConfigFolder.Battle(1, 1, 2, 0.5f)));
                dir.Write("patch/battles.xml", ConfigFolder.Battles(ConfigFolder.Battle(2, 1, 3, 0.5f)));

                // The arguments are the revision, the config root, the folder holding patch tables
                // and the folder for the patched output.
                ConfigGen.Main(new[] { "r7", dir.Root, dir.Path("patch"), dir.Path("patchout") });

                Assert.StartsWith("rev\nr7\nserializer\n", File.ReadAllText(dir.Path("bin/config.rev")));
                Assert.Equal(File.ReadAllText(dir.Path("bin/config.rev")), File.ReadAllText(dir.Path("patchout/config.rev")));
                Assert.True(File.Exists(dir.Path("configexport/enums.xml")));

                ConfigSerializer.ReadStaticFields(typeof(Config), new[] { dir.Path("bin") }, DravonixDataFormat.DATA_FORMAT_CODEGEN);
                Assert.Equal("r7", Config.version.rev);
                // bin holds only battle 1, so the patch's battle 2 did not reach the main output.
                Assert.Equal(new[] { 1 }, Config.battles.Values.Select(b => b.id).ToArray());

                // The patch replaces only its own table.
                ConfigSerializer.ReadStaticFields(typeof(Config), new[] { dir.Path("patchout") }, DravonixDataFormat.DATA_FORMAT_CODEGEN);
                // serverconst.xml was never written to patch/, yet reading patchout alone still
                // yields its address. So patchout holds every table, with only battles taken from
                // the patch.
                Assert.Equal(new[] { 2 }, Config.battles.Values.Select(b => b.id).ToArray());
                Assert.Equal("127.0.0.1", Config.serverconst.server_list[0].address_list[0].address);
            }
        }

        [Fact]
        public void ConfigCodeGenWritesOnlyIntoItsFolderWhatTheLoaderUses()
        {
            using (var dir = new ConfigFolder())
            {
                var output = dir.Path("generated");
                ConfigCodeGen.Main(new[] { output });

                // Nothing but the output folder exists under Root, so the generator wrote nothing
                // beside it.
                Assert.Empty(Directory.GetFileSystemEntries(dir.Root).Where(p => p != output));
                Assert.True(File.Exists(Path.Combine(output, "GeneratorVersion.cs")));
                Assert.Contains("ConfBattleSerializer.Read(o)", File.ReadAllText(Path.Combine(output, "ObjectDictionary_Int32_ConfBattleSerializer.cs")));
                Assert.Contains("Config.battles = ObjectDictionary_Int32_ConfBattleSerializer.Read(o);", File.ReadAllText(Path.Combine(output, "StaticConfigSerializer.cs")));

                // The map init it writes publishes the same tables as the checked-in one.
                Func<string, string[]> slots = file => File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.StartsWith("StaticTypeDictionary")).OrderBy(l => l).ToArray();
                // Only the StaticTypeDictionary lines are compared, trimmed and sorted, so
                // indentation and order do not matter.
                Assert.Equal(slots(ConfigFolder.RepoFolder("src/Dravonix/Generated/ConfigMapInit.TypeDictionary.cs")), slots(Path.Combine(output, "ConfigMapInit.cs")));
            }
        }

        [Fact]
        public void GameConfigValidatorReportsDanglingReferenceAndDuplicateId()
        {
            using (var dir = new ConfigFolder())
            {
                // The validator reads ../com.jalvano.dravonix.abtest from its working folder.
                dir.Write("com.jalvano.dravonix.abtest/config/monsters.xml", ConfigFolder.Monsters);
                dir.Write("com.jalvano.dravonix.abtest/config/battles.xml", ConfigFolder.Battles(ConfigFolder.Battle(1, 1, 2, 0.5f, 7), ConfigFolder.Battle(2, 1, 2, 0.5f, 99), ConfigFolder.Battle(1, 1, 2, 0.5f, 7)));
                // Making run/ the working folder makes the validator's parent-relative path
                // resolve into Root.
                Directory.CreateDirectory(dir.Path("run"));
                var cwd = Directory.GetCurrentDirectory();
                // The working directory is process-wide, so it is restored in finally even when an
                // assertion fails.
                Directory.SetCurrentDirectory(dir.Path("run"));
                try
                {
                    var warnings = ConfigFolder.CollectWarnings(() => GameConfigValidator.Main(new string[0]));

                    // Battle 2 lists monster 99, while monsters.xml holds only 7.
                    Assert.Contains(warnings, w => w.Contains("battles.xml id = 2") && w.Contains("id=99"));
                    // Battle 1 appears twice, and no row warning for it is expected. The trailing
                    // space keeps ids such as 10 or 12 from matching.
                    Assert.DoesNotContain(warnings, w => w.Contains("battles.xml id = 1 "));
                    // The validator prints the memory log lines that pass its Warning filter.
                    Assert.Contains(LogMan.CopyCurrentMemoryLog(), l => (l.tag & LogMan.Tag.Warning) != 0 && l.msg == "battles/id: duplicate key 1 skipped");
                }
                finally
                {
                    Directory.SetCurrentDirectory(cwd);
                }
            }
        }
    }
}
