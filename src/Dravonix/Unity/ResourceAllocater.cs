using System.Collections.Generic;

namespace Dravonix.Unity
{
    /// <summary>
    /// ResourceMan's record of which bundle files are wanted and why: each file carries the
    /// reasons it was marked for and the load type of its first mark. LoadAndUnload makes
    /// BundleLoader match the record; files load in the order they were first marked, so a
    /// file's dependencies (marked before it) open first.
    /// </summary>
    public class ResourceAllocater
    {
        class Mark
        {
            public ResourceMan.Reason reasons;
            public ResourceMan.Type type;
        }

        readonly Dictionary<string, Mark> marks = new Dictionary<string, Mark>();
        readonly List<string> order = new List<string>();
        readonly List<string> loaded = new List<string>();
        BundleLoader loader;

        public void Init()
        {
            loader = Bean<BundleLoader>.Instance;
        }

        public void MarkAlloc(string file, ResourceMan.Reason reason, ResourceMan.Type type)
        {
            Mark mark;
            if (!marks.TryGetValue(file, out mark))
            {
                mark = new Mark { type = type };
                marks[file] = mark;
                order.Add(file);
            }
            mark.reasons |= reason;
        }

        public void MarkDelloc(string file, ResourceMan.Reason reason)
        {
            Mark mark;
            if (marks.TryGetValue(file, out mark))
            {
                mark.reasons &= ~reason;
                if (mark.reasons == 0)
                {
                    marks.Remove(file);
                    order.Remove(file);
                }
            }
        }

        /// <summary>
        /// reason may hold several flags; each is taken off every file.
        /// </summary>
        public void MarkDelloc(ResourceMan.Reason reason)
        {
            foreach (var file in order.ToArray())
            {
                MarkDelloc(file, reason);
            }
        }

        /// <summary>
        /// Adds to files every file marked for any flag of reason.
        /// </summary>
        public void GetFiles(ResourceMan.Reason reason, List<string> files)
        {
            foreach (var file in order)
            {
                if ((marks[file].reasons & reason) != 0)
                    files.Add(file);
            }
        }

        /// <summary>
        /// Unloads what is no longer marked, then loads what is marked and not loaded yet.
        /// </summary>
        public void LoadAndUnload()
        {
            UnloadUnused();
            foreach (var file in order)
            {
                if (!loader.IsLoaded(file))
                {
                    loader.LoadUncompressedBundle(file, marks[file].type);
                }
                if (loader.IsLoaded(file) && !loaded.Contains(file))
                {
                    loaded.Add(file);
                }
            }
        }

        /// <summary>
        /// Returns how many files were unloaded.
        /// </summary>
        public int UnloadUnused()
        {
            int count = 0;
            foreach (var file in loaded.ToArray())
            {
                if (!marks.ContainsKey(file))
                {
                    loader.UnloadAssets(file);
                    loaded.Remove(file);
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Forgets every mark and unloads every file this record loaded.
        /// </summary>
        public void Release()
        {
            marks.Clear();
            order.Clear();
            UnloadUnused();
        }
    }
}
