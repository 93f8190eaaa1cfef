/*
 * Serializes a ConfBootUi as a presence byte, two strings through StringSerializer, then tip_count
 * as an Int32.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBootUiSerializer
    {
        public ConfBootUiSerializer() { } // constructor
        public static ConfBootUi Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBootUi(){
                global_sfx_track = StringSerializer.Read(o),
                server_list_ui = StringSerializer.Read(o),
                tip_count = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBootUi c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            StringSerializer.Write(o, c.global_sfx_track);
            StringSerializer.Write(o, c.server_list_ui);
            o.Write(c.tip_count);
        }
    }
}
