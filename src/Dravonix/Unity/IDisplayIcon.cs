/*
 * Data an icon cell reads to draw itself: image name, two labels, card flag, color, cell type,
 * star count and combinable DisplayIconStatus flags.
 */
namespace Dravonix.Unity
{
    using Dravonix.UI;
    using UnityEngine;

    /// <summary>
    /// 显示Icon接口, 需要显示iocn的list data的item需要实现该接口
    /// </summary>
    public interface IDisplayIcon : IUIListDataItem
    {
        string Icon { get; }
        string CenterInfo { get; }
        string BottomInfo { get; }
        CardFlag CardFlag { get; }
        CardColor CardColor { get; }
        CellType CellType { get; }
        DisplayIconStatus Status { get; }
        int CardStar { get; }
    }
}
