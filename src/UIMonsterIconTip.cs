/*
 * Icon tip subclass that reports TYPE_FIGHT_MONSTER as its tip type.
 */
using Dravonix;
using Dravonix.Unity;

public class UIMonsterIconTip : UIIconTip
{
	public override UIIconTip.ICON_TIP_TYPE GetTipType()
	{
        return UIIconTip.ICON_TIP_TYPE.TYPE_FIGHT_MONSTER;
	}
}
