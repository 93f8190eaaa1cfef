/*
 * Pairs an item id with a count and reads its display text and type from the config entry for that
 * id. The classification flags check ConfItem.item_type, or the special-item key when the config
 * is a ConfSpecialItem.
 */
using System;

namespace Dravonix
{
	[Serializable]
	public class DataItem
	{   
		public int id;
		public int count;

        /// <summary>
        /// Not cached: every property below repeats the Config.Get lookup, and some getters repeat
        /// it several times.
        /// </summary>
        public ConfItem Conf { get { return Config.Get<ConfItem>(id, true); } }   // 取得该道具的配置信息

		public DataItem()
		{
		}

		public DataItem(int id, int count)
		{
			this.id = id;
			this.count = count;
		}

		public string Name
		{
			get { return Conf.Name; }
		}

		public string Tips
		{
			get { return Conf.Tips; }
		}

		public bool IsNew
		{
			// The new flag lives in the local game data's new-state store, keyed by item id, not
			// on this object.
			get { return Bean<GameData>.Instance.local.newState.IsItemNew(id); }
		}

        public bool ItemTypeUnusable
        {
            // True for equip and equip-material item types, and for special items whose key is
            // token or stone.
            get { return Conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP
                        || Conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL
                        || ((Conf as ConfSpecialItem) != null && (
                            (Conf as ConfSpecialItem).special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_TOKEN ||
                            (Conf as ConfSpecialItem).special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_STONE
                    )); }
        }

        public bool ItemTypeIsStone
        {
            get { return Conf as ConfSpecialItem != null &&
                        (Conf as ConfSpecialItem).special_item_key == ConfSpecialItem.Type.SPECIAL_ITEM_STONE; }
        }

        public bool NeedShowOldFrame
        {
            // Exact negation of ItemTypeIsStone: true for any config that is not a
            // ConfSpecialItem, and false only for stone special items.
            get { return ((Conf as ConfSpecialItem) == null || 
                        (Conf as ConfSpecialItem).special_item_key != ConfSpecialItem.Type.SPECIAL_ITEM_STONE); }
        }

		public override string ToString()
		{
			return string.Format("[Item: #{0}, COUNT={1}]", id, count);
		}
	}
}
