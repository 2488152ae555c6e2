/*
 * Drives the example's two scenes through the stub engine: each test loads a scene, sets the tilt
 * or the cursor's rotation, steps Engine.Frame by hand and checks objects, Animator bools,
 * positions and the lines written to stderr. Engine and its lists are static and shared, so the
 * constructor resets part of them and parallel runs are off. Cursor rotations are given as a
 * quaternion about z only, whose angle is twice asin(z).
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of ../shared/JOBS.md, on the example's scenes, touched and tilted as the start does.
public class JobTests {
	/// <summary>
	/// Catches stderr, where the stub writes PlayOneShot, Vibrate and Debug.Log lines, so tests can
	/// search it.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// Runs before each test; the scene builders, quit and tilt are put back because an earlier
	/// test may have changed them in the static engine.
	/// </summary>
	public JobTests () {
		Console.SetError(log);
		Engine.scenes[0] = Scenes.StartScreen;
		Engine.scenes[1] = Scenes.Game;
		Engine.quit = false;
		Input.acceleration = Vector3.zero;
	}

	static void Run (int frames) {
		for (int i = 0; i < frames; i++) Engine.Frame(1.0f / 30.0f);
	}

	static GameObject Find (string name) {
		return GameObject.Find(name);
	}

	static void Touch (string name) {
		Engine.Load(0);
		// One frame first, so the buttons' Awake and Start have run before the touch.
		Run(1);
		Find(name).GetComponent<StartScreenButton>().OnMouseDown();
	}

	// Loads the game and sets the cursor's rotation z before its first frame.
	static GameController Game (float z = 0) {
		Engine.Load(1);
		// A unit quaternion turned about z only: z = 0.2 gives w ≈ 0.980 and a turn of about 23.1
		// degrees.
		Find("cursor").transform.rotation = new Quaternion(0, 0, z, (float)Math.Sqrt(1 - z * z));
		return Find("GameController").GetComponent<GameController>();
	}

	[Fact]
	public void StartShowsLoadingClicksAndLoadsTheGameASecondLater () {
		Touch("start");
		Assert.NotNull(Find("loading"));
		Assert.Contains("PlayOneShot click", log.ToString());
		// Touch's frame plus 27 makes 28 frames, about 0.93 s, with the game not yet loaded; 5
		// more pass 1 s, so the check brackets the second rather than naming one frame.
		Run(27);
		Assert.Null(Find("timer"));
		Run(5);
		Assert.Null(Find("start"));
		Assert.NotNull(Find("timer").GetComponent<Text>().text);
	}

	[Fact]
	public void CreditsHidesTheButtonsAndShowsTheCredits () {
		Touch("credits");
		Assert.Contains("PlayOneShot click", log.ToString());
		// ?? gives the first object found, so this is null only if none of the three buttons is
		// active.
		Assert.Null(Find("start") ?? Find("exit") ?? Find("credits"));
		Assert.NotNull(Find("credits canvas"));
	}

	[Fact]
	public void ExitQuits () {
		Touch("exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TimerCountsShowsCutHundredthsAndStopsAtGameOver () {
		GameController game = Game();
		// One 65.437 s frame; the timer shows 65.43, so the third decimal is cut, not rounded up.
		Engine.Frame(65.437f);
		Assert.Equal("65.43", Find("timer").GetComponent<Text>().text);
		game.Fall();
		// Three frames after Fall add no time, so GetTime stays at 65.437.
		Run(3);
		Assert.Equal(65.437f, game.timer.GetTime());
	}

	[Fact]
	public void TiltTurnsTheCursorAgainstARandomPush () {
		Game();
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Engine.Frame(0.1f);
		// 200 * -0.5 * 0.1 s = -10 degrees; z is sin(angle / 2)
		Assert.Equal(-0.0872, Find("cursor").transform.rotation.z, 3);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// the push, 0.18 before 2 s, left or right at random: 200 * 0.18 * 0.1 s = 3.6 degrees
		Input.acceleration = Vector3.zero;
		Engine.Frame(1.6f);
		// Reset so that the next frame's turn comes from the push alone: 3.6 degrees gives |z| =
		// sin(1.8°) ≈ 0.0314.
		Find("cursor").transform.rotation = new Quaternion(0, 0, 0, 1);
		Engine.Frame(0.1f);
		Assert.Equal(0.0314, Math.Abs(Find("cursor").transform.rotation.z), 3);
		int left = 0;
		// Sixteen one-second frames, each from a reset cursor; the range fails only if every push
		// went the same way.
		for (int i = 0; i < 16; i++) {
			Find("cursor").transform.rotation = new Quaternion(0, 0, 0, 1);
			Engine.Frame(1.0f);
			if (Find("cursor").transform.rotation.z < 0) left++;
		}
		Assert.InRange(left, 1, 15);
	}

	[Theory]
	[InlineData(4.9f, 200)]
	[InlineData(5, 220)]
	[InlineData(49.9f, 380)]
	[InlineData(50, 480)]
	public void TurnSpeedStepsWithTime (float time, float speed) {
		GameController game = Game();
		// A frame of the given length brings the clock to that time, and the zero-length frame
		// after it adds none; the cases sit just under and at 5 s and 50 s.
		Engine.Frame(time);
		Engine.Frame(0);
		Assert.Equal(speed, game.rotationSpeed);
	}

	[Theory]
	[InlineData(0.05f, false, false, false)]
	[InlineData(-0.2f, true, true, false)]
	[InlineData(0.35f, false, true, true)]
	[InlineData(-0.5f, false, true, true, true)]
	public void RotationPicksTheWarningLevel (float z, bool afraid, bool sculptureShakes, bool cameraShakes, bool vibrates = false) {
		// The z values are turns of about 5.7, -23.1, 41.0 and -60.0 degrees, and only the last
		// one vibrates.
		Game(z);
		Engine.Frame(0.01f);
		Assert.Equal(afraid, Find("boy").GetComponent<Animator>().GetBool("affraid"));
		Assert.Equal(afraid, Find("girl").GetComponent<Animator>().GetBool("affraid"));
		Assert.Equal(sculptureShakes, Find("sculpture").transform.position.x != 0);
		Assert.Equal(cameraShakes, Find("Main Camera").transform.position.x != 0);
		Assert.Equal(vibrates, log.ToString().Contains("Vibrate"));
	}

	// Held in the vibrate band, then back to stand: both shakes end where they started.
	[Fact]
	public void ShakesPutTheSculptureAndCameraBack () {
		Game(0.45f);
		// With no target the camera moves only by its shake, so it must end exactly at (0, 0,
		// -10).
		Find("Main Camera").GetComponent<SmoothCamera2D>().target = null;
		Run(3);
		// Back to standing; twenty frames give both shakes time to finish.
		Find("cursor").transform.rotation = new Quaternion(0, 0, 0, 1);
		Run(20);
		Assert.Equal(Vector3.zero, Find("sculpture").transform.position);
		Assert.Equal(new Vector3(0, 0, -10), Find("Main Camera").transform.position);
	}

	[Fact]
	public void GameOverOnceThenTheEndScreenShowsTheTime () {
		GameController game = Game(0.2f);
		Engine.Frame(0.1f);
		// z 0.6 and w 0.8 is a turn of about 73.7 degrees, past the 60 degrees of the largest case
		// above.
		Find("cursor").transform.rotation = new Quaternion(0, 0, 0.6f, 0.8f);
		Engine.Frame(0.1f);
		float final = game.timer.GetTime();
		Assert.Equal(new Vector3(0, 0, -10), Find("Main Camera").transform.position);
		Assert.True(Find("sculpture").GetComponent<Animator>().GetBool("fall"));
		foreach (string name in new[] { "cursor", "gauge", "boy", "girl" })
			Assert.False(Find(name).GetComponent<Renderer>().enabled);
		// After 58 frames, about 1.93 s past the fall, the end screen is still inactive and so not
		// found; 4 more frames show it.
		Run(58);
		Assert.Null(Find("end screen"));
		Run(4);
		// Split gives one part more than there are matches, so 2 means boom was played exactly
		// once.
		Assert.Equal(2, log.ToString().Split("PlayOneShot boom").Length);
		Assert.Equal(final, game.timer.GetTime());
		Assert.Equal(Find("timer").GetComponent<Text>().text, Find("end screen").GetComponent<Text>().text);
	}

	[Fact]
	public void CameraPlacesItsTargetAtTheCentreThenEasesAfterIt () {
		Game();
		Transform camera = Find("Main Camera").transform, sculpture = Find("sculpture").transform;
		sculpture.position = new Vector3(3, 1, 0);
		// The first frame puts the camera right on the target.
		Engine.Frame(0.01f);
		Assert.Equal(3, camera.position.x, 3);
		Assert.Equal(1, camera.position.y, 3);
		sculpture.position = new Vector3(4, 2, 0);
		// After a 0.15 s frame toward (4, 2), the camera is part of the way there, neither still
		// at (3, 1) nor yet at the target.
		Engine.Frame(0.15f);
		Assert.InRange(camera.position.x, 3.1f, 3.9f);
		Assert.InRange(camera.position.y, 1.1f, 1.9f);
	}

	[Theory]
	[InlineData(true, 1)]
	[InlineData(false, 0)]
	public void CameraPlacesTheTargetAtPositionXAndFollowsHeightOnlyWhenAsked (bool followHeight, float y) {
		Game();
		SmoothCamera2D follow = Find("Main Camera").GetComponent<SmoothCamera2D>();
		follow.positionX = 0.25f;
		follow.followHeight = followHeight;
		follow.target.position = new Vector3(3, 1, 0);
		Engine.Frame(0.01f);
		// Viewport x 0.25 puts the target a quarter of the width from the left edge; the height
		// follows the target's y of 1 only when asked.
		Assert.Equal(0.25, follow.GetComponent<Camera>().WorldToViewportPoint(follow.target.position).x, 3);
		Assert.Equal(y, follow.transform.position.y, 3);
	}

	[Fact]
	public void TimerWithoutTextCountsAndCameraWithoutTargetStays () {
		Game();
		Find("Main Camera").GetComponent<SmoothCamera2D>().target = null;
		Find("sculpture").transform.position = new Vector3(3, 1, 0);
		// Made after the scene is built and has no Text; three frames of 1/30 s should give 0.1 s.
		Timer timer = new GameObject("bare timer").AddComponent<Timer>();
		Run(3);
		Assert.Equal(new Vector3(0, 0, -10), Find("Main Camera").transform.position);
		Assert.Equal(0.1f, timer.GetTime(), 3);
	}
}
