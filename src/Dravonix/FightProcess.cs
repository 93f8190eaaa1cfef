/*
 * Pairs a buff or buff trigger with a cell, and provides pooled condition contexts that report the
 * round and HP percentage for buffs, debuffs, skills and monster actions. Each context is taken
 * from ObjectPool by Alloc and returned by Dispose, so it belongs in a using block and must not be
 * used afterwards. Alloc here assigns no fields; callers set player, board and the subclass field,
 * as AllocContext does for monster actions.
 */
using System;

namespace Dravonix
{
    public struct BuffTriggerWithParam
    {
        public BuffTriggerType type;
        public DataCell cell;

        public BuffTriggerWithParam(BuffTriggerType type, DataCell cell)
        {
            this.type = type;
            this.cell = cell;
        }
    }

    public struct BuffWithParam
    {
        public DataBuff buff;
        public DataCell cell;

        public BuffWithParam(DataBuff buff)
        {
            this.buff = buff;
            // A buff given without a cell carries DataCell.InvalidCell.
            this.cell = DataCell.InvalidCell;
        }

        public BuffWithParam(DataBuff buff, DataCell cell)
        {
            this.buff = buff;
            this.cell = cell;
        }
    }

    public abstract class ConditionContext
    {
        public DataFightPlayer player;
        public DataBoard board;

        public abstract int GetRound();
        public abstract int GetHpPercent();
    }

    public class ConditionBuffContext : ConditionContext, IDisposable
    {
        public DataBuff buff;

        public override int GetRound()
        {
            return buff.round;
        }

        public override int GetHpPercent()
        {
            // Multiplying by 100L widens to long before the multiply, and the division truncates:
            // hp 37 of hpMax 120 gives 3700 / 120 = 30.
            return (int)(100L * player.hp / player.hpMax);
        }

        public static ConditionBuffContext Alloc()
        {
            return ObjectPool<ConditionBuffContext>.Alloc();
        }

        public void Dispose()
        {
            ObjectPool<ConditionBuffContext>.Dealloc(this);
        }
    }

    public class ConditionDebuffContext : ConditionContext, IDisposable
    {
        public DataDebuff debuff;
        public DataMonster monster; // 状态相关怪物

        public override int GetRound()
        {
            return debuff.round;
        }

        public override int GetHpPercent()
        {
            return (int)(100L * monster.hp / monster.HpMax);
        }

        public static ConditionDebuffContext Alloc()
        {
            return ObjectPool<ConditionDebuffContext>.Alloc();
        }

        public void Dispose()
        {
            ObjectPool<ConditionDebuffContext>.Dealloc(this);
        }
    }

    public class ConditionSkillContext : ConditionContext, IDisposable
    {
        public override int GetRound()
        {
            // Skill conditions have no round, so any round test sees 0.
            return 0;
        }

        public override int GetHpPercent()
        {
            return (int)(100L * player.hp / player.hpMax);
        }

        public static ConditionSkillContext Alloc()
        {
            return ObjectPool<ConditionSkillContext>.Alloc();
        }

        public void Dispose()
        {
            ObjectPool<ConditionSkillContext>.Dealloc(this);
        }
    }

    public class ConditionMonsterActionContext : ConditionContext, IDisposable
    {
        public DataMonster monster;
        public override int GetRound()
        {
            return 0;
        }

        public override int GetHpPercent()
        {
            // Same truncating long arithmetic as the player version, using the monster's hp and
            // HpMax.
            return (int)(100L * monster.hp / monster.HpMax);
        }

        public static ConditionMonsterActionContext Alloc()
        {
            return ObjectPool<ConditionMonsterActionContext>.Alloc();
        }

        public void Dispose()
        {
            ObjectPool<ConditionMonsterActionContext>.Dealloc(this);
        }

        /// <summary>
        /// Fills every field the monster-action context reads, so the result can be used directly.
        /// </summary>
        public static ConditionMonsterActionContext AllocContext(DataBoard board, DataFightPlayer player, DataMonster monster)
        {
            var context = Alloc();
            context.monster = monster;
            context.player = player;
            context.board = board;
            return context;
        }
    }

    /// <summary>
    /// Every callback does nothing; the single instance comes from Singleton.
    /// </summary>
    public class FightDebugEmptyListener : Singleton<FightDebugEmptyListener>, IFightDebugListener
    {
        public void OnFightBegin(int fightId)
        {
        }

        public void OnFightRestore(int fightId)
        {
        }

        public void OnFightSystemExit()
        {
        }

        public void OnStepStateUpdate(int step, DataLocalFight localfight)
        {
        }
    }
}
