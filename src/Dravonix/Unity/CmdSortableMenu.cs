/*
 * A CmdTextMenu that lists itself and offers a sort option button. The button toggles a dropdown
 * of the orders from GetOrders; picking one sets the order, tells content-change listeners and
 * dataset listeners, then closes the dropdown and tells content listeners again.
 */
namespace Dravonix.Unity
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class CmdSortableMenu : CmdTextMenu, IEnumerable, IUIDynamicElem, IUIOptionButton
    {
        private bool dropdownVisible;
        private readonly List<Action> listeners = new List<Action>();

        public CmdSortableMenu()
        {
            // Runs before any subclass constructor body, so GetOrders overrides must not rely on
            // state set there.
            this.HasOrder();
        }

        public void OnOptionButtonClick()
        {
            this.dropdownVisible = !this.dropdownVisible;
            this.NotifyOrderFuncChange();
        }

        public int OptionButtonNum
        {
            get { return 0; }
        }

        public string OptionButtonText
        {
            get { return Locale.L("mainmenu.list.sort"); }
        }

        public bool OptionButtonVisible
        {
            get { return this.HasOrder(); }
        }

        public string OptionButtonIcon { get { return null; } }
        public bool OptionButtonEnabled { get { return true; } }

        public bool OptionDropdownVisible
        {
            get { return this.dropdownVisible; }
        }

        public System.Collections.IList OptionDropdownList()
        {
            // Each row captures its own t; listeners see the new order before the dataset refresh
            // and then the closed dropdown.
            return (from t in this.GetOrders() select new TextListMenuItem { Title = this.GetOrderText(t), onClick = () => { this.SetOrder(t); this.NotifyOrderFuncChange(); this.NotifyDatasetChange(); this.dropdownVisible = false; this.NotifyOrderFuncChange(); } }).ToList<TextListMenuItem>();
        }

        /// <summary>
        /// The default yields one null element; subclasses override it to supply rows.
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            yield return null;
        }

        public void AddOnContentChange(Action action)
        {
            // Duplicate listeners are ignored.
            if (!this.listeners.Contains(action))
            {
                this.listeners.Add(action);
            }
        }

        public void RemoveOnContentChange(Action action)
        {
            this.listeners.Remove(action);
        }

        protected void NotifyOrderFuncChange()
        {
            // A copy is iterated, so a listener may unsubscribe while being called.
            foreach (Action action in this.listeners.ToArray())
            {
                action();
            }
        }
    }
}
