/*
 * Moves a crystal line down while a round runs and removes it once it has no children; the newest
 * line requests the next spawn.
 */
using UnityEngine;

public class Line_move : MonoBehaviour {

	public bool last_line;
	float distance = 2.8f;
	public GameObject effect;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!Controler_cristal.Status_Finish) {
						gameObject.transform.Translate (0, -Controler_cristal.speedS * Time.deltaTime, 0);
				}
				int i = 0;
				foreach (Transform item in this.transform) {
						i++;
				}
		if (i == 0 && !last_line) {
						Destroy (this.gameObject);
				}
		// Fires when emptied or below y 2.8; clearing the flag keeps it to one request per line.
		if (last_line) {
		if(i == 0){
				Controler_cristal.Instant_next_line ();
				last_line = false;
			}
		if (gameObject.transform.position.y < distance) {
				Controler_cristal.Instant_next_line ();
				last_line = false;
			}
		}
	}
}
