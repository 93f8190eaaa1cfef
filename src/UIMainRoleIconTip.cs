/*
 * Icon tip subclass that reports TYPE_MAIN_ROLE as its tip type.
 */
using Dravonix;
using Dravonix.Unity;

public class UIMainRoleIconTip : UIIconTip
{
	public override UIIconTip.ICON_TIP_TYPE GetTipType()
	{
        return UIIconTip.ICON_TIP_TYPE.TYPE_MAIN_ROLE;
	}
}
