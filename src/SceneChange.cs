/*
 * Once loadTime seconds have passed since the scene loaded, fades fadeImage to full opacity over
 * two seconds and then replaces all open scenes with build index SceneToLoad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SceneChange : MonoBehaviour {
	public int SceneToLoad;
	public float loadTime;
	public Image fadeImage;
	bool isChange;

	void Update () {
		if (Time.timeSinceLevelLoad > loadTime && isChange == false) {
			// Set before the coroutine starts, because later Update calls still see the time
			// condition as true and would otherwise start a second fade.
			isChange = true;
			StartCoroutine (LoadSceneCo ());

		}
	}
	IEnumerator LoadSceneCo() {
		Color startCol = fadeImage.color;//開始時の色
		Color endCol = startCol;//終了時の色
		endCol.a = 1;//α値を1に
		for(float t = 0; t < 2.0f; t+= Time.deltaTime)//時間2秒まで0から加算
		{
			fadeImage.color = Color.Lerp(startCol,endCol,t/2);//開始色から終了色まで補間処理
			yield return null;//1フレーム待つ
		}
		SceneManager.LoadScene(SceneToLoad, LoadSceneMode.Single);

	}

}
