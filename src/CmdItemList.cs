/*
 * Presents the player's item bag as a sorted grid of icons. GetDataUnordered wraps every item with
 * a positive count in an ItemAsDisplayCard. While doing so it counts usable and unusable entries
 * to place the separator row, then appends invisible NullDisplayCard padding. GetData sorts the
 * result with the shared ItemPackComparer. Each wrapper derives its icon, frame colour, star count
 * and stone flag from the item's config, and on click opens the sale or item dialog that matches
 * the item type. While active the list follows ItemMan's pack-change event; on deactivation it
 * unsubscribes and clears the new-item counts.
 */
using System.Collections.Generic;
using System.Linq;
using Dravonix;

using Dravonix.Unity;

public class CmdItemList : CmdIconListSelection, IUIElemCmd {
    // Constructors
	public CmdItemList () { }

    // Member Fields
    static IComparer<IDisplayIcon> itemComparer = new ItemPackComparer();

    // Nested Types
    private class ItemAsDisplayCard : IUIListDataItem, IDisplayIcon {
        private readonly DataItem item;
        /// <summary>
        /// Cached from item.Conf only when the item is non-null; OnClick reads this copy while the
        /// display properties read item.Conf again.
        /// </summary>
        private readonly ConfItem conf;

        public ItemAsDisplayCard(DataItem item) {
            this.item = item;
            if (item != null) {
                this.conf = item.Conf;
            }
        }

        #region IDisplayIcon implementation
        public string Icon {
			get {
                return (item == null) ? null : item.Conf.icon;
			}
		}
        public string CenterInfo
        {
            get { return null; }
        }
        public string BottomInfo {
            get {
                // A null item yields no label; otherwise the stack count is passed as the argument
                // of the localized count template.
                return item == null ? null : Locale.L("mainmenu.itemlist.count", item.count);
            }
        }
        public CellType CellType
        {
            get { return CellType.CELL_TYPE_NULL; }
        }

        public DisplayIconStatus Status {
            get {
                // Stone items, and equip materials whose material type is stone, get the stone
                // flag; every other item gets the old frame instead, so exactly one of the two
                // flags is added to Normal.
                DisplayIconStatus ret = DisplayIconStatus.Normal;
                if (item.ItemTypeIsStone)
                {
                    ret |= DisplayIconStatus.ShowStoneFlag;
                }
                else
                {
                    var conf = item.Conf as ConfEquipMaterialItem;
                    if (conf != null && conf.material_type == ConfEquipMaterialItem.Type.MATERIAL_TYPE_STONE)
                    {
                        ret |= DisplayIconStatus.ShowStoneFlag;
                    }
                    else
                    {
                        ret |= DisplayIconStatus.ShowOldFrame;
                    }                    
                }
				return ret;
            }
        }

        public CardFlag CardFlag {
			get {
                if (item == null) {
                    return CardFlag.CARD_FLAG_NULL;
                }
                else if (Bean<ItemMan>.Instance.CountNew(item.id) > 0) {
                    return CardFlag.CARD_FLAG_NEW;
                }
                else {
                    return CardFlag.CARD_FLAG_NULL;
                }
			}
		}
        
		public CardColor CardColor {
			get {

                // A stone takes the colour of the card suite it belongs to; if no suite matches,
                // it falls through to the config-based colour below. Items that are neither
                // equipment nor equip material end at CARD_COLOR_NULL.
                if (item.ItemTypeIsStone) {
                    var oldCard = Bean<CardMan>.Instance.GetCardSuiteBySoulStoneID(item.id);
                    if (oldCard != null) {
                        return oldCard.GetCardColor();
                    }
                }
                if (item.Conf != null) {
                    if (item.Conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP) {
                        return (item.Conf as ConfEquipItem).GetFrameCardColor();
                    }
                    else if (item.Conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL) {
                        return (item.Conf as ConfEquipMaterialItem).GetFrameCardColor();
                    }
                }
                return global::Dravonix.CardColor.CARD_COLOR_NULL;
            }
        }

		public int CardStar {
			get {
                // Equipment and stone-type equip materials report 10 stars; every other item,
                // including non-stone materials, reports 0.
                if (item.Conf != null) {
                    if (item.Conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP) {
                        return 10;
                    }
                    else if (item.Conf is ConfEquipMaterialItem) {

                        var con = item.Conf as ConfEquipMaterialItem;
                        if (con.material_type == ConfEquipMaterialItem.Type.MATERIAL_TYPE_STONE) {
                            return 10;
                        }

                    }
                }
                return 0;

            }
        }

        public bool OnHold() {
            return false;
        }

        public bool OnHoldHover(bool isHover) {
            return false;
        }

        /// <summary>
        /// The first matching branch wins. Stone items open the soul-stone sale dialog whatever
        /// their config type. Equipment and equip materials open their sale dialogs by config item
        /// id, and anything else opens the generic item dialog with the DataItem itself.
        /// </summary>
        public void OnClick() {
            if (item.ItemTypeIsStone) {
				Bean<SceneMainMenu>.Instance.ShowDialogSoulStoneSale(item.id);
            }
            else if (conf != null && conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP) {
                Bean<SceneMainMenu>.Instance.ShowDialogEquipSale(conf.itemid);
            }
            else if (conf != null && conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
            {
                Bean<SceneMainMenu>.Instance.ShowDialogEquipStoneSale(conf.itemid);
            }
            else {
                Bean<SceneMainMenu>.Instance.ShowItemDialog(item);
            }

        }

        public DataItem Item {
            get { return this.item; }
        }

        public ConfItem Conf {
            get { return this.conf; }
        }
        #endregion
    }

    /// <summary>
    /// Invisible filler cell used to pad the grid; the one shared instance is yielded as many times
    /// as padding needs.
    /// </summary>
    private class NullDisplayCard : Singleton<NullDisplayCard>, IUIListDataItem, IDisplayIcon
    {
        public NullDisplayCard()
        {
        }

        public string Icon
        {
            get
            {
                return Config.cardconst.default_card_null_icon;
            }
        }

        public DisplayIconStatus Status
        {
            get
            {
                return DisplayIconStatus.Invisible;
            }
        }

        public string CenterInfo
        {
            get { return null; }
        }

        public string BottomInfo
        {
            get { return null; }
        }

        public CardFlag CardFlag
        {
            get { return CardFlag.CARD_FLAG_NULL; }
        }

        public CellType CellType
        {
            get { return CellType.CELL_TYPE_NULL; }
        }

        public CardColor CardColor
        {
            get { return global::Dravonix.CardColor.CARD_COLOR_NULL; }
        }

        public int CardStar
        {
            get { return 0; }
        }


        public void OnClick()
        {
        }

        public bool OnHold()
        {
            return false;
        }

        public bool OnHoldHover(bool isHover)
        {
            return false;
        }
    }

    /// <summary>
    /// Orders icons by a category rank, higher ranks first, then by a key chosen per category.
    /// Ranks are: gift and unlisted special items 7, filler cells 6, special stones 5, tokens 4,
    /// equipment 3, stone materials 2, other materials 1. Any other item type keeps 0. A pair
    /// involving any other icon kind compares equal.
    /// </summary>
    protected class ItemPackComparer : IComparer<IDisplayIcon> {
        public ItemPackComparer() {
        }

        public int Compare(IDisplayIcon x, IDisplayIcon y) {
            var ix = x as ItemAsDisplayCard;
            var iy = y as ItemAsDisplayCard;
            var nx = x as NullDisplayCard;
            var ny = y as NullDisplayCard;

            ConfItem cx = null, cy = null;
            ConfSpecialItem sx = null, sy = null;
            ConfEquipMaterialItem ex = null, ey = null;
            ConfEquipItem tx = null, ty = null;

            if (ix != null || nx != null)
            {
                if (iy != null || ny != null)
                {
                    int kx = 0, ky = 0;
                    if (nx != null)
                    {
                        kx = 6;
                    }
                    else
                    {
                        cx = ix.Conf;
                        if (cx.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
                        {
                            ex = cx as ConfEquipMaterialItem;
                            if (ex.material_type == ConfEquipMaterialItem.Type.MATERIAL_TYPE_STONE)
                            {
                                kx = 2;
                            }
                            else
                            {
                                kx = 1;
                            }
                        }
                        else if (cx.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP)
                        {
                            kx = 3;
                        }
                        else if (cx.item_type == ConfItem.ItemType.ITEM_TYPE_GIFT)
                        {
                            kx = 7;
                        }
                        else if (cx.item_type == ConfItem.ItemType.ITEM_TYPE_SPECIAL)
                        {
                            sx = (cx = ix.Conf) as ConfSpecialItem;
                            if (sx.special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_TOKEN)
                            {
                                kx = 4;
                            }
                            else if (sx.special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_STONE)
                            {
                                kx = 5;
                            }
                            else
                            {
                                kx = 7;
                            }
                        }
                    }

                    if (ny != null)
                    {
                        ky = 6;
                    }
                    else
                    {
                        cy = iy.Conf;
                        if (cy.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
                        {
                            ey = cy as ConfEquipMaterialItem;
                            if (ey.material_type == ConfEquipMaterialItem.Type.MATERIAL_TYPE_STONE)
                            {
                                ky = 2;
                            }
                            else
                            {
                                ky = 1;
                            }
                        }
                        else if (cy.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP)
                        {
                            ky = 3;
                        }
                        else if (cy.item_type == ConfItem.ItemType.ITEM_TYPE_GIFT)
                        {
                            ky = 7;
                        }
                        else if (cy.item_type == ConfItem.ItemType.ITEM_TYPE_SPECIAL)
                        {
                            sy = (cy = iy.Conf) as ConfSpecialItem;
                            if (sy.special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_TOKEN)
                            {
                                ky = 4;
                            }
                            else if (sy.special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_STONE)
                            {
                                ky = 5;
                            }
                            else
                            {
                                ky = 7;
                            }
                        }
                    }

                    // The negated difference puts the higher rank first: a gift (7) against
                    // equipment (3) gives -(7 - 3) = -4, so the gift sorts before the equipment.
                    if (kx != ky)
                    {
                        return - (kx - ky);
                    }

                    // Only equal ranks reach here. Gifts, tokens and other special items order by
                    // ascending item id.
                    if (kx == 7 || kx == 4)
                    {
                        return cx.itemid - cy.itemid;
                    }
                    if (kx == 5)
                    {
                        // Special stones order by ascending special_item_value. On equal values
                        // the higher item id comes first: ids 40 and 30 give -(40 - 30) = -10,
                        // placing 40 ahead.
                        return sx.special_item_value == sy.special_item_value ? - (sx.itemid - sy.itemid) : (sx.special_item_value - sy.special_item_value);
                    }
                    if (kx == 3)
                    {
                        tx = cx as ConfEquipItem;
                        ty = cy as ConfEquipItem;
                        // Equipment and materials order by colour value, then by ascending item id
                        // within one colour.
                        return tx.color == ty.color ? tx.itemid - ty.itemid : (int)tx.color - (int)ty.color;
                    }
                    if (kx == 2 || kx == 1)
                    {
                        return ex.color == ey.color ? ex.itemid - ey.itemid : (int)ex.color - (int)ey.color;
                    }
                }
            }

            // Filler pairs (rank 6) and rank-0 pairs fall through to here and compare equal.
            return 0;
        }
    }

    #region IUIElemCmd implementation
    public void PushToStack() {
    }

    public void PopFromStack() {
    }

	public void OnActive ()
	{
        // Subscribing with the method group lets OnInactive remove the same handler with -=, so
        // pack changes reach the list only while it is active.
        Bean<ItemMan>.Instance.OnItemPackChanged += this.NotifyDatasetChange;
	}

	public void OnInactive ()
	{
        Bean<ItemMan>.Instance.OnItemPackChanged -= this.NotifyDatasetChange;
        // Clearing the per-item new counts on leave stops CardFlag from showing NEW for items
        // already shown here.
        Bean<ItemMan>.Instance.ClearNewCountAndSaveIfNeed();
    }

	public bool SaveBeforePopFromStack()
	{
        return true;
    }
	#endregion

	#region OrderBarDescriptor implementation
	public override string ToString() {
        return Title;
    }

    public override string Title {
		get {
            return Locale.L("mainmenu.itemlist.title");
		}
	}

	public override string SeparatorText() {
		return Locale.L("mainmenu.separator.name.itembag");
	}
	
	public override string NoDataTipText() {
		return Locale.L("mainmenu.no.data.tip.itembag");
	}
	
	/// <summary>
	/// The item bag offers no sort choices; ordering is fixed by itemComparer in GetData.
	/// </summary>
	public override IEnumerable<object> GetOrders() {
		yield break;
	}

    public override string GetOrderText(object order) {
        return null;
    }

    public override IComparer<IDisplayIcon> GetOrderComparer(object order) {
		return null;
	}
	
	public override IEnumerable<IDisplayIcon> GetData() {
        // Get data and sort.
        var list = new List<IDisplayIcon>();
        // AddRange enumerates GetDataUnordered to the end, which is what runs its separator and
        // padding code, so the separator location is current before sorting.
        list.AddRange(this.GetDataUnordered());
		list.Sort(CmdItemList.itemComparer);
		return list;
	}

	/// <summary>
	/// A lazy iterator: items stream out first, and the separator and filler code after the loop
	/// runs only when a caller enumerates to the end.
	/// </summary>
	protected override IEnumerable<IDisplayIcon> GetDataUnordered() {
        // --- Record index ---
        int upCount = 0, downCount = 0;

		// Stacks with a count of zero or less are skipped, so emptied stacks leave no cell.
		foreach (var icon in Bean<GameData>.Instance.net.items.All.Where(item => item.count > 0).Select(x => new ItemAsDisplayCard(x)))
        {
            // Unusable items count toward the part below the separator; every other item counts
            // above it.
            if (icon.Item.ItemTypeUnusable)
            {
                ++downCount;
            }
            else
            {
                ++upCount;
            }
            yield return icon;
		}

        // --- Refresh ---
        this.SeparatorLocation = downCount > 0 ? ((upCount + 4) / 5) : -1;

        // --- Add Null cell ---
        int nullCount = upCount % 5;
        // Pads the usable items up to a multiple of five. With 7 usable items, 7 % 5 = 2 and 5 - 2
        // = 3 filler cells follow. The separator set above is then (7 + 4) / 5 = 2, the number of
        // five-wide rows the usable items fill, or -1 when no item is unusable.
        if (nullCount > 0) {
            nullCount = 5 - nullCount;
        }
        while (nullCount > 0) {
            yield return  NullDisplayCard.Instance;
            nullCount--;
        }
    }
	#endregion

	#region IUIElemCmd implementation
	public void NotifyDatasetChange()
	{
		base.NotifyDatasetChange();
	}
	#endregion

    /// <summary>
    /// Returns the item's position in the sorted list, matched by id. Filler cells are skipped, and
    /// a null or absent item gives -1. The whole list is rebuilt and sorted on each call.
    /// </summary>
    public int IndexOfItem(DataItem item) {
        if (item == null) {
            return -1;
        }

        var allData = GetData().ToList();
        for (int i = 0; i < allData.Count; i++) {
            if (allData[i] is ItemAsDisplayCard && (allData[i] as ItemAsDisplayCard).Item.id == item.id) {
                return i;
            }
        }
        return -1;
    }
}
