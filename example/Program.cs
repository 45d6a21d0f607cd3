// The host, in the engine's place: it loads the scene, then runs the game's frames, input and physics contacts from
// typed commands, one a line, and prints a status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	const float FrameSeconds = 0.02f;

	public static void Main() {
		Launch();
		Console.WriteLine(Status());
		string line;
		// isQuitting is checked before each read, so once the game calls Application.Quit no
		// further line is read; the end of input also ends the loop.
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
			Console.WriteLine(Run(line));
		}
		if (Application.isQuitting) {
			Console.WriteLine("the game quits");
		}
	}

	public static void Launch() {
		Scene.Load();
		// One frame runs right after loading, so every script on an active object has had Start
		// called before the first status line and the first command.
		Engine.Frame(FrameSeconds);
	}

	// Runs one command and its frames; answers the status line, or what is wrong with the command.
	public static string Run(string command) {
		// Blank input leaves no words, so the switch sees null and answers unknown command; words
		// past the ones a command reads are ignored.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.ElementAtOrDefault(1);
		int frames = 1;
		float number;
		switch (words.FirstOrDefault()) {
		case "wait":
			if (!Number(arg, out number)) {
				return "not a number: " + arg;
			}
			// Seconds become whole frames, rounded: wait 1.1 gives 1.1 / 0.02 = 55 frames, and
			// wait 0 gives none, so only the keys are cleared and the status is printed.
			frames = (int)Math.Round(number / FrameSeconds);
			break;
		case "click":
			// Buttons are found by name among objects active in the hierarchy, so a button under a
			// hidden menu counts as missing.
			Button button = GameObject.Find(arg)?.GetComponent<Button>();
			if (button == null) {
				return "no button: " + arg;
			}
			button.onClick.Invoke();
			break;
		case "mouse":
			if (arg == "up") {
				Input.mouseHeld = false;
			} else if (Number(arg, out number)) {
				Input.mouseHeld = true;
				Input.mousePosition = new Vector3(number, 0, 0);
			} else {
				return "not a number: " + arg;
			}
			break;
		case "key":
			// A key is held only for this command's frames, since the set is cleared right after
			// them.
			Input.keys.Add(arg);
			break;
		case "collide":
		case "trigger":
			GameObject target = Find(arg);
			GameObject other = Find(words.ElementAtOrDefault(2));
			if (target == null || other == null) {
				return "no object: " + (target == null ? arg : words.ElementAtOrDefault(2));
			}
			// A collision carries the other object, while a trigger passes the other's Collider2D,
			// which is null when it has none.
			if (words[0] == "collide") {
				target.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
			} else {
				target.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
			}
			break;
		default:
			return "unknown command: " + command;
		}
		for (int i = 0; i < frames; i++) {
			Engine.Frame(FrameSeconds);
		}
		Input.keys.Clear();
		return Status();
	}

	static bool Number(string text, out float number) {
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
	}

	static GameObject Find(string tagOrName) {
		// A tag match is tried before a name match, so trigger Ball Down takes the first object
		// tagged Ball and the object named Down.
		return GameObject.FindGameObjectsWithTag(tagOrName).FirstOrDefault() ?? GameObject.Find(tagOrName);
	}

	public static string Status() {
		Text[] texts = Game_Controller.TextS;
		int crystals = GameObject.Find("Cristal_Go_transform").transform.Cast<Transform>().Sum(row => row.Cast<Transform>().Count());
		string bonuses = string.Join(" ", Scene.BonusTags.SelectMany(GameObject.FindGameObjectsWithTag).Select(b => b.tag));
		Transform paddle = Scene.Paddle.transform;
		// Text indices follow the order Scene gives them: 0 is Score, 5 is Best and 6 is Last.
		return FormattableString.Invariant($"score {texts[0].text}, best {texts[5].text}, last {texts[6].text}, balls {Control_arcanoid.Balls_Mass.Count}, crystals {crystals}, bonuses [{bonuses}], X2 {Control_arcanoid.X2}, crystal speed {Controler_cristal.speedS}, paddle x {paddle.position.x:0.##} scale {paddle.localScale.x}, music pitch {GameObject.Find("Music").GetComponent<AudioSource>().pitch}, sound {(StaticParams.isSound ? "on" : "off")}");
	}
}
