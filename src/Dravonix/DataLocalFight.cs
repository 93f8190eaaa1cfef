/*
 * Local state of one fight: dungeon, progress state, player, board, statistics, random state, log
 * and friend. A non-null state marks a fight in progress, and the win, loss and restore checks
 * build on that. Clear and ClearAllButFriend reset the fields, the second keeping the friend, and
 * SaveReplay packs the dungeon, team and log into a DataFightReplay.
 */
using System.Linq;
using System.Xml.Serialization;

namespace Dravonix
{
    [System.Serializable]
    public class DataLocalFight
    {
        public DataLocalFight.Type type = DataLocalFight.Type.Normal;
        public DataDungeon dungeon;
        public DataDungeonState state;
        public DataFightPlayer player;
        public DataBoard board;
        public DataFightStatistics statistics;
        public DataRandomState randstate;
        public DataFightLog log;
        public DataFriend friend;

        public DataLocalFight()
        {
            this.type = DataLocalFight.Type.Normal;
        }

        public bool IsInFight()
        {
            // Only state is checked, so other fields may still be null.
            return this.state != null;
        }

        public bool IsSuccess()
        {
            // Counts as won once battleIndex reaches the dungeon's battle count; dungeon must be
            // set whenever state is.
            return this.state != null && this.state.battleIndex >= this.dungeon.BattleCount && this.IsInFight();
        }

        public bool IsFailed()
        {
            // player is checked for null first because IsOver reads it directly.
            return this.player != null && this.IsOver() && this.IsInFight();
        }

        public bool IsOver()
        {
            // A buff whose configured effect is ConfBuffEffectPreventDeath keeps the player in the
            // fight at zero or negative hp. Every buff needs a configuration for this test.
            bool preventsDeath = this.player.buffList.Any((DataBuff buff) => buff.Conf.Effect is ConfBuffEffectPreventDeath);
            return this.player.hp <= 0L && !preventsDeath;
        }

        public bool CanRestore()
        {
            // Only normal fights can be restored, not replays or simulations, and never in a
            // dungeon flagged WhereEverythingBegins.
            return this.IsInFight() && this.type == DataLocalFight.Type.Normal && this.dungeon != null && !this.dungeon.ConfDungeon.WhereEverythingBegins;
        }

        /// <summary>
        /// Sets only dungeon and friend; the in-fight fields keep their values.
        /// </summary>
        public void ApplyStartDungeon(DataDungeon generated, DataFriend friend)
        {
            this.dungeon = generated;
            this.friend = friend;
        }

        public void Clear()
        {
            this.ClearAllButFriend();
            this.friend = null;
        }

        public void ClearAllButFriend()
        {
            this.type = DataLocalFight.Type.Normal;
            this.dungeon = null;
            this.state = null;
            this.player = null;
            this.board = null;
            this.statistics = null;
            this.randstate = null;
            this.log = null;
        }

        /// <summary>
        /// Returns null outside a fight. Each non-null card is placed in the team at its own index.
        /// The dungeon object is shared, while the log goes through Clone.
        /// </summary>
        public DataFightReplay SaveReplay()
        {
            if (!this.IsInFight())
            {
                return null;
            }
            DataFightTeam dataFightTeam = new DataFightTeam();
            foreach (DataFightCard card in this.player.cardList)
            {
                if (card != null)
                {
                    dataFightTeam.SetMember(card.index, card);
                }
            }
            return new DataFightReplay
            {
                dungeon = this.dungeon,
                team = dataFightTeam,
                log = this.log.Clone()
            };
        }

        public DungeonStatus CalcStars()
        {
            return this.statistics.GetStars(this.dungeon.ConfDungeon);
        }

        public enum Type
        {
            Normal,
            Replay,
            LocaleSimulation
        }
    }

    /// <summary>
    /// Serialized to XML under the root element localfight.
    /// </summary>
    [System.Serializable]
    [XmlRoot("localfight")]
    public class DataLocalFightInfo
    {
        public int dungeonid;

        public int fightid;
    }
}
