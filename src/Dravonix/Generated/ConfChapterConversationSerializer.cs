/*
 * Reads and writes one ConfChapterConversation as a presence flag, three strings (chapter_content,
 * chapter_index, chapter_name) through StringSerializer, then id and trigger_area_id as 4-byte
 * ints.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfChapterConversationSerializer
	{
        public static ConfChapterConversation Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfChapterConversation d = new ConfChapterConversation();
			d.chapter_content = StringSerializer.Read(o);
			// chapter_index is carried as a string, not a number, so nothing here parses it.
			d.chapter_index = StringSerializer.Read(o);
			d.chapter_name = StringSerializer.Read(o);
			d.id = o.ReadInt32();
			d.trigger_area_id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfChapterConversation d)
        {
            o.Write(d != null);
            if (d == null) return;
			StringSerializer.Write(o, d.chapter_content);
			StringSerializer.Write(o, d.chapter_index);
			StringSerializer.Write(o, d.chapter_name);
			o.Write(d.id);
			o.Write(d.trigger_area_id);
        }
	}
}
