/*
 * Named visual effect shown on a card, either as a flat 2D effect or as a 3D close-up, as type
 * selects.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable, XmlType("visualeffectoncard")]
    public class ConfVisualEffectOnCard : ConfVisualEffect
    {
        public enum VisualEffectOnCardType
        {
            VISUAL_EFFECT_ON_CARD_2D,
            VISUAL_EFFECT_ON_CARD_3D_CLOSE_UP,
        }

        public string effect_name;
        public VisualEffectOnCardType type;


    }
}
