/*
 * Icon tip subclass that reports TYPE_LOTTERY_WEIGHT as its tip type.
 */
using Dravonix.Unity;

public class UILotteryWeightTip : UIIconTip
{
	public override UIIconTip.ICON_TIP_TYPE GetTipType()
	{
        return UIIconTip.ICON_TIP_TYPE.TYPE_LOTTERY_WEIGHT;
	}
}
