namespace Dravonix.Unity
{
    /// <summary>
    /// Icon names in the config are "Atlas/sprite" (see ConfCardConst.default_atlas_and_sprite);
    /// a name without a slash is a sprite of the default atlas.
    /// </summary>
    public static class AtlasPath
    {
        const char Separator = '/';

        /// <summary>
        /// The part before the slash, or null when there is none.
        /// </summary>
        public static string GetAtlas(string atlasAndSprite)
        {
            if (atlasAndSprite == null)
                return null;
            int i = atlasAndSprite.IndexOf(Separator);
            return i < 0 ? null : atlasAndSprite.Substring(0, i);
        }

        /// <summary>
        /// The part after the slash, or the whole name when there is none.
        /// </summary>
        public static string GetSprite(this string atlasAndSprite)
        {
            if (atlasAndSprite == null)
                return null;
            int i = atlasAndSprite.IndexOf(Separator);
            return i < 0 ? atlasAndSprite : atlasAndSprite.Substring(i + 1);
        }

        /// <summary>
        /// The attack icon of a card colour (Config.systemicons ICON_ATK_*); null for other cell types.
        /// </summary>
        public static string GetAtkSprite(CellType type)
        {
            switch (type)
            {
                case CellType.CELL_TYPE_RED: return GetSystemIconSprite(SystemIconType.ICON_ATK_RED);
                case CellType.CELL_TYPE_GREEN: return GetSystemIconSprite(SystemIconType.ICON_ATK_GREEN);
                case CellType.CELL_TYPE_BLUE: return GetSystemIconSprite(SystemIconType.ICON_ATK_BLUE);
                case CellType.CELL_TYPE_YELLOW: return GetSystemIconSprite(SystemIconType.ICON_ATK_YELLOW);
                case CellType.CELL_TYPE_PURPLE: return GetSystemIconSprite(SystemIconType.ICON_ATK_PURPLE);
            }
            return null;
        }

        /// <summary>
        /// The slime head of a colour (Config.systemicons ICON_SLIME_*), a sprite of AtlasSlime; null
        /// for other cell types.
        /// </summary>
        public static string GetSlimeSprite(CellType type)
        {
            switch (type)
            {
                case CellType.CELL_TYPE_RED: return GetSystemIconSprite(SystemIconType.ICON_SLIME_RED);
                case CellType.CELL_TYPE_GREEN: return GetSystemIconSprite(SystemIconType.ICON_SLIME_GREEN);
                case CellType.CELL_TYPE_BLUE: return GetSystemIconSprite(SystemIconType.ICON_SLIME_BLUE);
                case CellType.CELL_TYPE_YELLOW: return GetSystemIconSprite(SystemIconType.ICON_SLIME_YELLOW);
                case CellType.CELL_TYPE_PURPLE: return GetSystemIconSprite(SystemIconType.ICON_SLIME_PURPLE);
            }
            return null;
        }

        static string GetSystemIconSprite(SystemIconType icon)
        {
            return GetSprite(Config.systemicons[icon]);
        }
    }
}
