/*
 * Generic list command: GetDataUnordered supplies items and GetData sorts them with orderFunc when
 * an order is active. Order, orderEnumerator and orderFunc walk the sequence from GetOrders, with
 * HasOrder starting it and NextOrder stepping and wrapping around.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dravonix.Unity
{
    public abstract class CmdListSelection<T> : CmdListSelectionBase
    {
        protected CmdListSelection()
        {
        }

        public object Order { get; private set; }
        protected IEnumerator orderEnumerator; // It's like an iterator for orders.
        protected IComparer<T> orderFunc;

        public virtual void OnDataChanged(IEnumerable<T> data) { }

        public virtual IEnumerable<T> GetData()
        {
            // Cleared on each call; OnDataChanged, run only on the sorted path, may set it again.
            this.SeparatorLocation = -1;
            if (orderFunc != null)
            {
                var rtnDataList = new List<T>();
                rtnDataList.AddRange(GetDataUnordered());
                rtnDataList.Sort(orderFunc);
                OnDataChanged(rtnDataList);
                return rtnDataList;
            }

            return GetDataUnordered();
        }

        protected virtual IEnumerable<T> GetDataUnordered()
        {
            yield break;
        }

        public abstract void OnClick(T item);

        public sealed override bool HasOrder()
        {
            // Once an order is set this returns true without asking GetOrders again.
            if (Order != null) return true;
            var orders = GetOrders();
            if (orders == null)
            {
                Order = null;
                orderFunc = null;
                return false;
            }
            orderEnumerator = orders.GetEnumerator();
            return NextOrder(true);
        }

        public sealed override bool NextOrder(bool tryGetNewOrders = true)
        {
            // Requires HasOrder to have set orderEnumerator. With orders [A, B]: HasOrder picks A,
            // NextOrder picks B, and the next call re-fetches and picks A again.
            if (orderEnumerator.MoveNext())
            {
                Order = orderEnumerator.Current;
                orderFunc = GetOrderComparer(Order);
                return true;
            }

            if (tryGetNewOrders)
            {
                var orders = GetOrders();
                if (orders == null)
                {
                    Order = null;
                    orderFunc = null;
                    return false;
                }

                orderEnumerator = orders.GetEnumerator();
                // Passing false allows one re-fetch only, so an empty order list returns false
                // instead of recursing.
                return NextOrder(false);
            }

            Order = null;
            orderFunc = null;
            return false;
        }

        public sealed override void SetOrder(object order)
        {
            // Null is ignored; the enumerator is not moved, so NextOrder continues from where it
            // was.
            if (order == null) return;
            Order = order;
            orderFunc = GetOrderComparer(Order);
        }

        public abstract IComparer<T> GetOrderComparer(object order);

        public override string OrderText
        {
            get
            {
                return GetOrderText(Order);
            }
        }
    }
}
