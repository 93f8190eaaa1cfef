/*
 * Loads a scene that ships as a bundle file. It first marks the file's dependencies under
 * SceneDependent and applies them, then opens the bundle through WWW from the full local path
 * unless it is already held. It then loads the level named after the file without its extension
 * and reports the outcome through the callback. When bundles can be unloaded, the bundle is closed
 * right afterwards; otherwise it stays in loaded until Release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Dravonix.Unity
{
	public class SceneLoader : Bean<SceneLoader>
	{
		readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>();

		public void Release()
		{
			foreach (var bundle in loaded.Values)
			{
				bundle.Unload(true);
			}
			loaded.Clear();
		}

		public IEnumerator LoadAdditive(string file, Action<Result> result)
		{
			var scenename = Path.GetFileNameWithoutExtension(file);
			using (new OProfiler(string.Format("load scene file {0}", scenename)))
			{
				using (new OProfiler("dependency"))
				{
					Bean<ResourceMan>.Instance.MarkAllocDependent(file, ResourceMan.Reason.SceneDependent);
					Bean<ResourceMan>.Instance.LoadAndUnload();
				}

				if (!loaded.ContainsKey(file))
				{
					using (new OProfiler("load bundle"))
					{
						var www = new UnityEngine.WWW("file://" + Path.GetFullPath(file));
						yield return www;
						// A failed bundle is not stored, but the level is still attempted, and
						// CanStreamedLevelBeLoaded decides the result.
						var bundle = www.assetBundle;
						if (bundle != null)
						{
							loaded[file] = bundle;
						}
						www.Dispose();
					}
				}

				bool success = false;
				if (!Application.CanStreamedLevelBeLoaded(scenename))
				{
					LogMan.Warning("can not load {0}", scenename);
				}
				else
				{
					using (new OProfiler("load level additive"))
					{
						Application.LoadLevelAdditive(scenename);
						while (Application.isLoadingLevel)
						{
							yield return null;
						}
					}
					success = true;
				}

				if (PlatformInfo.CanUnloadBundle && loaded.ContainsKey(file))
				{
					loaded[file].Unload(false);
					loaded.Remove(file);
				}
				// The callback is invoked exactly once, at the end of every path through this
				// method.
				result(success ? Result.Success : Result.Failed);
			}
		}
	}
}
