/*
 * Icon tip subclass that reports TYPE_COMMON_AWARD as its tip type.
 */
using Dravonix;
using Dravonix.Unity;

public class UICommonAwardIconTip : UIIconTip
{
	public override UIIconTip.ICON_TIP_TYPE GetTipType()
	{
        return UIIconTip.ICON_TIP_TYPE.TYPE_COMMON_AWARD;
	}
}
