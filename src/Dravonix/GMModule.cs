/*
 * Maps each ModuleName value to its localized display name by passing a fixed key for that module
 * to Locale.L. Values without a case give an empty string.
 */
namespace Dravonix
{
    public static class ModuleNameExtension
    {
        /// <summary>
        /// An extension method, so callers can write module.ToLocaleName().
        /// </summary>
        public static string ToLocaleName(this ModuleName module)
        {
            switch (module)
            {
                case ModuleName.MODULE_NAME_MAP: return Locale.L("mainmenu.map");
                case ModuleName.MODULE_NAME_TEAM: return Locale.L("mainmenu.team");
                case ModuleName.MODULE_NAME_CARD_BAG: return Locale.L("mainmenu.cardpack.title");
                case ModuleName.MODULE_NAME_SOCIAL: return Locale.L("mainmenu.social");
                case ModuleName.MODULE_NAME_SHOP: return Locale.L("mainmenu.shop.title");
                case ModuleName.MODULE_NAME_SELL: return Locale.L("mainmenu.card.sell");
                case ModuleName.MODULE_NAME_UPGRADE: return Locale.L("mainmenu.cardupgrade.title");
                case ModuleName.MODULE_NAME_EVOLVE: return Locale.L("mainmenu.cardevolve.title");
                case ModuleName.MODULE_NAME_ITEM_BAG: return Locale.L("mainmenu.itemlist.pack");
                case ModuleName.MODULE_NAME_ACTIVITY: return Locale.L("mainmenu.card.sell");
                case ModuleName.MODULE_NAME_GALLERY: return Locale.L("mainmenu.card.sell");
                case ModuleName.MODULE_NAME_GIFT_CODE: return Locale.L("mainmenu.activity.giftcode.name");
                case ModuleName.MODULE_NAME_INVITE_CODE: return Locale.L("mainmenu.activity.invitecode.name");
                case ModuleName.MODULE_NAME_SIGN: return Locale.L("mainmenu.activity.sign.name");
                case ModuleName.MODULE_NAME_LOGIN: return Locale.L("mainmenu.activity.login.name");
                case ModuleName.MODULE_NAME_GALLERY_COLLECT: return Locale.L("mainmenu.activity.gallery.name");
                case ModuleName.MODULE_NAME_CHAPTER_AWARD: return Locale.L("mainmenu.activity.chapter.name");
                // Any value not listed, including one added to ModuleName later, falls through to
                // string.Empty, so callers get blank text rather than an exception.
                default: return string.Empty;
            }
        }
    }
}
