/*
 * Records a fight as a replayable log: player actions, state checksums, the environment versions
 * at start and at the latest restore, and the fight result. Each action subclass replays itself on
 * a FightServer through Simulate, with CanSimulate as the matching test, and IsDebug marks the
 * tutorial-only actions. DataFightLog numbers actions as they are added, checks config versions
 * before replay, deep-clones its lists, and round-trips through a binary stream prefixed with a
 * type hash. DataFightTeam builds the six-slot fight team from a role team plus an optional
 * friend, applies dungeon member replacements and caps card levels at the player's level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Dravonix.Generated;
using UnityEngine;

namespace Dravonix
{
    /// <summary>
    /// The XmlInclude list lets XmlSerializer handle each concrete action through this abstract
    /// base, so every new action subclass needs an entry here.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof (DataFightLogActionCastSkill))]
    [XmlInclude(typeof (DataFightLogActionSelectTarget))]
    [XmlInclude(typeof (DataFightLogActionRevive))]
    [XmlInclude(typeof (DataFightLogActionMoveCell))]
    [XmlInclude(typeof (DataFightLogActionKillMonsters))]
    [XmlInclude(typeof (DataFightLogActionExplodeBombs))]
    public abstract class DataFightLogItem : ICloneable
    {
        /// <summary>
        /// Index of the action in DataFightLog.actions, assigned by AddItem.
        /// </summary>
        public int serial;

        public abstract ActionResult Simulate(FightServer server);
        /// <summary>
        /// Only tests whether the action is allowed now, while Simulate applies it and returns the
        /// server's ActionResult.
        /// </summary>
        public abstract bool CanSimulate(FightServer server);
        public abstract object Clone();
        public abstract bool IsDebug();
    }

    [Serializable]
    public class DataFightStateCheckSum
    {
        public ulong sumhigh;
        public ulong sumlow;
        public ushort state;
        public ushort player;
        public ushort board;
        public ushort statistics;
        public ushort rand;

        /// <summary>
        /// Two ulongs at 8 bytes plus five ushorts at 2 bytes give 26 bytes. SaveToByteArray uses
        /// this to size its stream.
        /// </summary>
        public static int BinarySize()
        {
            const int SIZE_OF_ULONG = 8;
            const int SIZE_OF_USHORT = 2;
            const int TOTAL = 2 * SIZE_OF_ULONG + 5 * SIZE_OF_USHORT;
            return TOTAL;
        }

        public DataFightStateCheckSum Clone()
        {
            // A shallow copy is a full copy here, because every field is a value type.
            return MemberwiseClone() as DataFightStateCheckSum;
        }

        public static bool IsSame(DataFightStateCheckSum want, DataFightStateCheckSum current)
        {
            // All seven fields must match. Both arguments must be non-null.
            var isSame = (want.sumlow == current.sumlow) &&
                         (want.sumhigh == current.sumhigh) &&
                         (want.state == current.state) &&
                         (want.player == current.player) &&
                         (want.board == current.board) &&
                         (want.statistics == current.statistics) &&
                         (want.rand == current.rand);
            return isSame;
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            // Each half is padded to at least 8 hex digits and the two are printed back to back.
            sb.AppendFormat("total {0:x8}{1:x8}", sumhigh, sumlow);
            sb.AppendFormat(", state {0:x4}", state);
            sb.AppendFormat(", player {0:x4}", player);
            sb.AppendFormat(", board {0:x4}", board);
            sb.AppendFormat(", stat {0:x4}", statistics);
            sb.AppendFormat(", rand {0:x4}", rand);
            return sb.ToString();
        }
    }

    [Serializable]
    public class DataFightLogActionCastSkill : DataFightLogItem
    {
        public int cardIndex;
        public DataCellPos skillPos;

        public override string ToString()
        {
            return string.Format("Action#{0}: Cast skill of Card#{1} at {2}", serial, cardIndex, skillPos);
        }

        public override object Clone()
        {
            // Shallow copy, called by DataFightLog.Clone for each action in the list.
            return MemberwiseClone();
        }

        public override bool IsDebug()
        {
            return false;
        }

        public override ActionResult Simulate(FightServer server)
        {
            return server.CastSkill(cardIndex, skillPos);
        }

        public override bool CanSimulate(FightServer server)
        {
            // Only Result.Success counts as castable; any other Result becomes false and its
            // reason is dropped.
            return server.CanCastSkill(cardIndex, skillPos) == Result.Success;
        }
    }

    [Serializable]
    public class DataFightLogActionExplodeBombs : DataFightLogItem
    {
        public override string ToString()
        {
            return "Action#" + serial + ": Tutorial ExplodeBombs";
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override bool IsDebug()
        {
            // The two tutorial actions report true; the player actions return false.
            return true;
        }

        public override ActionResult Simulate(FightServer server)
        {
            return server.TutorialExplodeBombs();
        }

        public override bool CanSimulate(FightServer server)
        {
            return server.CanTutorialExplodeBombs();
        }
    }

    [Serializable]
    public class DataFightLogActionKillMonsters : DataFightLogItem
    {
        public override string ToString()
        {
            return "Action#" + serial + ": Tutorial KillMonsters";
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override bool IsDebug()
        {
            return true;
        }

        public override ActionResult Simulate(FightServer server)
        {
            return server.TutorialKillMonsters();
        }

        public override bool CanSimulate(FightServer server)
        {
            return server.CanTutorialKillMonsters();
        }
    }

    [Serializable]
    public class DataFightLogActionMoveCell : DataFightLogItem
    {
        public ushort row1;
        public ushort col1;
        public ushort row2;
        public ushort col2;

        public override string ToString()
        {
            return "Action#" + serial + ": Swap "
                   + new DataCellPos(row1, col1)
                   + " and "
                   + new DataCellPos(row2, col2);
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override bool IsDebug()
        {
            return false;
        }

        public override ActionResult Simulate(FightServer server)
        {
            // Swaps the cell at (row1, col1) with the one at (row2, col2). CanSimulate builds the
            // same two positions, so the test and the action agree.
            return server.MoveCell(new DataCellPos(row1, col1), new DataCellPos(row2, col2));
        }

        public override bool CanSimulate(FightServer server)
        {
            return server.CanMoveCell(new DataCellPos(row1, col1), new DataCellPos(row2, col2));
        }
    }

    [Serializable]
    public class DataFightLogActionRevive : DataFightLogItem
    {
        public override string ToString()
        {
            return "Action#" + serial + ": Revive";
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override bool IsDebug()
        {
            return false;
        }

        public override ActionResult Simulate(FightServer server)
        {
            return server.Revive();
        }

        public override bool CanSimulate(FightServer server)
        {
            return server.CanRevive();
        }
    }

    [Serializable]
    public class DataFightLogActionSelectTarget : DataFightLogItem
    {
        public int targetPos;

        public override string ToString()
        {
            return "Action#" + serial + ": Aim at Monster#" + targetPos;
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }

        public override bool IsDebug()
        {
            return false;
        }

        public override ActionResult Simulate(FightServer server)
        {
            // targetPos is passed through unchanged as the monster index.
            return server.SelectedMonster(targetPos);
        }

        public override bool CanSimulate(FightServer server)
        {
            return server.CanSelectedMonster(targetPos);
        }
    }

    [Serializable]
    public class DataFightLog
    {
        /// <summary>
        /// EnvInfo is a struct, so assigning it copies all three fields. OnStartFight relies on
        /// this, so later changes to lastEnv leave initEnv intact.
        /// </summary>
        [Serializable]
        public struct EnvInfo
        {
            public string clientReversion;
            public string configReversion;
            public string configXmlMd5;

            public void Clear()
            {
                clientReversion = null;
                configReversion = null;
                configXmlMd5 = null;
            }

            public static EnvInfo CurrentEnv()
            {
                // The config fields come from the loaded Config's version, and clientReversion is
                // the build's branch and revision joined by a dot.
                var env = new EnvInfo();
                env.configReversion = Config.version.rev;
                env.configXmlMd5 = Config.version.gameLogic;
                env.clientReversion = GetClientVersion();
                return env;
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                return obj is EnvInfo && Equals((EnvInfo)obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public bool Equals(EnvInfo obj)
            {
                // Uses ordinal string comparison on all three fields, and two nulls count as
                // equal.
                return string.Equals(clientReversion, obj.clientReversion)
                       && string.Equals(configReversion, obj.configReversion)
                       && string.Equals(configXmlMd5, obj.configXmlMd5);
            }

            public override string ToString()
            {
                return string.Format("clientRev:{0}, configRev:{1}, xmlMd5:{2}", clientReversion, configReversion, configXmlMd5);
            }
        }

        public List<DataFightLogItem> actions = new List<DataFightLogItem>();
        public List<DataFightStateCheckSum> checksums = new List<DataFightStateCheckSum>();
        public EnvInfo initEnv;
        public EnvInfo lastEnv;
        /// <summary>
        /// Starts non-null so SetState can sync into it. Read replaces it with the deserialized
        /// result.
        /// </summary>
        public DataFightResult result = new DataFightResult();
        /// <summary>
        /// Set by Read when the stream's type hash differs; otherwise copied from the deserialized
        /// log.
        /// </summary>
        public string DeserializeError;

        public DataFightLog Clone()
        {
            // MemberwiseClone copies the env structs and DeserializeError. Actions, checksums and
            // result are then replaced with per-element clones, so changes to the copy do not
            // reach this log.
            var clone = MemberwiseClone() as DataFightLog;
            clone.actions = new List<DataFightLogItem>(actions.Count);
            foreach (var log in actions)
            {
                clone.actions.Add(log.Clone() as DataFightLogItem);
            }
            clone.checksums = new List<DataFightStateCheckSum>(checksums.Count);
            foreach (var checksum in checksums)
            {
                clone.checksums.Add(checksum.Clone());
            }
            clone.result = result.Clone();
            return clone;
        }

        public Result CheckVersion()
        {
            // The start and last environments must share one game-logic config hash, and it must
            // match the loaded Config. A log started under one config and restored under another
            // fails the first check.
            if (initEnv.configXmlMd5 != lastEnv.configXmlMd5)
            {
                return Result.ReplayInvalid_MultiConfigInvolved;
            }
            if (initEnv.configXmlMd5 != Config.version.gameLogic)
            {
                return Result.ReplayInvalid_GameLogicConfigDifferent;
            }
            return Result.Success;
        }

        public void AddItem(DataFightLogItem item)
        {
            // serial is the index the item is about to take, so the first item gets 0. Any serial
            // the caller set is overwritten.
            item.serial = actions.Count;
            actions.Add(item);
        }

        public void AddChecksum(DataFightStateCheckSum checksum)
        {
            checksums.Add(checksum);
        }

        public void SetState(DataLocalFight localFight)
        {
            result.SyncResult(localFight);
        }

        public void Clear()
        {
            // result is not reset; only the envs, the error text and both lists are.
            initEnv.Clear();
            lastEnv.Clear();
            DeserializeError = null;
            actions.Clear();
            checksums.Clear();
        }

        /// <summary>
        /// Only tests for null; empty lists pass.
        /// </summary>
        public void AssertValid()
        {
            if (result == null)
            {
                throw new DravonixException(Result.ReplayInvalid_ResultIsNull);
            }
            else if (actions == null || checksums == null)
            {
                throw new DravonixException(Result.ReplayInvalid_ActionsAreInvalid);
            }
        }

        public void OnStartFight()
        {
            // Both envs start equal. OnFightRestore later updates only lastEnv, which CheckVersion
            // compares with initEnv.
            initEnv = EnvInfo.CurrentEnv();
            lastEnv = initEnv;
        }

        public void OnFightRestore()
        {
            lastEnv = EnvInfo.CurrentEnv();
        }

        public int LogCount { get { return actions.Count; } }

        public int CountRevive()
        {
            return actions.Count(o => o is DataFightLogActionRevive);
        }

        public byte[] SaveToByteArray()
        {
            // The capacity is only an initial size, sized from the action count and 26 bytes per
            // checksum. MemoryStream still grows if WriteAll writes more.
            MemoryStream ms = new MemoryStream(
                16 + 2 * actions.Count +
                4 + DataFightStateCheckSum.BinarySize() * checksums.Count);
            BinaryWriter writer = new BinaryWriter(ms);
            WriteAll(writer);
            // ToArray returns only the bytes written, not the unused capacity.
            return ms.ToArray();
        }

        public bool RestoreFromByteArray(byte[] data)
        {
            // Clear runs first, so a rejected stream leaves empty lists and envs with
            // DeserializeError set.
            Clear();
            var ms = new MemoryStream(data);
            BinaryReader reader = new BinaryReader(ms);
            var result = Read(reader);
            return result;
        }

        bool Read(BinaryReader reader)
        {
            // The stream starts with the DataFightLog type hash written by WriteAll. If it differs
            // from the current one, reading stops before the payload.
            string version = Generated.StringSerializer.Read(reader);
            if (version != GeneratorVersion.typeMd5[typeof(DataFightLog)])
            {
                DeserializeError = string.Format("Stream version different than the current version. stream = {0}, current = {1}",
                    version, GeneratorVersion.typeMd5[typeof(DataFightLog)]);
                return false;
            }
            // The payload is read into a separate log, and its fields are then copied onto this
            // instance.
            var flog = DataFightLogSerializer.Read(reader);
            initEnv = flog.initEnv;
            lastEnv = flog.lastEnv;
            DeserializeError = flog.DeserializeError;
            this.actions = flog.actions;
            this.checksums = flog.checksums;
            this.result = flog.result;
            return true;
        }

        void WriteAll(BinaryWriter writer)
        {
            // The hash is written before the payload, in the order Read expects.
            Generated.StringSerializer.Write(writer, GeneratorVersion.typeMd5[typeof(DataFightLog)]);
            DataFightLogSerializer.Write(writer, this);
        }

        static private string GetClientVersion()
        {
            return Version.branch + "." + Version.revision;
        }
    }

    [Serializable]
    public class DataFightTeam
    {
        /// <summary>
        /// Six slots: index 0 is the leader, and CreateFromRoleTeam puts the friend card at index
        /// 5.
        /// </summary>
        public const int TeamSize = 6;
        public const int LeaderIndex = 0;
        public const int PartnerLeaderIndex = 5;

        public DataCard[] members = new DataCard[TeamSize];

        /// <summary>
        /// Throws if the array is null or every slot is empty; one card is enough to pass.
        /// </summary>
        public void AssetValid()
        {
            if (members == null)
            {
                throw new DravonixException(Result.ReplayInvalid_MemberIsNull);
            }
            else
            {
                var n = 0;
                for (var i = 0; i < members.Length; ++i)
                {
                    if (members[i] != null)
                    {
                        n += 1;
                    }
                }

                if (n == 0)
                {
                    throw new DravonixException(Result.ReplayInvalid_MemberMemberCountIsZero);
                }
            }
        }

        /// <summary>
        /// Stores the result of card.ToDataCard(), and null clears the slot. position must be 0 to
        /// 5, or the array access throws.
        /// </summary>
        public void SetMember(int position, DataCard card)
        {
            if (card != null)
            {
                members[position] = card.ToDataCard();
            }
            else
            {
                members[position] = null;
            }
        }

        public static DataFightTeam CreateFromRoleTeam(DataRoleTeam team, DataCard friend)
        {
            var fightTeam = new DataFightTeam();
            var i = 0;
            // The index advances even for null members, so each card keeps its role-team position.
            // The friend is then written over slot 5.
            foreach (var c in team.Members())
            {
                if (c != null)
                {
                    fightTeam.SetMember(i, c.ToDataCard());
                }
                ++i;
            }
            if (friend != null)
            {
                fightTeam.SetMember(PartnerLeaderIndex, friend.ToDataCard());
            }
            fightTeam.RestrictMaxLevel();
            return fightTeam;
        }

        /// <summary>
        /// Each rule puts a new card with card_id and card_level into slot team_index. A non-zero
        /// target_card_id limits the rule to a slot that already holds that card id, and
        /// out-of-range indexes are skipped. Levels are capped again afterwards, so replacement
        /// cards obey the same limit.
        /// </summary>
        public void ReplaceMember(ConfTeamMemberReplace conf)
        {
            if (null == conf) return;
            if (null == conf.replace) return;
            foreach (var i in conf.replace)
            {
                if (!IsValidIndex(i.team_index)) continue;
                var memeber = members[i.team_index];
                if (0 != i.target_card_id)
                {
                    if (memeber == null || memeber.id != i.target_card_id) continue;
                }
                var new_member = new DataCard(0, i.card_id, i.card_level, 0, 0, 0, 0, 0, 0);
                SetMember(i.team_index, new_member);
            }
            RestrictMaxLevel();
        }

        public ConfCard Leader { get { return Member(LeaderIndex); } }
        /// <summary>
        /// Throws on an empty slot, since members[index] is dereferenced.
        /// </summary>
        public ConfCard Member(int index) { return members[index].Conf; }
        static bool IsValidIndex(int teamIndex) { return teamIndex >= LeaderIndex && teamIndex < TeamSize; }

        void RestrictMaxLevel()
        {
            // Any level below 1 is treated as 1, so a reported level of 0 caps every card at level
            // 1.
            var lv = System.Math.Max(1, Bean<RoleMan>.Instance.GetLevel());
            foreach (var m in members)
            {
                if (null != m)
                {
                    m.RestrictToLevel(lv);
                }
            }
        }
    }
}
