/*
 * Base for list commands: a title, order text, separator text and position, scroll position and
 * empty-list tip, plus two listener sets that subclasses fire when the whole dataset or a single
 * item changes. Order handling is left abstract.
 */
using System;
using System.Collections.Generic;

namespace Dravonix.Unity
{
    public abstract class CmdListSelectionBase
    {
        protected CmdListSelectionBase()
        {
        }

        public virtual int ScrollPos { get; set; }
        public abstract string Title { get; }
        public abstract string OrderText { get; }
        public virtual string SeparatorText() { return string.Empty; }
        /// <summary>
        /// CmdListSelection.GetData sets this to -1 before fetching.
        /// </summary>
        public int SeparatorLocation { get; set; }

        public virtual string NoDataTipText()
        {
            return string.Empty;
        }

        /// <summary>
        /// Sets keep one copy of each delegate; a delegate equal to one already added is not added
        /// twice.
        /// </summary>
        readonly HashSet<Action> datasetChangedListeners = new HashSet<Action>();
        readonly HashSet<Action> dataItemChangedListeners = new HashSet<Action>();

        public void AddDatasetChangedListener(Action act)
        {
            datasetChangedListeners.Add(act);
        }

        public void AddDataItemChangedListener(Action act)
        {
            dataItemChangedListeners.Add(act);
        }

        public void RemoveDatasetChangedListener(Action act)
        {
            datasetChangedListeners.Remove(act);
        }

        public void RemoveDataItemChangedListener(Action act)
        {
            dataItemChangedListeners.Remove(act);
        }

        protected void NotifyDatasetChange()
        {
            // The set is copied first, so a listener may add or remove listeners while this
            // loop runs, as in the copied loop in CmdSortableMenu.
            foreach (var listener in new List<Action>(datasetChangedListeners))
                listener();
        }

        protected void NotifyDataItemChange()
        {
            // This loop walks the live set, so a listener must not add or remove item listeners
            // while it runs; the set's enumerator would throw.
            foreach (var listener in dataItemChangedListeners)
                listener();
        }

        public abstract bool NextOrder(bool tryGetNewOrders = true);

        public abstract bool HasOrder();

        public abstract void SetOrder(object order);

        public abstract IEnumerable<object> GetOrders();

        public abstract string GetOrderText(object order);
    }
}
