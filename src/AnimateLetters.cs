/*
 * Builds one UI Text child per character of theText and animates their font sizes as a chain of
 * damped springs. Holding the left mouse button bumps the letter under the cursor's horizontal
 * position, and each FixedUpdate spreads that bump to its neighbours. Sizes and speeds are kept in
 * parallel arrays indexed like texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimateLetters : MonoBehaviour {
	public float startSize;
	public float springConstant;
	public string theText;
	public GameObject letterPrefab;

	public float dampening;
	public int instances;

	private Text[] texts;
	private float[] sizes;
	private float[] speeds;

	private float[] newSizes;
	private float[] newSpeeds;
	void Awake () {
		foreach (char c in theText) {
			GameObject o = Instantiate (letterPrefab, transform);
			o.GetComponent<Text> ().text = c.ToString ();

		}
		texts = GetComponentsInChildren<Text> ();
		sizes = new float[texts.Length];
		newSizes = new float[texts.Length];

		speeds = new float[texts.Length];
		newSpeeds = new float[texts.Length];
		for (int i = 0; i < sizes.Length; i++) {
			sizes[i] = startSize;
			speeds [i] = 0;
		}
	}

	void FixedUpdate () {
		if (Input.GetMouseButton (0)) {
			// The cursor's fraction of the screen width picks the letter by truncation: with 5
			// letters and the cursor at 60% of the width, 0.6 * 4 = 2.4 gives index 2.
			int i = (int)(Mathf.Clamp01 (Input.mousePosition.x / Screen.width) * (sizes.Length - 1));
			sizes [i] = startSize + 100;

		}
		for (int i = 0; i < sizes.Length; i++) {
			// A size of 5001 or more pauses the editor instead of being applied.
			if (sizes [i] <5001) {
				texts[i].fontSize = (int)sizes[i];
			} else {
				Debug.Break ();
			}

		}

		// Speeds are computed from the old sizes, then sizes from the new speeds, and both go to
		// buffers so every letter uses the same step's values. With springConstant 10, deltaTime
		// 0.02 and neighbours 100 and 200 around 100, the speed rises by 0.02 * 1000 = 20 and the
		// size by 0.4.
		for (int i = 0; i < sizes.Length; i++) {
			newSpeeds [i] = GetSpeedOf(i) + Time.deltaTime * (
				(GetSizeOf (i - 1) - GetSizeOf (i)) * springConstant 
				+ (GetSizeOf (i + 1) - GetSizeOf (i)) * springConstant
			);
			newSpeeds [i] = newSpeeds [i] - GetSpeedOf (i) * dampening* Time.deltaTime;

		}
		for (int i = 0; i < sizes.Length; i++) {
			newSizes[i] = GetSizeOf (i) + Time.deltaTime * newSpeeds [i];
		}
		for (int i = 0; i < sizes.Length; i++) {
			sizes[i] =   newSizes[i] ;
			speeds [i] = newSpeeds[i];
		}


	}
	/// <summary>
	/// An index outside the array acts as a fixed neighbour at startSize, or at speed 0 in
	/// GetSpeedOf, which anchors both ends of the chain.
	/// </summary>
	float GetSizeOf(int i) {
		if (i >= sizes.Length)
			return startSize;
		if(i < 0)
			return startSize;
		return sizes [i];
	}

	float GetSpeedOf(int i) {
		if (i >= sizes.Length)
			return 0;
		if (i < 0)
			return 0;
		return speeds [i];
	}
}
