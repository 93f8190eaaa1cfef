/*
 * List item that pairs an arbitrary object with the title text shown for it.
 */
namespace Dravonix.Unity
{
    using UnityEngine;
    using Dravonix.UI;

    public interface ITextListItem : IUIListDataItem
    {
        object Item { get; }
        string Title { get; }
    }
}
