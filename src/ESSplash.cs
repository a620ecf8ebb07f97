/*
 * Waits seven and a half seconds after the scene starts, then loads the scene whose build index is
 * in nextSceneId.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ESSplash : MonoBehaviour
{
	public int nextSceneId = 1;

	void Start()
	{
		StartCoroutine(nextScene());
	}

	IEnumerator nextScene()
	{
		yield return new WaitForSeconds(7.5f);
		SceneManager.LoadScene(nextSceneId);
	}
}
