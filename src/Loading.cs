/*
 * Scene loader with a single instance that is found lazily. LoadLevel shows the Back overlay and
 * starts a coroutine on that instance. The coroutine waits to the end of the frame, loads the
 * scene asynchronously and copies its progress to the Progress slider each frame.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
	public GameObject Back;
	public Slider Progress;

	static Loading instance;
	public static Loading Instance {
		get {
			if (instance == null)
				instance = FindObjectOfType<Loading> ();
			return instance;
		}
	}
		
	public static void LoadLevel(string LevelName){
		Instance.Back.SetActive (true);
		Instance.StartCoroutine (Instance.cr_LoadLevel (LevelName));
	}

	IEnumerator cr_LoadLevel(string LevelName){
		yield return new WaitForEndOfFrame ();
		AsyncOperation ao = SceneManager.LoadSceneAsync (LevelName);
		while (!ao.isDone) {
			Progress.value = ao.progress;
			yield return null;
		}
			
		yield return null;
		ao.allowSceneActivation = true;
	}
}
