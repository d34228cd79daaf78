// Stand-in for the object pool asset (ObjectPool, ObjectPoolExtensions): copies of a prefab are made once, spawned from the pool and recycled into it.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	// prefab -> its inactive copies; every pooled copy -> its prefab
	static readonly Dictionary<Component, List<Component>> pools = new Dictionary<Component, List<Component>>();
	static readonly Dictionary<Component, Component> owners = new Dictionary<Component, Component>();

	public static void CreatePool<T>(T prefab, int initialPoolSize = 0) where T : Component
	{
		// Pools whose prefab a scene load destroyed are dropped.
		foreach (Component old in new List<Component>(pools.Keys)) if (old == null) pools.Remove(old);
		foreach (Component old in new List<Component>(owners.Keys)) if (old == null) owners.Remove(old);
		if (pools.ContainsKey(prefab)) return;
		List<Component> list = new List<Component>();
		pools[prefab] = list;
		for (int i = 0; i < initialPoolSize; i++) {
			T obj = Copy(prefab, prefab.transform.position, prefab.transform.rotation);
			obj.gameObject.SetActive(false);
			list.Add(obj);
		}
	}

	public static T Spawn<T>(T prefab, Vector3 position) where T : Component
	{
		return Spawn(prefab, position, prefab.transform.rotation);
	}

	public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		List<Component> list;
		T obj = null;
		if (pools.TryGetValue(prefab, out list)) {
			// Copies destroyed by a scene load are dropped.
			while (obj == null && list.Count > 0) {
				obj = (T)list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
			}
			if (obj == null) obj = Copy(prefab, position, rotation);
		} else {
			obj = (T)((GameObject)Object.Instantiate(prefab.gameObject, position, rotation)).GetComponent(prefab.GetType());
		}
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.gameObject.SetActive(true);
		return obj;
	}

	public static void Recycle<T>(T obj) where T : Component
	{
		Component prefab;
		if (!owners.TryGetValue(obj, out prefab)) {
			Object.Destroy(obj.gameObject);
			return;
		}
		obj.gameObject.SetActive(false);
		List<Component> list;
		if (!pools.TryGetValue(prefab, out list)) pools[prefab] = list = new List<Component>();
		if (!list.Contains(obj)) list.Add(obj);
	}

	static T Copy<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		GameObject go = (GameObject)Object.Instantiate(prefab.gameObject, position, rotation);
		T obj = (T)go.GetComponent(prefab.GetType());
		owners[obj] = prefab;
		return obj;
	}
}

public static class ObjectPoolExtensions
{
	public static void CreatePool<T>(this T prefab) where T : Component { ObjectPool.CreatePool(prefab); }
	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component { return ObjectPool.Spawn(prefab, position); }
	public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component { return ObjectPool.Spawn(prefab, position, rotation); }
	public static void Recycle<T>(this T obj) where T : Component { ObjectPool.Recycle(obj); }
}
