/*
 * Tracks additive UI scenes by scene file and loads each file at most once. An entry is added when
 * loading starts, marked loaded once the scene reports awake, and removed on failure. Callers that
 * arrive during a load wait on the same entry.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dravonix.Unity
{
	public class UISceneInstanceMan
	{
		class LoadState
		{
			public IUIScene scene = null;
			public bool isLoaded = false;
		}
		
		private SceneLoader loader = null;
		private readonly Dictionary<string, LoadState> scenes = new Dictionary<string, LoadState>();
		
		public void OnInit()
		{
			loader = Bean<SceneLoader>.Instance;
		}
		
		public bool IsLoaded(IUIScene scene)
		{
			var state = GetLoadState(scene);
			return state != null && state.isLoaded;
		}

		/// <summary>
		/// Counts entries that are still loading as well as loaded ones.
		/// </summary>
		public bool IsLoaded(SceneType stype)
		{
			foreach(var state in scenes)
				if(state.Value.scene.GetSceneType() == stype)
				return true;

			return false;
		}
		
		public IEnumerator LoadIfNeed(IUIScene toLoad)
		{
			if (toLoad == null || IsLoaded(toLoad)) yield break;
			// A second caller for the same file waits frame by frame instead of starting another
			// load.
			if (IsLoading(toLoad)) yield return WaitPendingLoad(toLoad);
			else yield return LoadLevel(toLoad);
		}

		public void Unload()
		{
			foreach (var state in scenes)
				state.Value.scene.DestroyScene();
			scenes.Clear();
		}
		
		private LoadState GetLoadState(IUIScene scene)
		{
			if (scene == null) return null;
			string file = scene.GetSceneFile();
			if (file == null || !scenes.ContainsKey(file)) return null;
			return scenes[file];
		}

		private bool IsLoading(IUIScene scene)
		{
			var state = GetLoadState(scene);
			return state != null && !state.isLoaded;
		}
		
		private IEnumerator WaitPendingLoad(IUIScene toLoad)
		{
			do { yield return null; }
			while (IsLoading(toLoad));
		}
		
		private IEnumerator LoadLevel(IUIScene toLoad)
		{
			if (toLoad == null) yield break;
			string file = toLoad.GetSceneFile();
			if (file == null) yield break;
			var state = new LoadState() { scene = toLoad };
			// Registering before the load lets concurrent LoadIfNeed calls see the scene as
			// loading.
			scenes[file] = state;
			using (new OProfiler("load scene " + file))
			{
				var r = Result.None;
				yield return loader.LoadAdditive(file, delegate(Result o){ r = o; });
				if (r != Result.Success)
				{
					// Dropping the entry ends any WaitPendingLoad loop and lets a later call
					// retry.
					scenes.Remove(file);
					yield break;
				}
				while (!toLoad.IsSceneAwaken()) yield return null;
				state.isLoaded = true;
			}
		}
	}
}
