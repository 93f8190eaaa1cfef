/*
 * Defines the sort orders the main menu uses for card and friend lists, an award tracker, and two
 * small menu wrappers. Card comparers are lambdas wrapped in DelegateComparer, and
 * CompositeComparer chains them, trying each in turn until one gives a nonzero result. Each Order
 * bundles a comparer, a localization key and a per-card label function. Friend comparers unwrap
 * ITextListItem to DataFriend and compare the friend's main card. AwardTracker snapshots role
 * currencies at StartTrack and StopTrack, then plays the differences back as fly-in animations or
 * a result dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

namespace Dravonix.Unity {
    /// <summary>
    /// Static fields here are initialized in textual order, so each comparer must be declared above
    /// any composite or Order that uses it; otherwise the later field would capture null, and
    /// Order's assert would fire.
    /// </summary>
    public static class CardOrder {
        /// <summary>
        /// Tag carried by each Order so callers can tell which sort is active without comparing
        /// comparer instances.
        /// </summary>
        public enum Type
        {
            Color,
            FightPower,
            Attack,
            Hp,
            Recovery,
            Number,
            Star,
            GetTime,
            Level,
            Cost,
            SellMoney,
            Upgradable,
            Evolvable,
            ModelFile,
            FoodExp,
            SameSkill,
        }

        /// <summary>
        /// Pairs a comparer with a localization key and a function that formats the value a card
        /// shows while this order is active.
        /// </summary>
        public class Order
        {
            readonly Type type;
            readonly IComparer<DataCard> compare;
            readonly string label;
            readonly Func<DataCard, string> cardLabel;

            public Order(Type type, string label, Func<DataCard, string> cardLabel, IComparer<DataCard> compare) {
                // All three delegates and objects are required; Type is a value and needs no
                // check.
                Global.Assert(compare != null && label != null && cardLabel != null);
                this.type = type;
                this.compare = compare;
                this.label = label;
                this.cardLabel = cardLabel;
            }

            public IComparer<DataCard> Comparer {
                get { return compare; }
            }

            /// <summary>
            /// The key is looked up on every read, so the label follows the current locale rather
            /// than the one at construction.
            /// </summary>
            public string Label {
                get { return Locale.L(label); }
            }

            public string GetCardLabel(DataCard card) {
                return cardLabel(card);
            }

            public Type Type {
                get { return type; }
            }
        }

        /// <summary>
        /// Ascending by the numeric value of the card's Type, so the lowest cell type comes first.
        /// </summary>
        public static readonly IComparer<DataCard> Color = new DelegateComparer<DataCard>((a, b) => {
            return (int)a.Type - (int)b.Type;
        });

        /// <summary>
        /// Negated, so higher fight power sorts first; for example 900 vs 700 gives -200 and the
        /// 900 card leads.
        /// </summary>
        public static readonly IComparer<DataCard> FightPower = new DelegateComparer<DataCard>((a, b) => {
            return -(a.FightPower - b.FightPower);
        });

        /// <summary>
        /// Negating CompareTo turns the natural ascending order into descending, with the highest
        /// attack first.
        /// </summary>
        public static readonly IComparer<DataCard> Attack = new DelegateComparer<DataCard>((a, b) => {
            return -(a.Atk.CompareTo(b.Atk));
        });

        public static readonly IComparer<DataCard> Hp = new DelegateComparer<DataCard>((a, b) => {
            return -(a.Hp.CompareTo(b.Hp));
        });

        public static readonly IComparer<DataCard> Heal = new DelegateComparer<DataCard>((a, b) => {
            return -(a.Heal.CompareTo(b.Heal));
        });

        /// <summary>
        /// Ascending card number, unlike most comparers here, which sort descending.
        /// </summary>
        public static readonly IComparer<DataCard> Number = new DelegateComparer<DataCard>((a, b) => {
            return a.Conf.card_number - b.Conf.card_number;
        });

        public static readonly IComparer<DataCard> Star = new DelegateComparer<DataCard>((a, b) => {
            return -(a.Conf.star - b.Conf.star);
        });

        /// <summary>
        /// Higher serial sorts first, so cards with the larger serial value lead.
        /// </summary>
        public static readonly IComparer<DataCard> GetTime = new DelegateComparer<DataCard>((a, b) => {
            return -(a.serial.CompareTo(b.serial));
        });

        public static readonly IComparer<DataCard> Level = new DelegateComparer<DataCard>((a, b) => {
            return -(a.lv - b.lv);
        });

        public static readonly IComparer<DataCard> Cost = new DelegateComparer<DataCard>((a, b) => {
            return -(a.Cost - b.Cost);
        });

        public static readonly IComparer<DataCard> SellMoney = new DelegateComparer<DataCard>((a, b) => {
            return -(a.SellMoney - b.SellMoney);
        });

        /// <summary>
        /// bool.CompareTo ranks true above false, and the negation puts upgradable cards first.
        /// </summary>
        public static readonly IComparer<DataCard> Upgradable = new DelegateComparer<DataCard>((a, b) => {
            return -(a.IsTypeUpgradable.CompareTo(b.IsTypeUpgradable));
        });

        public static readonly IComparer<DataCard> Evolvable = new DelegateComparer<DataCard>((a, b) => {
            return -(a.CanEvolve.CompareTo(b.CanEvolve));
        });

        public static readonly IComparer<DataCard> ModelFile = new DelegateComparer<DataCard>((a, b) => {
            // Ascending culture-sensitive string order on the model name; String.Compare ranks a
            // null name before any non-null one.
            return String.Compare(a.Conf.model, b.Conf.model);
        });

        /// <summary>
        /// Not negated, so cards that are not fully upgraded (false) come before fully upgraded
        /// ones.
        /// </summary>
        public static readonly IComparer<DataCard> FullyUpgraded = new DelegateComparer<DataCard>((a, b) => {
            return a.IsFullyUpgraded.CompareTo(b.IsFullyUpgraded);
        });

        /// <summary>
        /// Tie-breaker appended to every primary order: color, then star, number, level and finally
        /// serial. It must stay below those five fields and above the composites that embed it.
        /// </summary>
        public static readonly IComparer<DataCard> CardSecondaryComparer = new CompositeComparer<DataCard>(Color, Star, Number, Level, GetTime);
        /// <summary>
        /// Each composite below tries its named comparer first and falls back to
        /// CardSecondaryComparer only on a tie.
        /// </summary>
        public static CompositeComparer<DataCard> CompareColor = new CompositeComparer<DataCard>(Color, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareFightPower = new CompositeComparer<DataCard>(FightPower, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareAttack = new CompositeComparer<DataCard>(Attack, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareHp = new CompositeComparer<DataCard>(Hp, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareRecovery = new CompositeComparer<DataCard>(Heal, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareNumber = new CompositeComparer<DataCard>(Number, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareStar = new CompositeComparer<DataCard>(Star,  CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareGetTime = new CompositeComparer<DataCard>(GetTime, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareCost = new CompositeComparer<DataCard>(Cost, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareUpgradable = new CompositeComparer<DataCard>(Upgradable, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareEvolvable = new CompositeComparer<DataCard>(Evolvable, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareLevel = new CompositeComparer<DataCard>(Level, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareSellMoney = new CompositeComparer<DataCard>(SellMoney, CardSecondaryComparer);
        public static CompositeComparer<DataCard> CompareModelFile = new CompositeComparer<DataCard>(ModelFile, CardSecondaryComparer);

        /// <summary>
        /// Orders whose value has no dedicated label function pass LabelLevel, so the card shows
        /// its level text.
        /// </summary>
        public static Order OrderColor = new Order(Type.Color, "mainmenu.cardlist.order.color", LabelLevel, CompareColor);
        public static Order OrderFightPower = new Order(Type.FightPower, "mainmenu.card.fightpower", LabelFightPower, CompareFightPower);
        public static Order OrderAttack = new Order(Type.Attack, "mainmenu.cardview.atk", LabelAttack, CompareAttack);
        public static Order OrderHp = new Order(Type.Hp, "mainmenu.cardview.hp", LabelHp, CompareHp);
        public static Order OrderRecovery = new Order(Type.Recovery, "mainmenu.cardview.rcv", LabelHeal, CompareRecovery);
        public static Order OrderNumber = new Order(Type.Number, "mainmenu.cardview.number", LabelNumber, CompareNumber);
        public static Order OrderStar = new Order(Type.Star, "mainmenu.cardlist.order.star", LabelStar, CompareStar);
        public static Order OrderGetTime = new Order(Type.GetTime, "mainmenu.cardlist.order.gettime", LabelLevel, CompareGetTime);
        public static Order OrderCost = new Order(Type.Cost, "mainmenu.cardlist.order.cost", LabelCost, CompareCost);
        public static Order OrderUpgradable = new Order(Type.Upgradable, "mainmenu.cardlist.order.upgradable", LabelLevel, CompareUpgradable);
        public static Order OrderEvolvable = new Order(Type.Evolvable, "mainmenu.cardlist.order.evolvable", LabelLevel, CompareEvolvable);
        public static Order OrderLevel = new Order(Type.Level, "mainmenu.cardlist.order.lv", LabelLevel, CompareLevel);
        public static Order OrderSellMoney = new Order(Type.SellMoney, "mainmenu.cardlist.order.sellmoney", LabelSellMoney, CompareSellMoney);
        public static Order OrderModelFile = new Order(Type.ModelFile, "mainmenu.cardlist.order.modelfile", LabelModelFile, CompareModelFile);

        /// <summary>
        /// Returns a comparer that puts cards whose Type equals the given type before all others;
        /// among each group the result is 0, so it needs a tie-breaker.
        /// </summary>
        public static IComparer<DataCard> SameCellColor(CellType type) {
            return new DelegateComparer<DataCard>((a, b) => -(a.Type == type).CompareTo(b.Type == type));
        }

        /// <summary>
        /// Cards whose skill id matches the reference card's come first; the reference card is
        /// captured, so each call yields a comparer bound to that card.
        /// </summary>
        public static IComparer<DataCard> SameSkill(DataCard c) {
            return new DelegateComparer<DataCard>((a, b) => -(a.Conf.card_skill_id == c.Conf.card_skill_id).CompareTo(b.Conf.card_skill_id == c.Conf.card_skill_id));
        }

        /// <summary>
        /// Each label function returns null for a null card instead of throwing; the rest format
        /// one numeric or text field.
        /// </summary>
        public static String LabelFightPower(DataCard c) {
            return c != null ? c.FightPower.ToString() : null;
        }

        public static String LabelAttack(DataCard c) {
            return c != null ? c.Atk.ToString() : null;
        }

        public static String LabelHp(DataCard c) {
            return c != null ? c.Hp.ToString() : null;
        }

        public static String LabelHeal(DataCard c) {
            return c != null ? c.Heal.ToString() : null;
        }

        /// <summary>
        /// Formats through a localized template with the card number as argument, unlike the plain
        /// ToString labels.
        /// </summary>
        public static String LabelNumber(DataCard c) {
            return c != null ? Locale.L("mainmenu.cardview.number.label", c.Conf.card_number) : null;
        }

        public static String LabelStar(DataCard c) {
            return c != null ? Locale.L("mainmenu.cardlist.order.star.label", c.Conf.star) : null;
        }

        public static String LabelCost(DataCard c) {
            return c != null ? c.Cost.ToString() : null;
        }

        public static String LabelSellMoney(DataCard c) {
            return c != null ? c.SellMoney.ToString() : null;
        }

        public static String LabelModelFile(DataCard c) {
            return c != null ? c.Conf.model : null;
        }

        public static String LabelLevel(DataCard c) {
            return c != null ? Locale.L("mainmenu.team.card.lv", c.lv) : null;
        }

        /// <summary>
        /// Built per call because the primary comparer depends on the base card.
        /// </summary>
        public static CompositeComparer<DataCard> CompareSameSkill(DataCard baseCard) {
            return new CompositeComparer<DataCard>(SameSkill(baseCard), CardSecondaryComparer);
        }

        /// <summary>
        /// Unlike the static Orders, this makes a new Order each time, tied to the given card.
        /// </summary>
        public static Order OrderSameSkill(DataCard card) {
            return new Order(Type.SameSkill, "mainmenu.cardlist.order.sameskill", LabelLevel, CompareSameSkill(card));
        }

        /// <summary>
        /// Each call returns a new array, but the Order objects in it are the shared static
        /// instances.
        /// </summary>
        public static Order[] OrderListDefault() {
            // With the debug UI flag set, the list also offers sorting by card number and model
            // file.
            if (Config.env.is_debug_mode_ui) {
                return new Order[] {
                    OrderColor, OrderFightPower, OrderGetTime, OrderStar, OrderAttack, OrderHp, OrderRecovery, OrderCost, OrderNumber, OrderModelFile
                };
            } else {
                return new Order[] {
                    OrderColor, OrderFightPower, OrderGetTime, OrderStar, OrderAttack, OrderHp, OrderRecovery, OrderCost
                };
            }
        }

        public static Order[] OrderListCardPack() {
            return new Order[] { OrderLevel, OrderStar, OrderAttack, OrderHp, OrderRecovery };
        }

        public static Order[] OrderListDebugFightPartner() {
            return new Order[] { OrderNumber, OrderColor, OrderFightPower, OrderGetTime, OrderStar, OrderAttack, OrderHp, OrderRecovery, OrderCost };
        }

        public static Order[] OrderListSell() {
            return new Order[] { OrderSellMoney, OrderColor, OrderGetTime };
        }

        /// <summary>
        /// Material selection offers same-skill-as-base first, then acquisition order.
        /// </summary>
        public static Order[] OrderListUpdateMaterial(DataCard baseCard) {
            return new Order[] { OrderSameSkill(baseCard), OrderGetTime };
        }
    }

    /// <summary>
    /// Runs the given comparers in sequence and returns the first nonzero result; with an empty
    /// list, all non-null items compare equal.
    /// </summary>
    public class CompositeComparer<T> : IComparer<T> where T : class {
        readonly IComparer<T>[] list;

        public CompositeComparer(params IComparer<T>[] list) {
            this.list = list;
        }

        public int Compare(T x, T y) {
            // Null items sort after non-null ones here, the opposite of FriendComparer, which puts
            // non-friend items first.
            if (x == null && y == null)
                return 0;
            else if (x == null)
                return 1;
            else if (y == null)
                return -1;

            foreach (var comp in list) {
                int i = comp.Compare(x, y);
                if (i != 0)
                    return i;
            }

            return 0;
        }
    }

    /// <summary>
    /// Adapts a two-argument function to IComparer; nulls are passed straight to the function.
    /// </summary>
    public class DelegateComparer<T> : IComparer<T> {
        readonly Func<T, T, int> comp;

        public DelegateComparer(Func<T, T, int> comp) {
            this.comp = comp;
        }

        public int Compare(T x, T y) {
            return comp(x, y);
        }
    }

    /// <summary>
    /// Compares by a long key in descending order: keys 5 and 3 give -1, so the item with 5 comes
    /// first. The explicit branches avoid casting a long difference to int.
    /// </summary>
    public class LongComparer<T> : IComparer<T> {
        readonly Func<T, long> func;

        public LongComparer(Func<T, long> func) {
            this.func = func;
        }

        public int Compare(T x, T y) {
            long xx = func(x), yy = func(y);
            if (xx > yy) {
                return -1;
            } else if (xx == yy) {
                return 0;
            } else {
                return 1;
            }
        }
    }

    /// <summary>
    /// Case-insensitive ordinal comparison, negated so the result is descending, with "b" before
    /// "A".
    /// </summary>
    public class StringComparer<T> : IComparer<T> {
        readonly Func<T, string> func;
        private System.StringComparer sp = System.StringComparer.OrdinalIgnoreCase;

        public StringComparer(Func<T, string> func) {
            this.func = func;
        }

        public int Compare(T x, T y) {
            return -sp.Compare(func(x), func(y));
        }
    }

    /// <summary>
    /// Ascending, case-insensitive comparison under the culture with the given identifier; a new
    /// CultureInfo is created on every Compare call.
    /// </summary>
    public class NameComparer<T> : IComparer<T> {
        readonly Func<T, string> func;

        public NameComparer(Func<T, string> func) {
            this.func = func;
        }

        public int Compare(T x, T y) {
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(/*culture code :zh-CN*/2052);

            return String.Compare(func(x), func(y), true, ci);
        }
    }

    public static class FriendOrder {
        /// <summary>
        /// Keys are boxed FriendOrderType values. Locale.L runs once, when the class is first
        /// initialized, so these texts keep the locale of that moment.
        /// </summary>
        public static readonly Dictionary<object, string> FriendOrderText = new Dictionary<object, string>() {
            { FriendOrderType.Color, Locale.L("mainmenu.cardlist.order.color") },
            { FriendOrderType.FightPower, Locale.L("mainmenu.card.fightpower") },
            { FriendOrderType.Attack, Locale.L("mainmenu.cardview.atk") },
            { FriendOrderType.Hp, Locale.L("mainmenu.cardview.hp") },
            { FriendOrderType.Recovery, Locale.L("mainmenu.cardview.rcv") },
            { FriendOrderType.RecentLogin, Locale.L("mainmenu.social.friendlist.recent") },
            { FriendOrderType.CardLevel, Locale.L("mainmenu.social.friendlist.cardlevel") },
            { FriendOrderType.Star, Locale.L("mainmenu.cardlist.order.star") }
        };

        /// <summary>
        /// Orders list items that wrap DataFriend. It optionally floats non-friends to the top,
        /// then applies the primary key, then a chained secondary comparer.
        /// </summary>
        public class FriendComparer : IComparer<ITextListItem> {
            readonly IComparer<DataFriend> primary;
            readonly IComparer<ITextListItem> secondary;
            readonly bool nonfriendFirst;

            /// <summary>
            /// The primary key is compared through LongComparer, so larger values come first.
            /// </summary>
            public FriendComparer(Func<DataFriend, long> primary, IComparer<ITextListItem> secondary = null, bool nonfriendFirst = false) {
                this.primary = new LongComparer<DataFriend>(primary);
                this.secondary = secondary;
                this.nonfriendFirst = nonfriendFirst;
            }

            /// <summary>
            /// Compares the friends' main cards with a card comparer, reusing the CardOrder sorts
            /// for friend lists.
            /// </summary>
            public FriendComparer(IComparer<DataCard> primary, IComparer<ITextListItem> secondary = null, bool nonfriendFirst = false) {
                this.primary = new DelegateComparer<DataFriend>((a, b) => primary.Compare(a.main_card, b.main_card));
                this.secondary = secondary;
                this.nonfriendFirst = nonfriendFirst;
            }

            /// <summary>
            /// Same as the first overload, but the long key is taken from the friend's main card.
            /// </summary>
            public FriendComparer(Func<DataCard, long> primary, IComparer<ITextListItem> secondary = null, bool nonfriendFirst = false) {
                this.primary = new LongComparer<DataFriend>((f) => primary(f.main_card));
                this.secondary = secondary;
                this.nonfriendFirst = nonfriendFirst;
            }
            public int Compare(ITextListItem x, ITextListItem y) {
                // Items that are null or do not hold a DataFriend are treated as null, and they
                // sort before real friends.
                var xx = x != null && x.Item is DataFriend ? x.Item as DataFriend : null;
                var yy = y != null && y.Item is DataFriend ? y.Item as DataFriend : null;

                if (xx == null && yy == null)
                    return 0;
                else if (xx == null)
                    return -1;
                else if (yy == null)
                    return 1;

                // When set, entries whose id is not in the player's friend list come before actual
                // friends; two entries with the same status fall through to the primary key.
                if (nonfriendFirst) {
                    var list = Bean<GameData>.Instance.net.friend;
                    bool xb = list.HasFriend(xx.id);
                    bool yb = list.HasFriend(yy.id);

                    if (!xb && yb) {
                        return -1;
                    } else if (xb && !yb) {
                        return 1;
                    }
                }

                var n = primary.Compare(x.Item as DataFriend, y.Item as DataFriend);
                if (n != 0)
                    return n;

                // The secondary receives the original list items, so a nested FriendComparer
                // repeats the unwrap and null handling.
                if (secondary != null)
                    return secondary.Compare(x, y);

                return 0;
            }
        }

        /// <summary>
        /// Nested chain: level, then star, color, number and serial. Each layer's secondary is the
        /// next FriendComparer, and the innermost has none.
        /// </summary>
        public static readonly IComparer<ITextListItem> FriendSecondaryComparer = new FriendComparer(
            CardOrder.Level, new FriendComparer(
            CardOrder.Star, new FriendComparer(
            CardOrder.Color, new FriendComparer(
            CardOrder.Number, new FriendComparer(
            CardOrder.GetTime, null, false), false), false), false), false);

        /// <summary>
        /// Only the Color order enables nonfriendFirst; the other card-based orders share
        /// FriendSecondaryComparer as tie-breaker.
        /// </summary>
        public static readonly Dictionary<object, IComparer<ITextListItem>> OrderComparer = new Dictionary<object, IComparer<ITextListItem>>() {
            { FriendOrderType.Color, new FriendComparer(CardOrder.Color, FriendSecondaryComparer, true) },
            { FriendOrderType.FightPower, new FriendComparer(CardOrder.FightPower, FriendSecondaryComparer) },
            { FriendOrderType.Attack, new FriendComparer(CardOrder.Attack, FriendSecondaryComparer) },
            { FriendOrderType.Hp, new FriendComparer(CardOrder.Hp, FriendSecondaryComparer) },
            { FriendOrderType.Recovery, new FriendComparer(CardOrder.Heal, FriendSecondaryComparer) },
            {
                FriendOrderType.RecentLogin,
                new LongComparer<ITextListItem>(item => {
                    // LongComparer puts larger values first, so ordering follows the descending
                    // binary form of the last login time.
                    if(item.Item is DataFriend) return (item.Item as DataFriend).last_login_time.ToBinary();

                    // Items without a DataFriend get the maximum key and therefore sort ahead of
                    // every friend.
                    return Int64.MaxValue;
                })
            },
            { FriendOrderType.Name, new NameComparer<ITextListItem>(item => item.Title) },
            { FriendOrderType.CardLevel, new FriendComparer(CardOrder.Level, FriendSecondaryComparer) }
        };
    }
    /// <summary>
    /// Enumerates the wrapped collection unchanged; ToString returns the title, so anything that
    /// prints the object shows the title instead of a type name.
    /// </summary>
    public class Submenu : System.Collections.IEnumerable {
        System.Collections.IEnumerable inner;
        string title;

        public Submenu(System.Collections.IEnumerable inner, string title) {
            this.inner = inner;
            this.title = title;
        }

        public System.Collections.IEnumerator GetEnumerator() {
            return inner.GetEnumerator();
        }

        public override string ToString() {
            return title;
        }
    }
    /// <summary>
    /// Menu entry whose ToString gives the title and whose OnClick runs the stored action; a null
    /// action throws NullReferenceException on click.
    /// </summary>
    public class MenuItem {
        System.Action cmd;
        string title;
        public MenuItem(System.Action cmd, string title) {
            this.title = title;
            this.cmd = cmd;
        }

        public override string ToString() {
            return title;
        }

        public void OnClick() {
            cmd();
        }
    }
}

namespace Dravonix.Unity {
    /// <summary>
    /// Records role currencies before and after some operation. Use it in a using block, or call
    /// StopTrack, before reading the differences.
    /// </summary>
    public class AwardTracker : System.IDisposable
    {
        /// <summary>
        /// Baseline snapshot taken by StartTrack.
        /// </summary>
        int oldmoney, oldcash, oldfriendpoint, oldexp, oldspirit, oldlevel, oldmedal;
        /// <summary>
        /// Snapshot taken by StopTrack; all are 0 until StopTrack first runs.
        /// </summary>
        int newmoney, newcash, newfriendpoint, newexp, newspirit, newlevel, newmedal;
        /// <summary>
        /// True between StartTrack and StopTrack; the Show methods check it to take the final
        /// snapshot lazily.
        /// </summary>
        bool tracking;

        public AwardTracker()
        {
            // A role must be loaded, since StartTrack reads it right away.
            Global.Assert(Bean<GameData>.Instance.HasRole);
            StartTrack();
        }

        /// <summary>
        /// Calling this again replaces the baseline, so later differences are measured from this
        /// point.
        /// </summary>
        public void StartTrack()
        {
            tracking = true;
            var role = Bean<GameData>.Instance.net.role;
            oldmoney = role.money;
            oldcash = role.cash;
            oldfriendpoint = role.friendpoint;
            oldspirit = role.sp;
			oldexp = role.TotalExp;
            oldlevel = role.level;
            oldmedal = role.medal;
        }

        public void StopTrack()
        {
            tracking = false;
            var role = Bean<GameData>.Instance.net.role;
            newmoney = role.money;
            newcash = role.cash;
            newfriendpoint = role.friendpoint;
            newspirit = role.sp;
			newexp = role.TotalExp;
            newlevel = role.level;
            newmedal = role.medal;
        }

        /// <summary>
        /// Ending a using block freezes the after snapshot; the Show methods can still run
        /// afterwards and use it.
        /// </summary>
        public void Dispose()
        {
            StopTrack();
        }

        /// <summary>
        /// Coroutine that plays one fly-in per value that increased, in the order cash, medal,
        /// money, friend points, exp, spirit. Each yield waits for the previous animation;
        /// decreases are ignored.
        /// </summary>
        public System.Collections.IEnumerator ShowIfAnyAwardGot(string title, AwardTargetType targetType)
        {
            // If still tracking, the after snapshot is taken now, so changes up to this call are
            // included.
            if (tracking)
            {
                StopTrack();
            }

            if (newcash > oldcash || newexp > oldexp 
                || newfriendpoint > oldfriendpoint || newmoney > oldmoney 
                || newspirit > oldspirit)
            {
                if (newcash > oldcash)
                {
                    yield return Bean<SceneMainMenu>.Instance.ShowItemGotAndFly(SystemIconType.ICON_LARGE_CASH, targetType, Locale.L("mainmenu.role.getaward.coin"), title, newcash - oldcash);
                }
                if (newmedal > oldmedal) {
                    yield return Bean<SceneMainMenu>.Instance.ShowItemGotAndFly(SystemIconType.ICON_LARGE_MEDAL, targetType, Locale.L("mainmenu.role.getaward.medal"), title, newmedal - oldmedal);
                }

                if (newmoney > oldmoney)
                {
                    yield return Bean<SceneMainMenu>.Instance.ShowItemGotAndFly(SystemIconType.ICON_LARGE_MONEY, targetType, Locale.L("mainmenu.role.getaward.money"), title, newmoney - oldmoney);
                }

                if (newfriendpoint > oldfriendpoint)
                {
                    yield return Bean<SceneMainMenu>.Instance.ShowItemGotAndFly(SystemIconType.ICON_LARGE_FRIEND_POINT, targetType, Locale.L("mainmenu.role.getaward.friendpoint"), title, newfriendpoint - oldfriendpoint);
                }

                if (newexp > oldexp)
                {
                    yield return Bean<SceneMainMenu>.Instance.ShowItemGotAndFly(SystemIconType.ICON_LARGE_EXP, targetType, Locale.L("mainmenu.role.getaward.exp"), title, newexp - oldexp);
                }

                // Spirit is shown only when the level did not change between snapshots.
                if (newlevel == oldlevel && newspirit > oldspirit)
                {
                    yield return Bean<SceneMainMenu>.Instance.ShowItemGotAndFly(SystemIconType.ICON_LARGE_SP, targetType, Locale.L("mainmenu.role.getaward.sp"), title, newspirit - oldspirit);
                }
            }
        }

        /// <summary>
        /// Coroutine that shows every changed value, increased or decreased, in a single result
        /// dialog and waits for it to close.
        /// </summary>
        public System.Collections.IEnumerator ShowIfAnyAwardList(string title) {
            if (tracking) {
                StopTrack();
            }

            if (newcash != oldcash || newexp != oldexp
                || newfriendpoint != oldfriendpoint || newmoney != oldmoney
                || newspirit != oldspirit || newmedal != oldmedal) {
                var list = new List<GUIMainDialogResult.ResultItem>();

                if (newmoney != oldmoney) {
                    CreateAwardItem(list, SystemIconType.ICON_MONEY, Locale.L("mainmenu.role.getaward.money"), newmoney, oldmoney);
                }
                if (newcash != oldcash) {
                    CreateAwardItem(list, SystemIconType.ICON_CASH, Locale.L("mainmenu.role.getaward.coin"), newcash, oldcash);
                }
                if (newmedal != oldmedal) {
                    CreateAwardItem(list, SystemIconType.ICON_MEDAL, Locale.L("mainmenu.role.getaward.medal"), newmedal, oldmedal);
                }
                if (newfriendpoint != oldfriendpoint) {
                    CreateAwardItem(list, SystemIconType.ICON_FRIEND_POINT, Locale.L("mainmenu.role.getaward.friendpoint"), newfriendpoint, oldfriendpoint);
                }
                if (newexp != oldexp) {
                    CreateAwardItem(list, SystemIconType.ICON_EXP, Locale.L("mainmenu.role.getaward.exp"), newexp, oldexp);
                }
                // As in ShowIfAnyAwardGot, a level change suppresses the spirit row.
                if (newlevel == oldlevel && newspirit != oldspirit) {
                    CreateAwardItem(list, SystemIconType.ICON_SP, Locale.L("mainmenu.role.getaward.sp"), newspirit, oldspirit);
                }

                // Each changed value contributes two rows, built by CreateAwardItem.
                yield return Bean<SceneMainMenu>.Instance.ShowResultDialog(title, list.ToArray()).Wait();
            }
        }

        /// <summary>
        /// Appends a delta row and a total row. For new 150 and old 100 the rows read "+50" and
        /// "150"; for new 80 and old 100, int.ToString already gives "-20", so only gains get an
        /// explicit plus sign.
        /// </summary>
        private void CreateAwardItem(List<GUIMainDialogResult.ResultItem> list, SystemIconType icon, String name, int newValue, int oldValue) {
            list.Add(new GUIMainDialogResult.ResultItem() {
                sprite = AtlasPath.GetSprite(Config.systemicons[icon]),
                title = Locale.L("mainmenu.role.getaward.get", name),
                value = newValue > oldValue ? "+" + (newValue - oldValue) : (newValue - oldValue).ToString()
            });

            list.Add(new GUIMainDialogResult.ResultItem() {
                sprite = AtlasPath.GetSprite(Config.systemicons[icon]),
                title = Locale.L("mainmenu.role.getaward.all", name),
                value = newValue.ToString()
            });
        }

        /// <summary>
        /// Passed through to ShowItemGotAndFly to select where the awarded item flies to.
        /// </summary>
        public enum AwardTargetType
        {
            TARGET_TYPE_TOP,//个人信息
            TARGET_TYPE_LOTTERY//彩票
        }
    }
}
