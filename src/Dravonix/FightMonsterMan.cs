/*
 * Runs the monster side of a battle on the battle held in DungeonMan.state: it selects and looks
 * up monsters, drives round actions and born and over actions, applies damage, heals and kills,
 * and reports each change through events. Each monster's stat modifiers live in a
 * MonsterPropertyChangeMap keyed by the monster's serial. That map is created on first lookup and
 * dropped by Reset or OnNewBattle. CastAction is the shared path for round, born and over actions:
 * it raises events before and after casting, preparing and applying the action's effect. The read
 * accessors return null, zero or an empty set when no battle is active, but AddRound,
 * DoMonsterBornActions and MonsterOver read the battle directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix
{



    public class FightMonsterMan: FightGameMan
    {
        /// <summary>
        /// Tells listeners of the before and after action events which trigger cast the action:
        /// BornAction comes from DoMonsterBornActions, RoundAction from round turns and direct
        /// casts, and OverAction from MonsterOver.
        /// </summary>
        public enum MonsterActionType{
            BornAction,
            RoundAction,
            OverAction
        }
        /// <summary>
        /// Per-monster modifiers keyed by DataMonster.serial. Entries are created by
        /// GetMonsterPropertyChangeMap and kept until Reset or OnNewBattle clears them, so changes
        /// made by actions carry across rounds within a battle.
        /// </summary>
        private readonly Dictionary<uint,MonsterPropertyChangeMap> changeMaps = new Dictionary<uint,MonsterPropertyChangeMap>(Singleton<UInt32EqualityComparer>.Instance);

        public FightMonsterMan()
        {
        }

        /// <summary>
        /// Each Notify helper below raises its event only when at least one handler is attached.
        /// </summary>
        public event Action<DataMonster, bool,bool> OnAddMonsterActionCount;
        public event Action<DataMonster, long> OnMonsterAttack;
        public event Action<DataMonster> OnPlayMonsterAttackAnimation;
        public event Action<DataMonster, long> OnMonsterHealed;
        public event Action<DataMonster, long, CellType, bool> OnMonsterHurted;
        public event Action<DataMonster, string> OnMonsterShout;
        public event Action<DataMonster, bool, DataDungeon.Drop,bool> OnMonsterOver;
        public event Action<DataMonster,ConfMonsterAction,MonsterActionType> OnBeforeMonsterAction;
        public event Action<DataMonster,ConfMonsterAction,MonsterActionType> OnAfterMonsterAction;
        public event Action<DataMonster> OnMonsterSelected;
        public event Action<DataMonster,string> OnMonsterChangeModel;
        public event Action<VisualEffect> OnPlayVisualEffect;

        public override void Reset()
        {
            // Discards every monster's accumulated modifiers.
            changeMaps.Clear();
        }

        public void OnNewBattle()
        {
            // Clears the maps so that modifiers from one battle are not found for monsters of the
            // next.
            changeMaps.Clear();
        }

        public DataMonster GetTargetMonster()
        {
            if (DungeonMan.state.battle != null)
            {
                return DungeonMan.state.battle.GetTargetMonster();
            }
            return null;
        }

        public DataMonster GetSelectedMonster()
        {
            if (DungeonMan.state.battle != null)
            {
                return DungeonMan.state.battle.GetSelectedMonster();
            }
            return null;
        }

        /// <summary>
        /// Stores the index on the battle and raises OnMonsterSelected. Index -1 clears the
        /// selection and reports null, and an out-of-range index also reports null because
        /// GetMonster returns null for it. Nothing happens when no battle is active.
        /// </summary>
        public void ChangeSelectedMonster(int monsterIndex)
        {
            if (DungeonMan.state.battle != null)
            {
                DungeonMan.state.battle.selectedMonsterIndex= monsterIndex;
                if(monsterIndex != -1)
                {
                    NotifyMonsterSelected(GetMonster(monsterIndex));
                }
                else
                {
                    NotifyMonsterSelected(null);
                }
            }
        }

        /// <summary>
        /// Fills outList through the battle; when no battle is active, the list is left as passed
        /// in.
        /// </summary>
        public void GetAliveMonsters(List<DataMonster> outList)
        {
            if (DungeonMan.state.battle != null)
            {
                DungeonMan.state.battle.GetAliveMonsters(outList);
            }
        }

        public int GetAliveMonsterCount()
        {
            if (DungeonMan.state.battle != null)
            {
                return DungeonMan.state.battle.AliveMonsterCount;
            }

            return 0;
        }

        public DataIndexSet GetAliveMonsters()
        {
            if (DungeonMan.state.battle != null)
            {
                return DungeonMan.state.battle.GetAliveMonsters();
            }
            // When no battle is active this returns a fresh empty set, so callers can iterate
            // without a null check.
            return new DataIndexSet();
        }

        /// <summary>
        /// Bounds-checked lookup that returns null when no battle is active, or when the index is
        /// negative or past the end of monsterList.
        /// </summary>
        public DataMonster GetMonster(int index)
        {
            if (DungeonMan.state.battle != null && index >= 0 && index < DungeonMan.state.battle.monsterList.Count)
            {
                return DungeonMan.state.battle.monsterList[index];
            }
            return null;
        }

        /// <summary>
        /// Visits every monster in monsterList without filtering by alive state and advances its
        /// round. Monsters whose CanAction is true then act at once with ADD_COUNT_AND_CLEAR_CD,
        /// which also resets their round through ClearRound. Requires an active battle.
        /// </summary>
        public void AddRound()
        {
            foreach (DataMonster mon in DungeonMan.state.battle.monsterList)
            {
                mon.AddRound();
                if (mon.CanAction)
                {
                   this.DoSingleMonsterAction(mon, MonsterActionCastType.MONSTER_ACTION_ADD_COUNT_AND_CLEAR_CD);
                }
            }
        }

        /// <summary>
        /// Performs one monster turn. It first applies the count and cooldown rule of type, then
        /// lets the monster pick a policy using the fight random and a condition context built over
        /// board, player and monster. With no accepted policy, the monster's modified attack is
        /// computed and reported through OnMonsterAttack; otherwise the policy's action is cast as
        /// a RoundAction and the use of the policy is counted.
        /// </summary>
        public void DoSingleMonsterAction(DataMonster monster, MonsterActionCastType type)
        {
            AddActionCount(monster, type);

            // The context is disposed at the end of the using block, so it must not be kept beyond
            // this call.
            using (ConditionMonsterActionContext context = ConditionMonsterActionContext.AllocContext(BoardMan.board, PlayerMan.player, monster))
            {
                ConfMonsterActionPolicy policy = monster.FindAcceptedActionPolicy(Random, context);

                if (policy == null)
                {
                    long output = CalcMonsterAttack(monster);
                    NotifyMonsterAttack(monster,output);
                }
                else
                {
                    ConfMonsterAction action = Config.Get<ConfMonsterAction>(policy.action_id, true);
                    // When the action lookup yields null, the policy does nothing this turn and
                    // its use is not counted.
                    if (action != null)
                    {
                        CastAction(action, monster, MonsterActionType.RoundAction);
                        monster.AddPolicyCount(policy.id);
                    }
                }
            }
        }

        /// <summary>
        /// Casts a given action without policy selection while still applying the count and
        /// cooldown rule of type. A null action does nothing, not even the count.
        /// </summary>
        public void DirectCastMonsterAction(DataMonster monster, ConfMonsterAction action, MonsterActionCastType type)
        {
            if(action != null)
            {
                AddActionCount(monster, type);
                CastAction(action, monster, MonsterActionType.RoundAction);
            }
        }

        /// <summary>
        /// Maps the cast type onto two flags. ADD_COUNT increments the action count, and
        /// ADD_COUNT_AND_CLEAR_CD does that and also calls ClearRound. Any other type changes
        /// nothing and raises no event. Example: MONSTER_ACTION_ADD_COUNT gives addCount true and
        /// clearCd false, so only AddActionCount runs and the event reports (true, false).
        /// </summary>
        private void AddActionCount(DataMonster monster, MonsterActionCastType type)
        {
            bool addCount = type == MonsterActionCastType.MONSTER_ACTION_ADD_COUNT
                || type == MonsterActionCastType.MONSTER_ACTION_ADD_COUNT_AND_CLEAR_CD;
            bool clearCd = type == MonsterActionCastType.MONSTER_ACTION_ADD_COUNT_AND_CLEAR_CD;
            if (addCount || clearCd)
            {
                if (addCount)
                {
                    monster.AddActionCount();
                }

                if (clearCd)
                {
                    monster.ClearRound();
                }

                NotifyAddMonsterActionCount(monster, addCount, clearCd);
            }
        }

        /// <summary>
        /// Casts every born action of every monster, in list order, as BornAction; null entries in
        /// a monster's list are skipped. Requires an active battle.
        /// </summary>
        public void DoMonsterBornActions()
        {
            foreach(DataMonster mon in DungeonMan.state.battle.monsterList)
            {
                foreach (ConfMonsterAction action in mon.Conf.BornActions)
                {
                    if (action != null)
                    {
                        CastAction(action, mon, MonsterActionType.BornAction);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a monster's death in a fixed order: mark it dead, resolve the drop, run its over
        /// actions, remove its debuffs, then raise OnMonsterOver.
        /// </summary>
        private void MonsterOver(DataMonster monster)
        {
            monster.dead = true;

            DataDungeon.Drop drop = DungeonMan.GetDrop(DungeonMan.state.battleIndex);
            // The battle's drop belongs to a single monster index; the death of any other monster
            // reports no drop.
            if (drop != null && drop.monsterIndex != monster.index)
            {
                drop = null;
            }

            // Read after dead is set and before the over actions run, so changes made by those
            // actions do not affect it. It is true only in the dungeon's last battle, once no
            // monster is alive.
            bool isLastBattle = DungeonMan.IsLastBattle() && DungeonMan.state.battle.AliveMonsterCount == 0;

            foreach (ConfMonsterAction action in monster.Conf.OverActions)
            {
                 if (action != null)
                 {
                     CastAction(action,monster,MonsterActionType.OverAction);
                 }
            }

            // The face-to-face animation is looked up only for that final kill, using the
            // post-dungeon-win trigger of the current dungeon.
            bool hasFightFaceToFaceAnim = isLastBattle && Bean<DungeonMan>.Instance.GetFightFaceToFaceAnim(FightFaceToFaceTrigger.FIGHT_FACETOFACE_TRIGGER_POST_DUNGEONWIN,DungeonMan.GetDungeonId()) != null;

            DebuffMan.RemoveDebuffs(monster);

            // The last argument tells listeners whether to show the death. It is false only for
            // the final kill of the last battle when such an animation exists; any earlier kill
            // passes true.
            NotifyMonsterOver(monster, isLastBattle, drop, !isLastBattle || !hasFightFaceToFaceAnim);
        }

        /// <summary>
        /// The sequence is: before-event, an optional shout with the action's tip, cast against the
        /// monster's change map, then Prepare with the fight random, board, player, dungeon state
        /// and no source cell. Only when the result has an effect do the attack animation, the
        /// visual effect and TakeEffect follow. The after-event is raised whether or not there was
        /// an effect.
        /// </summary>
        private void CastAction(ConfMonsterAction action, DataMonster monster, MonsterActionType type)
        {
            NotifyBeforeMonsterAction(monster,action,type);
            if (action.Tip != null)
            {
                NotifyMonsterShout(monster, action.Tip);
            }

            IEffectCastResult status = action.Cast(monster,GetMonsterPropertyChangeMap(monster.serial));
            status.Prepare(Random, BoardMan.board, PlayerMan.player, DungeonMan.state, DataCell.InvalidCell);
            if (status.HasEffect)
            {
                VisualEffectContext effectContext = action.GetVisualEffect(status);
                ConfVisualEffect visualEffect = effectContext.VisualEffect;
                
                // The attack animation plays either before or after the visual effect, depending
                // on monsterAttack; with any other value no attack animation plays.
                if(effectContext.monsterAttack == ConfMonsterAction.PlayAttack.PLAY_ATTACK_BEFORE_EFFECT)
                {
                    NotifyPlayMonsterAttackAnimation(monster);
                }

                if (visualEffect != null)
                {
                    NotifyPlayVisualEffect(status.GetVisualEffect(visualEffect, VisualEffect.Flag.PlayOnce));
                }

                if(effectContext.monsterAttack == ConfMonsterAction.PlayAttack.PLAY_ATTACK_AFTER_EFFECT)
                {
                    NotifyPlayMonsterAttackAnimation(monster);
                }

                // Effects are applied through the Coordinator only after all presentation events
                // for this action have been raised.
                status.TakeEffect(Coordinator);
            }
            NotifyAfterMonsterAction(monster,action,type);
        }

        /// <summary>
        /// Applies damage of one cell color to a monster. The raw attack is first scaled by the
        /// monster's damage percentage for that color. Unless ignoreDefence is set, the result then
        /// goes through CalcAttrDmg with the attacking color, the monster's own color and its
        /// modified defence. The event reports the HP loss returned by ReduceHp; death is not
        /// checked here, and CheckMonsterOver handles it.
        /// </summary>
        public void DamageMonster(DataMonster monster, CellType cellType, long attack, bool ignoreDefence)
        {
            long cellDmg = CalcDamageOnMonster(monster, cellType, attack);
            long hpChange;

            if (ignoreDefence)
            {
                hpChange = cellDmg;
            }
            else
            {
                long def = CalcMonsterDef(monster);
                hpChange = FightCalculator.CalcAttrDmg(cellDmg, cellType, monster.Conf.cell_type, def);
            }

            // Marks the hit as shielded when the final HP change falls below the configured
            // percentage of the damage before defence. Example: cellDmg 200 and hpChange 40 give
            // 20, so with a threshold of 30 the hit counts as slightly hurt. With ignoreDefence
            // the ratio is 100.
            bool isSlightlyHurt = ((float)(hpChange * 100) / (float)cellDmg) < Config.fightani.shielded_damage_percent;

            long realDmg = monster.ReduceHp(hpChange);

            NotifyMonsterHurted(monster, realDmg, cellType, isSlightlyHurt);
        }

        /// <summary>
        /// Runs the death sequence only for a monster whose HP is empty.
        /// </summary>
        public void CheckMonsterOver(DataMonster monster)
        {
            if (monster.IsHpEmpty)
            {
                MonsterOver(monster);
            }
        }

        /// <summary>
        /// Heals only a monster at a valid index whose HP is not empty. The event carries the
        /// amount returned by AddHp rather than the requested heal.
        /// </summary>
        public void AddMonsterHp(int monsterIndex, long heal)
        {
            DataMonster monster = GetMonster(monsterIndex);

            if (monster != null && (!monster.IsHpEmpty) )
            {
                long add = monster.AddHp(heal);
                NotifyMonsterHealed(monster, add);
            }
        }

        /// <summary>
        /// Forces death through Kill and then runs the full death sequence, including over actions
        /// and the drop.
        /// </summary>
        public void KillMonster(int index)
        {
            DataMonster monster = GetMonster(index);
            monster.Kill();
            MonsterOver(monster);
        }

        /// <summary>
        /// Each index goes through KillMonster, so every alive monster gets its own over actions,
        /// drop check and OnMonsterOver event.
        /// </summary>
        public void KillAllMonsters()
        {
            foreach (int index in GetAliveMonsters())
            {
                KillMonster(index);
            }
        }

        /// <summary>
        /// Changes the model only for a valid index, then reports the new model name.
        /// </summary>
        public void ChangeMonsterModel(int monsterIndex,string model)
        {
            DataMonster monster = GetMonster(monsterIndex);
            if (monster != null)
            {
                monster.ChangeModel(model);
                NotifyMonsterChangeModel(monster,model);
            }
        }
        

        /// <summary>
        /// Creates and stores an empty map on the first request for a serial, so every caller using
        /// the same serial shares one instance until the maps are cleared.
        /// </summary>
        public MonsterPropertyChangeMap GetMonsterPropertyChangeMap(uint serial)
        {
            if (!changeMaps.ContainsKey(serial))
            {
                changeMaps[serial] = new MonsterPropertyChangeMap();
            }
            return changeMaps[serial];
        }

        /// <summary>
        /// Attack and defence are read through the monster's change map, so any modifiers currently
        /// stored for it apply.
        /// </summary>
        public long CalcMonsterAttack(DataMonster monster)
        {
            MonsterPropertyChangeMap context = GetMonsterPropertyChangeMap(monster.serial);
            return monster.GetAtk(context);
        }

        public long CalcMonsterDef(DataMonster monster)
        {
            MonsterPropertyChangeMap context = GetMonsterPropertyChangeMap(monster.serial);
            return monster.GetDef(context);
        }

        /// <summary>
        /// Scales damage by the monster's percentage for the given color, as damage × percentage /
        /// 100 in integer math. Example: 250 red damage with a red percentage of 80 gives 250 × 80
        /// / 100 = 200. Any other cell type passes the damage through unchanged.
        /// </summary>
        private long CalcDamageOnMonster(DataMonster monster, CellType cellType, long damage)
        {
            MonsterPropertyChangeMap context = GetMonsterPropertyChangeMap(monster.serial);
            switch (cellType)
            {
                case CellType.CELL_TYPE_RED: return damage * context.GetProperty(MonsterPropertyChangeType.MONSTER_PROP_DMG_PERCENTAGE_RED) / 100;
                case CellType.CELL_TYPE_GREEN: return damage * context.GetProperty(MonsterPropertyChangeType.MONSTER_PROP_DMG_PERCENTAGE_GREEN) / 100;
                case CellType.CELL_TYPE_BLUE: return damage * context.GetProperty(MonsterPropertyChangeType.MONSTER_PROP_DMG_PERCENTAGE_BLUE) / 100;
                case CellType.CELL_TYPE_YELLOW: return damage * context.GetProperty(MonsterPropertyChangeType.MONSTER_PROP_DMG_PERCENTAGE_YELLOW) / 100;
                case CellType.CELL_TYPE_PURPLE: return damage * context.GetProperty(MonsterPropertyChangeType.MONSTER_PROP_DMG_PERCENTAGE_PURPLE) / 100;
                default: return damage;
            }
        }

        private void NotifyAddMonsterActionCount(DataMonster monster, bool addCount, bool clearCd)
        {
            if (OnAddMonsterActionCount != null)
            {
                OnAddMonsterActionCount(monster, addCount, clearCd);
            }
        }

        private void NotifyMonsterAttack(DataMonster monster, long output)
        {
            if (OnMonsterAttack != null)
            {
                OnMonsterAttack(monster,output);
            }
        }

        private void NotifyPlayMonsterAttackAnimation(DataMonster monster)
        {
            if (OnPlayMonsterAttackAnimation != null)
            {
                OnPlayMonsterAttackAnimation(monster);
            }
        }

        private void NotifyMonsterShout(DataMonster monster, string tip)
        {
            if (OnMonsterShout != null)
            {
                OnMonsterShout(monster, tip);
            }
        }

        private void NotifyMonsterOver(DataMonster monster, bool isLastHit, DataDungeon.Drop drop,bool showMonsterDead)
        {
            if (OnMonsterOver != null)
            {
                OnMonsterOver(monster, isLastHit, drop,showMonsterDead);
            }
        }

        private void NotifyBeforeMonsterAction(DataMonster mon, ConfMonsterAction act,MonsterActionType type)
        {
            if (OnBeforeMonsterAction != null)
            {
                OnBeforeMonsterAction(mon,act,type);
            }
        }

        private void NotifyAfterMonsterAction(DataMonster mon, ConfMonsterAction act, MonsterActionType type)
        {
            if (OnAfterMonsterAction != null)
            {
                OnAfterMonsterAction(mon, act, type);
            }
        }

        private void NotifyMonsterHurted(DataMonster mon, long damage, CellType cellType, bool isSlightlyDamage)
        {
            if (OnMonsterHurted != null)
            {
                OnMonsterHurted(mon, damage, cellType, isSlightlyDamage);
            }
        }

        private void NotifyMonsterHealed(DataMonster mon, long heal)
        {
            if (OnMonsterHealed != null)
            {
                OnMonsterHealed(mon, heal);
            }
        }

        private void NotifyMonsterSelected(DataMonster mon)
        {
            if (OnMonsterSelected != null)
            {
                OnMonsterSelected(mon);
            }
        }

        private void NotifyPlayVisualEffect(VisualEffect effect)
        {
            if (OnPlayVisualEffect != null)
            {
                OnPlayVisualEffect(effect);
            }
        }

        private void NotifyMonsterChangeModel(DataMonster mon, string model)
        {
            if(OnMonsterChangeModel != null)
            {
                OnMonsterChangeModel(mon, model);
            }
        }
    }
}
