/*
 * Contracts for a column-based scrolling list and for lists that show a text separator at a set
 * location. Callers supply clone and bind callbacks: bind receives a GameObject and an int.
 * Scroll, ScrollPercent, MaxScroll and BarPercent expose the scroll state, and DataChanged and
 * DataItemChanged tell the list that its data moved.
 */
namespace Dravonix.UI
{
    using System;
    using UnityEngine;

    public interface IUIListBase
    {
        Action<GameObject> OnItemClone
        {
            get;
            set;
        }

        Action<GameObject, int> OnItemBind
        {
            get;
            set;
        }

        /// <summary>
        /// Write-only: the column count can be set but not read back through this interface, and
        /// Padding below works the same way.
        /// </summary>
        int Cols
        {
            set;
        }

        int Count
        {
            get;
            set;
        }

        int Scroll
        {
            get;
            set;
        }

        int MaxScroll
        {
            get;
        }

        Margin Padding
        {
            set;
        }

        int ScrollWindow
        {
            get;
        }

        float BarPercent
        {
            get;
        }

        float ScrollPercent
        {
            get;
            set;
        }

        void Resize(NRect rect, Margin itemMargin);

        void Update();

        void DataChanged();

        void DataItemChanged();

        int GetDataIndexInPosition(Vector2 pos);

        Vector3 GetItemRelativePosition(int i);
    }

    public interface IUIListWithSeparator
    {
        int SeparatorLocation
        {
            set;
        }

        string SeparatorText
        {
            set;
        }
    }

}
