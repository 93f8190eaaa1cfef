/*
 * Configuration for a named visual effect that flies from one anchor position to another. It sets
 * the path shape, the speed mode and a fly_time. The from and to fields pick the anchors, such as
 * cells, cards, monsters or the player's hp bar.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable, XmlType("visualeffectfly")]
    public class ConfVisualEffectFly : ConfVisualEffect
    {
        /// <summary>
        /// Anchor kinds used for both the start (from) and the end (to) of the flight.
        /// </summary>
        public enum VisualEffectFlyPosition
        {
            VISUAL_EFFECT_FLY_POSITION_SOURCE_CELL,
            VISUAL_EFFECT_FLY_POSITION_TARGET_CELL,
            VISUAL_EFFECT_FLY_POSITION_SOURCE_CARD,
            VISUAL_EFFECT_FLY_POSITION_ALL_CARD,
            VISUAL_EFFECT_FLY_POSITION_SOURCE_MONSTER,
            VISUAL_EFFECT_FLY_POSITION_ALL_MONSTER,
            VISUAL_EFFECT_FLY_POSITION_PLAYER_HP_BAR,
            VISUAL_EFFECT_FLY_POSITION_FIRST_TARGET_CELL,
        }

        /// <summary>
        /// Shape of the path between from and to: straight or curved.
        /// </summary>
        public enum VisualEffectFlyPath
        {
            VISUAL_EFFECT_FLY_PATH_STRAIGHT,
            VISUAL_EFFECT_FLY_PATH_CURVE,
        }

        public enum VisualEffectFlySpeed
        {
            VISUAL_EFFECT_FLY_SPEED_SAME, // keep same speed
            VISUAL_EFFECT_FLY_SPEED_KEEP_TIME, // keep same time , travel distance vary due to distance.
        }

        /// <summary>
        /// Name of the effect asset to play, as configured.
        /// </summary>
        public string effect_name;
        public VisualEffectFlyPosition from;
        public VisualEffectFlyPosition to;
        public VisualEffectFlyPath path;
        public VisualEffectFlySpeed speed;
        public float fly_time;

    }
}
