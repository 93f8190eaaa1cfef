/*
 * Fills Config's eight base-type maps from the typed dictionaries that Config declares with OData
 * map arguments, keying each under the int value of an enum member. InitTypeMap is called from
 * Config's static constructor, after Config's field initializers have created every dictionary it
 * reads. Each group first assigns a new empty map to the Config field and then adds to it, so a
 * repeat call discards the earlier maps and builds them again. For instance,
 * (int)SkillEffectType.Attack is the key under which skilleffectattacks is added to
 * confSkillEffectMap.
 */
namespace Dravonix.Generated
{
    /// <summary>
    /// Keeps no state of its own; everything it builds is written into Dravonix.Config's static
    /// fields.
    /// </summary>
    public class ConfigMapInit
    {
        /// <summary>
        /// Must run after Config's typed dictionaries exist. If it is called from outside before
        /// Config has been initialized, the first access to Config triggers Config's static
        /// constructor, which runs this method in full. The outer call then continues and rebuilds
        /// the maps with the same registrations.
        /// </summary>
        public static void InitTypeMap()
        {
            // Ten skill-effect registrations, each pairing one SkillEffectType member with its
            // Config field. A new skill-effect table needs both a field in Config and a line here;
            // otherwise confSkillEffectMap has no entry for that enum value.
            Dravonix.Config.confSkillEffectMap = new ObjectDictionary<int, ConfSkillEffect>(Int32EqualityComparer.Instance);
            Dravonix.Config.confSkillEffectMap.Add((int)SkillEffectType.Attack, Dravonix.Config.skilleffectattacks);
            Dravonix.Config.confSkillEffectMap.Add((int)SkillEffectType.CardAttack, Dravonix.Config.skilleffectcardattacks);
            Dravonix.Config.confSkillEffectMap.Add((int)SkillEffectType.RemoveCell, Dravonix.Config.skilleffectremovecells);
            Dravonix.Config.confSkillEffectMap.Add((int)SkillEffectType.ChangeCell, Dravonix.Config.skilleffectchangecells);
            Dravonix.Config.confSkillEffectMap.Add((int)SkillEffectType.SetCell, Dravonix.Config.skilleffectsetcells);
            Dravonix.Config.confSkillEffectMap.Add((int)SkillEffectType.AddDebuff, Dravonix.Config.skilleffectadddebuffs);
            Dravonix.Config.confSkillEffectMap.Add((int)SkillEffectType.AddBuff, Dravonix.Config.skilleffectaddbuffs);
            Dravonix.Config.confSkillEffectMap.Add((int)SkillEffectType.HealPlayer, Dravonix.Config.skilleffecthealplayers);
            Dravonix.Config.confSkillEffectMap.Add((int)SkillEffectType.CombineEffect, Dravonix.Config.skilleffectcombineeffect);
            Dravonix.Config.confSkillEffectMap.Add((int)SkillEffectType.AttackPlayer, Dravonix.Config.skilleffectattackplayer);

            // Sixteen buff-effect registrations. The enum member and the record type need not
            // match: BuffEffectType.RemoveRandomCell goes with buffeffectremoverandomcells of
            // ConfBuffEffectBoardRemoveCell, and BuffEffectType.ChangeCell with
            // buffeffectchangecells of ConfBuffEffectBoardChangeCell.
            Dravonix.Config.confBuffEffectMap = new ObjectDictionary<int, ConfBuffEffect>(Int32EqualityComparer.Instance);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.ChangeProperty, Dravonix.Config.buffeffectchangeproperties);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.Transcolor, Dravonix.Config.buffeffecttranscolors);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.DisableAttack, Dravonix.Config.buffeffectdisableattacks);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.ChangeCellWeight, Dravonix.Config.buffeffectchangecellweights);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.RemoveRandomCell, Dravonix.Config.buffeffectremoverandomcells);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.ChangeCell, Dravonix.Config.buffeffectchangecells);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.ChangeSelectedCell, Dravonix.Config.buffeffectchangeselectedcells);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.SetCell, Dravonix.Config.buffeffectsetcells);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.HealPlayer, Dravonix.Config.buffeffecthealplayers);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.Attack, Dravonix.Config.buffeffectattacks);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.PreventDeath, Dravonix.Config.buffeffectpreventdeath);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.StopSkillCd, Dravonix.Config.buffeffectstopskillcd);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.CombineEffect, Dravonix.Config.buffeffectcombineeffect);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.DisableDrop, Dravonix.Config.buffeffectdisabledrop);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.ChangeCellStore, Dravonix.Config.buffeffectchangecellstores);
            Dravonix.Config.confBuffEffectMap.Add((int)BuffEffectType.AttackPlayer, Dravonix.Config.buffeffectattackplayer);

            // Six debuff-effect registrations; BoardSetCell uses the field spelled
            // debuffeffectboardsetsells, exactly as declared in Config.
            Dravonix.Config.confDebuffEffectMap = new ObjectDictionary<int, ConfDebuffEffect>(Int32EqualityComparer.Instance);
            Dravonix.Config.confDebuffEffectMap.Add((int)DebuffEffectType.ChangeProperty, Dravonix.Config.debuffeffectchangeproperties);
            Dravonix.Config.confDebuffEffectMap.Add((int)DebuffEffectType.AttackMonster, Dravonix.Config.debuffeffectattackmonsters);
            Dravonix.Config.confDebuffEffectMap.Add((int)DebuffEffectType.HealMonster, Dravonix.Config.debuffeffecthealmonsters);
            Dravonix.Config.confDebuffEffectMap.Add((int)DebuffEffectType.BoardSetCell, Dravonix.Config.debuffeffectboardsetsells);
            Dravonix.Config.confDebuffEffectMap.Add((int)DebuffEffectType.CombineEffect, Dravonix.Config.debuffeffectcombineeffect);
            Dravonix.Config.confDebuffEffectMap.Add((int)DebuffEffectType.DoAction, Dravonix.Config.debuffeffectdoactions);

            // Thirteen monster-action registrations; RemoveDebuff points at
            // monteractionremovedebuffs, spelled as declared in Config.
            Dravonix.Config.confMonsterActionMap = new ObjectDictionary<int, ConfMonsterAction>(Int32EqualityComparer.Instance);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.AddBuff, Dravonix.Config.monsteractionaddbuffs);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.RemoveBuff, Dravonix.Config.monsteractionremovebuffs);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.HealMonster, Dravonix.Config.monsteractionhealmonsters);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.AddDebuff, Dravonix.Config.monsteractionadddebuffs);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.RemoveDebuff, Dravonix.Config.monteractionremovedebuffs);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.Attack, Dravonix.Config.monsteractionattacks);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.Suicide, Dravonix.Config.monsteractionsuicides);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.BoardChangeCell, Dravonix.Config.monsteractionboardchangecells);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.BoardRemoveCell, Dravonix.Config.monsteractionboardremovecells);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.BoardSetCell, Dravonix.Config.monsteractionboardsetcells);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.Wait, Dravonix.Config.monsteractionwaits);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.CombineAction, Dravonix.Config.monsteractioncombineaction);
            Dravonix.Config.confMonsterActionMap.Add((int)MonsterActionType.ChangeModel, Dravonix.Config.monsteractionchangemodels);

            // Six visual-effect registrations, from Group through Fly, matching the six map =
            // typeof(ConfVisualEffect) fields.
            Dravonix.Config.confVisualEffectMap = new ObjectDictionary<int, ConfVisualEffect>(Int32EqualityComparer.Instance);
            Dravonix.Config.confVisualEffectMap.Add((int)VisualEffectType.Group, Dravonix.Config.visualeffectgroups);
            Dravonix.Config.confVisualEffectMap.Add((int)VisualEffectType.OnBoard, Dravonix.Config.onboardvisualeffects);
            Dravonix.Config.confVisualEffectMap.Add((int)VisualEffectType.OnPosition, Dravonix.Config.onpositionvisualeffects);
            Dravonix.Config.confVisualEffectMap.Add((int)VisualEffectType.OnMonster, Dravonix.Config.onmonstervisualeffects);
            Dravonix.Config.confVisualEffectMap.Add((int)VisualEffectType.OnCard, Dravonix.Config.oncardvisualeffects);
            Dravonix.Config.confVisualEffectMap.Add((int)VisualEffectType.Fly, Dravonix.Config.flyvisualeffects);

            // activities gets a single registration, for ActivityType.Dungeon.
            Dravonix.Config.activities = new ObjectDictionary<int, ConfActivity>(Int32EqualityComparer.Instance);
            Dravonix.Config.activities.Add((int)ActivityType.Dungeon, Dravonix.Config.activitydungeons);

            // Four item registrations, one per ItemType member; in Config these fields also carry
            // key = "itemid".
            Dravonix.Config.items = new ObjectDictionary<int, ConfItem>(Int32EqualityComparer.Instance);
            Dravonix.Config.items.Add((int)ItemType.GiftItem, Dravonix.Config.giftitems);
            Dravonix.Config.items.Add((int)ItemType.SpecialItem, Dravonix.Config.specialitems);
            Dravonix.Config.items.Add((int)ItemType.EquipItem, Dravonix.Config.equipitems);
            Dravonix.Config.items.Add((int)ItemType.EquipMaterialItem, Dravonix.Config.equipmaterialitems);

            // Four star-requirement registrations. Unlike the typed tables it reads, this map
            // field is named in camel case, dungeonStarRequirements.
            Dravonix.Config.dungeonStarRequirements = new ObjectDictionary<int, ConfDungeonStarRequirement>(Int32EqualityComparer.Instance);
            Dravonix.Config.dungeonStarRequirements.Add((int)DungeonStarType.RemoveCount, Dravonix.Config.dungeonstarremovecountrequirements);
            Dravonix.Config.dungeonStarRequirements.Add((int)DungeonStarType.Round, Dravonix.Config.dungeonstarroundrequirements);
            Dravonix.Config.dungeonStarRequirements.Add((int)DungeonStarType.Damage, Dravonix.Config.dungeonstardamagerequirements);
            Dravonix.Config.dungeonStarRequirements.Add((int)DungeonStarType.Combine, Dravonix.Config.dungeonstarcombinerequirements);
        }
    }
}
