/*
 * Owns the player's card collection keyed by serial, a separate set of transfer cards, and a
 * counter for locally allocated serials. AddCard, UpdateCard and RemoveCard wrap their Can* checks
 * in Global.Assert. The Can* methods return a Result that callers can test beforehand.
 * AssertValid, run from UpdateAfterLoad, checks that each key matches its card's serial and that
 * each card passes CheckValidCard. The experience and sell helpers look cards up by serial and
 * read level data from ConfExpType.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Dravonix
{
    [System.Serializable]
    public class DataCardSystem
    {
        /// <summary>
        /// Starting value of nextserial. AllocLocalSerial hands out 1000000 first, then 1000001,
        /// and so on.
        /// </summary>
        public static readonly int INIT_LOCAL_SERIAL = 1000000;

        /// <summary>
        /// A public field of the serializable class, so the counter is saved with the cards and
        /// resumes from the saved value.
        /// </summary>
        public long nextserial = INIT_LOCAL_SERIAL;
        /// <summary>
        /// Each key must equal its card's serial; AssertValid checks this.
        /// </summary>
        public SerializableDictionary<long, DataCard> cards = new SerializableDictionary<long, DataCard>();

        /// <summary>
        /// NonSerialized keeps transfer cards out of binary formatting only; the XML and generated
        /// saves write them.
        /// </summary>
        [System.NonSerialized]
        public SerializableDictionary<long, DataCard> transferCards = new SerializableDictionary<long, DataCard>();

        public void UpdateAfterLoad()
        {
            AssertValid();
        }

        public void AssertValid()
        {
            foreach (var pair in cards)
            {
                Global.Assert(pair.Key == pair.Value.serial);
                Global.Assert(pair.Value.CheckValidCard());
            }
        }

        public bool IsFull()
        {
            return false;
        }

        public int Count
        {
            get { return cards.Count; }
        }

        [XmlIgnore]
        public IEnumerable<DataCard> Cards
        {
            get { return cards.Values; }
        }

        [XmlIgnore]
        public IEnumerable<DataCard> TransferCards
        {
            get { return transferCards.Values; }
        }

        /// <summary>
        /// Skips cards whose suite is missing and cards whose base card id CardMan marks as a test
        /// card. It then sorts the new list if a comparer is given.
        /// </summary>
        public List<DataCard> CardList(IComparer<DataCard> sort = null, bool keepEmptySlot = true)
        {
            var o = new List<DataCard>(Count);
            foreach (var card in cards.Values)
            {
                ConfCardSuite conf = Bean<CardMan>.Instance.GetCardSuite(card.id);
                if (conf != null)
                {
                    int cardid = conf.GetBaseCardID();
                    if (!Bean<CardMan>.Instance.IsTestCard(cardid))
                    {
                        o.Add(card);
                    }
                }
            }

            if (null != sort) o.Sort(sort);
            return o;
        }

        /// <summary>
        /// Serial 0 never counts as present.
        /// </summary>
        public bool HasCard(long serial)
        {
            return serial != 0 && cards.ContainsKey(serial);
        }

        /// <summary>
        /// Linear scan by config id, true if any card has that id. A call with an int argument
        /// binds here rather than to the serial overload.
        /// </summary>
        public bool HasCard(int cardid)
        {
            foreach (DataCard cc in cards.Values)
            {
                if (cc.id == cardid)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for 0 or for an unknown serial.
        /// </summary>
        public DataCard FindCard(long serial)
        {
            if (serial == 0) return null;

            DataCard card;
            cards.TryGetValue(serial, out card);
            return card;
        }

        /// <summary>
        /// Returns the first match in the dictionary's enumeration order.
        /// </summary>
        public DataCard FindTutorialUpgradeCard(int id)
        {
            return cards.Values.FirstOrDefault(o => o.Conf.id == id);
        }

        public DataCard FindTutorialEquipableCard()
        {
            return cards.Values.FirstOrDefault(o => o.IsEquipable);
        }

        public DataCard FindTutorialEquipForgableCard()
        {
            return cards.Values.FirstOrDefault(o => o.CanCardEquipEvolve);
        }

        public bool IsNew(long serial)
        {
            return Bean<GameData>.Instance.local.newState.IsCardNew(serial);
        }

        public Result CanRemoveCard(long serial)
        {
            if (!cards.ContainsKey(serial)) return Result.CardSerialNotExist;

            return Result.Success;
        }

        /// <summary>
        /// The serial must be nonzero and not yet stored.
        /// </summary>
        public Result CanAddCard(long serial)
        {
            if (serial == 0) return Result.CardSerialIsZero;
            if (cards.ContainsKey(serial)) return Result.CardSerialAlreadyExist;

            return Result.Success;
        }

        public Result CanUpdateCard(long serial)
        {
            if (serial == 0) return Result.CardSerialIsZero;
            if (!cards.ContainsKey(serial)) return Result.CardSerialNotExist;

            return Result.Success;
        }

        /// <summary>
        /// Counts cards whose config star is at least the given value, so 3 counts cards of 3 stars
        /// and above.
        /// </summary>
        public int CountCardNumWithStar(int star)
        {
            int o = 0;
            foreach (DataCard card in cards.Values)
            {
                if (card.Conf.star >= star)
                {
                    ++o;
                }
            }
            return o;
        }

        /// <summary>
        /// Post-increment returns the current value, then advances the counter. The new serial is
        /// not checked against existing cards.
        /// </summary>
        public long AllocLocalSerial()
        {
            return nextserial++;
        }

        /// <summary>
        /// Assertions reject null, invalid cards, and zero or duplicate serials before the card is
        /// stored under its own serial.
        /// </summary>
        public void AddCard(DataCard card)
        {
            Global.Assert(card != null);
            Global.Assert(card.CheckValidCard(), card.serial);
            Global.Assert(CanAddCard(card.serial), card.serial);
            cards[card.serial] = card;
        }

        /// <summary>
        /// Replaces the stored object for a serial that already exists.
        /// </summary>
        public void UpdateCard(DataCard card)
        {
            Global.Assert(card != null);
            Global.Assert(card.CheckValidCard());
            Global.Assert(CanUpdateCard(card.serial));
            cards[card.serial] = card;
        }

        public void RemoveCard(long serial)
        {
            Global.Assert(CanRemoveCard(serial));
            cards.Remove(serial);
        }

        /// <summary>
        /// No validity or duplicate check; a repeated serial replaces the earlier transfer card.
        /// </summary>
        public void AddTransferCard(DataCard card)
        {
            Global.Assert(card != null);
            transferCards[card.serial] = card;
        }

        public void ClearTransferCards()
        {
            transferCards.Clear();
        }

        /// <summary>
        /// Unknown serials add 0, and a serial listed twice is counted twice.
        /// </summary>
        public int GetSellMoney(IEnumerable<long> serialList)
        {
            return serialList.Sum(serial =>
            {
                DataCard card = FindCard(serial);
                return card != null ? card.SellMoney : 0;
            });
        }

        public int GetUpgradeCost(long serial)
        {
            return GetNeedExpToNextLevel(serial);
        }

        /// <summary>
        /// Returns level_exp_values[lv] minus the experience already in the level, floored at 0.
        /// The cap here is the role's LevelMax, while GetExpToMaxLevel uses CardMan's card max.
        /// Example: a requirement of 40 with 5 exp gives 35.
        /// </summary>
        public int GetNeedExpToNextLevel(long serial)
        {
            DataCard card = FindCard(serial);
            if (card.lv >= Bean<GameData>.Instance.net.role.LevelMax) return 0;

            int exp = -card.exp_in_current_lv;
            int[] level_exp_values = Config.Get<ConfExpType>(card.Conf.exp_type_id).level_exp_values;

            exp += level_exp_values[card.lv];

            return exp >= 0 ? exp : 0;
        }

        /// <summary>
        /// Sums the table entries from the current level up to one below CardMan's max, then
        /// subtracts the experience already in the level. Example: table {10, 20, 30, 40, 50}, lv
        /// 3, max 5 and 5 exp give 40 + 50 - 5 = 85.
        /// </summary>
        public int GetExpToMaxLevel(long serial)
        {
            DataCard card = FindCard(serial);
            int exp = -card.exp_in_current_lv;
            int[] level_exp_values = Config.Get<ConfExpType>(card.Conf.exp_type_id).level_exp_values;
            for (int i = card.lv; i < Bean<CardMan>.Instance.GetCardMaxLevel(); ++i)
            {
                exp += level_exp_values[i];
            }

            return exp;
        }
    }
}
