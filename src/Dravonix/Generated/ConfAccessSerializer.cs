/*
 * Writes a ConfAccess as a presence byte, then dungeon_id and module as two Int32 values, and
 * reads them back in the same order.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfAccessSerializer
    {
        public ConfAccessSerializer() { } // constructor
        public static ConfAccess Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfAccess(){
                dungeon_id = o.ReadInt32(),
                module = (ModuleName)o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfAccess c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.dungeon_id);
            o.Write((int) c.module);
        }
    }
}
