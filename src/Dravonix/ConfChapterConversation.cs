/*
 * Chapter text keyed by id and tied to a ConfRegion through trigger_area_id; it holds localized
 * index, name and content strings.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
    [XmlType("chapterconversation"), Serializable]
    public class ConfChapterConversation {
        [ID]
        public int id;
        [RefID(dict = typeof(ConfRegion))]
        public int trigger_area_id;
        [Locale]
        public string chapter_index;
        [Locale]
        public string chapter_name;
        [Locale]
        public string chapter_content;
    }
}
