/*
 * Per-id list of experience values by level; the list defaults to an empty array rather than null.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
    [XmlType("exptype"), Serializable]
    public class ConfExpType {
        [ID]
        public int id;
        public int[] level_exp_values = new int[0];
    }
}
