/*
 * Keeps itself in a scene of its own and swaps one content scene at a time beside it. The current
 * content scene is unloaded, the requested build index is loaded additively and made active, and
 * then OnLoadScene listeners are notified. instance holds the manager that last ran Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMngr : MonoBehaviour {

	public static SceneMngr instance;

	public static System.Action OnStartRun;
	public static System.Action OnLoadScene;
	[Header("Put me in a scene by myself")]
	public int initialScene;

	Scene currentScene;
	int currentSceneBuildIndex;

	bool isLoadingScene;

	void Awake () {
		instance = this;

		// If only this scene is open, initialScene is loaded. Otherwise the scene at index 1 is
		// taken as the content scene that is already open, as when both are opened in the editor.
		if (SceneManager.sceneCount == 1) {
			LoadScene (initialScene);
		} else {
			currentScene = SceneManager.GetSceneAt (1);
			currentSceneBuildIndex = currentScene.buildIndex;
			SceneManager.SetActiveScene (currentScene);

		}

	}

	public void LoadNextScene () {
		// Depends on currentSceneBuildIndex, which is set in Awake or after each load.
		LoadScene (currentSceneBuildIndex + 1);
	}

	public void LoadScene (int scene) {
		// A call made during a load is logged and dropped, not queued.
		if (isLoadingScene) {
			Debug.LogError ("Cannot load scene while loading another scene."); 
			return;
		}

		StartCoroutine (LoadSceneCo (scene));

	}
	IEnumerator LoadSceneCo(int scene) {
		isLoadingScene = true;
		// A build index of -1 skips the unload, so the first load, with no content scene yet, only
		// loads.
		if (currentScene.buildIndex != -1) {
			yield return SceneManager.UnloadSceneAsync (currentScene.buildIndex);
		}
		yield return SceneManager.LoadSceneAsync (scene, LoadSceneMode.Additive);
		currentScene = SceneManager.GetSceneByBuildIndex (scene);
		currentSceneBuildIndex = scene;
		SceneManager.SetActiveScene (currentScene);
		if (OnLoadScene != null)
			OnLoadScene ();
		isLoadingScene = false;
	}
	
}
