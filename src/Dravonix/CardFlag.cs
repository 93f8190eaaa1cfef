/*
 * Card markers with CARD_FLAG_NULL as zero; the values run sequentially and are not bit flags.
 */
namespace Dravonix
{
    public enum CardFlag
    {
        CARD_FLAG_NULL,

        CARD_FLAG_NEW,
        CARD_FLAG_SELECT,
        CARD_FLAG_EQUIPABLE,
    }
}
