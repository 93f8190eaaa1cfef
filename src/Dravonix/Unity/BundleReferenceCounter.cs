using System.Collections.Generic;

namespace Dravonix.Unity
{
    /// <summary>
    /// Counts the live clones made from each bundle file. A file is referenced while a clone of
    /// it, or of a file that depends on it, is alive.
    /// </summary>
    public class BundleReferenceCounter
    {
        readonly Dictionary<string, HashSet<int>> instances = new Dictionary<string, HashSet<int>>();
        BundleDependency dependency;
        int nextInstanceId;

        public void Init(BundleDependency dependency)
        {
            this.dependency = dependency;
        }

        /// <summary>
        /// Returns the id that MarkDeallocInstance takes back.
        /// </summary>
        public int MarkAllocInstance(string file)
        {
            HashSet<int> ids;
            if (!instances.TryGetValue(file, out ids))
            {
                ids = new HashSet<int>();
                instances[file] = ids;
            }
            int id = ++nextInstanceId;
            ids.Add(id);
            return id;
        }

        public void MarkDeallocInstance(string file, int instanceId)
        {
            HashSet<int> ids;
            if (instances.TryGetValue(file, out ids))
            {
                ids.Remove(instanceId);
                if (ids.Count == 0)
                    instances.Remove(file);
            }
        }

        public bool HasReference(string file)
        {
            if (instances.ContainsKey(file))
                return true;
            foreach (var cloned in instances.Keys)
            {
                var deps = dependency.GetDepend(cloned);
                if (deps != null && System.Array.IndexOf(deps, file) >= 0)
                    return true;
            }
            return false;
        }

        public void Clear()
        {
            instances.Clear();
        }
    }
}
