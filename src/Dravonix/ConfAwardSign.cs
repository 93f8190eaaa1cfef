/*
 * Holds one dated award row read from XML: an id, a year, month and day, amounts of cash, money
 * and friend points, and an optional item and card with their count and level.
 */
namespace Dravonix
{
using System;
using System.Xml.Serialization;

    [XmlType("awardsign"), Serializable]
    public class ConfAwardSign
    {
        [ID]
        public int           id;
        public int           year;
        public int           month;
        public int           day;
        public bool          show_real_icon = false;
        public int           cash;
        public int           money;
        public int           friendpoint;
        [RefID(dict = typeof(ConfItem), ignoreZero = true)]
        public int           item_id;
        public int           item_count;
        [RefID(dict = typeof(ConfCard), ignoreZero = true)]
        public int           card_id;
        public int           card_level;
    }
}
