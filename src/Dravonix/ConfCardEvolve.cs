/*
 * Per-star evolve costs keyed by star: a soul stone count and money to evolve, plus a soul stone
 * count for selling.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix 
{
    [XmlType("cardevolve"), Serializable]
    public class ConfCardEvolve
    {
        [ID]
        public int star;
        public int evolve_soul_stone_item_count;
        public int evolve_money;
        public int sell_soul_stone_item_count;
    }
}
