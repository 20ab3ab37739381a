// The example does the engine's part: it builds the scene, runs the frames at 60 a second and
// turns the commands typed on standard input into taps, swipes and triggers.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns one runner object that carries the three game scripts and the AudioSource. This is why
/// State and the tests find the played clip with runner.GetComponent&lt;AudioSource&gt;().
/// </summary>
public class Scene {
	public readonly GameObject runner = new GameObject("runner");
	public readonly start game;
	public readonly gesturedetection2 swipe;
	public readonly trigger hit;

	public Scene () {
		// Time and Input are statics and outlive any one Scene, so they are reset here. Without
		// the reset, a second Scene in the same process would start from the old clock and
		// touches, and WaitForSeconds computes its end from Time.time.
		Time.time = 0;
		Time.timeScale = 1;
		Input.touches = new Touch[0];
		game = runner.AddComponent<start>();
		swipe = runner.AddComponent<gesturedetection2>();
		hit = runner.AddComponent<trigger>();
		runner.AddComponent<AudioSource>();
		// The same Transform goes to game and swipe. Dino gives it an Animation, so
		// GetComponent<Animation>() in State and the tests does not return null.
		game.eric = swipe.eric = Dino("eric");
		game.eric1 = Dino("eric1");
		game.cam = new GameObject("cam").transform;
		swipe.bigc = new GameObject("bigc").transform;
		game.board = new GameObject("board");
		game.scoreb = new GameObject("scoreb");
		game.home = new GameObject("home");
		game.tap = new GameObject("tap");
		game.pause = new GameObject("pause");
		game.play = new GameObject("play");
		game.nhs = new GameObject("nhs");
		game.tapper = new GameObject("tapper");
		// One label is shared with the trigger script, so the "Meat : n" text it writes is the
		// text State prints.
		game.coinv = hit.coinv = Label("coinv");
		game.scorev = Label("scorev");
		game.highscore = Label("highscore");
		game.tcoin = Label("tcoin");
		game.highscoret = Label("highscoret");
		game.tcoint = Label("tcoint");
		game.go = new AudioClip { name = "go" };
		swipe.j = new AudioClip { name = "j" };
		swipe.s = new AudioClip { name = "s" };
		// Start runs by hand, game before swipe. The Frame after it moves any coroutine started in
		// Start into the list that is stepped each frame.
		game.Start();
		swipe.Start();
		Frame();
	}

	static Transform Dino (string name) {
		GameObject dino = new GameObject(name);
		dino.AddComponent<Animation>();
		return dino.transform;
	}

	static Text Label (string name) => new GameObject(name).AddComponent<Text>();

	/// <summary>
	/// One frame lasts 1/60 s times timeScale, so a timeScale of 0 freezes Time.time and every
	/// WaitForSeconds. Updates run before coroutines, the order StepCoroutines expects.
	/// </summary>
	public void Frame () {
		Time.deltaTime = Time.timeScale / 60;
		Time.time += Time.deltaTime;
		game.Update();
		swipe.Update();
		game.StepCoroutines();
		swipe.StepCoroutines();
	}

	// One frame with the finger at 500 + dx, 500 + dy.
	public void Finger (TouchPhase phase, float dx, float dy) {
		// The touch lasts exactly one frame and is then cleared, so later frames see no finger.
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(500 + dx, 500 + dy) } };
		Frame();
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// A swipe is two frames: Began at 500,500, then Moved at 500+dx, 500+dy.
	/// </summary>
	public void Swipe (float dx, float dy) {
		Finger(TouchPhase.Began, 0, 0);
		Finger(TouchPhase.Moved, dx, dy);
	}

	public void Wait (float seconds) {
		// Seconds are rounded to whole frames, so 1.1 s gives 66 frames and anything under 1/120 s
		// gives none.
		for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Frame();
	}

	public GameObject Trigger (string tag) {
		// The object is named and tagged by the argument, and "crash" passes "rock".
		// OnTriggerEnter is called at once, with no frame of its own.
		GameObject other = new GameObject(tag) { tag = tag };
		hit.OnTriggerEnter(other.AddComponent<Collider>());
		return other;
	}

	// Each command is followed by one frame and the state line.
	public string Command (string line) {
		// Empty entries are dropped, so an empty or blank line gives a null first word and reaches
		// the help text.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault()) {
		case "tap": game.tapf(); break;
		case "pause": game.pausef(); break;
		case "play": game.playf(); break;
		case "home": game.homef(); break;
		case "rate": game.rate(); break;
		case "left": Swipe(-100, 0); break;
		case "right": Swipe(100, 0); break;
		case "up": Swipe(0, 100); break;
		case "down": Swipe(0, -100); break;
		// swipe and wait need an exact word count; any other count falls through to the help text.
		// float.Parse throws on a word that is not a number.
		case "swipe" when w.Length == 3: Swipe(float.Parse(w[1]), float.Parse(w[2])); break;
		case "wait" when w.Length == 2: Wait(float.Parse(w[1])); break;
		case "meat": Trigger("meat"); break;
		case "crash": Trigger("rock"); break;
		// The help text returns before any frame, so an unknown command does not move time.
		default: return "commands: tap pause play home rate left right up down, swipe DX DY, wait S, meat crash";
		}
		// The extra frame follows every known command, so "wait 1" advances 61 frames in all.
		Frame();
		return State();
	}

	public string State () {
		Vector3 at = runner.transform.position;
		// Names the UI objects whose active flag is set, always in this fixed order.
		string on = string.Join(" ", new[] { game.board, game.scoreb, game.home, game.tap, game.pause, game.play, game.nhs, game.tapper }.Where(o => o.active).Select(o => o.name));
		// x is printed to two decimals and z to one.
		return $"pos {start.pos} npos {start.npos} x {at.x:0.##} z {at.z:0.#} p {gesturedetection2.p} speed {start.speed} | {game.scorev.text} | {game.coinv.text}"
			+ $" | {game.highscoret.text} {game.highscore.text} | {game.tcoint.text} {game.tcoin.text} | on: {on}"
			+ $" | eric {game.eric.GetComponent<Animation>().playing} | played {runner.GetComponent<AudioSource>().played?.name}";
	}

	static void Main () {
		Scene scene = new Scene();
		Console.WriteLine(scene.State());
		// Reads commands until end of input.
		for (string line; (line = Console.ReadLine()) != null; ) Console.WriteLine(scene.Command(line));
	}
}
