/*
 * Mutable view model for a clickable icon: the IDisplayIcon properties say what to draw, and three
 * optional delegates say what happens on click, hold and hold-hover. Each On method forwards to
 * its delegate when one is set.
 */
using System;
using Dravonix;

namespace Dravonix.Unity
{
    public class DisplayIcon : IUIListDataItem, IDisplayIcon
    {
        public Action onClick;
        public Func<bool> onHold;
        public Func<bool, bool> onHoldHover;

        public DisplayIcon()
        {
        }

        public void OnClick()
        {
            if (onClick != null)
            {
                onClick();
            }
        }

        /// <summary>
        /// OnHold and OnHoldHover return false when their delegate is null, and otherwise pass the
        /// delegate's own result through.
        /// </summary>
        public bool OnHold()
        {
            if (onHold != null)
            {
                return onHold();
            }
            return false;
        }

        public bool OnHoldHover(bool isHover)
        {
            if (onHoldHover != null)
            {
                return onHoldHover(isHover);
            }
            return false;
        }

        #region IDisplayIcon implementation

        public string Icon
        {
            get;
            set;
        }

        public string CenterInfo
        {
            get;
            set;
        }

        public string BottomInfo
        {
            get;
            set;
        }

        public CardFlag CardFlag
        {
            get;
            set;
        }

        public CardColor CardColor
        {
            get;
            set;
        }

        public int CardStar
        {
            get;
            set;
        }

        public CellType CellType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Used as a set of flags: IconUtils ORs Darken, Transparent and ShowStoneFlag into it.
        /// </summary>
        public DisplayIconStatus Status
        {
            get;
            set;
        }

        #endregion
    }
}
