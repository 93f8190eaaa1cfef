/*
 * Reads and writes a ConfBuffEffectBoardSetCell as a presence byte followed by effect_board_id and
 * id, both Int32, for 9 bytes when non-null.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectBoardSetCellSerializer
    {
        public ConfBuffEffectBoardSetCellSerializer() { } // constructor
        public static ConfBuffEffectBoardSetCell Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectBoardSetCell(){
                effect_board_id = o.ReadInt32(),
                id = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectBoardSetCell c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.effect_board_id);
            o.Write(c.id);
        }
    }
}
