/*
 * Spawns and scrolls the world around a ship whose velocity lives in Ship. Awake builds one pool
 * per prefab and starts a coroutine. Once Menu exists and a run is live, that coroutine places
 * chains of bodies 15 units against Ship.velocity, and obstacles then drift in with it. Update
 * scrolls the star texture, and UpdateColoring, called from Ship, tints the background and dither
 * effect from Ship.luminance. Anything entering this object's trigger goes back to its pool, and
 * GameOver steps the object upward for 100 physics steps, then back to the origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelviRix.Lighting;

public class Map : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Ship and Menu reach the instance through it.
	/// </summary>
	public static Map map;

	public Material starsBackground;

	public GameObject sunPrefab;
	public GameObject asteroidPrefab;
	public GameObject moonPrefab;
	public GameObject[] planetPrefabs;

	public FullscreenImageEffect ditherEffect;

	private ObjectPool sunPool;
	private ObjectPool asteroidPool;
	private ObjectPool moonPool;
	/// <summary>
	/// One pool per planet prefab, at the same index as in planetPrefabs.
	/// </summary>
	private ObjectPool[] planetsPool;

	/// <summary>
	/// Each component is wrapped by % 1 in Update, so it stays within (-1, 1).
	/// </summary>
	private Vector2 starsOffset = Vector2.zero;

	void Awake()
	{
		map = this;

		sunPool = new ObjectPool(sunPrefab);
		asteroidPool = new ObjectPool(asteroidPrefab);
		moonPool = new ObjectPool(moonPrefab);
		planetsPool = new ObjectPool[planetPrefabs.Length];
		for (int i = 0; i < planetPrefabs.Length; i++)
			planetsPool[i] = new ObjectPool(planetPrefabs[i]);

		StartCoroutine(systemSpawner());
	}

	IEnumerator systemSpawner()
	{
		// The loop reads Menu.menu.clickToPlay, so it waits until Menu's Awake has set the static.
		while (Menu.menu == null)
			yield return null;

		while (true)
		{
			if (!Menu.menu.clickToPlay)
			{
				// Wait time after a chain: it starts at 0.5 and gains 0.5 per object, so a sun,
				// planet, moon and asteroid chain waits 2.5 seconds.
				float spawned = 0.5f;
				Vector2 basePos = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
				if (Ship.velocity.sqrMagnitude > 1f)
					basePos += (Ship.velocity.normalized * -15f);
				else
					basePos += new Vector2(0f, -15f);

				// The previous object's collider radius. It is 0 for the first object, so
				// Random.Range(0, 0) places that object exactly at basePos.
				float lsize = 0f;

				// The integer max is exclusive, so this gives 0 to 3, or 1 to 3 while a Sun is
				// active, so no second sun starts a chain.
				int obj = Random.Range(Sun.sun == null ? 0 : 1, 4);
				while (true)
				{
					float rang = Random.value * Mathf.PI * 2f;
					// Each object lands at a random angle around the previous one, 1.5 to 8 times
					// that object's radius away.
					Vector2 spawnPos = basePos + (new Vector2(Mathf.Sin(rang), Mathf.Cos(rang)) * Random.Range(lsize * 1.5f, lsize * 8f));
					ObjectPool spool = null;
					int nobj = -1;
					// Each case names the next kind: sun leads to planet, planet to moon, moon to
					// asteroid, and asteroid leaves nobj at -1 and ends the chain.
					switch (obj)
					{
						case 0: spool = sunPool; nobj = 1; break;
						case 1: spool = planetsPool[Random.Range(0, planetsPool.Length)]; nobj = 2; break;
						case 2: spool = moonPool; nobj = 3; break;
						case 3: spool = asteroidPool; break;
					}

					GameObject sobj = spool.Get();
					sobj.transform.localPosition = spawnPos;
					lsize = sobj.GetComponent<CircleCollider2D>().radius;
					sobj.SetActive(true);

					spawned += 0.5f;

					if (nobj == -1)
						break;
					else
					{
						// The next object is placed around this one.
						basePos = spawnPos;
						obj = nobj;
					}
				}

				yield return new WaitForSeconds(spawned);
			}
			else
				yield return new WaitForSeconds(1f);
		}
	}

	public void UpdateColoring()
	{
		// Ticks are divided to whole milliseconds, scaled, and wrapped with % 4096 before the
		// float cast, which keeps the value small for float precision.
		float t = (float)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond * 1.983e-5 % 4096);
		// Each component maps from [-1, 1] to [0, 1]; for example, t = 0 gives (0.5, 1, 0.5).
		Vector3 hue = new Vector3(Mathf.Sin(t), Mathf.Cos(t), -Mathf.Sin(t)) * 0.5f + Vector3.one * 0.5f;

		Vector3 luminance = Ship.luminance;
		float mag = luminance.magnitude;
		// The grey level falls from 0.5 as luminance grows and reaches 0 at magnitude 12.5; the
		// menu's (0.5, 0.5, 0.5) gives about 0.465.
		float mul = Mathf.Max(0f, 0.5f - mag * 0.04f);
		// Blending halfway with the current colour smooths the change across calls, which Ship
		// makes every 0.1 seconds.
		starsBackground.SetColor("_MainColor", Color.Lerp(new Color(mul, mul, mul), starsBackground.GetColor("_MainColor"), 0.5f));
		ditherEffect.param2 = (luminance * 0.04f);

		luminance += hue * 0.5f;
		luminance.Normalize();
		// The first and third hue components always sum to 1, so this vector is never zero before
		// Normalize.
		ditherEffect.param3 = luminance;

		// Assigning the fields alone does not reach the shader; UpdateParams pushes them into the
		// material.
		ditherEffect.UpdateParams();
	}

	void Update()
	{
		// Stars scroll against velocity at 0.02 of its speed.
		Vector2 off = Ship.velocity * -Time.deltaTime * 0.02f;
		starsOffset.x = (starsOffset.x + off.x) % 1f;
		starsOffset.y = (starsOffset.y + off.y) % 1f;
		starsBackground.mainTextureOffset = starsOffset;
	}

	public void GameOver()
	{
		StartCoroutine(clearSpace());
	}

	IEnumerator clearSpace()
	{
		Transform ctrans = transform;
		for (int i = 0; i < 100; i++)
		{
			// The offset grows by 10 each physics step and reaches 990 before the reset below.
			ctrans.localPosition = new Vector3(0f, i * 10f, 0f);
			yield return new WaitForFixedUpdate();
		}

		ctrans.localPosition = Vector3.zero;
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		// Objects from a pool go back to it, and any other object is destroyed.
		PoolObject.Destroy(c.gameObject);
	}
}
