/*
 * Drives the game through the start's own Load and Run, so every check follows frames of 0.02
 * seconds through the stub engine. The engine and the game keep their state in statics, so the
 * constructor resets it before each test and tests run one at a time. Play, ParkShip and Spawn set
 * a test up: a started run, a ship out of the bodies' way, and a body taken from a pool and
 * placed. Each test then runs more frames and asserts on the menu text, the ship's statics, the
 * active objects and the saved scores.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, each on a scene built by the start's own builders and
// driven by frames.
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance per test, so this runs before each one; the five hscore keys go
	/// back to 0, and the crash test overwrites them with its own table.
	/// </summary>
	public GameTests()
	{
		Ship.velocity = Vector2.zero;
		Ship.score = 0;
		Ship.scorePart = 0f;
		Click.ID = 0;
		for (int i = 0; i < 5; i++)
			PlayerPrefs.SetInt("hscore" + i, 0);
	}

	// Loads the game, waits out the menu's first second and clicks.
	static void Play()
	{
		Program.Load(1);
		// 1.1 seconds at 0.02 seconds a frame is 55 frames, past the first second; the left button
		// is then held for exactly one frame and released.
		Program.Run("none", 1.1f);
		Program.Run("left", 0.02f);
		Program.Run("none", 0.02f);
	}

	// Moves the ship out of the bodies' way.
	static void ParkShip()
	{
		Object.FindObjectsOfType<Ship>()[0].transform.localPosition = new Vector3(0f, 1000f, 0f);
	}

	static GameObject Spawn(GameObject prefab, Vector3 position)
	{
		GameObject go = new ObjectPool(prefab).Get();
		// The position is set before SetActive, so the object is already in place when its scripts
		// get Awake and OnEnable.
		go.transform.localPosition = position;
		go.SetActive(true);
		return go;
	}

	[Fact]
	public void SplashLoadsTheGameAfterSevenAndAHalfSeconds()
	{
		Program.Load(0);
		// 7.4 seconds is 370 frames; with 0.2 more the clock reaches 7.6 seconds, so the switch
		// must fall between the two checks.
		Program.Run("none", 7.4f);
		Assert.Empty(Object.FindObjectsOfType<Menu>());
		Program.Run("none", 0.2f);
		Assert.Single(Object.FindObjectsOfType<Menu>());
		Assert.Empty(Object.FindObjectsOfType<ESSplash>());
	}

	[Fact]
	public void ClickAfterTheFirstSecondStartsARun()
	{
		Program.Load(1);
		// A press held during the first half second, inside the first second, must not start a
		// run; clickToPlay is still true at 1.2 seconds.
		Program.Run("left", 0.5f);
		Program.Run("none", 0.7f);
		Menu menu = Menu.menu;
		Assert.True(menu.clickToPlay);

		Program.Run("right", 0.02f);
		Assert.False(menu.clickToPlay || menu.title.activeSelf || menu.controls.activeSelf);
		Assert.Equal(new Vector2(0f, -1f), Ship.velocity);
		Assert.Equal(0, Ship.score);
		Assert.Equal("0 pts", menu.text.text);
		Assert.True(menu.soundtrack.isPlaying);
	}

	[Fact]
	public void ClickReadsTheButtonsAndFlagsEachChange()
	{
		Program.Load(1);
		// The expected IDs are left 1, right 2, both 1 and none 0; the second frame with the same
		// buttons checks that NEW_ID holds for one frame only.
		foreach ((string buttons, int id) in new[] { ("left", 1), ("right", 2), ("both", 1), ("none", 0) })
		{
			Program.Run(buttons, 0.02f);
			Assert.Equal(id, Click.ID);
			Assert.True(Click.NEW_ID);
			Program.Run(buttons, 0.02f);
			Assert.False(Click.NEW_ID);
		}
	}

	[Fact]
	public void WorldSpeedsUpDownwardButtonsSteerAndSpeedScores()
	{
		Play();
		ParkShip();
		Program.Run("none", 1f);
		Assert.True(Ship.velocity.y < -1.5f);
		Program.Run("left", 0.5f);
		Assert.True(Ship.velocity.x > 0.5f);
		Program.Run("right", 1f);
		Assert.True(Ship.velocity.x < -0.5f);

		Ship.velocity = new Vector2(0f, -50f);
		Program.Run("none", 0.5f);
		string[] text = Menu.menu.text.text.Split(' ');
		Assert.Equal("pts", text[1]);
		// The shown score must be at least 5 after half a second at speed 50, and no more than
		// Ship.score.
		Assert.InRange(int.Parse(text[0]), 5, Ship.score);
	}

	[Fact]
	public void BodiesSpawnWhilePlayingFromWhereTheWorldComesAndOneSunAtATime()
	{
		Program.Load(1);
		Program.Run("none", 5f);
		// Five seconds without a click spawn no bodies.
		Assert.Empty(Object.FindObjectsOfType<Obstacle>());

		Spawn(Map.map.sunPrefab, new Vector3(1000f, 0f, 0f));
		Program.Run("left", 0.02f);
		ParkShip();
		Program.Run("none", 1.1f);
		// After the test's far sun, the first body of the chain, moving down, starts 15 units up.
		Assert.InRange(Object.FindObjectsOfType<Obstacle>()[1].transform.position.y, 10f, 16.1f);
		for (int i = 0; i < 40; i++)
		{
			Program.Run("none", 1f);
			// The test's far sun counts here, so each of the 40 checks allows no second Sun.
			Assert.Single(Object.FindObjectsOfType<Sun>());
		}
	}

	[Fact]
	public void ObstaclesTakeAScaleAndMoveWithTheShipVelocity()
	{
		Play();
		ParkShip();
		Program.Run("none", 1.1f);
		Obstacle[] obstacles = Object.FindObjectsOfType<Obstacle>();
		Assert.NotEmpty(obstacles);
		foreach (Obstacle o in obstacles)
			Assert.InRange(o.transform.localScale.x, o.minScale, o.maxScale);

		Vector3 before = obstacles[0].transform.position;
		Vector2 velocity = Ship.velocity;
		Program.Run("none", 0.02f);
		// After one frame the obstacle has moved by velocity times deltaTime, compared to 4
		// decimals.
		Assert.Equal(before.y + velocity.y * Time.deltaTime, obstacles[0].transform.position.y, 4);

		// Each reuse spins at a fresh speed, at most rotationSpeed * 100 degrees a second either way.
		ObjectPool pool = new ObjectPool(Map.map.moonPrefab);
		float[] turns = new float[20];
		for (int i = 0; i < turns.Length; i++)
		{
			GameObject moon = pool.Get();
			moon.SetActive(true);
			float z = moon.transform.localRotation.eulerAngles.z;
			Program.Run("none", 0.12f);
			// Wraps the change into -180 to 180: from 355 to 5 degrees gives (5 - 355 + 540) % 360
			// - 180 = 10.
			turns[i] = (moon.transform.localRotation.eulerAngles.z - z + 540f) % 360f - 180f;
			PoolObject.Destroy(moon);
		}
		Assert.All(turns, t => Assert.InRange(t, -10.01f, 10.01f));
		// A spread above one degree among the last ten reuses shows the speed changes between
		// reuses.
		Assert.True(turns.Skip(10).Max() - turns.Skip(10).Min() > 1f);
	}

	[Fact]
	public void NearSunLightsTheShipAndDimsTheStars()
	{
		Play();
		GameObject sun = Spawn(Map.map.sunPrefab, new Vector3(5f, 0f, 0f));
		Program.Run("none", 1f);
		Vector3 luminance = Ship.luminance;
		float m = luminance.magnitude;
		Assert.True(m > 0f);
		// The stars' red falls below 0.5 by between 0.03 and 0.05 times the luminance's magnitude.
		Assert.InRange(Map.map.starsBackground.GetColor("_MainColor").r, 0.5f - 0.05f * m, 0.5f - 0.03f * m);
		Assert.Equal(luminance * 0.04f, Map.map.ditherEffect.param2);
		Assert.Equal(1f, Map.map.ditherEffect.param3.magnitude, 3);

		PoolObject.Destroy(sun);
		// Ten frames after the sun is returned, the ship's luminance must be back to zero.
		Program.Run("none", 0.2f);
		Assert.Equal(Vector3.zero, Ship.luminance);
	}

	[Fact]
	public void StarsScrollAgainstTheVelocityWithinOne()
	{
		Program.Load(1);
		Ship.velocity = new Vector2(30f, -40f);
		Program.Run("none", 0.02f);
		Vector2 offset = Map.map.starsBackground.mainTextureOffset;
		// Velocity (30, -40) gives an offset with negative x and positive y, against the motion.
		Assert.True(offset.x < 0f && offset.y > 0f);
		for (int i = 0; i < 250; i++)
		{
			Program.Run("none", 0.02f);
			offset = Map.map.starsBackground.mainTextureOffset;
			// Over 250 more frames, five seconds, y must stay within -1 and 1 instead of growing.
			Assert.InRange(offset.y, -1f, 1f);
		}
	}

	[Fact]
	public void CrashEndsTheRunIntoTheTopScoresAndAClickPlaysAgain()
	{
		for (int i = 0; i < 5; i++)
			PlayerPrefs.SetInt("hscore" + i, 50 - 10 * i);
		Play();
		Ship.score = 30;
		// Both bodies sit at the origin, where the unparked ship is, so the next frame crashes.
		Spawn(Map.map.asteroidPrefab, Vector3.zero);
		Spawn(Map.map.moonPrefab, Vector3.zero);
		Program.Run("none", 0.02f);

		Menu menu = Menu.menu;
		string nl = Environment.NewLine;
		Assert.StartsWith("GAME OVER - 30 pts" + nl + "<i>TOP SCORES</i>" + nl + string.Join(nl, 50, 40, 30, 30, 20) + nl, menu.text.text);
		Assert.Equal(new[] { 50, 40, 30, 30, 20 }, Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetInt("hscore" + i)));
		Assert.False(menu.soundtrack.isPlaying);
		Assert.True(Ship.velocity.magnitude < 0.1f);

		Program.Run("none", 2.1f);
		// 2.1 seconds after the crash no obstacles remain, and a click then starts a new run.
		Assert.Empty(Object.FindObjectsOfType<Obstacle>());
		Program.Run("left", 0.02f);
		Assert.False(menu.clickToPlay);
	}

	[Fact]
	public void PoolHandsReturnedObjectsOutAgainAndDestroysOthers()
	{
		Program.Load(1);
		ObjectPool pool = new ObjectPool(Map.map.moonPrefab);
		GameObject moon = pool.Get();
		moon.SetActive(true);
		PoolObject.Destroy(moon);
		Assert.False(moon.activeSelf);
		// A pooled object comes back deactivated and Get hands out that same instance again.
		Assert.Same(moon, pool.Get());

		GameObject plain = Object.Instantiate(Map.map.moonPrefab);
		// A clone not taken from a pool is destroyed outright, so it compares equal to null.
		PoolObject.Destroy(plain);
		Assert.True(plain == null);
	}
}
