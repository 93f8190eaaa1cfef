/*
 * Fight animation settings read from a fightani XML element. They hold timing and physics floats
 * with defaults for falling cells, chain bolts, swaps and number display; ids of visual effects
 * for monster and health events; the animation name played for model AOE attacks; and two
 * percentages kept in the range 0 to 100.
 */
using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {
    [XmlType("fightani")]
    [System.Serializable]
    public class ConfFightAni {
        // 掉落的重力加速度
        public float drop_gravity = 7.8f;
        // 连击线弹射的飞行速度
        public float chain_bolt_speed = 1.0f;
        // cell消失顺序动画相邻cell消失的时间差
        public float drop_delay_per_cell = 0.04f;
        // 交换所需的时间
        public float time_for_exchange = 0.3f;
        // 显示一个数字所需的时间
        public float time_for_money_number = 0.5f;

        /// <summary>
        /// Each of these ints is a ConfVisualEffect id named by the RefID attribute, so callers
        /// have to look it up to get the effect itself.
        /// </summary>
        [RefID(dict = typeof(ConfVisualEffect))]
        public int boss_born_visual_effect;
        [RefID(dict = typeof(ConfVisualEffect))]
        public int monster_die_visual_effect;
        [RefID(dict = typeof(ConfVisualEffect))]
        public int monster_die_and_drop_visual_effect;
        /// <summary>
        /// The array fields hold several ConfVisualEffect ids instead of a single one.
        /// </summary>
        [RefID(dict = typeof(ConfVisualEffect))]
        public int[] monster_spawn_visual_effects;
        [RefID(dict = typeof(ConfVisualEffect))]
        public int[] monster_hit_visual_effects;
        [RefID(dict = typeof(ConfVisualEffect))]
        public int monster_shield_visual_effect;
        /// <summary>
        /// Health loss and health gain use separate ids, so each direction can show its own effect.
        /// </summary>
        [RefID(dict = typeof(ConfVisualEffect))]
        public int health_reduce_visual_effect;
        [RefID(dict = typeof(ConfVisualEffect))]
        public int health_increase_visual_effect;
        [RefID(dict = typeof(ConfVisualEffect))]
        public int aoe4_remove_visual_effect;
        [RefID(dict = typeof(ConfVisualEffect))]
        public int store_attack_visual_effect;
        [RefID(dict = typeof(ConfVisualEffect))]
        public int store_attack_fill_visual_effect;
        [RefID(dict = typeof(ConfVisualEffect))]
        public int clear_store_attack_visual_effect;

        /// <summary>
        /// 目标怪物血量危险的动作
        /// </summary>
        [RefID(dict = typeof(ConfVisualEffect))]
        public int blood_dangerous_visual_effect;
        /// <summary>
        /// 目标怪物血量危险的时候果冻的动作
        /// </summary>
        [RefID(dict = typeof(ConfVisualEffect))]
        public int blood_dangerous_slime_visual_effect;

        /// <summary>
        /// 触发模型aoe攻击时，模型的动作名称
        /// </summary>
        public string model_aoe_animation = "attack_01";

        /// <summary>
        /// 怪物存在防御罩的时候,受到伤害的百分比
        /// </summary>
        [Range(0,100)]
        public float shielded_damage_percent = 80f;

        /// <summary>
        /// 伤害值的百分之多少伤害触发抖动效果
        /// </summary>
        [Range(0,100)]
        public int shake_damage_percent = 10;
    } // ConfFightAni
}
