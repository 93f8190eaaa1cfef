using System.Collections.Generic;

namespace Dravonix
{
    /// <summary>
    /// A plain dictionary; with only adds and sets, as its callers do, it enumerates in insertion order.
    /// </summary>
    public class DataSimpleDictionary<TK, TV> : Dictionary<TK, TV>
    {
        public DataSimpleDictionary(IEqualityComparer<TK> comparer)
            : base(comparer)
        {
        }
    }
}
