/*
 * Converts a ConfUpdate, whose only field is the url string-to-string dictionary, to and from a
 * binary stream behind a presence flag.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfUpdateSerializer
    {
        public static ConfUpdate Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfUpdate
            {
                url = SerializableDictionary_String_StringSerializer.Read(o),
            };
        }

        public static void Write(BinaryWriter o, ConfUpdate d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            // Only the dictionary serializer's bytes follow the flag, so a null url and a null
            // record differ only by this extra call.
            SerializableDictionary_String_StringSerializer.Write(o, d.url);
        }
    }
}
