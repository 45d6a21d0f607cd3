/*
 * Keeps each ball's velocity inside a speed band and away from near-horizontal travel, and turns
 * hits on named crystals into explosion effects and points added to the shared score text. One
 * crystal kind also drops a random bonus from a static pool shared by all balls. Timed bonuses
 * leave the pool when dropped, and Control_arcanoid's coroutines return them. A ball reaching the
 * "Down" trigger is retagged and destroyed, and the last one ends the game.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Ball : MonoBehaviour {
	public float MinimumSpeed = 25;
	public float MaximumSpeed = 30;
	public float MinimumVerticalMovement = 0.1f;
	public GameObject[] Effect_explosion;
	public List<GameObject> Bonus_GO = new List<GameObject>();
	/// <summary>
	/// Static pool that bonus drops are drawn from. Start points it at the first ball's list, so
	/// both names refer to one list and removals show in both.
	/// </summary>
	public static List<GameObject> Bonus_GO_S = new List<GameObject>();
	

	public static int random;
	public static int s;

	private bool hasBeenLaunched;

	private Rigidbody2D rigidbody2D_ball;
	// Use this for initialization
	void Start () {
		// Replaces the inspector value. Random.Range(3, 6) on ints yields 3, 4 or 5, giving 0.3,
		// 0.4 or 0.5, and the invariant culture parses the dot as a decimal point on any locale.
		MinimumVerticalMovement = float.Parse("0."+UnityEngine.Random.Range (3, 6), System.Globalization.CultureInfo.InvariantCulture);
		// Only the first ball in play sees a count of one and resets the pool; balls spawned later
		// by a bonus leave it as it is.
		if(GameObject.FindGameObjectsWithTag ("Ball").Length==1){
			Bonus_GO_S = Bonus_GO;
		}
		rigidbody2D_ball = gameObject.GetComponent<Rigidbody2D>();
		
		hasBeenLaunched = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Apply some constraints to the ball movement so it can't go straight
		// vertically or horizontally (annoying) and also so it doesn't get too fast
		if(hasBeenLaunched)
		{
			Vector2 velocity = rigidbody2D_ball.velocity;
			float speed = velocity.magnitude;
			velocity.Normalize();
			// Example with limit 0.3: direction (0.99, 0.14) becomes (0.7, 0.3). That vector is
			// about 0.76 long, so the ball slows, and a later frame's clamp can raise it back.
			if(velocity.y > -MinimumVerticalMovement && velocity.y < MinimumVerticalMovement)
			{
				velocity.y = (velocity.y < 0) ? -MinimumVerticalMovement : MinimumVerticalMovement;
				velocity.x = (velocity.x < 0) ? (-1.0f + MinimumVerticalMovement) : (1.0f - MinimumVerticalMovement);
				rigidbody2D_ball.velocity = velocity * speed;
			
			}
			if(speed < MinimumSpeed || speed > MaximumSpeed)
			{
				speed = Mathf.Clamp(speed, MinimumSpeed, MaximumSpeed);
				rigidbody2D_ball.velocity = velocity * speed;
			}
		}
	}

	/// <summary>
	/// Rebuilds the shared ball list from objects still tagged "Ball". A dropped ball is left out
	/// because its tag changed before this started.
	/// </summary>
	IEnumerator wait_check(){
		yield return new WaitForSeconds (0.1f);
		Control_arcanoid.Balls_Mass.Clear();
		foreach(GameObject item in GameObject.FindGameObjectsWithTag ("Ball")){
			Control_arcanoid.Balls_Mass.Add(item);
		}
	}

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.name == "Down") {
			// The count still includes this ball, so more than one means others remain. Retagging
			// keeps the dying ball, which lingers two seconds, out of later counts and the rebuilt
			// list.
			if(GameObject.FindGameObjectsWithTag ("Ball").Length>1){
				gameObject.tag="Player";
				Destroy(gameObject,2);
				Control_arcanoid.Balls_Mass.Clear();
				StartCoroutine(wait_check());
			}else{
				// Last ball: the list is emptied so the next launch starts from an empty list,
				// then the round ends.
				Control_arcanoid.Balls_Mass.Clear();
				gameObject.tag="Player";
				Destroy(gameObject,2);
				GameObject.Find("Cristal_Go_transform").GetComponent<Controler_cristal>().Finish();
			}
		}
	}

	/// <summary>
	/// Dispatches on the hit object's name. The X2 flag doubles the points and picks the second
	/// effect of each pair in Effect_explosion.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.name == "Crista_g") {
			if(!Control_arcanoid.X2){
				GameObject exp1 = Instantiate(Effect_explosion[0],coll.transform.position,Quaternion.identity);
				Destroy(exp1,4);
				Game_Controller.TextS[0].text = (int.Parse(Game_Controller.TextS[0].text)+5).ToString();
			}else{
				GameObject exp1 = Instantiate(Effect_explosion[1],coll.transform.position,Quaternion.identity);
				Destroy(exp1,4);
				Game_Controller.TextS[0].text = (int.Parse(Game_Controller.TextS[0].text)+10).ToString();
			}
			SoundEffectsController.Play("boom");
			Destroy (coll.gameObject);
		} else if (coll.gameObject.name == "Crista_p") {
			if(!Control_arcanoid.X2){
				GameObject exp1 = Instantiate(Effect_explosion[2],coll.transform.position,Quaternion.identity);
				Destroy(exp1,4);
				Game_Controller.TextS[0].text = (int.Parse(Game_Controller.TextS[0].text)+10).ToString();
			}else{
				GameObject exp1 = Instantiate(Effect_explosion[3],coll.transform.position,Quaternion.identity);
				Destroy(exp1,4);
				Game_Controller.TextS[0].text = (int.Parse(Game_Controller.TextS[0].text)+20).ToString();
			}
			SoundEffectsController.Play("boom");
			Destroy (coll.gameObject);
		} else if (coll.gameObject.name == "Crista_y") {
			coll.gameObject.GetComponent<BoxCollider2D>().enabled=true;
			GameObject exp4 = Instantiate(Effect_explosion[9],coll.transform.position,Quaternion.identity);
			Destroy(exp4,4);
			SoundEffectsController.Play("yellow");
		} else if (coll.gameObject.name == "Crista_b") {
			if(!Control_arcanoid.X2){
				GameObject exp1 = Instantiate(Effect_explosion[4],coll.transform.position,Quaternion.identity);
				Destroy(exp1,4);
				Game_Controller.TextS[0].text = (int.Parse(Game_Controller.TextS[0].text)+5).ToString();
			}else{
				GameObject exp1 = Instantiate(Effect_explosion[5],coll.transform.position,Quaternion.identity);
				Destroy(exp1,4);
				Game_Controller.TextS[0].text = (int.Parse(Game_Controller.TextS[0].text)+10).ToString();
			}
			SoundEffectsController.Play("boom");
			Destroy (coll.gameObject);
			// Random.Range on ints excludes the upper bound, so any pool entry can be chosen; the
			// pool must hold at least one entry here.
			random = UnityEngine.Random.Range(0,Bonus_GO_S.Count);
				Instantiate(Bonus_GO_S[random],
				            coll.transform.position,
				            Quaternion.identity);
			// Ball bonuses stay in the pool. Any other drawn bonus is removed until its timer in
			// Control_arcanoid adds it back, so it can't drop again meanwhile.
			if(Bonus_GO_S[random].tag!="Bonus_Ball"){
				Bonus_GO_S.RemoveAt(random);
			}
		} else if (coll.gameObject.name == "Cristal_double") {
			Destroy (coll.gameObject);
			GameObject exp4 = Instantiate(Effect_explosion[8],coll.transform.position,Quaternion.identity);
			Destroy(exp4,4);
			SoundEffectsController.Play("double");
		}
	}
}
