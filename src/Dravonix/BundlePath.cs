/*
 * Caches lookups in AppConfig.path, so each name or path is resolved once per process; later calls
 * return the stored string even if the path configuration changes.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Dravonix {
    public class BundlePath {
        private static readonly Dictionary<string, string> nameCache = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> pathCache = new Dictionary<string, string>();

        /// <summary>
        /// A null name throws ArgumentNullException from the dictionary before any lookup is made.
        /// </summary>
        public static string GetByName(string name) {
			if (!nameCache.ContainsKey(name))
				return nameCache[name] = AppConfig.path.GetPrefabFile(name);
            return nameCache[name];
        }

		public static string GetResourcePath(string path)
		{
			if(!pathCache.ContainsKey(path))
				return pathCache[path] = AppConfig.path.GetResourcePath(path);
			return pathCache[path];
		}
	}

}
