/*
 * Icon tip subclass that reports TYPE_MAZE_BOX as its tip type.
 */
using Dravonix;
using Dravonix.Unity;

public class UIMazeBoxIconTip : UIIconTip
{
	public override UIIconTip.ICON_TIP_TYPE GetTipType()
	{
        return UIIconTip.ICON_TIP_TYPE.TYPE_MAZE_BOX;
	}
}
