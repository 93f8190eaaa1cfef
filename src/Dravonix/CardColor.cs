/*
 * Card colors: five element colors, a life color and five equipment tiers, with CARD_COLOR_NULL as
 * the zero default.
 */
namespace Dravonix
{
    public enum CardColor
    {
        CARD_COLOR_NULL,
        CARD_COLOR_RED,
        CARD_COLOR_GREEN,
        CARD_COLOR_BLUE,
        CARD_COLOR_YELLOW,
        CARD_COLOR_PURPLE,
        CARD_COLOR_LIFE,
        CARD_COLOR_EQUIP_WHITE,
        CARD_COLOR_EQUIP_GREEN,
        CARD_COLOR_EQUIP_BLUE,
        CARD_COLOR_EQUIP_ORANGE,
        CARD_COLOR_EQUIP_PURPLE,
    }
}
