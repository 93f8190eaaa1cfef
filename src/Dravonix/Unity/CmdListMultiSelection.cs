/*
 * Adds a selection list to CmdListSelection: a click toggles an item in or out when IsItemEnabled
 * allows, subclasses supply the submit text, state and action, and cancel clears the list.
 */
using System;
using System.Collections.Generic;

namespace Dravonix.Unity
{
    public abstract class CmdListMultiSelection<T> : CmdListSelection<T>
    {
        protected List<T> Selection;

        protected CmdListMultiSelection()
        {
            Selection = new List<T>();
        }

        protected CmdListMultiSelection(List<T> selection)
        {
            // Keeps the caller's list itself, so toggles show up in it.
            Selection = selection;
        }

        public virtual void OnSelection(T item)
        {
            // Membership uses Equals; a repeat click removes the item, so the list holds no
            // duplicates added here.
            if (Selection.Contains(item))
                Selection.Remove(item);
            else
                Selection.Add(item);
        }

        public virtual bool IsItemEnabled(T item)
        {
            return true;
        }

        public override void OnClick(T item)
        {
            if (IsItemEnabled(item))
                OnSelection(item);
        }

        public abstract string StatisticsInfo { get; }

        public abstract int CostInfo { get; }

        public abstract string SubmitButtonText { get; }

        public abstract bool SubmitButtonEnabled { get; }

        public virtual bool CancelButtonEnabled { get { return true; } }

        public virtual string CancelButtonText { get { return Locale.L("mainmenu.list.clear"); } }

        public abstract void OnSubmit();

        public virtual void OnCancel()
        {
            Selection.Clear();
        }
    }
}
