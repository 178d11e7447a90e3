/*
 * Caches GameObjects in one queue per reuse ID. Dequeue hands back the oldest object kept under
 * that ID, or instantiates the Resources prefab at path when none is kept. Enqueue keeps an object
 * for later, and ClearUp destroys an ID's objects. Objects come back exactly as they went in; the
 * pool does not reset or deactivate them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps objects for reuse under a reuse ID, so they need not be instantiated again.
/// </summary>
public class SHInstantiatePool
{
	private static SHInstantiatePool instance = null;
	private Dictionary<string, Queue<GameObject>> pools = new Dictionary<string, Queue<GameObject>>();

	public static SHInstantiatePool Instance
	{
		get
		{
			if (null == instance)
			{
				instance = new SHInstantiatePool();
			}
			return instance;
		}
	}

	public GameObject DequeueGameObject(string reuseID, string path)
	{
		Queue<GameObject> pool;
		// An unknown ID and an empty queue both fall through to a new instance.
		if (pools.TryGetValue(reuseID, out pool) && pool.Count > 0)
		{
			return pool.Dequeue();
		}
		return (GameObject)Object.Instantiate(Resources.Load(path));
	}

	public void EnqueueGameObject(GameObject obj, string reuseID)
	{
		Queue<GameObject> pool;
		if (!pools.TryGetValue(reuseID, out pool))
		{
			pool = new Queue<GameObject>();
			pools[reuseID] = pool;
		}
		pool.Enqueue(obj);
	}

	public void ClearUp(string reuseID)
	{
		Queue<GameObject> pool;
		if (pools.TryGetValue(reuseID, out pool))
		{
			foreach (GameObject obj in pool)
			{
				Object.Destroy(obj);
			}
			pools.Remove(reuseID);
		}
	}
}
