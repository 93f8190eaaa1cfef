using System;

namespace Dravonix
{
    /// <summary>
    /// A debuff on a monster. round counts elapsed rounds, and life is how many rounds it lasts.
    /// </summary>
    [Serializable]
    public class DataDebuff
    {
        public int id;
        public int index;
        public int life;
        public int monsterIndex;
        public int round;

        public DataDebuff()
        {
            this.round = 0;
        }

        public DataDebuff(int id, int life)
            : this()
        {
            this.id = id;
            this.life = life;
        }

        public ConfDebuff Conf
        {
            get { return Config.Get<ConfDebuff>(this.id, true); }
        }

        public void AddRound()
        {
            this.round++;
        }

        public bool CanCast()
        {
            return this.round % this.Conf.cooldown == 0;
        }

        public bool NeedRemove()
        {
            // A life of 0 or less never expires, as with DataBuff.NeedClear.
            return this.life > 0 && this.life <= this.round;
        }

        public bool SameWith(int debuffId)
        {
            return this.id == debuffId;
        }

        public DataDebuff Clone()
        {
            return base.MemberwiseClone() as DataDebuff;
        }
    }
}
