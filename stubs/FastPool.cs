// Stand-in for the pooling asset (FastPool, FastPoolManager): one pool per prefab keeps deactivated
// instances and hands them out again before instantiating new ones.
using System.Collections.Generic;
using UnityEngine;

public class FastPool
{
	readonly GameObject prefab;
	readonly List<GameObject> free = new List<GameObject>();

	public FastPool(GameObject prefab) { this.prefab = prefab; }

	public GameObject FastInstantiate(Vector3 position, Quaternion rotation, Transform parent)
	{
		GameObject go = null;
		// Kept instances destroyed since (scene loads) are skipped.
		while (go == null && free.Count > 0) {
			go = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		if (go == null)
			go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
		go.transform.SetParent(parent);
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.SetActive(true);
		return go;
	}

	public void FastDestroy(GameObject go)
	{
		go.SetActive(false);
		if (!free.Contains(go))
			free.Add(go);
	}
}

public static class FastPoolManager
{
	static readonly Dictionary<GameObject, FastPool> pools = new Dictionary<GameObject, FastPool>();

	public static FastPool GetPool(GameObject prefab, bool createIfNotExists)
	{
		FastPool p;
		if (!pools.TryGetValue(prefab, out p) && createIfNotExists)
			pools[prefab] = p = new FastPool(prefab);
		return p;
	}
}
