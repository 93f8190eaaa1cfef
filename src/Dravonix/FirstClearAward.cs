/*
 * Holds a dungeon's first-clear reward in a form ready for display: name, icon, count, and the
 * item or card object when there is one. FormatByDungeon tries the item, then the card, then
 * coins. Each helper returns true as soon as its id or amount is positive, so a lower-priority
 * reward is not shown once a higher one is configured.
 */
namespace Dravonix
{
    public class FirstClearAward
    {
        public string name;
        public string icon;
        public int num;
        public DataCard card;
        public DataItem item;

        public FirstClearAward()
        {
            name = string.Empty;
            icon = string.Empty;
            // The count defaults to 1, and the card path also sets it to 1.
            num = 1;
            card = null;
            item = null;
        }

        // 将首通奖励信息处理成可直接显示格式
        public void FormatByDungeon(ConfDungeon confDungeon)
        {
            // 显示内容优先级为 Item>Card>Cash
            bool ifAwardIsItem = this.FormatFirstClearAwardWithAwardIsItem(confDungeon);
            // Each fallback runs only when the previous helper reported that no reward of its kind
            // is configured.
            if (!ifAwardIsItem)
            {
                bool ifAwardIsCard = this.FormatFirstClearAwardWithAwardIsCard(confDungeon);
                if (!ifAwardIsCard)
                {
                    this.FormatFirstClearAwardWithAwardIsCash(confDungeon);
                }
            }
        }

        private bool FormatFirstClearAwardWithAwardIsItem(ConfDungeon confDungeon)
        {
            // The item is reset first so an object from an earlier format does not remain. The
            // name, icon and count are not reset here.
            this.item = null;
            ConfDungeon.AwardFirst award = confDungeon.GetFirstClearAward();
            int itemId = award.award_first_clear_item_id;
            if (itemId > 0)
            {
                ConfItem confItem = Config.Get<ConfItem>(itemId);
                if (null != confItem)
                {
                    this.icon = confItem.icon;
                    this.num = award.award_first_clear_item_count;
                    this.item = new DataItem(confItem.itemid, this.num);
                    this.name = Locale.L(confItem.name);
                }
                // True is returned whenever the id is positive, even if the config lookup finds
                // nothing. In that case the card and coin fallbacks are skipped and the display
                // fields keep their previous values.
                return true;
            }
            return false;
        }

        private bool FormatFirstClearAwardWithAwardIsCard(ConfDungeon confDungeon)
        {
            // Same reset-first pattern as the item helper, applied to card.
            this.card = null;
            ConfDungeon.AwardFirst award = confDungeon.GetFirstClearAward();
            int cardId = award.award_first_clear_card_id;
            if (cardId > 0)
            {
                ConfCard confCard = Config.Get<ConfCard>(cardId);
                if (null != confCard)
                {
                    this.name = confCard.Name;
                    this.icon = confCard.icon;
                    this.num = 1;
                    this.card = new DataCard(0, confCard.id, award.award_first_clear_card_level);
                }
                return true;
            }
            return false;
        }

        private bool FormatFirstClearAwardWithAwardIsCash(ConfDungeon confDungeon)
        {
            ConfDungeon.AwardFirst award = confDungeon.GetFirstClearAward();
            int cash = award.award_first_clear_coin;
            // By the time this runs, the item and card helpers have already set item and card to
            // null. The coin amount goes into num, under a system icon and a localized label.
            if (cash > 0)
            {
                this.icon = Config.systemicons[SystemIconType.ICON_DUNGEON_LIST_CASH];
                this.num = cash;
                this.name = Locale.L("mainmenu.map.firstclear.award.coin");
                return true;
            }
            return false;
        }
    }
}
