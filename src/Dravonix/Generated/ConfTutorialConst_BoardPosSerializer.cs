/*
 * Converts a ConfTutorialConst.BoardPos to and from a binary stream as a presence flag followed by
 * col, then row.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfTutorialConst_BoardPosSerializer
    {
        public static ConfTutorialConst.BoardPos Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfTutorialConst.BoardPos
            {
                col = o.ReadInt32(),
                row = o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfTutorialConst.BoardPos d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            // col comes before row, so a present position is 9 bytes: flag, col, row.
            o.Write(d.col);
            o.Write(d.row);
        }
    }
}
