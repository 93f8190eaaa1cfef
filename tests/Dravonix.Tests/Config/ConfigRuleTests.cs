/*
 * Checks how Config tables are read, found and judged. A round trip from XML through codegen must
 * give the same XML. Config.Get must find rows, including subclass rows, through their base table.
 * ConfigValidation must report each broken attribute rule per row. RequiredAttribute must treat
 * empty values as missing. The example export must read back without warnings. Locale text files
 * must fill the Locale lookup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dravonix;
using Xunit;

namespace Dravonix.Tests
{
    [Collection("Config")]
    public class ConfigRuleTests
    {
        [Fact]
        public void XmlThenCodegenRoundTripGivesEqualTables()
        {
            using (var dir = new ConfigFolder())
            {
                dir.Write("config/serverconst.xml", File.ReadAllText(ConfigFolder.RepoFolder("data/config/serverconst.xml")));
                dir.Write("config/battles.xml", ConfigFolder.Battles(ConfigFolder.Battle(1, 1, 2, 0.25f, 7), ConfigFolder.Battle(3, 2, 4, 1f)));
                dir.Write("config/giftitems.xml", ConfigFolder.GiftItems);
                dir.ReadConfig();
                ConfigSerializer.WriteStaticFields(typeof(Config), dir.Path("xml1"), DravonixDataFormat.DATA_FORMAT_XML);
                // Both outputs are written from the same loaded tables. bin is then read back over
                // them, and xml2 is written from the result.
                ConfigSerializer.WriteStaticFields(typeof(Config), dir.Path("bin"), DravonixDataFormat.DATA_FORMAT_CODEGEN);

                ConfigSerializer.ReadStaticFields(typeof(Config), new[] { dir.Path("bin") }, DravonixDataFormat.DATA_FORMAT_CODEGEN);
                ConfigSerializer.WriteStaticFields(typeof(Config), dir.Path("xml2"), DravonixDataFormat.DATA_FORMAT_XML);

                // No input file for celltyperatio.xml was written, so the table read without a
                // file must also come through the round trip unchanged.
                foreach (var name in new[] { "battles.xml", "serverconst.xml", "giftitems.xml", "celltyperatio.xml" })
                    Assert.Equal(File.ReadAllText(dir.Path("xml1/" + name)), File.ReadAllText(dir.Path("xml2/" + name)));
            }
        }

        [Fact]
        public void GetFindsRowsAndSubTableRowsThroughTheirBaseMap()
        {
            using (var dir = new ConfigFolder())
            {
                dir.Write("config/battles.xml", ConfigFolder.Battles(ConfigFolder.Battle(4, 1, 2, 0.5f)));
                // giftitems.xml sits in a subfolder of config, and ReadConfig still loads it.
                dir.Write("config/activities/giftitems.xml", ConfigFolder.GiftItems);
                dir.ReadConfig();

                Assert.Equal(2, Config.Get<ConfBattle>(4).monster_max);
                // With false, a missing id gives null.
                Assert.Null(Config.Get<ConfBattle>(5, false));
                // Row 501 is stored as a ConfGiftItem and is found by asking for its base
                // ConfItem.
                Assert.IsType<ConfGiftItem>(Config.Get<ConfItem>(501));
            }
        }

        [Fact]
        public void ValidationReportsEachBrokenRuleAndPassesAGoodRow()
        {
            using (var dir = new ConfigFolder())
            {
                dir.Write("config/monsters.xml", ConfigFolder.Monsters);
                dir.Write("config/battles.xml", ConfigFolder.Battles(
                    ConfigFolder.Battle(1, 1, 2, 0.5f, 7),    // good
                    ConfigFolder.Battle(2, 1, 2, 0.5f, 99),   // RefID
                    ConfigFolder.Battle(3, -1, 2, 0.5f),      // Min
                    ConfigFolder.Battle(4, 1, 2, 1.5f),       // Range
                    ConfigFolder.Battle(5, 3, 2, 0.5f)));     // Compare
                dir.ReadConfig();

                var warnings = ConfigFolder.CollectWarnings(() => new ConfigValidation().ValidateConfigs());

                // The trailing space keeps id 1 from matching ids such as 10.
                foreach (var id in new[] { 2, 3, 4, 5 })
                    Assert.Contains(warnings, w => w.Contains("battles.xml id = " + id + " "));
                Assert.DoesNotContain(warnings, w => w.Contains("battles.xml id = 1 "));
                // The reference warning names the field and the missing id.
                Assert.Contains(warnings, w => w.Contains("id = 2 fix_monster_ids") && w.Contains("99"));
                // The compare warning names both fields, here min 3 against max 2.
                Assert.Contains(warnings, w => w.Contains("id = 5 monster_min") && w.Contains("monster_max"));
            }
        }

        [Fact]
        public void RequiredRejectsEmptyValues()
        {
            var required = new RequiredAttribute();
            // Null, the empty string, zero and an empty array all fail. A non-empty string and a
            // list with one item pass.
            Assert.False(required.Validate(null, "/"));
            Assert.False(required.Validate("", "/"));
            Assert.False(required.Validate(0, "/"));
            Assert.False(required.Validate(new int[0], "/"));
            Assert.True(required.Validate("x", "/"));
            Assert.True(required.Validate(new List<int> { 1 }, "/"));
        }

        [Fact]
        public void ExampleExportReadsBackWithoutWarnings()
        {
            using (var dir = new ConfigFolder())
            {
                // The export writes under the ConfigFolder root, because the constructor pointed
                // the path context there.
                ExportExampleConfig.ExportExampleConfigAndEnum();
                var fields = ConfigExampleBuilder.GetOXMLFields(typeof(Config));
                // There must be one file per field that GetOXMLFields returns, named after the
                // field.
                Assert.All(fields, f => Assert.True(File.Exists(dir.Path("configexport/" + f.Name + ".xml")), f.Name));

                var warnings = ConfigFolder.CollectWarnings(() => ConfigSerializer.ReadStaticFields(typeof(Config), new[] { dir.Path("configexport") }, DravonixDataFormat.DATA_FORMAT_XML));

                Assert.Empty(warnings);
                // The exported example holds one battle and four items across the item tables.
                Assert.Equal(1, Config.battles.Count);
                Assert.Equal(4, Config.items.Count);
                Assert.True(File.Exists(dir.Path("bootconfigexport/boot.xml")));
            }
        }

        [Fact]
        public void LocaleFilesFillTheLookup()
        {
            using (var dir = new ConfigFolder())
            {
                // a.txt holds a comment line, an escaped newline, a blank line and an old
                // fight.lose. b.txt redefines fight.lose, and the expected text shows that b's
                // value is the one kept.
                dir.Write("locale/a.txt", "# comment\nboot.title=Dravonix\nfight.win=You won\\nagain\n\nfight.lose=old\n");
                dir.Write("locale/b.txt", "fight.lose=You lost {0}\n");
                // The lookup is process-wide, so it is cleared before the two files are read.
                LocaleReader.Clear();
                LocaleReader.AddLocaleFromFolder(dir.Path("locale"));
                Locale.disabled = false; // the simulator's setup (and the fight tests) turn lookups off for the process

                Assert.Equal("Dravonix", Locale.L("boot.title"));
                // The backslash-n written in the file becomes a real newline.
                Assert.Equal("You won\nagain", Locale.L("fight.win"));
                Assert.Equal("You lost 3", Locale.L("fight.lose", 3));
                // A key that is not present comes back as itself.
                Assert.Equal("mainmenu.none", Locale.L("mainmenu.none"));
                // Comment lines do not become keys.
                Assert.False(Locale.Has("# comment"));
            }
        }
    }
}
