/*
 * Board cell kinds as bit flags, one bit per kind from EMPTY at bit 0 to BOMB_ANY at bit 12, plus
 * precomputed unions that one bitwise AND can test against.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [FlagsAttribute, XmlTypeAttribute("celltype")]
    public enum CellType
    {
        CELL_TYPE_NULL = 0,

        CELL_TYPE_EMPTY = 1 << 0,
        CELL_TYPE_RED = 1 << 1,
        CELL_TYPE_GREEN = 1 << 2,
        CELL_TYPE_BLUE = 1 << 3,
        CELL_TYPE_YELLOW = 1 << 4,
        CELL_TYPE_PURPLE = 1 << 5,
        CELL_TYPE_LIFE = 1 << 6,
        CELL_TYPE_IRON = 1 << 7,
        CELL_TYPE_ADOBE = 1 << 8,
        CELL_TYPE_MACTH_ANY_ATTACK = 1 << 9,
        CELL_TYPE_GOLD = 1 << 10,
        CELL_TYPE_DROP_BOTTOM = 1 << 11,
        CELL_TYPE_BOMB_ANY = 1 << 12,

        /// <summary>
        /// 62 is 2+4+8+16+32, the RED to PURPLE bits; adding LIFE's 64 gives 126.
        /// </summary>
        CELL_TYPE_ANY_5_COLOR = 62,//红色到紫色,不包含生命
        CELL_TYPE_ANY_6_COLOR = 126,//红色到生命
        /// <summary>
        /// 574 is the five colors (62) plus MACTH_ANY_ATTACK (512); adding LIFE (64) and GOLD
        /// (1024) gives 1662.
        /// </summary>
        CELL_TYPE_ANY_ATTACK = 574,
        CELL_TYPE_ANY_MATCHABLE = 1662,//可三消
        /// <summary>
        /// 8190 sets bits 1 to 12, leaving out only EMPTY.
        /// </summary>
        CELL_TYPE_ANY = 8190,//所有可拖动格子,不包括EMPTY

        /// <summary>
        /// Each of these is 8190 minus ADOBE's 256, minus DROP_BOTTOM's 2048, or minus both.
        /// </summary>
        CELL_TYPE_ANY_EXCEPT_ADOBE = 7934,//所有类型格子,除了ADOBE
        CELL_TYPE_ANY_EXCEPT_DROP_BOTTOM = 6142,//所有类型格子,除了DROP_BOTTOM
        CELL_TYPE_ANY_EXCEPT_ADOBE_AND_DROP_BOTTOM = 5886,//所有类型格子,除了ADOBE和DROP_BOTTOM
    }
}
