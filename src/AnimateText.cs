/*
 * Sweeps a rich-text tag pair across a UI Text's string, stepping one character every frameSkip
 * frames; after each full pass it shows the plain string for waitBetweenWaves steps.
 */
using UnityEngine;
using UnityEngine.UI;


public class AnimateText : MonoBehaviour {

	public int numLetters;
	public int frameSkip;

	public string formatStringFront;
	public string formatStringEnd;

	public int waitBetweenWaves;

	private Text text;
	private string originalString;
	private int index = 0;
	private int waitFrames = 0;



	// Use this for initialization
	void Awake () {
		text = GetComponent<Text> ();


	}
	void Start () {
		originalString = text.text;
	}

	// Update is called once per frame
	void Update () {
		if (Time.frameCount % frameSkip == 0) {
			if (waitFrames > 0) {
				text.text = originalString;
				waitFrames--;
				return;
			}

			// The closing tag is inserted first so that index still points into the untagged text,
			// e.g. "Hello", index 1, numLetters 2 gives "H<b>el</b>lo" when both format strings
			// are "b".
			text.text = originalString.Insert (index + numLetters, "</" + formatStringEnd + ">").Insert (index, "<" + formatStringFront + ">");


			// A length of 5 with numLetters 2 cycles index through 0 to 3.
			index = (index + 1) % (originalString.Length - numLetters + 1);
			if (index == 0) {
				waitFrames = waitBetweenWaves;
			}
		}
	}
}
