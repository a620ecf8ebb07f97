/*
 * Runs the title screen, score text and run gating. SetClickToPlay shows a message and starts a
 * coroutine that waits one second, waits for any mouse button, then resets Ship state and starts
 * the music. GameOver halts the ship, calls Map.GameOver, inserts the final score into a five-slot
 * PlayerPrefs table and shows it. Map and Ship poll clickToPlay to tell whether a run is live.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
	public static Menu menu;

	public GameObject title;
	public GameObject controls;
	public Text text;
	public AudioSource soundtrack;

	/// <summary>
	/// True from SetClickToPlay until clickWait sees a click.
	/// </summary>
	[HideInInspector]
	public bool clickToPlay;

	void Awake()
	{
		menu = this;
		SetClickToPlay("CLICK TO PLAY" + Environment.NewLine + Environment.NewLine + "Game by Jordan Miller for 1BitClickerJam 2017");
	}

	public void SetClickToPlay(string txt)
	{
		text.alignment = TextAnchor.MiddleCenter;
		text.text = txt;
		title.SetActive(true);
		clickToPlay = true;

		StartCoroutine(clickWait());
	}

	public void GameOver()
	{
		int fscore = Ship.score;

		soundtrack.Stop();

		Ship.velocity = Vector2.zero;
		Map.map.GameOver();

		string ldscore = "<i>TOP SCORES</i>" + Environment.NewLine;
		bool affected = false;
		// The table lives in keys hscore0 to hscore4, highest first, and a missing key reads as 0.
		for (int i = 0; i < 5; i++)
		{
			int iscore = 0;
			string sch = "hscore" + i;
			if (PlayerPrefs.HasKey(sch))
				iscore = PlayerPrefs.GetInt(sch);

			// The score is inserted once, and a tie does not displace. With 50, 40, 30, 20, 10 and
			// a score of 35, slot 2 becomes 35, 30 and 20 shift down, and 10 drops off.
			if (!affected && fscore > iscore)
			{
				int overwritten = iscore;
				PlayerPrefs.SetInt(sch, fscore);
				iscore = fscore;

				for (int j = i + 1; j < 5; j++)
				{
					string sch2 = "hscore" + j;
					int newOverwrite = 0;
					if (PlayerPrefs.HasKey(sch2))
						newOverwrite = PlayerPrefs.GetInt(sch2);

					PlayerPrefs.SetInt(sch2, overwritten);

					overwritten = newOverwrite;
				}

				affected = true;
			}

			// iscore was replaced above, so the shown list includes the new entry.
			ldscore += iscore + Environment.NewLine;
		}

		SetClickToPlay("GAME OVER - " + fscore + " pts" + Environment.NewLine + ldscore + Environment.NewLine + Environment.NewLine + "CLICK TO PLAY AGAIN" + Environment.NewLine + Environment.NewLine + "Jordan Miller 2017" + Environment.NewLine + "http://jmgames.example/");
	}

	public void UpdateScoreText(int pts)
	{
		text.text = pts + " pts";
	}

	IEnumerator clickWait()
	{
		// A button held during the first second is ignored; after that any held button starts the
		// run.
		yield return new WaitForSeconds(1f);

		while (Click.ID == 0)
			yield return null;

		title.SetActive(false);
		controls.SetActive(false);
		// A run starts moving one unit downward, and obstacles take this velocity.
		Ship.velocity = -Vector2.up;
		Ship.score = 0;
		UpdateScoreText(0);
		text.alignment = TextAnchor.UpperCenter;
		clickToPlay = false;
		soundtrack.Play();
	}
}
