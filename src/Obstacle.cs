/*
 * Each time the object is enabled, it picks a random scale, starting angle and spin, and the spin
 * runs in 0.1-second steps until disable. Every physics step it copies Ship.velocity into its
 * body, so the field moves past the ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : MonoBehaviour
{
	public Rigidbody2D body;

	private Transform ctransform;
	private float currentSpeed;

	public float minScale = 0.5f;
	public float maxScale = 2f;
	public float rotationSpeed = 1f;

	void OnEnable()
	{
		ctransform = transform;
		ctransform.localScale = Vector3.one * Random.Range(minScale, maxScale);

		// Zero or negative values are kept as they are. A positive value picks a speed in degrees
		// per second, so rotationSpeed 1 gives -100 to 100.
		currentSpeed = rotationSpeed;
		if (rotationSpeed > 0f)
			currentSpeed = Random.Range(-rotationSpeed, rotationSpeed) * 100f;

		ctransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Random.Range(0f, 360f)));

		if (currentSpeed != 0f)
			StartCoroutine(rotator());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	IEnumerator rotator()
	{
		while (true)
		{
			// It adds currentSpeed times 0.1 every 0.1 seconds, which makes currentSpeed the rate
			// in degrees per second.
			ctransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, ctransform.localRotation.eulerAngles.z + currentSpeed * 0.1f));
			yield return new WaitForSeconds(0.1f);
		}
	}

	void FixedUpdate()
	{
		body.velocity = Ship.velocity;
	}
}
