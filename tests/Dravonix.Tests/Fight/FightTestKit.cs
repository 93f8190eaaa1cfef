using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Tests
{
    /// <summary>
    /// Shared set-up of the fight tests: the config in data/config, the beans a fight needs on the
    /// test's thread, and fights started through FightServer on dungeon 1 of that config.
    /// </summary>
    internal static class FightTestKit
    {
        private static readonly object ConfigLock = new object();
        private static bool configLoaded;

        public static string RepoRoot([CallerFilePath] string here = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", ".."));
        }

        public static string DataFolder { get { return Path.Combine(RepoRoot(), "data"); } }

        /// <summary>
        /// Reads data/config (once per test run) and creates this thread's beans.
        /// </summary>
        public static void Init()
        {
            lock (ConfigLock)
            {
                if (!configLoaded)
                {
                    ConfigSerializer.ReadStaticFields(typeof(Config), new[] { Path.Combine(DataFolder, "config") }, DravonixDataFormat.DATA_FORMAT_XML, true);
                    Config.BoradCastLoaded();
                    configLoaded = true;
                }
            }
            Locale.disabled = true;
            Bean<GameData>.CreateInstance();
            Bean<CardMan>.CreateInstance();
            Bean<DungeonMan>.CreateInstance();
            FightServer server = Bean<FightServer>.CreateInstance();
            if (server.IsInFight())
            {
                server.Exit();
            }
            server.InitDebugListener(Singleton<FightDebugEmptyListener>.Instance);
        }

        /// <summary>
        /// Cards 1 to 5 (red, green, blue, yellow, purple) at level 5; card 1 casts skill 1 (attack),
        /// card 2 skill 2 (remove a row).
        /// </summary>
        public static DataFightTeam Team()
        {
            DataFightTeam team = new DataFightTeam();
            for (int i = 0; i < 5; i++)
            {
                team.SetMember(i, new DataCard(0, i + 1, 5));
            }
            return team;
        }

        /// <summary>
        /// Dungeon 1 with the given battles, each a list of monster ids.
        /// </summary>
        public static DataDungeon Dungeon(params int[][] battles)
        {
            var list = new List<DataDungeon.BattleAndDrop>();
            foreach (int[] monsters in battles)
            {
                list.Add(new DataDungeon.BattleAndDrop { battleId = 1, monsters = new List<int>(monsters) });
            }
            return new DataDungeon { dungeonId = 1, seed = 7, battleAndDrops = list };
        }

        public static ActionResult Start(DataDungeon dungeon)
        {
            return Bean<FightServer>.Instance.Start(dungeon, Team(), false, DataLocalFight.Type.Normal);
        }

        public static DataLocalFight Fight { get { return Bean<GameData>.Instance.localfight; } }

        public static List<T> Steps<T>(ActionResult result) where T : IStep
        {
            var list = new List<T>();
            foreach (IStep step in result)
            {
                if (step is T)
                {
                    list.Add((T)step);
                }
            }
            return list;
        }

        private static readonly CellType[] Colors = {
            CellType.CELL_TYPE_RED, CellType.CELL_TYPE_GREEN, CellType.CELL_TYPE_BLUE,
            CellType.CELL_TYPE_YELLOW, CellType.CELL_TYPE_PURPLE,
        };

        /// <summary>
        /// Fills the fight's board with normal cells from rows of colour letters (R G B Y P L,
        /// row 0 first = bottom); '.' keeps a pattern that has no three in a line.
        /// </summary>
        public static void SetBoard(params string[] rows)
        {
            DataBoard board = Fight.board;
            for (int r = 0; r < board.RowCount; r++)
            {
                for (int c = 0; c < board.ColCount; c++)
                {
                    char ch = r < rows.Length && c < rows[r].Length ? rows[r][c] : '.';
                    CellType type = ch == '.' ? Colors[(r + 2 * c) % 5] : TypeOf(ch);
                    board.SetCell(r, c, type, CellState.CELL_STATE_NORMAL);
                }
            }
        }

        private static CellType TypeOf(char ch)
        {
            switch (ch)
            {
                case 'R': return CellType.CELL_TYPE_RED;
                case 'G': return CellType.CELL_TYPE_GREEN;
                case 'B': return CellType.CELL_TYPE_BLUE;
                case 'Y': return CellType.CELL_TYPE_YELLOW;
                case 'P': return CellType.CELL_TYPE_PURPLE;
                case 'L': return CellType.CELL_TYPE_LIFE;
                default: throw new ArgumentException(ch.ToString());
            }
        }
    }
}
