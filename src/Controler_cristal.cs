/*
 * Runs a round. Start packs the five rows of line prefabs into the static arr. Start_Game resets
 * score and line speed, and a second later launches a ball, shows the paddle and spawns one line
 * per row. Each line is parented to This_GO, and the newest carries Line_move's last_line flag,
 * which makes it call Instant_next_line for the next one. Finish stores best and last scores,
 * hides the paddle, shows the menu and blows up every remaining crystal, and Status_Finish stops
 * movement and spawning between rounds.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;

public class Controler_cristal : MonoBehaviour {
	[HideInInspector]
	public GameObject[] line1;
	[HideInInspector]
	public GameObject[] line2;
	[HideInInspector]
	public GameObject[] line3;
	[HideInInspector]
	public GameObject[] line4;
	[HideInInspector]
	public GameObject[] line5;

	int show_banner;

	AdmobVNTIS_Interstitial interstital;//inter

	public GameObject Effect_best;
	public GameObject Effect_last;

	public GameObject Ball_start;
	public GameObject arcanoid;
	public GameObject texts_menu;
	public GameObject logo;

	public float speed;
	/// <summary>
	/// Shared line speed read by Line_move each frame; bonuses overwrite it.
	/// </summary>
	public static float speedS;
	/// <summary>
	/// Row index of the most recently spawned line.
	/// </summary>
	public static int last_line;

	public static Transform This_GO;

	/// <summary>
	/// Filled in Start and indexed by the static methods below, so Start must run before any spawn.
	/// Each row keeps the first four entries of its line array.
	/// </summary>
	public static GameObject[][] arr = new GameObject[5][];

	public GameObject[] Effect;

	public static float distance = -0.3f;
	public static bool Status_Finish = true;

	void Start () {

		interstital = (AdmobVNTIS_Interstitial)GameObject.Find ("AdmobVNTISInterstitialObject").GetComponent("AdmobVNTIS_Interstitial");

		This_GO = this.gameObject.transform;
		speedS = speed;

		arr [0] = new GameObject[]{ line1 [0], line1 [1], line1 [2], line1 [3] };
		arr [1] = new GameObject[]{ line2 [0], line2 [1], line2 [2], line2 [3] };
		arr [2] = new GameObject[]{ line3 [0], line3 [1], line3 [2], line3 [3] };
		arr [3] = new GameObject[]{ line4 [0], line4 [1], line4 [2], line4 [3] };
		arr [4] = new GameObject[]{ line5 [0], line5 [1], line5 [2], line5 [3] };
	}

	/// <summary>
	/// Row choice is a random walk: a flip of 1 moves one row up, wrapping from 4 to 1, and
	/// otherwise one row down, wrapping from 0 to 4. Example: last_line 4 with a flip of 1 gives
	/// row 1, so row 0 is reached only by stepping down from 1. One of four variants spawns at (0,
	/// 3.4).
	/// </summary>
	public static void Instant_next_line(){
		if (!Status_Finish){
		if (UnityEngine.Random.Range (0, 2) == 1) {
			if(last_line < arr.Length-1){
				last_line++;
				GameObject item = Instantiate (arr [last_line] [UnityEngine.Random.Range(0, 4)], new Vector2 (0, 3.4f), Quaternion.identity);
				item.transform.parent = This_GO;
				item.GetComponent<Line_move>().last_line=true;
			}else{
				last_line = 1;
				GameObject item = Instantiate (arr [last_line] [UnityEngine.Random.Range(0, 4)], new Vector2 (0, 3.4f), Quaternion.identity);
				item.transform.parent = This_GO;
				item.GetComponent<Line_move>().last_line=true;
			}
		} else if(last_line == 0) {
			last_line = arr.Length-1;
			GameObject item = Instantiate (arr [last_line] [UnityEngine.Random.Range(0, 4)], new Vector2 (0, 3.4f), Quaternion.identity);
			item.transform.parent = This_GO;
			item.GetComponent<Line_move>().last_line=true;
		} else{
			last_line--;
			GameObject item = Instantiate (arr [last_line] [UnityEngine.Random.Range(0, 4)], new Vector2 (0, 3.4f), Quaternion.identity);
			item.transform.parent = This_GO;
			item.GetComponent<Line_move>().last_line=true;
		}
		distance -= 0.3f;
		}
	}
	public void Finish(){//конец игры
		GameObject.Find ("Music").GetComponent<AudioSource>().pitch = 1;
		// GetInt returns 0 for a missing key, so the first finish with a positive score sets the
		// best.
		if (PlayerPrefs.GetInt ("Best") < int.Parse (Game_Controller.TextS [0].text)) {
			PlayerPrefs.SetInt("Best",int.Parse(Game_Controller.TextS[0].text));
			Game_Controller.TextS[5].text = Game_Controller.TextS[0].text;
		}
		PlayerPrefs.SetInt("Last",int.Parse(Game_Controller.TextS[0].text));
		Game_Controller.TextS[6].text = Game_Controller.TextS[0].text;
		arcanoid.SetActive(false);
		Status_Finish = true;
		texts_menu.SetActive(true);
		logo.SetActive(true);
		logo.GetComponent<Animator> ().Play ("logo_anim");
		GameObject.Find ("Ui_top").GetComponent<Animator> ().Play ("Ui_top_end");
		// The children are the lines and their children the crystals. Each crystal gets a random
		// effect removed after three seconds, and Destroy takes effect after the frame, so the
		// loop stays intact.
		foreach (Transform Parent in this.transform) {
			foreach (Transform Child in Parent) {
				Destroy(Instantiate (Effect[UnityEngine.Random.Range(0,Effect.Length)], Child.transform.position, Quaternion.identity),3);
				Destroy(Child.gameObject);
				SoundEffectsController.Play("boom");
			}
		}
		// The counter belongs to this instance, so the interstitial shows on every second finish,
		// and the next one is prepared right after.
		show_banner++;
		if (show_banner == 2) {
			show_banner = 0;
			interstital.showInterstitial();
			interstital.prepareInterstitial();
		}
		}

	public void Start_Game(){
		speedS = 0.15f;
		SoundEffectsController.Play("boom");
		Destroy(Instantiate(Effect_best),3);
		Game_Controller.TextS[0].text = 0.ToString();
		SoundEffectsController.Play("boom");
		Destroy(Instantiate(Effect_last),3);
		StartCoroutine (WaitAndLaunch ());
	}
	/// <summary>
	/// Lines spawn at their prefab positions. The loop leaves last_line at 4 and flags only that
	/// line, and balls found by tag are appended to the list Ball emptied at the previous round's
	/// end.
	/// </summary>
	IEnumerator WaitAndLaunch() {
		yield return new WaitForSeconds (1);
		Instantiate(Ball_start);
		arcanoid.SetActive(true);
		arcanoid.transform.position = new Vector2(0,arcanoid.transform.position.y);
		Status_Finish = false;
		for (int i = 0; i < arr.Length; i++) {
			GameObject item = Instantiate (arr [i] [UnityEngine.Random.Range (0, 4)]);
			item.transform.parent = this.gameObject.transform;
			last_line = i;
			if (i == arr.Length-1) {
				item.GetComponent<Line_move>().last_line = true;
			}
		}
		foreach(GameObject item in GameObject.FindGameObjectsWithTag ("Ball")){
			Control_arcanoid.Balls_Mass.Add(item);
		}
	}
	}
