// The start: does the engine's part on the stand-in from stubs/. Builds the two scenes, reads a
// button's name (a touch on it) or a number (the phone's tilt) a line at a time, runs one second of
// frames after each line and prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Engine.scenes[0] = Scenes.StartScreen;
Engine.scenes[1] = Scenes.Game;
Engine.Load(0);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) {
	line = line.Trim();
	if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float tilt))
		Input.acceleration = new Vector3(tilt, 0, 0);
	else if (GameObject.Find(line) is GameObject touched)
		touched.GetComponent<StartScreenButton>()?.OnMouseDown();
	else
		Console.WriteLine("no " + line + " on the screen");
	for (int i = 0; i < 30; i++)
		Engine.Frame(1.0f / 30.0f);
	Console.WriteLine(Scenes.Show());
}

public static class Scenes {

	static T Add<T> (string name) where T : Component, new() {
		return new GameObject(name).AddComponent<T>();
	}

	static Canvas Hidden (string name) {
		Canvas canvas = Add<Canvas>(name);
		canvas.gameObject.SetActive(false);
		return canvas;
	}

	static Transform MainCamera () {
		Transform camera = Add<Camera>("Main Camera").transform;
		camera.gameObject.AddComponent<AudioSource>();
		camera.position = new Vector3(0, 0, -10);
		return camera;
	}

	// Scene 0: the start, exit and credits buttons.
	public static void StartScreen () {
		MainCamera();
		AudioClip click = new AudioClip { name = "click" };
		Canvas loading = Hidden("loading"), credits = Hidden("credits canvas");
		foreach (string name in new[] { "start", "exit", "credits" }) {
			StartScreenButton button = Add<StartScreenButton>(name);
			button.SoundClick = click;
			button.LoadingCanvas = loading;
			button.CreditsCanvas = credits;
		}
	}

	// Scene 1: the game.
	public static void Game () {
		Transform camera = MainCamera();
		GameController game = Add<GameController>("GameController");
		game.gameObject.AddComponent<AudioSource>();
		game.tada = new AudioClip { name = "tada" };
		game.boom = new AudioClip { name = "boom" };
		game.cursor = Add<Renderer>("cursor").gameObject;
		game.gauge = Add<Renderer>("gauge").gameObject;
		game.sculpture = Add<Animator>("sculpture").gameObject;
		camera.gameObject.AddComponent<SmoothCamera2D>().target = game.sculpture.transform;
		game.boy = Add<Boy>("boy");
		game.girl = Add<Girl>("girl");
		foreach (Boy child in new[] { game.boy, game.girl }) {
			child.gameObject.AddComponent<Renderer>();
			child.gameObject.AddComponent<Animator>();
		}
		game.timer = Add<Timer>("timer");
		game.timer.gameObject.AddComponent<Text>();
		game.EndScreen = Add<EndScript>("end screen");
		game.EndScreen.gameObject.AddComponent<Text>();
		game.EndScreen.gameObject.SetActive(false);
	}

	// One line of what the screen shows: the active objects and, in the game, the timer, the
	// cursor's rotation z, whether boy and girl are afraid, and the end screen's time.
	public static string Show () {
		string shown = string.Join(", ", Engine.objects.Where(o => o.activeSelf && o.GetComponent<Renderer>()?.enabled != false).Select(o => o.name));
		GameObject timer = GameObject.Find("timer"), end = GameObject.Find("end screen");
		if (timer)
			shown += " | time " + timer.GetComponent<Text>().text
				+ " | cursor z " + GameObject.Find("cursor").transform.rotation.z.ToString("0.000", CultureInfo.InvariantCulture)
				+ " | afraid " + GameObject.Find("boy").GetComponent<Animator>().GetBool("affraid")
				+ " " + GameObject.Find("girl").GetComponent<Animator>().GetBool("affraid");
		if (end)
			shown += " | end " + end.GetComponent<Text>().text;
		return shown;
	}
}
