/*
 * Outcome of adding a card: the kind of add and a count that goes with it.
 */
namespace Dravonix
{
    public struct CardAddResult
    {
        public AddTye type;
        public int count;

        public enum AddTye
        {
            Add_DIRECTLY,
            ADD_WITH_LOWER_CARD_THROWED,
            THROWED_BY_HIGHER_CARD,
        }
    }
}
