/*
 * Waits one second after Start, then fades the Image on the same GameObject from its current
 * colour to the same colour with alpha 0 over about two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeInmage : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine (fadeinmage());
	}
	IEnumerator fadeinmage()
	{
		yield return new WaitForSeconds(1f);//1秒待つ
		Image  image = GetComponent<Image>();
		  Color startCol = image.color;//開始時の色
			Color endCol = startCol;//終了時の色
			endCol.a = 0;//α値を0に
			for(float t = 0; t < 2.0f; t+= Time.deltaTime)//時間2秒まで0から加算
			{
				image.color = Color.Lerp(startCol,endCol,t/2);//開始色から終了色まで補間処理
				yield return null;//1フレーム待つ
			}


	}
	}
