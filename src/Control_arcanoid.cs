/*
 * Moves the paddle to the pointer's x while the mouse button is held, and applies bonus pickups
 * that reach the paddle's trigger, chosen by tag. A timed bonus changes the paddle, every ball in
 * the shared Balls_Mass list, the crystal line speed or the music pitch. It then starts a
 * coroutine that after 10 seconds (5 for the line-speed ones) sets a fixed value back and returns
 * the matching Bonus_GO prefab to Ball's bonus pool. Bonus_GO indices used: 0 Ap, 1 Am, 2 Bp, 3
 * Bm, 4 Cp, 5 Cm, 6 Sp, 7 Sm, 9 X2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Control_arcanoid : MonoBehaviour {
	/// <summary>
	/// Read by Ball to double crystal points while set.
	/// </summary>
	public static bool X2;
	public GameObject GO;
	public GameObject Ball_temp;
	public List<GameObject> Bonus_GO = new List<GameObject>();
	/// <summary>
	/// Static list of balls in play, filled at launch, by ball bonuses and by Ball's rebuild. The
	/// bonus loops below change only balls already in it.
	/// </summary>
	public static List<GameObject> Balls_Mass = new List<GameObject>();
	public List<GameObject> Balls_MassS = new List<GameObject>();
	GameObject Temp_ball;

	// Use this for initialization
	void Start () {
		// Points the instance field at the same static list object, not a copy.
		Balls_MassS = Balls_Mass;
	}
	
	// Update is called once per frame
	void Update () {
				if (Input.GetMouseButton(0))
				{
			// Only x follows the pointer; the paddle keeps its height.
			GO.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x,GO.transform.position.y);
				}
	}

	void OnTriggerEnter2D(Collider2D coll){
		if(coll.gameObject.tag == "Bonus_X2"){
			X2 = true;
			Destroy(coll.gameObject);
			StartCoroutine(X2_wait());
			SoundEffectsController.PlayRandomName("PickItem");
		}else if(coll.gameObject.tag == "Bonus_Ball"){
			// The new ball is listed at once. It needs no timer or pool return because Ball never
			// removes ball bonuses from the pool. It starts with its prefab's speed band, not one
			// set by an active speed bonus.
			Balls_Mass.Add(Instantiate(Ball_temp,new Vector2(coll.transform.position.x,coll.transform.position.y),Quaternion.identity));
			Destroy(coll.gameObject);
			SoundEffectsController.PlayRandomName("PickItem");
		}else if(coll.gameObject.tag == "Bonus_Ap"){
			GO.transform.localScale = new Vector2(1.2f,1.2f);
			Destroy(coll.gameObject);
			StartCoroutine(Bonus_Ap_wait());
			SoundEffectsController.PlayRandomName("PickItem");
		}else if(coll.gameObject.tag == "Bonus_Am"){
			GO.transform.localScale = new Vector2(0.7f,0.7f);
			Destroy(coll.gameObject);
			StartCoroutine(Bonus_Am_wait());
			SoundEffectsController.PlayRandomName("PickItem");
		}else if(coll.gameObject.tag == "Bonus_Bp"){
			foreach (GameObject item in Balls_Mass) {
				item.GetComponent<Ball>().gameObject.transform.localScale = new Vector3(1,1,1);
			}
			Destroy(coll.gameObject);
			StartCoroutine(Bonus_Bp_wait());
			SoundEffectsController.PlayRandomName("PickItem");
		}else if(coll.gameObject.tag == "Bonus_Bm"){
			foreach (GameObject item in Balls_Mass) {
				item.GetComponent<Ball>().gameObject.transform.localScale = new Vector3(0.4f,0.4f,0.4f);
			}
			Destroy(coll.gameObject);
			StartCoroutine(Bonus_Bm_wait());
			SoundEffectsController.PlayRandomName("PickItem");
		}else if(coll.gameObject.tag == "Bonus_Cp"){
			// Line_move moves lines down by speedS, so zero halts them and a negative value makes
			// them rise.
			Controler_cristal.speedS = 0;
			Destroy(coll.gameObject);
			StartCoroutine(Bonus_Cp_wait());
			SoundEffectsController.PlayRandomName("PickItem");
		}else if(coll.gameObject.tag == "Bonus_Cm"){
			Controler_cristal.speedS = -0.1f;
			Destroy(coll.gameObject);
			StartCoroutine(Bonus_Cm_wait());
			SoundEffectsController.PlayRandomName("PickItem");
		}else if(coll.gameObject.tag == "Bonus_Sp"){
			GameObject.Find("Music").GetComponent<AudioSource>().pitch=1.5f;
			foreach (GameObject item in Balls_Mass) {
				item.GetComponent<Ball>().MinimumSpeed = 9;
				item.GetComponent<Ball>().MaximumSpeed = 12;
			}
			Destroy(coll.gameObject);
			StartCoroutine(Bonus_Sp_wait());
			SoundEffectsController.PlayRandomName("PickItem");
		}else if(coll.gameObject.tag == "Bonus_Sm"){
			GameObject.Find("Music").GetComponent<AudioSource>().pitch=0.5f;
			foreach (GameObject item in Balls_Mass) {
				item.GetComponent<Ball>().MinimumSpeed = 4;
				item.GetComponent<Ball>().MaximumSpeed = 7;
			}
			Destroy(coll.gameObject);
			StartCoroutine(Bonus_Sm_wait());
			SoundEffectsController.PlayRandomName("PickItem");
		}
	}
	IEnumerator X2_wait(){
		yield return new WaitForSeconds (10);
		Ball.Bonus_GO_S.Add(Bonus_GO[9]);
		X2 = false;
	}
	/// <summary>
	/// Each timer restores a fixed value regardless of other bonuses still running. If Am is picked
	/// three seconds after Ap, Ap's timer sets the paddle back to 0.9 while Am has three seconds
	/// left.
	/// </summary>
	IEnumerator Bonus_Ap_wait(){
		yield return new WaitForSeconds (10);
		GO.transform.localScale = new Vector2(0.9f,0.9f);
		Ball.Bonus_GO_S.Add(Bonus_GO[0]);
	}
	IEnumerator Bonus_Sp_wait(){
		yield return new WaitForSeconds (10);
		GameObject.Find("Music").GetComponent<AudioSource>().pitch=1f; 
		// Resets listed balls to a 7–10 band, not to the prefab's defaults.
		foreach (GameObject item in Balls_Mass) {
			item.GetComponent<Ball>().MinimumSpeed = 7;
			item.GetComponent<Ball>().MaximumSpeed = 10;
		}
		Ball.Bonus_GO_S.Add(Bonus_GO[6]);
	}
	IEnumerator Bonus_Sm_wait(){
		yield return new WaitForSeconds (10);
		GameObject.Find("Music").GetComponent<AudioSource>().pitch=1f;
		foreach (GameObject item in Balls_Mass) {
			item.GetComponent<Ball>().MinimumSpeed = 7;
			item.GetComponent<Ball>().MaximumSpeed = 10;
		}
		Ball.Bonus_GO_S.Add(Bonus_GO[7]);
	}
	IEnumerator Bonus_Cp_wait(){
		yield return new WaitForSeconds (5);
		// 0.15 is the same line speed Start_Game sets.
		Controler_cristal.speedS = 0.15f;
		Ball.Bonus_GO_S.Add(Bonus_GO[4]);
	}
	IEnumerator Bonus_Cm_wait(){
		yield return new WaitForSeconds (5);
		Controler_cristal.speedS = 0.15f;
		Ball.Bonus_GO_S.Add(Bonus_GO[5]);
	}
	IEnumerator Bonus_Am_wait(){
		yield return new WaitForSeconds (10);
		GO.transform.localScale = new Vector2(0.9f,0.9f);
		Ball.Bonus_GO_S.Add(Bonus_GO[1]);
	}
	IEnumerator Bonus_Bp_wait(){
		yield return new WaitForSeconds (10);
		foreach (GameObject item in Balls_Mass) {
			item.GetComponent<Ball>().gameObject.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		}
		Ball.Bonus_GO_S.Add(Bonus_GO[2]);
	}
	IEnumerator Bonus_Bm_wait(){
		yield return new WaitForSeconds (10);
		foreach (GameObject item in Balls_Mass) {
			item.GetComponent<Ball>().gameObject.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
		}
		Ball.Bonus_GO_S.Add(Bonus_GO[3]);
	}
}
