/*
 * Central entry point for bundle memory management. Callers mark files as needed or not needed
 * under a Reason flag, and ResourceAllocater records each mark together with a Type.
 * BundleDependency supplies the dependency list of each file. LoadAndUnload and UnloadUnused first
 * drop the ReferenceCountGameObject marks of files that no live clone references, then hand
 * control to the allocator. Reference-counted clones link those marks to GameObject lifetimes
 * through GameObjectDestroyNotifier.
 */
using System;
using Dravonix.UI;
using UnityEngine;

namespace Dravonix.Unity
{
	public class ResourceMan : Bean<ResourceMan>
	{
		public enum Type
		{
			Global = 0,
			AtomDependent = 1,
			Main = 2,
		}

		public enum BundleMemoryPolicy
		{
			KeepBundle = 0,   // keep bundle in memory, call UnloadAssets to close
			KeepAssets = 1,   // keep assets in memory, call UnloadAssets to close
		}

		/// <summary>
		/// Each reason is a separate bit, so values can be combined.
		/// </summary>
		[Flags]
		public enum Reason : int
		{
			BootGlobal         = 0x00000001,
			SceneDependent     = 0x00000002,
			ReferenceCountGameObject = 0x00000004,

			IconAtlas          = 0x00000008,
			TeamModel          = 0x00000010,
			SingleModel        = 0x00000020,
			BattleModel        = 0x00000040,
			PooledEffect       = 0x00000080,
			FightMovie         = 0x00000100,
			Location           = 0x00000200,
			UI                 = 0x00000400,
		}

		public string resVersion;
		public bool redirectToTestServer;

		BundleLoader loader;

		readonly ResourceAllocater allocator = new ResourceAllocater();
		readonly BundleDependency bundleDependency = new BundleDependency();
		readonly BundleReferenceCounter referenceCounter = new BundleReferenceCounter();
		public ResourceMan()
		{
		}

		/// <summary>
		/// The allocator and the reference counter are set up before the loader is fetched, and the
		/// counter shares the dependency table.
		/// </summary>
		public override void OnInit()
		{
			allocator.Init();
			referenceCounter.Init(bundleDependency);
			loader = Bean<BundleLoader>.Instance;
			Bean<GameMan>.Instance.OnReboot += OnGameReboot;
			App.Instance.OnAppDestroy += OnAppDestroy;
		}

		/// <summary>
		/// Besides clearing this class's own state, this also releases every scene bundle held by
		/// SceneLoader.
		/// </summary>
		void OnAppDestroy()
		{
			allocator.Release();
			bundleDependency.Clear();
			referenceCounter.Clear();
			Bean<SceneLoader>.Instance.Release();
		}

		public string ResourceUrl
		{
			get
			{
				if (redirectToTestServer)
					return AppConfig.update.TestResourceServerUrl;
				else
					return AppConfig.update.ResourceServerUrl;
			}
		}

		/// <summary>
		/// Dependencies are marked AtomDependent first, then the file itself is marked Main under
		/// the same reason.
		/// </summary>
		public void MarkAllocMainAndDependent(string file, Reason reason)
		{
			Global.Assert(file != null);
			MarkAllocDependent(file, reason);
			allocator.MarkAlloc(file, reason, Type.Main);
		}

		public void MarkAllocGlobal(string file, Reason reason)
		{
			Global.Assert(file != null);
			MarkAllocDependent(file, reason);
			allocator.MarkAlloc(file, reason, Type.Global);
		}

		/// <summary>
		/// Only the dependencies are marked, never the file itself. A file with dependencies a and
		/// b marks a and b as AtomDependent; a file with no dependency list marks nothing.
		/// </summary>
		public void MarkAllocDependent(string file, Reason reason)
		{
			Global.Assert(file != null);
			var deps = bundleDependency.GetDepend(file);
			if (deps != null)
			{
				foreach (var dep in deps)
				{
					allocator.MarkAlloc(dep, reason, Type.AtomDependent);
				}
			}
		}

		public void MarkDelloc(string file, Reason reason)
		{
			Global.Assert(file != null);
			allocator.MarkDelloc(file, reason);
		}

		public void MarkDelloc(Reason reason)
		{
			allocator.MarkDelloc(reason);
		}

		/// <summary>
		/// The file is marked and loaded right away. If it loaded, an instance id is registered
		/// before cloning. The destroy notifier releases that id when the clone dies, and a failed
		/// clone releases it immediately, so the count never stays raised without a live object.
		/// </summary>
		public GameObject CloneWithReferenceCount(string file)
		{
			MarkAllocMainAndDependent(file, Reason.ReferenceCountGameObject);
			allocator.LoadAndUnload();
			if (loader.IsLoaded(file))
			{
				var instanceId = referenceCounter.MarkAllocInstance(file);
				var go = loader.CloneLoaded<GameObject>(file);
				if (go != null)
				{
					var com = go.AddComponent<GameObjectDestroyNotifier>();
					com.OnObjectDestroy = o => referenceCounter.MarkDeallocInstance(file, instanceId);
				}
				else
				{
					referenceCounter.MarkDeallocInstance(file, instanceId);
				}
				return go;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Removes every ReferenceCountGameObject mark and all instance counts together.
		/// </summary>
		public void ClearReferenceCount()
		{
			MarkDelloc(Reason.ReferenceCountGameObject);
			referenceCounter.Clear();
		}

		void OnGameReboot()
		{
			bundleDependency.Clear();
		}

		/// <summary>
		/// Files are gathered into a pooled list first, so the allocator's marks are changed only
		/// after GetFiles has returned.
		/// </summary>
		void MarkDeallocUnreferenced()
		{
			using (var files = TempList<string>.Alloc())
			{
				allocator.GetFiles(Reason.ReferenceCountGameObject, files);
				foreach (var file in files)
				{
					if (!referenceCounter.HasReference(file))
						allocator.MarkDelloc(file, Reason.ReferenceCountGameObject);
				}
			}
		}

		/// <summary>
		/// Release Cache
		/// should call UnloadUnusedAssets manually after unloaded all bundles
		/// we unload one bundle, all asset is reloaded when it is used next time.
		/// </summary>
		public int UnloadUnused()
		{
			MarkDeallocUnreferenced();
			return allocator.UnloadUnused();
		}

		public void LoadAndUnload()
		{
			MarkDeallocUnreferenced();
			allocator.LoadAndUnload();
		}
	}
}
