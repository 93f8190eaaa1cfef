/*
 * Icon tip subclass that reports TYPE_BUFF_ICON as its tip type.
 */
using Dravonix;
using Dravonix.Unity;

public class UIBuffIconTip : UIIconTip
{
    public override UIIconTip.ICON_TIP_TYPE GetTipType()
    {
        return UIIconTip.ICON_TIP_TYPE.TYPE_BUFF_ICON;
    }
}
