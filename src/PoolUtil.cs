using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns copies of the prefabs PrefabManager lists, reusing despawned ones of the same prefab.
/// </summary>
public class PoolUtil {

	private static Dictionary<string, List<Transform>> pools = new Dictionary<string, List<Transform>>();
	private static Dictionary<Transform, string> prefabNames = new Dictionary<Transform, string>();

	public static T Spawn<T> (string prefabName, Vector3 position) where T : Component {
		List<Transform> pool;
		if (!pools.TryGetValue(prefabName, out pool)) {
			pool = new List<Transform>();
			pools[prefabName] = pool;
		}
		// Copies destroyed by a scene load are dropped from the pool.
		pool.RemoveAll(t => t == null);
		Transform spawned;
		if (pool.Count > 0) {
			spawned = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			spawned.position = position;
			spawned.gameObject.SetActive(true);
		} else {
			Transform prefab = PrefabManager.Prefabs[prefabName];
			spawned = ((GameObject)Object.Instantiate(prefab.gameObject, position, prefab.rotation)).transform;
			prefabNames[spawned] = prefabName;
		}
		return spawned.GetComponent<T>();
	}

	public static void Despawn (Transform trans) {
		string prefabName;
		if (!prefabNames.TryGetValue(trans, out prefabName)) {
			// Placed in the scene, not spawned: it is only put away.
			trans.gameObject.SetActive(false);
			return;
		}
		if (pools[prefabName].Contains(trans)) {
			return;
		}
		trans.gameObject.SetActive(false);
		pools[prefabName].Add(trans);
	}
}
