// The start: does Unity's part. Builds the two scenes in code and runs the frame loop, with the
// mouse buttons read from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VelviRix.Lighting;

public static class Program
{
	/// <summary>
	/// Reads lines "none|left|right|both SECONDS" and prints the game's state after each.
	/// </summary>
	static void Main()
	{
		Load(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length != 2)
				continue;
			Run(words[0], float.Parse(words[1], CultureInfo.InvariantCulture));

			Menu menu = Menu.menu;
			if (menu == null)
				Console.WriteLine($"{Time.time:0.00}s splash");
			else
				Console.WriteLine($"{Time.time:0.00}s | {menu.text.text.Replace(Environment.NewLine, " / ")} | score {Ship.score} | speed {Ship.velocity.magnitude:0.0}"
					+ $" | obstacles {UnityEngine.Object.FindObjectsOfType<Obstacle>().Length} | sun {(Sun.sun != null ? "yes" : "no")} | music {(menu.soundtrack.isPlaying ? "on" : "off")}");
		}
	}

	public static void Load(int scene)
	{
		SceneManager.builders = new Action[] { Splash, Game };
		SceneManager.LoadScene(scene);
	}

	/// <summary>
	/// Runs frames for that long with those mouse buttons held.
	/// </summary>
	public static void Run(string buttons, float seconds)
	{
		Input.mouseButtons[0] = buttons == "left" || buttons == "both";
		Input.mouseButtons[1] = buttons == "right" || buttons == "both";
		for (int i = (int)MathF.Round(seconds / Time.deltaTime); i > 0; i--)
			Engine.Frame();
	}

	// Scene 0.
	public static void Splash()
	{
		New().AddComponent<ESSplash>().gameObject.SetActive(true);
	}

	// Scene 1: built inactive, then woken in the order camera, menu, map, ship.
	public static void Game()
	{
		GameObject camera = New();
		FullscreenImageEffect dither = camera.AddComponent<FullscreenImageEffect>();
		dither.effect = new Shader();
		camera.AddComponent<TemporalFullscreenImageEffect>().effect = new Shader();

		GameObject ui = New();
		Menu menu = ui.AddComponent<Menu>();
		menu.title = new GameObject();
		menu.controls = new GameObject();
		menu.text = ui.AddComponent<Text>();
		menu.soundtrack = ui.AddComponent<AudioSource>();
		ui.AddComponent<Click>();

		GameObject world = New();
		Map map = world.AddComponent<Map>();
		map.starsBackground = new Material(new Shader());
		map.ditherEffect = dither;
		map.sunPrefab = Body(1.5f);
		map.sunPrefab.AddComponent<Sun>();
		map.moonPrefab = Body(0.3f);
		map.asteroidPrefab = Body(0.2f);
		map.planetPrefabs = new[] { Body(0.6f), Body(0.8f), Body(1f) };
		// Trigger walls 20 units thick, their inner edge 40 units out, beyond where bodies spawn;
		// clearSpace's 10-unit sweep of the bottom one passes over every body.
		foreach (Vector2 side in new[] { Vector2.up, Vector2.down, Vector2.left, -Vector2.left })
		{
			BoxCollider2D wall = world.AddComponent<BoxCollider2D>();
			wall.isTrigger = true;
			wall.offset = side * 50f;
			wall.size = new Vector2(side.x == 0f ? 120f : 20f, side.y == 0f ? 120f : 20f);
		}

		GameObject ship = New();
		ship.AddComponent<CircleCollider2D>().isTrigger = true;
		ship.AddComponent<Ship>().explosionSfx = ship.AddComponent<AudioSource>();

		foreach (GameObject go in new[] { camera, ui, world, ship })
			go.SetActive(true);
	}

	// A prefab, left inactive.
	static GameObject Body(float radius)
	{
		GameObject body = New();
		body.AddComponent<CircleCollider2D>().radius = radius;
		body.AddComponent<Obstacle>().body = body.AddComponent<Rigidbody2D>();
		return body;
	}

	static GameObject New()
	{
		GameObject go = new GameObject();
		go.SetActive(false);
		return go;
	}
}
