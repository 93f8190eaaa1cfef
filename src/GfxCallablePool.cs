/*
 * Finds or builds one GameObject pool per effect name, first from the fight prototype's effects
 * list and otherwise by loading an asset bundle, and caches each pool once found. On top of those
 * pools it hands out shared static effects: one object per pool and key, reference-counted so
 * repeated allocations reuse it and it returns to its pool only when the last holder releases it.
 */
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;

public class GfxCallablePool
{
	readonly GUIFightGfxCallable inFightPrototype;
	readonly Dictionary<string, GameObjectPool> pools = new Dictionary<string, GameObjectPool>();
	
	// type, name, count, obj
	struct AllocCountGameObject
	{
		public GameObject obj;
		public int count;
	}
	readonly Dictionary<GameObjectPool, Dictionary<string, AllocCountGameObject>> staticCountGameObjects
		= new Dictionary<GameObjectPool, Dictionary<string,AllocCountGameObject>>();
	
	public GfxCallablePool(GUIFightGfxCallable inFightPrototype)
	{
		this.inFightPrototype = inFightPrototype;
	}

	public GameObjectPool GetPool(string name)
	{
		// A failed lookup is not cached, so each later call for that name searches the prototypes
		// and tries the bundle again, and logs the warning again.
		if (!pools.ContainsKey(name)) {
			var pool = CreatePoolFromMonoBehavior(name);
			if (pool == null) {
				pool = CreatePoolByLoadBundle(name);
			}
			if (pool != null) {
				pools[name] = pool;
			}
		}
		if (pools.ContainsKey(name)) {
			var pool = pools[name];
			return pool;
		} else {
			LogMan.Warning("GUIFightGfxCallable: can not find prototype of gfx {0}", name);
			return null;
		}
	}

	public GameObject AllocStaticEffect(GameObjectPool pool, string key)
	{
		Dictionary<string, AllocCountGameObject> group;
		if (staticCountGameObjects.ContainsKey(pool)) {
			group = staticCountGameObjects[pool];
		} else {
			group = new Dictionary<string, AllocCountGameObject>();
			staticCountGameObjects[pool] = group;
		}

		AllocCountGameObject aco;
		if (group.ContainsKey(key)) {
			aco = group[key];
		} else {
			aco = new AllocCountGameObject() { obj = pool.Alloc() };
		}
		// Two allocations with the same key share one object with count 2; the first release
		// lowers the count to 1, and the second deallocates the object.
		aco.count++;
		group[key] = aco;

		return aco.obj;
	}

	public void ReleaseStaticEffect(GameObjectPool pool, string key)
	{
		// Releasing an unknown pool or key does nothing, so extra releases cannot push a count
		// below zero.
		if (staticCountGameObjects.ContainsKey(pool)) {

			var group = staticCountGameObjects[pool];
			if (group.ContainsKey(key)) {

				var aco = group[key];
				aco.count--;
				// dealloc
				if (aco.count == 0) {
					pool.Dealloc(aco.obj);
					group.Remove(key);
				} else {
					// not dealloc
					group[key] = aco;
				}
			}
		}
	}

	GameObjectPool CreatePoolFromMonoBehavior(string name)
	{
		foreach (var effect in inFightPrototype.effects) {
			if (effect != null) {
				// Matches the prototype's object name exactly; null entries are skipped.
				if (effect.name == name) {
					return new GameObjectPool(effect);
				}
			}
		}
		return null;
	}

	GameObjectPool CreatePoolByLoadBundle(string name)
	{
		var path = BundlePath.GetByName(name);
		// Marks the bundle and its dependencies as held for pooled effects, then runs the resource
		// manager; a pool is built only if the bundle then reports loaded and its main asset is a
		// GameObject.
		Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(path, ResourceMan.Reason.PooledEffect);
		Bean<ResourceMan>.Instance.LoadAndUnload();
		if (Bean<BundleLoader>.Instance.IsLoaded(path)) {
			var go = Bean<BundleLoader>.Instance.GetLoadedMainAsset(path) as GameObject;
			if (go != null) {
				return new GameObjectPool(go);
			}
		}
		return null;
	}
}
