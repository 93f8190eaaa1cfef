/*
 * Extension methods that build a DisplayIcon from a card, an item, their config entries or a bare
 * icon name. Each builder turns a null source, or a missing Conf, into an icon whose only setting
 * is Invisible status. Otherwise it ORs the darken and transparent switches into the status flags
 * and fills color, star and flags from the source where its kind dictates, overriding the caller's
 * values in those cases. The two item builders share one branch in which soul stones, equipment
 * and equipment materials each pick their frame color, star or stone flag differently.
 */
using System;
using Dravonix;

namespace Dravonix.Unity
{
    using ItemType = ConfItem.ItemType;
    public static class IconUtils
    {
        /// <summary>
        /// Card icon: color and star always come from the card's Conf, so the cardColor and
        /// cardStar arguments are ignored whenever a card is present; CellType comes from the card
        /// itself.
        /// </summary>
        public static IDisplayIcon ToDisplayIconEx(this DataCard card, string overlay = null, string bottom = null, bool darken = false,
            bool transparent = false, int cardStar = 0, CardFlag cardFlag = CardFlag.CARD_FLAG_NULL,
            CardColor cardColor = CardColor.CARD_COLOR_NULL, DisplayIconStatus status = DisplayIconStatus.Normal,
            Action onClick = null,
            Func<bool> onHold = null,
            Func<bool, bool> onHoldHover = null)
        {

            if (card == null || card.Conf == null)
            {
                return new DisplayIcon()
                {
                    Status = DisplayIconStatus.Invisible
                };
            }

            // The switches only add bits to the given status and never clear any; darken true adds
            // Darken, while false adds nothing.
            status |= (darken ? DisplayIconStatus.Darken : 0);
            status |= (transparent ? DisplayIconStatus.Transparent : 0);

            cardColor = card.Conf.GetCardColor();
            cardStar = card.Conf.star;
			
            // Without a hold handler, holding the icon opens the advanced card view for this card
            // and reports the hold as handled by returning true; the closure keeps a reference to
            // card.
            if (onHold == null)
            {
                onHold = () =>
                {
                    Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(card, null, null, new MenuItem[0]);
                    return true;
                };
            }
			
			
            return new DisplayIcon()
            {
                CellType = card.Type,
                CenterInfo = overlay,
                BottomInfo = bottom,
                Icon = card.Conf.icon,
                CardFlag = cardFlag,
                CardColor = cardColor,
                CardStar = cardStar,
                Status = status,
                onClick = onClick,
                onHold = onHold,
                onHoldHover = onHoldHover
            };
        }

        /// <summary>
        /// Bare icon name: every value comes from the arguments as given; only a null name gives an
        /// invisible icon, and an empty string is passed through.
        /// </summary>
        public static IDisplayIcon ToDisplayIconEx(this string icon,
            string overlay = null, string bottom = null, bool darken = false, bool transparent = false, int cardStar = 0,
            CellType cellType = CellType.CELL_TYPE_NULL, CardFlag cardFlag = CardFlag.CARD_FLAG_NULL,
            CardColor cardColor = CardColor.CARD_COLOR_NULL, DisplayIconStatus status = DisplayIconStatus.Normal,
        	Action onClick = null,
            Func<bool> onHold = null,
            Func<bool, bool> onHoldHover = null)
        {

            if (icon == null)
            {
                return new DisplayIcon()
                {
                    Status = DisplayIconStatus.Invisible
                };
            }

            status |= (darken ? DisplayIconStatus.Darken : 0);
            status |= (transparent ? DisplayIconStatus.Transparent : 0);

     		

            return new DisplayIcon()
            {
                CellType = cellType,
                CenterInfo = overlay,
                BottomInfo = bottom,
                Icon = icon,
                CardFlag = cardFlag,
                CardColor = cardColor,
                CardStar = cardStar,
                Status =status,
                onClick = onClick,
                onHold =onHold,
                onHoldHover =onHoldHover
            };
        }

        /// <summary>
        /// Item icon: CellType stays at its default, and color and star start from the arguments
        /// but may be overwritten below depending on the item's kind.
        /// </summary>
        public static IDisplayIcon ToDisplayIconEx(this DataItem item, string overlay = null, string bottom = null, bool darken = false,
            bool transparent = false, int cardStar = 0, CardFlag cardFlag = CardFlag.CARD_FLAG_NULL,
            CardColor cardColor = CardColor.CARD_COLOR_NULL, DisplayIconStatus status = DisplayIconStatus.Normal,
            Action onClick = null,
            Func<bool> onHold = null,
            Func<bool, bool> onHoldHover = null)
        {

            if (item == null || item.Conf == null)
            {
                return new DisplayIcon()
                {
                    Status = DisplayIconStatus.Invisible
                };
            }


            status |= (darken ? DisplayIconStatus.Darken : 0);
            status |= (transparent ? DisplayIconStatus.Transparent : 0);
            // Soul stones are checked first, so a soul stone never reaches the equipment branches;
            // its color comes from the card suite linked to the item id, and without a suite the
            // caller's cardColor stays.
            bool isStone = item.Conf.isSoulStone();
            if (isStone)
            {
                status |= DisplayIconStatus.ShowStoneFlag;
                var suite = Bean<CardMan>.Instance.GetCardSuiteBySoulStoneID(item.id);
                if (suite != null)
                {
                    cardColor = suite.GetCardColor();
                }
            }
            else if (item.Conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP)
            {
                // Relies on Conf being a ConfEquipItem whenever item_type is ITEM_TYPE_EQUIP;
                // equipment always shows star 10 and its frame color.
                cardColor = (item.Conf as ConfEquipItem).GetFrameCardColor();
                cardStar = 10;
            }
            else if(item.Conf.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
            {
                cardColor = (item.Conf as ConfEquipMaterialItem).GetFrameCardColor();
                // Stone-type materials show the stone flag and keep the caller's star; every other
                // material shows star 10.
                if((item.Conf as ConfEquipMaterialItem).material_type == ConfEquipMaterialItem.Type.MATERIAL_TYPE_STONE)
                {
                    status |= DisplayIconStatus.ShowStoneFlag;
                }
                else
                {
                    cardStar = 10;
                }
            }
            
            // Only a null bottom is replaced with the count, so count 3 gives X3; an empty string
            // is kept as it is.
            if (bottom == null)
            {
                bottom = "X" + item.count;
            }
            return new DisplayIcon()
            {
                CenterInfo = overlay,
                BottomInfo = bottom,
                Icon = item.Conf.icon,
                CardFlag = cardFlag,
                CardColor = cardColor,
                CardStar = cardStar,
                Status = status,
                onClick = onClick,
                onHold = onHold,
                onHoldHover = onHoldHover
            };
        }

        /// <summary>
        /// Maps each of the five colored cell types to the same-named card color; any other cell
        /// type, CELL_TYPE_NULL included, maps to CARD_COLOR_NULL.
        /// </summary>
        public static CardColor ToCardColor(this CellType type)
        {
            switch (type)
            {
                case CellType.CELL_TYPE_BLUE:
                    return CardColor.CARD_COLOR_BLUE;
                case CellType.CELL_TYPE_GREEN:
                    return CardColor.CARD_COLOR_GREEN;
                case CellType.CELL_TYPE_PURPLE:
                    return CardColor.CARD_COLOR_PURPLE;
                case CellType.CELL_TYPE_YELLOW:
                    return CardColor.CARD_COLOR_YELLOW;
                case CellType.CELL_TYPE_RED:
                    return CardColor.CARD_COLOR_RED;
                default:
                    return CardColor.CARD_COLOR_NULL;
            }
        }

        /// <summary>
        /// Config card icon: color always comes from the config, but the star replaces cardStar
        /// only when the caller passed 0, so cardStar 3 stays 3 while 0 becomes card.star. No
        /// default hold handler is added here.
        /// </summary>
        public static IDisplayIcon ToDisplayIconEx(this ConfCard card, string overlay = null, string bottom = null, bool darken = false,
            bool transparent = false, int cardStar = 0, CardFlag cardFlag = CardFlag.CARD_FLAG_NULL,
            CardColor cardColor = CardColor.CARD_COLOR_NULL, DisplayIconStatus status = DisplayIconStatus.Normal,
            Action onClick = null,
            Func<bool> onHold = null,
            Func<bool, bool> onHoldHover = null)
        {

            if (card == null)
            {
                return new DisplayIcon()
                {
                    Status = DisplayIconStatus.Invisible
                };
            }

            status |= (darken ? DisplayIconStatus.Darken : 0);
            status |= (transparent ? DisplayIconStatus.Transparent : 0);

            cardColor = card.GetCardColor();
            if (cardStar == 0)
                cardStar = card.star;


            return new DisplayIcon()
            {
                CellType = card.cell_type,
                CenterInfo = overlay,
                BottomInfo = bottom,
                Icon = card.icon,
                CardFlag = cardFlag,
                CardColor = cardColor,
                CardStar = cardStar,
                Status = status,
                onClick = onClick,
                onHold = onHold,
                onHoldHover = onHoldHover
            };
        }



        /// <summary>
        /// Config item icon: the color, star and stone-flag rules match the DataItem builder, but
        /// the suite lookup uses itemid, bottom gets no count default, and CellType stays at its
        /// default.
        /// </summary>
        public static IDisplayIcon ToDisplayIconEx(this ConfItem item, string overlay = null, string bottom = null, bool darken = false,
            bool transparent = false, int cardStar = 0, CardFlag cardFlag = CardFlag.CARD_FLAG_NULL,
            CardColor cardColor = CardColor.CARD_COLOR_NULL, DisplayIconStatus status = DisplayIconStatus.Normal,
            Action onClick = null,
            Func<bool> onHold = null,
            Func<bool, bool> onHoldHover = null)
        {

            if (item == null)
            {
                return new DisplayIcon()
                {
                    Status = DisplayIconStatus.Invisible
                };
            }


            status |= (darken ? DisplayIconStatus.Darken : 0);
            status |= (transparent ? DisplayIconStatus.Transparent : 0);
            bool isStone = item.isSoulStone();
            
            if (isStone)
            {
                status |= DisplayIconStatus.ShowStoneFlag;
                var suite = Bean<CardMan>.Instance.GetCardSuiteBySoulStoneID(item.itemid);
                if (suite != null)
                {
                    cardColor = suite.GetCardColor();
                }
            }
            else if (item.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP)
            {
                // As above, ITEM_TYPE_EQUIP must mean the object is a ConfEquipItem, and
                // ITEM_TYPE_EQUIP_MATERIAL a ConfEquipMaterialItem.
                cardColor = (item as ConfEquipItem).GetFrameCardColor();
                cardStar = 10;
            }
            else if(item.item_type == ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL)
            {
                cardColor = (item as ConfEquipMaterialItem).GetFrameCardColor();
                if((item as ConfEquipMaterialItem).material_type == ConfEquipMaterialItem.Type.MATERIAL_TYPE_STONE)
                {
                    status |= DisplayIconStatus.ShowStoneFlag;
                }
                else
                {
                    cardStar = 10;
                }
            }


            return new DisplayIcon()
            {
                CenterInfo = overlay,
                BottomInfo = bottom,
                Icon = item.icon,
                CardFlag = cardFlag,
                CardColor = cardColor,
                CardStar = cardStar,
                Status = status,
                onClick = onClick,
                onHold = onHold,
                onHoldHover = onHoldHover
            };
        }
    }
}
