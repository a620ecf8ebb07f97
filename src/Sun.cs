/*
 * Publishes the active sun through a static that Ship and Map read. The static is set on enable,
 * with a fresh random colour, and cleared on disable. Start computes gravity as radius squared
 * times a random mass; Start runs once per component, so a reused sun keeps its first gravity.
 */
using UnityEngine;

public class Sun : MonoBehaviour
{
	public static Sun sun = null;

	[HideInInspector]
	public Transform ctransform;

	[HideInInspector]
	public Vector3 color;

	[HideInInspector]
	public float gravity;

	[HideInInspector]
	public float radius;

	void OnEnable()
	{
		sun = this;
		ctransform = transform;
		// Hue and saturation can take any value, brightness stays between 0.2 and 1, and all
		// channels are scaled by 5.
		color = (Vector4)Random.ColorHSV(0f, 1f, 0f, 1f, 0.2f, 1f) * 5f;
	}

	void OnDisable()
	{
		sun = null;
	}

	void Start()
	{
		float mass = Random.Range(0.1f, 4f);
		radius = GetComponent<CircleCollider2D>().radius;
		gravity = radius * radius * mass;
	}
}
