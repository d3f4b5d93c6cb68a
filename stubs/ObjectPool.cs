// Stands in for the object-pool extension methods (CreatePool, Spawn, Recycle): a small pool of inactive clones keyed by the prefab's GameObject.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>> ();
	// Each spawned clone and the prefab whose pool it goes back to.
	static Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject> ();

	public static void CreatePool<T> (this T prefab, int initialPoolSize) where T : Component
	{
		GameObject key = prefab.gameObject;
		if (pools.ContainsKey (key))
			return;
		List<GameObject> pool = new List<GameObject> ();
		for (int i = 0; i < initialPoolSize; i++) {
			GameObject obj = (GameObject)Object.Instantiate (key);
			obj.SetActive (false);
			pool.Add (obj);
		}
		pools [key] = pool;
	}

	// Takes an inactive clone from the prefab's pool (a new one when it is empty, or a plain clone
	// when the prefab has no pool), places it and activates it.
	public static T Spawn<T> (this T prefab, Vector3 position) where T : Component
	{
		GameObject key = prefab.gameObject;
		List<GameObject> pool;
		GameObject obj = null;
		if (pools.TryGetValue (key, out pool)) {
			pool.RemoveAll (o => o == null);
			if (pool.Count > 0) {
				obj = pool [pool.Count - 1];
				pool.RemoveAt (pool.Count - 1);
			}
		}
		if (obj == null)
			obj = (GameObject)Object.Instantiate (key);
		if (pool != null)
			spawned [obj] = key;
		obj.transform.position = position;
		obj.SetActive (true);
		return obj.GetComponent<T> ();
	}

	// Deactivates a spawned clone and puts it back in its pool; an object from no pool is destroyed.
	public static void Recycle<T> (this T obj) where T : Component
	{
		GameObject go = obj.gameObject;
		GameObject key;
		if (spawned.Remove (go, out key)) {
			go.SetActive (false);
			pools [key].Add (go);
		} else
			Object.Destroy (go);
	}
}
