/*
 * Icon tip subclass that reports TYPE_WORD_TIP as its tip type.
 */
using Dravonix;
using Dravonix.Unity;

public class UIWordTip : UIIconTip
{
	public override UIIconTip.ICON_TIP_TYPE GetTipType()
	{
        return UIIconTip.ICON_TIP_TYPE.TYPE_WORD_TIP;
	}
}
