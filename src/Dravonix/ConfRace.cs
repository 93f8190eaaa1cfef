/*
 * Race entry with an id and a localized name; ConfCard refers to it by race_id.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
    [XmlType("race"), Serializable]
    public class ConfRace {
        [ID]
        public int  id;
        [Locale]
        public string name;
    }
}
