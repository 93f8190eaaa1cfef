/*
 * Icon tip subclass that reports TYPE_CARD as its tip type.
 */
using Dravonix;
using Dravonix.Unity;

public class UICardIconTip : UIIconTip
{
	public override UIIconTip.ICON_TIP_TYPE GetTipType()
	{
        return UIIconTip.ICON_TIP_TYPE.TYPE_CARD;
	}
}
