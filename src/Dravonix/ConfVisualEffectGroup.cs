/*
 * Visual effect made of other visual effects, each referenced by id with its own delay. The group
 * type selects whether they run in parallel or one after another.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable , XmlType("visualeffectgroup")]
    public class ConfVisualEffectGroup : ConfVisualEffect
    {
        public enum VisualEffectGroupType
        {
            VISUAL_EFFECT_GROUP_PARALLEL,
            VISUAL_EFFECT_GROUP_SEQUENTIAL,
        }

        [Serializable, XmlType("visualeffect")]
        public class VisualEffect
        {
            /// <summary>
            /// Refers to another ConfVisualEffect, which may itself be a group.
            /// </summary>
            [RefID(dict=typeof(ConfVisualEffect))]
            public int effect_id;
            /// <summary>
            /// Delay for this entry, in the same float units as the other timing fields.
            /// </summary>
            public float delay;

        }

        public VisualEffectGroupType type;
        public VisualEffect[] visualeffects;
    }
}
