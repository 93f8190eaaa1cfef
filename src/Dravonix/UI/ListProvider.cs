/*
 * Exposes an IList through IDataProvoider, passing each item through an optional mapper.
 */
using System;
using System.Collections;

namespace Dravonix.UI
{
    public class ListProvider : IDataProvoider
    {
        private IList list;
        private Func<object, object> mapper;

        public ListProvider(IList list, Func<object, object> mapper = null)
        {
            this.list = list;
            this.mapper = mapper;
        }

        public int Count
        {
            get
            {
                return list != null ? list.Count : 0;
            }
        }

        public object this[int index]
        {
            get
            {
                // A null list or an index out of range gives null rather than throwing; a null
                // list counts as empty.
                if (list == null || index < 0 || index >= list.Count) return null;
                if (mapper == null) return list[index];
                return mapper(list[index]);
            }
        }
    }
}
