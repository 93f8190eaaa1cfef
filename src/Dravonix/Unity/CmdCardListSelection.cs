/*
 * Single-selection list over the player's cards from GameData. Its GetData hides cards whose
 * GetCardStatus has the Invisible bit and sorts the rest with the current CardOrder comparer; the
 * flag, color, star and order helpers match those of CmdCardListMultiSelection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravonix.Unity
{
    public abstract class CmdCardListSelection : CmdListSelection<DataCard>
    {
        protected CmdCardListSelection()
        {
        }

        /// <summary>
        /// Unlike the base GetData, this neither resets SeparatorLocation to -1 nor calls
        /// OnDataChanged.
        /// </summary>
        public override IEnumerable<DataCard> GetData()
        {
            if (orderFunc != null)
            {
                var rtnDataList = new List<DataCard>();
                // GetCardStatus returns Normal by default, so nothing is hidden unless a subclass
                // overrides it.
                rtnDataList.AddRange(GetDataUnordered().Where(c => (GetCardStatus(c) & DisplayIconStatus.Invisible) == 0));
                // List.Sort is not stable, so cards the comparer ranks equal can swap between
                // calls.
                rtnDataList.Sort(orderFunc);
                return rtnDataList;
            }
            else
            {
                // Without an order the lazy query is returned, so GetCardStatus runs again on each
                // enumeration.
                var r = GetDataUnordered().Where(c => (GetCardStatus(c) & DisplayIconStatus.Invisible) == 0);
                return r;
            }
        }

        protected override IEnumerable<DataCard> GetDataUnordered() { return GetMyCards(); }

        public virtual string GetOverlayText(DataCard card)
        {
            return null;
        }

        public virtual CardFlag GetCardFalg(DataCard card)
        {
            return (CardFlag)(card == null ? 0 : card.GetCardFlag());
        }

        public virtual CardColor GetCardColor(DataCard card)
        {
            return (CardColor)(card == null ? 0 : card.Conf.GetCardColor());
        }

        public virtual int GetCardStar(DataCard card)
        {
            return (card == null ? 0 : card.Conf.star);
        }

        protected IEnumerable<DataCard> GetMyCards()
        {
            return Bean<GameData>.Instance.net.card.CardList();
        }

        protected IEnumerable<DataCard> GetMyCardsWithSlots()
        {
            return Bean<GameData>.Instance.net.card.CardList(null, true);
        }

        public override IEnumerable<object> GetOrders()
        {
            return CardOrder.OrderListDefault();
        }

        public virtual Func<DataCard, string> GetOrderLabelFunc(object order)
        {
            CardOrder.Order o = order as CardOrder.Order;
            Global.Assert(o != null);
            return o.GetCardLabel;
        }

        public override IComparer<DataCard> GetOrderComparer(object order)
        {
            CardOrder.Order o = order as CardOrder.Order;
            Global.Assert(o != null);
            return o.Comparer;
        }

        public override string GetOrderText(object order)
        {
            CardOrder.Order o = order as CardOrder.Order;
            Global.Assert(o != null);
            return o.Label;
        }

        public virtual DisplayIconStatus GetCardStatus(DataCard item)
        {
            return DisplayIconStatus.Normal;
        }

        public virtual string CornerTip { get { return null; } }

        public int IndexOfCard(DataCard card)
        {
            if (card == null) return -1;
            // Compares serials, not references, so a different object for the same card is found;
            // the position is in the filtered, sorted list, and -1 if the card is hidden or
            // absent.
            var data = GetData().ToList();
            int index = -1;
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].serial == card.serial)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }
    }
}
