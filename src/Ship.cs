/*
 * Holds the player's motion as static state read across the game. Update damps and steers
 * velocity, adds gravity, builds up score and turns the sprite to face travel. A coroutine runs
 * every 0.1 seconds: it derives gravity, a score bonus and luminance from the active Sun, then
 * refreshes the score text and Map's colouring. Touching a trigger during a run plays the
 * explosion and hands over to Menu.GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ship : MonoBehaviour
{
	public static int score;
	/// <summary>
	/// Obstacles take this velocity, and the ship's transform is only rotated.
	/// </summary>
	public static Vector2 velocity = Vector2.zero;
	public static Vector3 luminance = Vector3.one;
	/// <summary>
	/// Fractional score carried between frames.
	/// </summary>
	public static float scorePart = 0f;

	public AudioSource explosionSfx;

	private Transform ctransform;

	private Vector2 gravity = Vector2.zero;
	private float sunBonusBits = 0f;

	void Awake()
	{
		ctransform = transform;
		StartCoroutine(sunCalculation());
	}

	void Update()
	{
		float sqrmag = velocity.sqrMagnitude;
		// Damping is 10% per second and is skipped near zero.
		if (sqrmag > 0.000001f)
			velocity -= velocity * 0.1f * Time.deltaTime;

		// Steering applies only below a speed of 100, where sqrMagnitude is under 10000.
		if (sqrmag < 10000f)
		{
			Vector2 move = Vector2.down;
			if (Click.ID != 0)
				move = Vector2.left * ((Click.ID - 1) * 2 - 1) * -velocity.y;

			velocity += move * Time.deltaTime;
		}

		velocity += gravity * Time.deltaTime;

		// The rate grows with squared speed, which is measured before this frame's changes; speed
		// 10 with no sun gives 1 point per second.
		scorePart += sqrmag * (0.01f + sunBonusBits) * Time.deltaTime;
		if (scorePart > 1f)
		{
			score += (int)scorePart;
			// The remainder is dropped, so 1.7 adds 1 point and restarts at 0.
			scorePart = 0f;
		}

		// An angle of 0 means moving straight down.
		ctransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Atan2(velocity.x, -velocity.y) * Mathf.Rad2Deg));
	}

	IEnumerator sunCalculation()
	{
		while (true)
		{
			if (!Menu.menu.clickToPlay)
			{
				if (Sun.sun != null)
				{
					Vector2 posDiff = ctransform.position - Sun.sun.ctransform.position;
					// Falloff is 1 inside the sun's radius and 1/(1 + distance past the radius)
					// beyond it, so 3 units past the radius gives 0.25.
					float dst = 1f / (1f + Mathf.Max(0f, posDiff.magnitude - Sun.sun.radius));
					// posDiff points from the sun to the ship, and obstacles move with velocity,
					// so adding this draws the sun toward the ship.
					gravity = Sun.sun.gravity * dst * posDiff.normalized * 0.001f;
					sunBonusBits = gravity.magnitude;
					luminance = Sun.sun.color * dst;
				}
				else
				{
					gravity = Vector2.zero;
					sunBonusBits = 0f;
					luminance = Vector3.zero;
				}

				// The score text is refreshed here ten times a second, not every frame.
				Menu.menu.UpdateScoreText(score);
			}
			else
				luminance = Vector3.one * 0.5f;

			Map.map.UpdateColoring();
			yield return new WaitForSeconds(0.1f);
		}
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		// DESTROYED, once: the menu is already up after the first hit.
		if (Menu.menu.clickToPlay)
			return;

		explosionSfx.Play();

		Menu.menu.GameOver();
	}
}
