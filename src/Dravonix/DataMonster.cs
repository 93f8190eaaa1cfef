/*
 * Tracks one monster through a battle: its hp, its death, the rounds toward its next action, its
 * debuffs and how many times each action policy has been taken. Fixed values such as max hp,
 * attack, defence, colour and model are read from its ConfMonster on each access rather than
 * stored, so only changing state lives in the fields. Each debuff added here records its monster
 * and its list position.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
    /// <summary>
    /// A monster in a battle. round counts the rounds since it last acted; it acts once round
    /// reaches its cooldown, which is cooldown_init until its first action and Conf.cooldown after.
    /// </summary>
    [Serializable]
    public class DataMonster
    {
        public int actionCount;
        public string changeModel;
        public int cooldown_init;
        /// <summary>
        /// dead is kept apart from hp: IsHpEmpty tests hp, IsAlive tests only this flag, and Kill
        /// sets both.
        /// </summary>
        public bool dead;
        public List<DataDebuff> debuffList = new List<DataDebuff>();
        public long hp;
        public int id;
        public int index;
        public SerializableDictionary<int, int> policyIdToCount = new SerializableDictionary<int, int>();
        public int round;
        public uint serial;

        public DataMonster()
        {
        }

        public DataMonster(IRandomGenerator random, int id, int index, uint serial)
        {
            this.id = id;
            this.index = index;
            this.serial = serial;
            ConfMonster conf = this.Conf;
            this.hp = conf.hp;
            // The + 1 lets the roll reach cooldown_init_max itself when the range's upper bound is
            // exclusive.
            this.cooldown_init = random.RandomIntRange(conf.cooldown_init_min, conf.cooldown_init_max + 1);
        }

        public ConfMonster Conf { get { return Config.Get<ConfMonster>(this.id); } }

        public long HpMax { get { return this.Conf.hp; } }

        public long Hp { get { return this.hp; } }

        public long BaseAtk { get { return this.Conf.atk; } }

        public long BaseDef { get { return this.Conf.def; } }

        public CellType CellType { get { return this.Conf.cell_type; } }

        public string Name { get { return Locale.L(this.Conf.name); } }

        /// <summary>
        /// changeModel, set by ChangeModel, overrides the config model; while it is null the config
        /// model is used.
        /// </summary>
        public string CurrentModel { get { return this.changeModel ?? this.Conf.model; } }

        public string CurrentModelFile { get { return BundlePath.GetByName(this.CurrentModel); } }

        public bool IsHpEmpty { get { return this.hp <= 0; } }

        public bool IsDead { get { return this.dead; } }

        public bool IsAlive { get { return !this.dead; } }

        /// <summary>
        /// The rounds this monster waits between actions; -1 means it never acts.
        /// </summary>
        private int Cooldown
        {
            // A negative cooldown_init skips the first-action value, so Conf.cooldown applies from
            // the start.
            get { return (this.actionCount == 0 && this.cooldown_init >= 0) ? this.cooldown_init : this.Conf.cooldown; }
        }

        public bool CanAction
        {
            // Example: a Cooldown of 3 allows an action once round is 3 or more; a Cooldown of -1
            // never allows one.
            get { return this.IsAlive && this.Cooldown >= 0 && this.round >= this.Cooldown; }
        }

        /// <summary>
        /// Rounds left before the monster acts, less one (0 means it acts next round); -1 when it never acts.
        /// </summary>
        public int GetRoundToAction()
        {
            if (!this.IsAlive || this.Cooldown < 0)
            {
                return -1;
            }
            // Example: Cooldown 3 at round 1 gives 1. From round 2 on it gives 0, and CanAction
            // turns true at round 3.
            return Math.Max(0, this.Cooldown - this.round - 1);
        }

        public void AddRound()
        {
            this.round++;
        }

        public void ClearRound()
        {
            this.round = 0;
        }

        public void AddActionCount()
        {
            this.actionCount++;
        }

        public void Kill()
        {
            this.hp = 0;
            this.dead = true;
        }

        public long ReduceHp(long damage)
        {
            long before = this.hp;
            // hp may fall below 0 while the monster stays alive, since only Kill sets dead;
            // callers check IsHpEmpty. The full damage is returned, not capped at the hp that was
            // left.
            this.hp -= damage;
            return before - this.hp;
        }

        public long AddHp(long heal)
        {
            long before = this.hp;
            this.hp = Math.Min(this.HpMax, this.hp + heal);
            return this.hp - before;
        }

        public long GetAtk(MonsterPropertyChangeMap map)
        {
            // Percentages use integer maths: atk 150 at 110 percent gives 165.
            return this.BaseAtk * map.GetProperty(MonsterPropertyChangeType.MONSTER_PROP_ATK_PERCENTAGE) / 100;
        }

        public long GetDef(MonsterPropertyChangeMap map)
        {
            // Defence is scaled first and the flat bonus is added after: def 80 at 50 percent plus
            // 10 gives 50.
            return this.BaseDef * map.GetProperty(MonsterPropertyChangeType.MONSTER_PROP_DEF_PERCENTAGE) / 100
                + map.GetProperty(MonsterPropertyChangeType.MONSTER_PROP_DEF_CONST);
        }

        public int GetPolicyCount(int policyId)
        {
            int count;
            return this.policyIdToCount.TryGetValue(policyId, out count) ? count : 0;
        }

        public void AddPolicyCount(int policyId)
        {
            this.policyIdToCount[policyId] = this.GetPolicyCount(policyId) + 1;
        }

        public ConfMonsterActionPolicy FindAcceptedActionPolicy(IRandomGenerator random, ConditionMonsterActionContext context)
        {
            // Policies are tried in config order, and the first that accepts wins; ids for which
            // Get returns null are skipped.
            foreach (int policyId in this.Conf.action_policy_ids)
            {
                ConfMonsterActionPolicy policy = Config.Get<ConfMonsterActionPolicy>(policyId, true);
                if (policy != null && policy.Accept(random, context))
                {
                    return policy;
                }
            }
            return null;
        }

        public DataDebuff AddDebuff(int debuffId, int life)
        {
            DataDebuff debuff = new DataDebuff(debuffId, life);
            debuff.monsterIndex = this.index;
            // index records the list position when the debuff is added; RemoveAt does not renumber
            // the debuffs after it.
            debuff.index = this.debuffList.Count;
            this.debuffList.Add(debuff);
            return debuff;
        }

        public bool RemoveDebuff(int debuffId)
        {
            // When the same id is on the monster more than once, only the one added last is
            // removed.
            int i = this.debuffList.FindLastIndex(d => d.SameWith(debuffId));
            if (i < 0)
            {
                return false;
            }
            this.debuffList.RemoveAt(i);
            return true;
        }

        public bool HasPropertyChange()
        {
            return this.debuffList.Count > 0;
        }

        public void ChangeModel(string model)
        {
            this.changeModel = model;
        }

        public DataMonster Clone()
        {
            DataMonster clone = (DataMonster)base.MemberwiseClone();
            clone.debuffList = this.debuffList.ConvertAll(d => d.Clone());
            // The clone gets its own dictionary, so counts added to the clone do not reach the
            // original.
            clone.policyIdToCount = new SerializableDictionary<int, int>();
            foreach (KeyValuePair<int, int> pair in this.policyIdToCount)
            {
                clone.policyIdToCount.Add(pair.Key, pair.Value);
            }
            return clone;
        }
    }
}
