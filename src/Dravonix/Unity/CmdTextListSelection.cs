/*
 * Base for text-row lists. It has no orders by default, so HasOrder returns false and nothing is
 * sorted; a subclass that adds orders ranks rows by the long score from GetOrderFunc through a
 * LongComparer.
 */
using System;
using System.Collections.Generic;

namespace Dravonix.Unity
{
    /// <summary>
    /// 文字列表。一个文字列表
    /// </summary>
    public abstract class CmdTextListSelection : CmdListSelection<ITextListItem>
    {
        public enum ListUIType
        {
            Text,
            CardIcon,
            ShopCash,
        }

        protected CmdTextListSelection()
        {
        }

        /// <summary>
        /// Text unless a subclass picks CardIcon or ShopCash.
        /// </summary>
        public virtual ListUIType ListUI { get { return ListUIType.Text; } }

        public override IEnumerable<object> GetOrders() {
            yield break;
        }

        public override string GetOrderText(object order) {
            return null;
        }

        public override IComparer<ITextListItem> GetOrderComparer(object order) {
            // A new comparer is built each time an order is chosen.
            return new LongComparer<ITextListItem>(GetOrderFunc(order));
        }

        /// <summary>
        /// 给一个Item打分，分高的独占前排。如果不需要，就不要实现
        /// </summary>
        /// <returns>The order func.</returns>
        /// <param name="order">Order.</param>
        public virtual Func<ITextListItem, long> GetOrderFunc(object order)
        {
            return null;
        }

        /// <summary>
        /// No-ops here; subclasses that raise changes override both.
        /// </summary>
        public virtual void AddOnChangeListener(Action act)
        {
        }

        public virtual void RemoveOnChangeListener(Action act)
        {
        }
    }
}
