/*
 * Hashes the local fight held by GameData and checks it, prints fight state as text, and moves the
 * fight to and from Base64 or XML. Every hash follows one path: BeginHash empties the shared
 * stream, a generated serializer writes one or more sections through the shared writer, and
 * EndHash MD5s the written bytes into lastHash, where GetAllHash and GetCheckSum read them. The
 * text methods append to a caller's StringBuilder, printing the board's top row first and each
 * cell as a type character followed by a state character.
 */
using System;
using System.IO;
using System.Text;

namespace Dravonix
{
    /// <summary>
    /// Shares one stream, writer and hash buffer across every call. The methods are not reentrant,
    /// and each hash call overwrites the one before.
    /// </summary>
    public class FightDebugUtils
    {
        /// <summary>
        /// The print grid is a fixed 6x7. A cell outside this range makes AppendBoardCells throw.
        /// </summary>
        const int BoardRows = 6;
        const int BoardCols = 7;
        /// <summary>
        /// Holds only the bytes of the hash being built; BeginHash and GetLocalFightToBase64 both
        /// empty it before writing.
        /// </summary>
        private static readonly MemoryStream hashStream;
        private static readonly BinaryWriter hashWriter;
        /// <summary>
        /// Reused by GetAllHash, which clears it first; the result is the new string from ToString,
        /// so later calls do not change it.
        /// </summary>
        private static readonly StringBuilder hashString;
        /// <summary>
        /// Use this to avoid garbage.
        /// </summary>
        private static readonly byte[] lastHash;
        /// <summary>
        /// Scratch grid for AppendBoardCells, rebuilt on each call, so one call's contents never
        /// outlive the next call.
        /// </summary>
        private static readonly DataCell[,] boardCells;

        /// <summary>
        /// Returns "total:" followed by the whole fight's hash, then the state, player, board,
        /// statistics and random hashes, each labelled and separated by ", ".
        /// </summary>
        public static string GetAllHash()
        {
            // Every section rewrites the shared lastHash, so each one must be read right after its
            // own hash call.
            hashString.Length = 0;

            // The total hash serializes all six sections into one stream, so it is not built from
            // the five section hashes that follow.
            LocalFightHash();
            hashString.Append("total:");
            hashString.Append(MD5Utils.Md5ToString(GetLastHash()));

            StateHash();
            hashString.Append(", state:");
            hashString.Append(MD5Utils.Md5ToString(GetLastHash()));

            PlayerHash();
            hashString.Append(", player:");
            hashString.Append(MD5Utils.Md5ToString(GetLastHash()));

            BoardHash();
            hashString.Append(", board:");
            hashString.Append(MD5Utils.Md5ToString(GetLastHash()));

            StatisticsHash();
            hashString.Append(", statisitc:");
            hashString.Append(MD5Utils.Md5ToString(GetLastHash()));

            RandomHash();
            hashString.Append(", rand:");
            hashString.Append(MD5Utils.Md5ToString(GetLastHash()));

            return hashString.ToString();
        }

        /// <summary>
        /// Get the data check sum.
        /// </summary>
        public static DataFightStateCheckSum GetCheckSum()
        {
            // The total keeps all 128 bits of its MD5, while each section keeps only 16 bits,
            // enough to tell which section differs when the totals do not match.
            DataFightStateCheckSum cs = new DataFightStateCheckSum();

            LocalFightHash();
            ulong sumhigh, sumlow;
            ToInt64(GetLastHash(), out sumhigh, out sumlow);
            cs.sumhigh = sumhigh;
            cs.sumlow = sumlow;

            StateHash();
            // Each sub-checksum keeps only the first two bytes of its MD5. For example, bytes 0xAB
            // 0xCD give 0xABCD.
            cs.state = GetLastShort(GetLastHash());

            PlayerHash();
            cs.player = GetLastShort(GetLastHash());

            BoardHash();
            cs.board = GetLastShort(GetLastHash());

            StatisticsHash();
            cs.statistics = GetLastShort(GetLastHash());

            RandomHash();
            cs.rand = GetLastShort(GetLastHash());

            return cs;
        }

        static ushort GetLastShort(byte[] hash)
        {
            // The shift binds tighter than |, so hash[0] becomes the high byte before hash[1] is
            // ORed in.
            return (ushort)(hash[0] << 8 | hash[1]);
        }

        static void ToInt64(byte[] hash, out ulong sumhigh, out ulong sumlow)
        {
            // The 16-byte MD5 is split big-endian: bytes 0-7 form sumhigh and bytes 8-15 form
            // sumlow.
            sumhigh = (ulong)hash[0] << 56 | (ulong)hash[1] << 48 | (ulong)hash[2] << 40 | (ulong)hash[3] << 32 | (ulong)hash[4] << 24 | (ulong)hash[5] << 16 | (ulong)hash[6] << 8 | hash[7];
            sumlow = (ulong)hash[8] << 56 | (ulong)hash[9] << 48 | (ulong)hash[10] << 40 | (ulong)hash[11] << 32 | (ulong)hash[12] << 24 | (ulong)hash[13] << 16 | (ulong)hash[14] << 8 | hash[15];
        }

        /// <summary>
        /// Get the hash before invoking this method.
        /// </summary>
        public static byte[] GetLastHash()
        {
            // Returns the shared buffer itself, not a copy, and the next hash overwrites it.
            return lastHash;
        }

        /// <summary>
        /// Runs once, before the first use of any static member; the 1024-byte stream grows on its
        /// own for larger fights, and lastHash is 16 bytes, the size of one MD5 digest.
        /// </summary>
        static FightDebugUtils()
        {
            boardCells = new DataCell[BoardRows, BoardCols];

            hashStream = new MemoryStream(1024);
            hashWriter = new BinaryWriter(hashStream);
            hashString = new StringBuilder(256);
            lastHash = new byte[16];
        }

        public static string GetLocalFightToBase64()
        {
            // This shares the stream with the hash methods, so it discards whatever a hash left
            // there; lastHash is left as it was.
            hashStream.SetLength(0);
            // A type check string is written first so that a reader can reject data written for
            // another layout.
            hashWriter.Write(Generated.GeneratorVersion.typeMd5[typeof(DataLocalFight)]);
            Generated.DataLocalFightSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight);
            // GetBuffer may be longer than the data, so only Length bytes are encoded.
            var buff = hashStream.GetBuffer();
            return Base64Utils.Encode(buff, 0, (int)hashStream.Length);
        }

        public static DataLocalFight ParseLocalFightFromBase64(string base64)
        {
            // Reads through its own local stream and reader, which hide the static fields of the
            // same names, so parsing does not touch the shared hash state.
            var buff = Base64Utils.Decode(base64);

            MemoryStream hashStream = new MemoryStream(buff);
            BinaryReader hashWriter = new BinaryReader(hashStream);
            string checkCode = hashWriter.ReadString();
            var expectCode = Generated.GeneratorVersion.typeMd5[typeof(DataLocalFight)];
            // On a check string mismatch the method logs and returns null without reading further.
            if (checkCode != expectCode)
            {
                LogMan.Warning("parse DataLocalFight version failed: want {0}, get {1}", expectCode, checkCode);
                return null;
            }

            // The fight data starts right after the check string, in the order the generated
            // writer put it.
            return Generated.DataLocalFightSerializer.Read(hashWriter);
        }

        /// <summary>
        /// Writes the same six sections as the single-section hashes, one after another in this
        /// order.
        /// </summary>
        public static void LocalFightHash()
        {
            BeginHash();
            // The field order forms part of the total hash, so reordering these writes changes
            // every checksum.
            Generated.DataDungeonSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.dungeon);
            Generated.DataDungeonStateSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.state);
            Generated.DataFightPlayerSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.player);
            Generated.DataBoardSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.board);
            Generated.DataFightStatisticsSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.statistics);
            Generated.DataRandomStateSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.randstate);
            EndHash();
        }

        /// <summary>
        /// StateHash and the single-section hashes below each hash one section alone; their result
        /// is read only through GetLastHash.
        /// </summary>
        public static void StateHash()
        {
            BeginHash();
            Generated.DataDungeonStateSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.state);
            EndHash();
        }

        public static void PlayerHash()
        {
            BeginHash();
            Generated.DataFightPlayerSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.player);
            EndHash();
        }

        public static void BoardHash()
        {
            BeginHash();
            Generated.DataBoardSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.board);
            EndHash();
        }

        public static void StatisticsHash()
        {
            BeginHash();
            Generated.DataFightStatisticsSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.statistics);
            EndHash();
        }

        public static void RandomHash()
        {
            BeginHash();
            Generated.DataRandomStateSerializer.Write(hashWriter, Bean<GameData>.Instance.localfight.randstate);
            EndHash();
        }

        /// <summary>
        /// Serializes the fight it is given, not the one in GameData, and File.WriteAllText
        /// replaces any existing file.
        /// </summary>
        public static void SaveAsXML(DataLocalFight localFight, string file)
        {
            File.WriteAllText(file, XMLUtil.EncodeToString(localFight, typeof(DataLocalFight)));
            LogMan.Log("saved to " + file);
        }

        private static void BeginHash()
        {
            // SetLength(0) resets the content but keeps the capacity, so no new buffer is
            // allocated.
            hashStream.SetLength(0);
        }

        /// <summary>
        /// The digest is copied into the existing lastHash array rather than replacing it, so the
        /// readonly field keeps the same array; the string form is also returned.
        /// </summary>
        private static string EndHash()
        {
            // Only the written bytes are hashed, not the whole backing buffer.
            var md5 = MD5Utils.MD5(hashStream.GetBuffer(), 0, (int)hashStream.Length);
            Array.Copy(md5, lastHash, 16);
            return MD5Utils.Md5ToString(md5);
        }

        /// <summary>
        /// Row RowCount - 1 is printed first, so row 0 ends up on the last line; cells in a row are
        /// separated by one space and each row ends with "\n".
        /// </summary>
        public static void AppendBoard(StringBuilder sb, DataBoard board)
        {
            //输出顺序为自底向上，自左向右
            for (int row = board.RowCount - 1; row >= 0; --row)
            {
                for (int col = 0; col < board.ColCount; ++col)
                {
                    if (col != 0) sb.Append(" ");
                    AppendCellTypeState(sb, board.GetCell(row, col));
                }
                sb.Append("\n");
            }
        }

        /// <summary>
        /// Uses the fixed grid rather than the board's own size, and a later cell at the same row
        /// and column overwrites an earlier one.
        /// </summary>
        public static void AppendBoardCells(StringBuilder sb, DataCellSet cells)
        {
            for (int row = 0; row < boardCells.GetLength(0); ++row)
            {
                for (int col = 0; col < boardCells.GetLength(1); ++col)
                {
                    // Every grid slot is reset first, so cells from an earlier call do not show
                    // through.
                    boardCells[row, col] = new DataCell();
                }
            }

            foreach (var cell in cells)
            {
                boardCells[cell.row, cell.col] = cell;
            }

            //输出顺序为自底向上，自左向右
            for (int row = boardCells.GetLength(0) - 1; row >= 0; --row)
            {
                for (int col = 0; col < boardCells.GetLength(1); ++col)
                {
                    if (col != 0) sb.Append(" ");

                    var cell = boardCells[row, col];
                    // A cell in the set whose own type is CELL_TYPE_NULL is printed blank as well.
                    if (cell.type == CellType.CELL_TYPE_NULL)
                    {
                        // Slots with no cell are printed as two spaces, the same width as one
                        // type-plus-state cell.
                        sb.Append("  ");
                        continue;
                    }
                    AppendCellTypeState(sb, cell);
                }
                sb.Append("\n");
            }
        }

        /// <summary>
        /// A red cell in the normal state prints "r " and a red bomb prints "rb"; the state
        /// CELL_STATE_ANY prints "[ANY]", so that cell is wider than the rest.
        /// </summary>
        public static void AppendCellTypeState(StringBuilder sb, DataCell cell)
        {
            sb.Append(FormatCellType(cell.type));
            sb.Append(FormatCellState(cell.state));
        }

        /// <summary>
        /// Some characters are shared with FormatCellType, "b" and "G" for example, but the
        /// position inside the pair tells type from state.
        /// </summary>
        private static string FormatCellState(CellState cellState)
        {
            switch (cellState)
            {
                case CellState.CELL_STATE_NULL: return "-";
                case CellState.CELL_STATE_ANY: return "[ANY]";
                case CellState.CELL_STATE_NORMAL: return " ";
                case CellState.CELL_STATE_BOMB: return "b";
                case CellState.CELL_STATE_FREEZE: return "f";
                case CellState.CELL_STATE_EVIL: return "e";
                case CellState.CELL_STATE_MARKED: return "m";
                case CellState.CELL_STATE_CROSS: return "x";
                case CellState.CELL_STATE_CHAIN_BOLT: return "c";
                case CellState.CELL_STATE_GOLD: return "G";
                case CellState.CELL_STATE_MOVE_UP: return "^";
                case CellState.CELL_STATE_MOVE_DOWN: return "v";
                case CellState.CELL_STATE_MOVE_LEFT: return "<";
                case CellState.CELL_STATE_MOVE_RIGHT: return ">";
                case CellState.CELL_STATE_EFFECT_X2: return "2";
                case CellState.CELL_STATE_EFFECT_X3: return "3";
                case CellState.CELL_STATE_LOCKED: return "l";
            }
            // Unlisted states print as their number in brackets.
            return string.Format("[{0}]", (int)cellState);
        }

        public static void AppendPlayerState(StringBuilder sb, DataFightPlayer player)
        {
            sb.AppendFormat("hp = {0}/{1}", player.hp, player.hpMax);
            sb.Append("\n");
        }

        /// <summary>
        /// Unlisted types print as their number in brackets, which makes that cell wider than one
        /// character.
        /// </summary>
        static string FormatCellType(CellType cellType)
        {
            switch (cellType)
            {
                case CellType.CELL_TYPE_NULL: return "-";
                case CellType.CELL_TYPE_EMPTY: return " ";
                case CellType.CELL_TYPE_RED: return "r";
                case CellType.CELL_TYPE_GREEN: return "g";
                case CellType.CELL_TYPE_BLUE: return "b";
                case CellType.CELL_TYPE_YELLOW: return "y";
                case CellType.CELL_TYPE_PURPLE: return "p";
                case CellType.CELL_TYPE_LIFE: return "h";
                case CellType.CELL_TYPE_IRON: return "I";
                case CellType.CELL_TYPE_ADOBE: return "A";
                case CellType.CELL_TYPE_MACTH_ANY_ATTACK: return "a";
                case CellType.CELL_TYPE_GOLD: return "G";
                case CellType.CELL_TYPE_DROP_BOTTOM: return "L";
                case CellType.CELL_TYPE_BOMB_ANY: return "5";
            }
            return string.Format("[{0}]", (int)cellType);
        }

        /// <summary>
        /// Each slot is type, cooldown and uses; a red card with 3 rounds of cooldown left and 2
        /// uses left prints "r3 2", and a card with no skill prints its type followed by three
        /// spaces.
        /// </summary>
        public static void AppendCardList(StringBuilder sb, DataFightPlayer player)
        {
            sb.Append("Card: ");
            for (int i = 0; i < player.cardList.Count; i++)
            {
                var card = player.cardList[i];
                if (i != 0) sb.Append(' ');
                if (card == null)
                {
                    sb.Append("-   ");
                    continue;
                }

                sb.Append(FormatCellType(card.Type));
                if (card.HasCardSkill())
                {
                    // Prints the remaining cooldown padded to two characters, then the remaining
                    // use count, or a space if the uses are unlimited.
                    sb.AppendFormat("{0,-2}", card.CardSkillCdRemain());
                    sb.Append(card.IsSkillInfiniteUseCount ? " " : card.SkillCountLeft().ToString());
                }
                else
                {
                    sb.Append("   ");
                }
            }
            sb.Append("\n");
        }

        /// <summary>
        /// Each card prints as, for example, "[#12 lv3 sk5]", with " ls" and the leader skill id
        /// added before the closing bracket when it applies.
        /// </summary>
        public static void AppendCardBasicInfo(StringBuilder sb, DataFightPlayer player)
        {
            sb.Append("Card: ");
            for (int index = 0; index < player.cardList.Count; index++)
            {
                var card = player.cardList[index];
                if (index != 0) sb.Append(' ');
                if (card == null)
                {
                    sb.Append("- ");
                    continue;
                }

                sb.AppendFormat("[#{0} lv{1}", card.id, card.lv);
                if (card.HasCardSkill())
                {
                    sb.AppendFormat(" sk{0}", card.Conf.card_skill_id);
                }

                if (card.Conf.leader_skill_id != 0)
                {
                    // The leader skill is printed only for slots 0 and 5.
                    if (index == DataFightTeam.LeaderIndex || index == DataFightTeam.PartnerLeaderIndex)
                    {
                        sb.AppendFormat(" ls{0}", card.Conf.leader_skill_id);
                    }
                }
                sb.Append("]");

            }
            sb.Append("\n");
        }

        public static void AppendDungeonState(StringBuilder sb, DataDungeon dungeon, DataDungeonState state)
        {
            // A null state prints nothing, not even the header line.
            if (state == null) return;
            // Prints round and battle index against the battle count, e.g. "Dun: T3 B1/4"; the
            // index is -1 before the first battle.
            sb.AppendFormat("Dun: T{0} B{1}/{2}\n", state.round, state.battleIndex, dungeon.BattleCount);
            AppendMonsters(sb, state.battle);
            // AppendMonsters ends without a line break, so the newline is added here.
            sb.Append("\n");
        }

        public static void AppendMonsters(StringBuilder sb, DataBattle battle)
        {
            // With no battle or no monster list, nothing is printed, not even "Mon: ".
            if (battle == null || battle.monsterList == null) return;

            sb.Append("Mon: ");
            for (int i = 0; i < battle.monsterList.Count; i++)
            {
                var monster = battle.monsterList[i];
                Global.Assert(monster != null);

                if (i != 0) sb.AppendFormat(" ");
                // Each monster prints as hp over max hp and its round, e.g. "H120/300,R2",
                // separated by spaces.
                sb.AppendFormat("H{0}/{1},R{2}", monster.hp, monster.HpMax, monster.round);
            }
        }


    }
}
