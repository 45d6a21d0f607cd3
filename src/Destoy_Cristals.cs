/*
 * Removes untagged objects entering this trigger, with an effect, and takes 20 points off the
 * score.
 */
using UnityEngine;

public class Destoy_Cristals : MonoBehaviour {

	public GameObject effect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.tag == "Untagged") {
			Destroy(coll.gameObject);
			GameObject exp = Instantiate (effect, new Vector2 (coll.transform.position.x, coll.transform.position.y), Quaternion.identity);
			Destroy (exp, 3);
			// Nothing stops the score going below zero.
			Game_Controller.TextS [0].text = (int.Parse (Game_Controller.TextS [0].text) - 20).ToString ();
		}
	}
}
