/*
 * Converts a ConfTutorialConst.Swap to and from a binary stream as a presence flag followed by
 * four board positions: boundleft, boundright, from and to.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfTutorialConst_SwapSerializer
    {
        public static ConfTutorialConst.Swap Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfTutorialConst.Swap
            {
                boundleft = ConfTutorialConst_BoardPosSerializer.Read(o),
                boundright = ConfTutorialConst_BoardPosSerializer.Read(o),
                from = ConfTutorialConst_BoardPosSerializer.Read(o),
                to = ConfTutorialConst_BoardPosSerializer.Read(o),
            };
        }

        public static void Write(BinaryWriter o, ConfTutorialConst.Swap d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            // Each position carries its own flag. A present Swap therefore ranges from 5 bytes
            // when all four are null to 1 + 4 × 9 = 37 bytes when all are present.
            ConfTutorialConst_BoardPosSerializer.Write(o, d.boundleft);
            ConfTutorialConst_BoardPosSerializer.Write(o, d.boundright);
            ConfTutorialConst_BoardPosSerializer.Write(o, d.from);
            ConfTutorialConst_BoardPosSerializer.Write(o, d.to);
        }
    }
}
