/*
 * Loads scenes additively by build index, unloading the previously loaded one first, and raises
 * events around each load. The first completed load fires OnInitialSceneLoaded, and each later
 * load fires OnSceneLoaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using System;
 
public class SceneManager : MonoSingleton<SceneManager> {

	//Events
	public UnityEvent OnBeginSceneLoading;
	public UnityEvent OnSceneLoaded;
	public UnityEvent OnInitialSceneLoaded;
	public SceneUnlockedEvent OnSceneUnlocked = new SceneUnlockedEvent ();
	
	private bool sceneLoaded = false;
	private bool initialSceneLoaded = false;
	public bool IsSceneLoading {
		get { return !sceneLoaded;   }
	}
	
	public enum Scenes {
		Main = 0,
		Scene1 = 1,
		Scene2 = 2,
		Scene3 = 3,
		Scene4 = 4, 
		Noof = 5
	}

	private int lastSceneLoaded = -1;

	void Start () {
	}

	public void BeginLoadScene(int sceneIndex) {
		OnBeginSceneLoading.Invoke();

		Debug.Log ("Loading Scene Index: " + sceneIndex);
		StartCoroutine(LoadScene (sceneIndex));		
	}

	IEnumerator LoadScene(int sceneIndex) {

		if (lastSceneLoaded != -1) {	
			UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync (lastSceneLoaded);
			// The unload starts without being awaited, and clearing this flag marks loading as in
			// progress and enables OnSceneLoaded below.
			sceneLoaded = false;
		}

			
		AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (
			sceneIndex, LoadSceneMode.Additive
		);
		async.allowSceneActivation = true;

		while (!async.isDone) {
			yield return null;
		}

		Debug.Log ("Loading Complete");

		// Remembered so the next call knows which scene index to unload.
		lastSceneLoaded = sceneIndex;

		// Post scene load handling
		if (!initialSceneLoaded) {
			initialSceneLoaded = true;
			sceneLoaded = true;
			OnInitialSceneLoaded.Invoke ();
		} else if (!sceneLoaded) { 
			sceneLoaded = true;
			OnSceneLoaded.Invoke ();
		} 

		// The one-second wait runs after the events, so it delays only the end of the coroutine.
		yield return new WaitForSeconds(1);	
	}

	public class SceneUnlockedEvent : UnityEvent<int> { }	
}
