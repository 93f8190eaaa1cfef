/*
 * Shared helpers for the Config tests. ConfigFolder makes a temp root and points
 * AppConfig.path_context at it, so the game's path lookups land inside it, and then writes table
 * files into it. Static builders produce the XML for battles, monsters and gift items.
 * CollectWarnings hooks LogMan to gather messages while an action runs. RepoFolder finds
 * checked-in files by walking up to the solution. Disposing deletes the root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dravonix;
using Xunit;

namespace Dravonix.Tests
{
    /// <summary>
    /// Config, AppConfig, the log and the working folder are process-wide: these tests run alone.
    /// </summary>
    [CollectionDefinition("Config", DisableParallelization = true)]
    public class ConfigCollection
    {
    }

    /// <summary>
    /// A fresh external folder under the temp folder, with table files written as the game reads them.
    /// </summary>
    public sealed class ConfigFolder : IDisposable
    {
        public readonly string Root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dravonix-config-" + Guid.NewGuid().ToString("N"));

        public ConfigFolder()
        {
            Directory.CreateDirectory(Root);
            // Each new ConfigFolder replaces the process-wide path context. This is why tests
            // using it belong to the "Config" collection.
            AppConfig.path_context = new ConfPathContext { external_folder = Root, locale = "zhcn", os = "StandaloneWindows", save = "save" };
        }

        public string Path(string relative)
        {
            return System.IO.Path.Combine(Root, relative);
        }

        public void Write(string relative, string text)
        {
            var file = Path(relative);
            // Parent folders are created first, so a path such as
            // "config/activities/giftitems.xml" can be written in one call.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        public static string Battles(params string[] rows)
        {
            return "<battles>" + string.Concat(rows) + "</battles>";
        }

        public static string Battle(int id, int min, int max, float drop, params int[] monsters)
        {
            // For example, monsters {7, 99} become "<int>7</int><int>99</int>". With no monsters
            // the string is empty and fix_monster_ids is written empty.
            var ids = string.Concat(Array.ConvertAll(monsters, m => "<int>" + m + "</int>"));
            // The placeholder order differs from the parameter order: {1} is drop, {2} is min and
            // {3} is max. InvariantCulture writes 0.5f as "0.5" under any current culture.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "<battle><id>{0}</id><drop_chance>{1}</drop_chance><monster_min>{2}</monster_min><monster_max>{3}</monster_max><fix_monster_ids>{4}</fix_monster_ids></battle>",
                id, drop, min, max, ids);
        }

        public const string Monsters = "<monsters><monster><id>7</id></monster></monsters>";

        public const string GiftItems = "<giftitems><giftitem><itemid>501</itemid><lottery_rareness>1</lottery_rareness></giftitem></giftitems>";

        /// <summary>
        /// Reads the config folder as the tools do, collecting the warnings logged meanwhile.
        /// </summary>
        public List<string> ReadConfig()
        {
            // The folders come from AppConfig.path, which the constructor pointed at Root.
            return CollectWarnings(() => ConfigSerializer.ReadStaticFields(typeof(Config), AppConfig.path.ExternalXMLConfigFolders, DravonixDataFormat.DATA_FORMAT_XML));
        }

        public static List<string> CollectWarnings(Action action)
        {
            var lines = new List<string>();
            // The comparison is >=, so Warning and every tag value above it are kept.
            Action<LogLine> collect = line => { if (line.tag >= LogMan.Tag.Warning) lines.Add(line.msg); };
            LogMan.EventReceiveLog += collect;
            try
            {
                action();
            }
            finally
            {
                // Removing the handler in finally keeps a throwing action from leaving it
                // attached, where it would collect lines from later tests.
                LogMan.EventReceiveLog -= collect;
            }
            return lines;
        }

        /// <summary>
        /// CallerFilePath gives this source file's path at compile time. The loop climbs parent
        /// folders until one holds Dravonix.sln. If none does, dir becomes null and Path.Combine
        /// throws ArgumentNullException.
        /// </summary>
        public static string RepoFolder(string relative, [System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            var dir = System.IO.Path.GetDirectoryName(source);
            while (dir != null && !File.Exists(System.IO.Path.Combine(dir, "Dravonix.sln")))
                dir = System.IO.Path.GetDirectoryName(dir);
            return System.IO.Path.Combine(dir, relative);
        }

        public void Dispose()
        {
            // An IOException while deleting is swallowed, so a file still held open does not fail
            // the test. The folder may then remain.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
