/*
 * Runtime state of one buff: its configuration id, a round counter, a lifetime in rounds and two
 * flags. Icon, name and description come from ConfBuff through Conf and are null when the id has
 * no configuration. AddRound advances the counter, and CanCast and NeedClear compare it with the
 * configured cooldown and with life.
 */
using System;

namespace Dravonix
{
    [Serializable]
    public class DataBuff
    {
        public int id;

        /// <summary>
        /// Rounds elapsed; starts at 0 and is advanced only by AddRound.
        /// </summary>
        public int round;

        /// <summary>
        /// Lifetime in rounds; a value of 0 or less means NeedClear never returns true.
        /// </summary>
        public int life;

        public bool isPersistent;

        public bool isLeaderSkill;
        public int cardIndex;

        public DataBuff()
        {
            this.round = 0;
        }

        public DataBuff(int id, int life)
            : this()
        {
            this.id = id;
            this.life = life;
        }

        public ConfBuff Conf
        {
            get
            {
                return Config.Get<ConfBuff>(this.id, true);
            }
        }

        public string Icon
        {
            get
            {
                ConfBuff conf = this.Conf;
                return (conf != null) ? conf.icon : null;
            }
        }

        public string Name
        {
            get
            {
                ConfBuff conf = this.Conf;
                return (conf != null) ? Locale.L(conf.name) : null;
            }
        }

        public string Desc
        {
            get
            {
                ConfBuff conf = this.Conf;
                return (conf != null) ? Locale.L(conf.desc) : null;
            }
        }

        public bool HasIcon
        {
            get
            {
                return !string.IsNullOrEmpty(this.Icon);
            }
        }

        public bool IsValid()
        {
            return this.Conf != null;
        }

        public void AddRound()
        {
            this.round++;
        }

        /// <summary>
        /// True on rounds that are multiples of the cooldown, including round 0, so a cooldown of 3
        /// gives rounds 0, 3 and 6. Conf must exist and its cooldown must be nonzero for the
        /// modulo.
        /// </summary>
        public bool CanCast()
        {
            return this.round % this.Conf.cooldown == 0;
        }

        /// <summary>
        /// With life 2 this becomes true once round reaches 2.
        /// </summary>
        public bool NeedClear()
        {
            return this.life > 0 && this.life <= this.round;
        }

        public bool SameWith(DataBuff other)
        {
            return other != null && other.id == this.id;
        }

        public bool SameWith(ConfBuff other)
        {
            return other != null && other.id == this.id;
        }

        public bool SameWith(int buffId)
        {
            return this.id == buffId;
        }

        /// <summary>
        /// Every field is a value type, so the shallow MemberwiseClone gives a fully separate copy.
        /// </summary>
        public DataBuff Clone()
        {
            DataBuff dataBuff = base.MemberwiseClone() as DataBuff;
            return dataBuff;
        }
    }
}
