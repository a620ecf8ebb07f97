/*
 * Marker that ObjectPool adds to its instances; its static Destroy returns pooled objects and
 * really destroys any other object.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
	[HideInInspector] public ObjectPool parentPool;

	public static void Destroy(GameObject go)
	{
		PoolObject po = go.GetComponent<PoolObject>();
		if (po == null)
		{
			UnityEngine.Object.Destroy(go);
			return;
		}

		// The object is deactivated before it is queued, so Get hands it out inactive.
		go.SetActive(false);
		po.parentPool.Return(go);
	}
}
