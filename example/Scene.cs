// The game's scene, built by the host as the engine would load it: engine scenes are not written as files, and the
// art is left out (effects are empty objects, sprites and clips are names).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {
	/// <summary>
	/// Each entry is both the name and the tag of one bonus prefab, and Program.Status lists the
	/// bonuses in the scene by these tags.
	/// </summary>
	public static readonly string[] BonusTags = { "Bonus_Ap", "Bonus_Am", "Bonus_Bp", "Bonus_Bm", "Bonus_Cp", "Bonus_Cm", "Bonus_Sp", "Bonus_Sm", "Bonus_Ball", "Bonus_X2" };
	static readonly string[] Crystals = { "Crista_g", "Crista_p", "Crista_y", "Crista_b", "Cristal_double" };

	public static GameObject Paddle;

	public static void Load() {
		// Clearing the engine's lists first lets Load run again at each launch without objects
		// left from an earlier scene.
		Engine.NewScene();
		Camera.main = Add<Camera>("Main Camera");

		// The ball is a prefab, kept out of the scene, and is handed to the paddle's and the
		// crystal controller's scripts.
		GameObject ball = new GameObject("Ball", true) { tag = "Ball" };
		Ball script = ball.AddComponent<Ball>();
		script.MinimumSpeed = 7;
		script.MaximumSpeed = 10;
		script.Effect_explosion = Effects(10);
		ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<BoxCollider2D>();
		// Every bonus prefab goes into the ball script's Bonus_GO, and the paddle later gets its
		// own copy of that list.
		foreach (string tag in BonusTags) {
			GameObject bonus = new GameObject(tag, true) { tag = tag };
			bonus.AddComponent<BoxCollider2D>();
			script.Bonus_GO.Add(bonus);
		}

		Control_arcanoid control = Add<Control_arcanoid>("arcanoid");
		Paddle = control.gameObject;
		Paddle.AddComponent<BoxCollider2D>();
		Paddle.transform.position = new Vector3(0, -4, 0);
		Paddle.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		// Engine.Frame skips an inactive paddle, so its Start and Update wait until something
		// activates it.
		Paddle.SetActive(false);
		control.GO = Paddle;
		control.Ball_temp = ball;
		// A new list, so removing a bonus from one pool leaves the other as it was.
		control.Bonus_GO = new List<GameObject>(script.Bonus_GO);

		Destoy_Cristals down = Add<Destoy_Cristals>("Down");
		down.gameObject.AddComponent<BoxCollider2D>();
		down.transform.position = new Vector3(0, -5, 0);
		down.effect = Effects(1)[0];
		Add<AudioSource>("Music");
		Add<Animator>("Ui_top");
		Add<AdmobVNTIS_Interstitial>("AdmobVNTISInterstitialObject");
		SoundEffectsController sounds = Add<SoundEffectsController>("Sound");
		sounds.gameObject.AddComponent<AudioSource>();
		sounds.clips = new[] { "boom", "yellow", "double", "PickItem1", "PickItem2" }.Select(n => new AudioClip { name = n }).ToArray();

		GameObject menu = new GameObject("Menu");
		Game_Controller game = Add<Game_Controller>("Game_Controller");
		game.componentAnalitycs = game.gameObject.AddComponent<GoogleAnalyticsV4>();
		// Score is a root object while the other six texts are children of the menu, so hiding the
		// menu takes them out of Find but leaves the score; the array order gives the indices
		// Status reads.
		game.Texts = new[] { "Score", "Caption1", "Caption2", "Caption3", "Caption4", "Best", "Last" }.Select((n, i) => Add<Text>(n, i == 0 ? null : menu)).ToArray();
		game.Texts[0].text = "0";
		game.SoundsOn = new Sprite { name = "SoundsOn" };
		game.SoundsOff = new Sprite { name = "SoundsOff" };
		game.Sounds = Add<Button>("Sounds", menu);
		game.Sounds.image.sprite = game.SoundsOn;
		Add<Button>("Rating_button", menu);

		Controler_cristal cristal = Add<Controler_cristal>("Cristal_Go_transform");
		// Five lines at heights 0.4 to 2.8, 0.6 apart, each made of four row prefabs.
		cristal.line1 = Rows(0.4f);
		cristal.line2 = Rows(1.0f);
		cristal.line3 = Rows(1.6f);
		cristal.line4 = Rows(2.2f);
		cristal.line5 = Rows(2.8f);
		cristal.speed = 0.15f;
		cristal.Effect_best = Effects(1)[0];
		cristal.Effect_last = Effects(1)[0];
		cristal.Effect = Effects(3);
		cristal.Ball_start = ball;
		cristal.arcanoid = Paddle;
		cristal.texts_menu = menu;
		cristal.logo = Add<Animator>("Logo").gameObject;

		// The menu's Play button starts the game and hides the menu and the logo, which Finish brings back.
		Add<Button>("Play", menu).onClick.AddListener(() => {
			// The Play button is itself a child of the menu, so once the menu is hidden here,
			// click Play can no longer find it.
			cristal.Start_Game();
			menu.SetActive(false);
			cristal.logo.SetActive(false);
		});
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new() {
		GameObject obj = new GameObject(name);
		// Without a parent the object stays at the root; the parent setter keeps the world
		// position, here the origin.
		obj.transform.parent = parent?.transform;
		return obj.AddComponent<T>();
	}

	static GameObject[] Effects(int count) {
		return Enumerable.Range(0, count).Select(i => new GameObject("Effect", true)).ToArray();
	}

	// Four row prefabs at height y, each with the five kinds of crystal in another order, one unit apart.
	static GameObject[] Rows(float y) {
		return Enumerable.Range(0, 4).Select(k => {
			GameObject row = new GameObject("Line", true);
			row.AddComponent<Line_move>();
			for (int j = 0; j < Crystals.Length; j++) {
				// Row k starts the cycle at kind k: for k = 1, j = 0 gives Crista_p and j = 4
				// gives (4 + 1) % 5 = 0, Crista_g.
				GameObject crystal = new GameObject(Crystals[(j + k) % Crystals.Length], true);
				crystal.AddComponent<BoxCollider2D>();
				// x runs from -2 to 2; the parent setter then keeps this world position, which
				// equals the local offset while the row is still at the origin.
				crystal.transform.position = new Vector3(j - 2, 0, 0);
				crystal.transform.parent = row.transform;
			}
			// Moving the row afterwards carries its crystals, whose local offsets stay put:
			// crystal j = 0 of Rows(0.4f) ends at (-2, 0.4).
			row.transform.position = new Vector3(0, y, 0);
			return row;
		}).ToArray();
	}
}
