// Does the engine's part for each script: builds the objects a scene would hold, sets the input,
// plays frames and prints what the script did.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Each section starts with Engine.Reset, which clears every object, pending coroutine, input value
// and the frame count and returns to scene 0, so no script sees the one before it.
Engine.Reset ();
GameObject letter = new GameObject ("letter");
letter.AddComponent<Text> ();
AnimateLetters letters = new GameObject ("letters").AddComponent<AnimateLetters> ();
letters.theText = "Hello";
letters.letterPrefab = letter;
letters.startSize = 20;
letters.springConstant = 50;
letters.dampening = 1;
// The mouse is held at (400, 300), the centre of the 800 by 600 screen that Reset sets.
Input.mouseHeld = true;
Input.mousePosition = new Vector3 (400, 300, 0);
// This one frame sends Awake, Start, FixedUpdate and Update in that order, so the script's setup
// and its first Update both happen before the sizes are printed.
Engine.Run (1);
Console.WriteLine ("AnimateLetters, pressed at mid-screen: " + Sizes ());
Input.mouseHeld = false;
Engine.Run (3);
Console.WriteLine ("AnimateLetters, 3 frames after release: " + Sizes ());

Engine.Reset ();
AnimateSprites sprites = new GameObject ("grid").AddComponent<AnimateSprites> ();
sprites.prefab = new GameObject ("cell");
sprites.instancesX = 3;
sprites.instancesY = 2;
sprites.startSize = 1;
sprites.springConstant = 50;
sprites.dampening = 1;
// One touch at x 400, y 0, the horizontal middle of the screen's bottom edge.
Input.touches = new[] { new Touch { position = new Vector2 (400, 0) } };
Engine.Run (1);
Input.touches = new Touch[0];
Engine.Run (3);
Console.WriteLine ("AnimateSprites, 3 frames after a touch on the bottom middle cell:");
// Skip (1) drops the grid's own Transform, which GetComponentsInChildren lists before its
// children.
foreach (Transform cell in sprites.GetComponentsInChildren<Transform> ().Skip (1))
	Console.WriteLine ($"  cell at ({cell.position.x}, {cell.position.y}): scale {cell.localScale.x:0.00}");

Engine.Reset ();
GameObject textObject = new GameObject ("text");
Text text = textObject.AddComponent<Text> ();
text.text = "Hello";
AnimateText wave = textObject.AddComponent<AnimateText> ();
wave.numLetters = 2;
wave.frameSkip = 5;
wave.formatStringFront = "b";
wave.formatStringEnd = "b";
wave.waitBetweenWaves = 2;
Console.WriteLine ("AnimateText, every 5th frame:");
for (int i = 0; i < 7; i++) {
	Engine.Run (5);
	Console.WriteLine ($"  frame {Time.frameCount}: {text.text}");
}

Engine.Reset ();
GameObject imageObject = new GameObject ("image");
Image image = imageObject.AddComponent<Image> ();
image.color = new Color (1, 1, 1, 1);
imageObject.AddComponent<FadeInmage> ();
Console.WriteLine ("FadeInmage:");
for (int i = 0; i < 7; i++) {
	// At the stub's fixed 0.02 s a frame, 25 frames are half a second, so the samples run from
	// 0.50 s to 3.50 s.
	Engine.Run (25);
	Console.WriteLine ($"  {Time.timeSinceLevelLoad:0.00} s: alpha {image.color.a:0.00}");
}

Engine.Reset ();
SceneChange change = new GameObject ("change").AddComponent<SceneChange> ();
change.SceneToLoad = 2;
change.loadTime = 1;
change.fadeImage = new GameObject ("fade").AddComponent<Image> ();
Console.WriteLine ("SceneChange, loadTime 1 s, SceneToLoad 2:");
for (int i = 0; i < 7; i++) {
	Engine.Run (25);
	Console.WriteLine ($"  frame {Time.frameCount}: alpha {change.fadeImage.color.a:0.00}, active scene {SceneManager.GetActiveScene ().buildIndex}");
}

Engine.Reset ();
Console.WriteLine ("SceneMngr, initialScene 1:");
// The hook is assigned before the manager exists, so it is in place for any load the manager makes
// from its first frame.
SceneMngr.OnLoadScene = () => Console.WriteLine ($"  loaded scene {SceneManager.GetActiveScene ().buildIndex}, open scenes: "
	+ string.Join (", ", Enumerable.Range (0, SceneManager.sceneCount).Select (n => SceneManager.GetSceneAt (n).buildIndex)));
new GameObject ("manager").AddComponent<SceneMngr> ().initialScene = 1;
Engine.Run (2);
Console.WriteLine ("  LoadNextScene (), then LoadScene (5) while it runs:");
SceneMngr.instance.LoadNextScene ();
// Debug.LogError writes to the error stream in this stub, so pointing that stream at standard
// output puts a refused load's message in line with the rest.
Console.SetError (Console.Out);
// This request comes before LoadNextScene's load has had a frame to go on.
SceneMngr.instance.LoadScene (5);
Engine.Run (3);

// Reads the letters' children at each call, so each print shows the sizes after the frames just
// played.
string Sizes () => string.Join (" ", letters.GetComponentsInChildren<Text> ().Select (t => t.text + ":" + t.fontSize));
