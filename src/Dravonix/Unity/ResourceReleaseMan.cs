/*
 * Runs Resources.UnloadUnusedAssets as a coroutine; curUnloadOperation is non-null only while an
 * unload is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
	public class ResourceReleaseMan : Bean<ResourceReleaseMan>
	{
		AsyncOperation curUnloadOperation;
		public ResourceReleaseMan()
		{
		}

		public IEnumerator UnloadUnusedAssets()
		{
			// If an unload is already running, this returns at once without waiting for it.
			if (!IsUnloading())
				yield return AppCoroutineHost.Instance.Run(UnloadUnusedAssetsRoutine(), "UnloadUnusedAssets");
		}

		public bool IsUnloading()
		{
			return curUnloadOperation != null;
		}

		public AsyncOperation CurUnloadOperation()
		{
			return curUnloadOperation;
		}

		IEnumerator UnloadUnusedAssetsRoutine()
		{
			// Waits on the running operation instead of starting a second one.
			if (curUnloadOperation != null)
			{
				yield return curUnloadOperation;
			}
			else
			{
				using (new OProfiler("Release Unused Assets"))
				{
					curUnloadOperation = Resources.UnloadUnusedAssets();
					yield return curUnloadOperation;
					curUnloadOperation = null;
				}
			}
		}
	}
}
