/*
 * Holds one pending coroutine to start after a scene load. A new SetOnLoad resets the loaded flag,
 * and taking the coroutine clears both, so it starts only once.
 */
using System.Collections;

namespace Dravonix.Unity
{
	class SceneSwitcher
	{
		private IEnumerator OnEnterLoader = null;
		private bool isSceneLoaded = false;

		public void SetOnLoad(IEnumerator OnEnterLoader)
		{
			this.OnEnterLoader = OnEnterLoader;
			isSceneLoaded = false;
		}

		public void SetLoaded()
		{
			isSceneLoaded = true;
		}

		public bool CanTakeAndRunOnLoad()
		{
			return isSceneLoaded && (OnEnterLoader != null);
		}

		public void TakeAndRunOnLoad()
		{
			var nextLoad = OnEnterLoader;
			OnEnterLoader = null;
			isSceneLoaded = false;
			if (nextLoad != null)
			{
				Co.Start(nextLoad);
			}
		}
	}
}
