/*
 * Standard attack, hp and heal for one level, keyed by level as id; ConfCard scales these values
 * by its factors.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
    [XmlType("cardstandardgrow"), Serializable]
    public class ConfCardStandardGrow
    {
        [ID]
        public int      id;
        public int      atk;
        public int      hp;
        public int      heal;
    }
}
