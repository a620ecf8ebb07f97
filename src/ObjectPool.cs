/*
 * Reuses instances of one prefab. Get hands out the oldest idle instance, or a new inactive one
 * tagged with a PoolObject that points back here. PoolObject.Destroy deactivates an instance and
 * hands it back through Return.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
	private GameObject prefab;
	private readonly List<GameObject> objects = new List<GameObject>();
	private readonly List<GameObject> unusedObjects = new List<GameObject>();
	
	public ObjectPool(GameObject pre)
	{
		prefab = pre;
	}

	public GameObject Get()
	{
		GameObject output;
		if (unusedObjects.Count == 0)
		{
			// New instances start inactive, so the caller sets the position before activating.
			output = UnityEngine.Object.Instantiate(prefab);
			output.AddComponent<PoolObject>().parentPool = this;
			output.SetActive(false);
			objects.Add(output);
		}
		else
		{
			// Taking index 0 reuses the instance returned earliest.
			output = unusedObjects[0];
			unusedObjects.RemoveAt(0);
		}

		return output;
	}

	public void Return(GameObject go)
	{
		unusedObjects.Add(go);
	}

	public void Clear()
	{
		objects.Clear();
	}
}
