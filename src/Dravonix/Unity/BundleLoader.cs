/*
 * Keeps asset bundles loaded from local files, keyed by the path string given, and wraps each one
 * in an IBundleContent that decides where its main asset and asset list come from and how they are
 * freed. LoadUncompressedBundle picks InjectionLoad when PlatformInfo.CanUnloadBundle is true and
 * KeepBundleLoad otherwise. InjectionLoad copies the needed objects out for the AtomDependent and
 * Main types and then closes the bundle. KeepBundleLoad leaves every bundle open. The lookup and
 * clone methods all go through FindMainAsset or FindAssets. UnloadAssets and Release call the
 * content's Unload before dropping the entry, so the objects it holds are destroyed too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Dravonix.Unity
{
	public class BundleLoader : Bean<BundleLoader>
	{
		/// <summary>
		/// Lookups need exactly the same path string that was loaded, because the dictionary uses
		/// the default ordinal string comparer.
		/// </summary>
		private readonly Dictionary<string, IBundleContent> bundles = new Dictionary<string, IBundleContent>();

		public bool IsLoaded(string file)
		{
			return bundles.ContainsKey(file);
		}

		public string[] LoadedFiles()
		{
			return bundles.Keys.ToArray();
		}

		/// <summary>
		/// Instantiates the main asset and then resolves T on the clone. If T cannot be resolved,
		/// the clone is destroyed at once and null is returned, so a failed call leaves no stray
		/// object behind.
		/// </summary>
		public T CloneLoaded<T>(string file) where T : UnityEngine.Object
		{
			if (!IsLoaded(file))
				return null;

			using (new OProfiler(string.Format("clone {0}", file)))
			{
				var obj = UnityEngine.Object.Instantiate(FindMainAsset(file));
				Global.Assert(obj != null);
				// For example, with T = Transform and a GameObject clone, the result is the
				// clone's Transform component.
				var comp = CastOrGetComponent<T>(obj);
				if (comp == null)
				{
					LogMan.Warning("CloneLoaded fail: can not cast or get component from {0} to {1}", obj, typeof (T).Name);
					UnityEngine.Object.Destroy(obj);
					return null;
				}
				return comp;
			}
		}

		public T GetLoadedMainAsset<T>(string file) where T : UnityEngine.Object
		{
			if (!IsLoaded(file))
				return null;
			return CastOrGetComponent<T>(FindMainAsset(file));
		}

		public UnityEngine.Object GetLoadedMainAsset(string file)
		{
			if (!IsLoaded(file))
				return null;
			return FindMainAsset(file);
		}

		/// <summary>
		/// No IsLoaded check is needed here because FindAssets already returns null for unknown
		/// files. An IndirectBundleAsContent entry also gives null.
		/// </summary>
		public UnityEngine.Object[] GetLoadedAssets(string file)
		{
			return FindAssets(file);
		}

		public void UnloadAssets(string file)
		{
			if (!IsLoaded(file))
				return;
			// Unload has to run before Remove, because the entry is the only reference to the
			// content.
			bundles[file].Unload();
			bundles.Remove(file);
		}

		public void Release()
		{
			// Every content is unloaded inside the loop, and the dictionary is cleared only
			// afterwards, since changing it during enumeration would throw.
			foreach (var content in bundles.Values)
			{
				content.Unload();
			}
			bundles.Clear();
		}

		public void LoadUncompressedBundle(string file, ResourceMan.Type type)
		{
			if (!System.IO.File.Exists(file))
			{
				// abort while unpacking will cause this error
				LogMan.Warning("file {0} not exist", file);
				return;
			}
			// A file that is already loaded is left as is, even when a different type is
			// requested.
			if (IsLoaded(file))
				return;
			using (new OProfiler(string.Format("load uncompressed {0} {1}", type, file)))
			{
				if (PlatformInfo.CanUnloadBundle)
					InjectionLoad(file, type);
				else
					KeepBundleLoad(file, type);
			}
		}

		/// <summary>
		/// The three types are handled separately. Global keeps the bundle open inside
		/// DirectBundleAsContent. AtomDependent and Main copy their objects into an AssetAsContent
		/// and then call Unload(false), which frees the bundle but keeps the loaded objects;
		/// AssetAsContent.Unload destroys those objects later.
		/// </summary>
		void InjectionLoad(string file, ResourceMan.Type type)
		{
			var bundle = AssetBundle.CreateFromFile(file);
			Global.Assert(bundle != null);

			if (type == ResourceMan.Type.Global)
			{
				bundles[file] = new DirectBundleAsContent(bundle);
			}

			if (type == ResourceMan.Type.AtomDependent)
			{
				// The content keeps either the main asset alone or, when there is no main asset,
				// every object from LoadAll.
				if (bundle.mainAsset != null)
					bundles[file] = new AssetAsContent(bundle.mainAsset, null);
				else
					bundles[file] = new AssetAsContent(null, bundle.LoadAll());
				bundle.Unload(false);
			}
			if (type == ResourceMan.Type.Main)
			{
				// For Main, the bundle's main asset must be a MainBundleContent. Its injection
				// runs, its inner asset is kept, and the wrapper itself is destroyed as an asset.
				var asset = bundle.mainAsset as MainBundleContent;
				Global.Assert(asset != null, "file '{0}' bundle.mainAsset is not a MainBundleContent", file);
				asset.injection.Inject();
				bundles[file] = new AssetAsContent(asset.asset, null);
				UnityEngine.Object.DestroyImmediate(asset, true);
				bundle.Unload(false);
			}

		}

		/// <summary>
		/// Every bundle stays open here. Main bundles are wrapped so that GetMainAsset unwraps the
		/// MainBundleContent each time it is called.
		/// </summary>
		void KeepBundleLoad(string file, ResourceMan.Type type)
		{
			var bundle = AssetBundle.CreateFromFile(file);
			Global.Assert(bundle != null, file);

			if (type == ResourceMan.Type.Global)
				bundles[file] = new DirectBundleAsContent(bundle);
			if (type == ResourceMan.Type.AtomDependent)
				bundles[file] = new DirectBundleAsContent(bundle);
			if (type == ResourceMan.Type.Main)
				bundles[file] = new IndirectBundleAsContent(bundle);
		}

		/// <summary>
		/// A direct cast is tried first; the component lookup is tried only when T derives from
		/// Component and obj is a GameObject. For example, T = Texture2D with a GameObject gives
		/// null.
		/// </summary>
		static T CastOrGetComponent<T>(UnityEngine.Object obj) where T : UnityEngine.Object
		{
			if (obj is T)
				return obj as T;
			if (typeof(T).IsSubclassOf(typeof(UnityEngine.Component)) && obj is GameObject)
			{
				return ((GameObject)obj).GetComponent(typeof(T)) as T;
			}
			return null;
		}

		UnityEngine.Object FindMainAsset(string file)
		{
			if (!IsLoaded(file))
				return null;

			return bundles[file].GetMainAsset();
		}

		UnityEngine.Object[] FindAssets(string file)
		{
			if (!IsLoaded(file))
				return null;
			return bundles[file].GetAssets();
		}

		interface IBundleContent
		{
			UnityEngine.Object GetMainAsset();
			UnityEngine.Object[] GetAssets();
			void Unload();
		}

		class DirectBundleAsContent : IBundleContent
		{
			AssetBundle bundle;

			public DirectBundleAsContent(AssetBundle bundle)
			{
				this.bundle = bundle;
			}

			public UnityEngine.Object GetMainAsset()
			{
				if (bundle != null)
					return bundle.mainAsset;
				return null;
			}

			public UnityEngine.Object[] GetAssets()
			{
				// LoadAll runs again on every call rather than being cached.
				if (bundle != null)
					return bundle.LoadAll();
				return null;
			}

			public void Unload()
			{
				if (bundle != null)
				{
					// Unload(true) also destroys the objects loaded from the bundle. Setting the
					// field to null makes a second Unload do nothing.
					bundle.Unload(true);
					bundle = null;
				}
			}
		}

		class IndirectBundleAsContent : IBundleContent
		{
			AssetBundle bundle;

			public IndirectBundleAsContent(AssetBundle bundle)
			{
				this.bundle = bundle;
			}

			public UnityEngine.Object GetMainAsset()
			{
				if (bundle == null)
					return null;
				var asset = bundle.mainAsset as MainBundleContent;
				if (asset == null)
					return null;
				return asset.asset;
			}

			public UnityEngine.Object[] GetAssets()
			{
				// This content exposes only its unwrapped main asset; it never provides an asset
				// list.
				return null;
			}

			public void Unload()
			{
				if (bundle != null)
				{
					bundle.Unload(true);
					bundle = null;
				}
			}
		}

		class AssetAsContent : IBundleContent
		{
			UnityEngine.Object mainAsset;
			UnityEngine.Object[] assets;

			public AssetAsContent(UnityEngine.Object mainAsset, UnityEngine.Object[] assets)
			{
				this.assets = assets;
				this.mainAsset = mainAsset;
			}

			public UnityEngine.Object GetMainAsset()
			{
				return mainAsset;
			}

			public UnityEngine.Object[] GetAssets()
			{
				return assets;
			}

			/// <summary>
			/// Each held object is destroyed with asset destruction allowed, and both fields are
			/// cleared so a repeated call does nothing.
			/// </summary>
			public void Unload()
			{
				if (assets != null)
				{
					foreach (UnityEngine.Object o in assets)
					{
						if (o != null)
						{
							UnityEngine.Object.DestroyImmediate(o, true);
						}
					}
					assets = null;
				}
				if (mainAsset != null)
				{
					UnityEngine.Object.DestroyImmediate(mainAsset, true);
					mainAsset = null;
				}
			}
		}
	}
}
