using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts as the engine stand-in plays them; one class, as the stand-in is static.
public class JobTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so this Reset runs before every test and clears
	/// what the previous one left.
	/// </summary>
	public JobTests () {
		Engine.Reset ();
	}

	static AnimateLetters Letters (string theText, float startSize) {
		GameObject prefab = new GameObject ("letter");
		prefab.AddComponent<Text> ().fontSize = 14;
		AnimateLetters letters = new GameObject ("letters").AddComponent<AnimateLetters> ();
		letters.theText = theText;
		letters.letterPrefab = prefab;
		letters.startSize = startSize;
		letters.springConstant = 50;
		letters.dampening = 1;
		return letters;
	}

	[Fact]
	public void AnimateLettersBulgesTheLetterUnderTheMouseAndSpringsBack () {
		AnimateLetters letters = Letters ("abcde", 20);
		Input.mouseHeld = true;
		Input.mousePosition = new Vector3 (400, 300, 0);
		Engine.Run (1);
		Text[] texts = letters.GetComponentsInChildren<Text> ();
		Assert.Equal ("abcde", string.Concat (texts.Select (t => t.text)));
		// Only the middle of five letters lies under the mouse at mid-screen, and only that letter
		// is expected to grow, to 120.
		Assert.Equal (new[] { 20, 20, 120, 20, 20 }, texts.Select (t => t.fontSize));
		Input.mouseHeld = false;
		Engine.Run (3);
		Assert.InRange (texts[1].fontSize, 21, 119);
		Assert.InRange (texts[2].fontSize, 21, 119);
		// Letters 1 and 3 sit equally far on either side of the middle letter, so they are
		// expected to spring back in step.
		Assert.Equal (texts[1].fontSize, texts[3].fontSize);
	}

	[Fact]
	public void AnimateLettersPausesPlayInsteadOfApplyingAHugeSize () {
		AnimateLetters letters = Letters ("abc", 4950);
		Input.mouseHeld = true;
		// Five frames are asked for but frameCount stays 1, which needs Engine.paused set during
		// the first frame, as the stub's Debug.Break does.
		Engine.Run (5);
		Assert.Equal (1, Time.frameCount);
		Assert.Equal (new[] { 14, 4950, 4950 }, letters.GetComponentsInChildren<Text> ().Select (t => t.fontSize));
	}

	static Transform[] Sprites () {
		AnimateSprites sprites = new GameObject ("grid").AddComponent<AnimateSprites> ();
		sprites.prefab = new GameObject ("cell");
		sprites.instancesX = 4;
		sprites.instancesY = 3;
		sprites.startSize = 1;
		sprites.springConstant = 50;
		sprites.dampening = 1;
		Engine.Run (1);
		return sprites.GetComponentsInChildren<Transform> ().Skip (1).ToArray ();
	}

	[Fact]
	public void AnimateSpritesBulgesTheTouchedCellOfACentredGrid () {
		Transform[] cells = Sprites ();
		Assert.Equal (new Vector3 (-1.5f, -1, 0), cells[0].position);
		Assert.Equal (new Vector3 (1.5f, 1, 0), cells[11].position);
		// (800, 0) is the screen's bottom-right corner, where the test expects cell 9 to bulge to
		// three times startSize.
		Input.touches = new[] { new Touch { position = new Vector2 (800, 0) } };
		Engine.Run (1);
		Assert.Equal (3f, cells[9].localScale.x);
		Input.touches = new Touch[0];
		Engine.Run (3);
		Assert.InRange (cells[9].localScale.x, 1.01f, 2.99f);
		Assert.InRange (cells[6].localScale.x, 1.01f, 2.99f);
		// Cells 6 and 10 are expected to settle identically, as two cells equally near the touched
		// one.
		Assert.Equal (cells[6].localScale.x, cells[10].localScale.x);
	}

	[Fact]
	public void AnimateSpritesIgnoresTheMouseWhileATouchExists () {
		Transform[] cells = Sprites ();
		Input.mouseHeld = true;
		Input.mousePosition = new Vector3 (800, 600, 0);
		// A default Touch lies at (0, 0), the bottom-left corner, opposite the mouse at the
		// top-right.
		Input.touches = new[] { new Touch () };
		Engine.Run (1);
		Assert.Equal (1f, cells[11].localScale.x);
		Assert.Equal (3f, cells[0].localScale.x);
		Input.touches = new Touch[0];
		Engine.Run (1);
		// With no touch left, the held mouse decides, and the top-right cell grows.
		Assert.Equal (3f, cells[11].localScale.x);
	}

	[Fact]
	public void AnimateTextMovesAWaveOfTagsThenWaits () {
		GameObject o = new GameObject ("text");
		o.AddComponent<Text> ().text = "abcdef";
		AnimateText wave = o.AddComponent<AnimateText> ();
		wave.numLetters = 2;
		wave.frameSkip = 2;
		wave.formatStringFront = "b";
		wave.formatStringEnd = "b";
		wave.waitBetweenWaves = 1;
		List<string> shown = new List<string> ();
		for (int i = 0; i < 7; i++) {
			Engine.Run (2);
			shown.Add (o.GetComponent<Text> ().text);
		}
		// The two-letter tag pair moves one letter every two frames, the text shows plain once the
		// pair has passed the end, and then the next wave begins.
		Assert.Equal (new[] { "<b>ab</b>cdef", "a<b>bc</b>def", "ab<b>cd</b>ef", "abc<b>de</b>f",
			"abcd<b>ef</b>", "abcdef", "<b>ab</b>cdef" }, shown);
	}

	[Fact]
	public void FadeInmageFadesOutAfterOneSecond () {
		GameObject o = new GameObject ("image");
		Image image = o.AddComponent<Image> ();
		image.color = new Color (1, 0.5f, 0.25f, 1);
		o.AddComponent<FadeInmage> ();
		// 51 frames are 1.02 s of stub time, and alpha must still be 1 after them.
		Engine.Run (51);
		Assert.Equal (1f, image.color.a);
		Engine.Run (50);
		Assert.InRange (image.color.a, 0.45f, 0.55f);
		Engine.Run (100);
		Assert.InRange (image.color.a, 0f, 0.02f);
		Assert.Equal ((1f, 0.5f, 0.25f), (image.color.r, image.color.g, image.color.b));
	}

	[Fact]
	public void SceneChangeFadesInThenLoadsTheSceneOnce () {
		SceneChange change = new GameObject ("change").AddComponent<SceneChange> ();
		change.SceneToLoad = 3;
		change.loadTime = 1;
		change.fadeImage = new GameObject ("fade").AddComponent<Image> ();
		Engine.Run (52);
		Assert.Equal (0f, change.fadeImage.color.a);
		Engine.Run (50);
		Assert.InRange (change.fadeImage.color.a, 0.45f, 0.55f);
		Assert.Equal (0, SceneManager.GetActiveScene ().buildIndex);
		Engine.Run (60);
		Assert.InRange (change.fadeImage.color.a, 0.98f, 1f);
		Assert.Equal (3, SceneManager.GetActiveScene ().buildIndex);
		// A further LoadScene in this stub would leave only one open scene, so a count of two
		// after 300 more frames shows no second load happened.
		SceneManager.LoadSceneAsync (4, LoadSceneMode.Additive);
		Engine.Run (300);
		Assert.Equal (2, SceneManager.sceneCount);
	}

	static List<int> loads = new List<int> ();

	static SceneMngr Manager (int initialScene) {
		loads.Clear ();
		// The static hook and list outlive a test, so both are set afresh; each call records the
		// active build index.
		SceneMngr.OnLoadScene = () => loads.Add (SceneManager.GetActiveScene ().buildIndex);
		SceneMngr manager = new GameObject ("manager").AddComponent<SceneMngr> ();
		manager.initialScene = initialScene;
		return manager;
	}

	static int[] OpenScenes () => Enumerable.Range (0, SceneManager.sceneCount).Select (n => SceneManager.GetSceneAt (n).buildIndex).ToArray ();

	[Fact]
	public void SceneMngrLoadsContentScenesBesideTheBase () {
		SceneMngr manager = Manager (2);
		Engine.Run (2);
		manager.LoadNextScene ();
		Engine.Run (3);
		Assert.Equal (new[] { 2, 3 }, loads);
		Assert.Equal (new[] { 0, 3 }, OpenScenes ());
		Assert.Equal (3, SceneManager.GetActiveScene ().buildIndex);
	}

	[Fact]
	public void SceneMngrRefusesALoadWhileAnotherRuns () {
		SceneMngr manager = Manager (2);
		Engine.Run (2);
		StringWriter errors = new StringWriter ();
		TextWriter stderr = System.Console.Error;
		System.Console.SetError (errors);
		manager.LoadScene (5);
		manager.LoadScene (6);
		// The error stream is restored before Run, so the message asserted below must be logged
		// during the LoadScene (6) call itself.
		System.Console.SetError (stderr);
		Engine.Run (3);
		Assert.Contains ("Cannot load scene while loading another scene.", errors.ToString ());
		Assert.Equal (new[] { 2, 5 }, loads);
		Assert.Equal (new[] { 0, 5 }, OpenScenes ());
	}

	[Fact]
	public void SceneMngrAdoptsAnOpenContentSceneAndLoadsTheNextOne () {
		SceneManager.LoadSceneAsync (4, LoadSceneMode.Additive);
		SceneMngr manager = Manager (2);
		Engine.Run (1);
		// No load is recorded, because the manager takes the already open scene 4 as its current
		// scene instead of loading scene 2.
		Assert.Empty (loads);
		Assert.Equal (4, SceneManager.GetActiveScene ().buildIndex);
		manager.LoadNextScene ();
		Engine.Run (3);
		Assert.Equal (new[] { 5 }, loads);
		Assert.Equal (new[] { 0, 5 }, OpenScenes ());
	}
}
