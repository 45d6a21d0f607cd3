/*
 * Sizes the seven UI texts from screen width and publishes them as the static TextS, where index 0
 * holds the score, 5 the best and 6 the last score. It restores and toggles the sound setting,
 * wires the rating button, starts an analytics session, signs in to Google Play Games and shows
 * the leaderboard. Update quits on Escape only between rounds, and W and S pause and resume
 * through the time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class Game_Controller : MonoBehaviour {

	public Text[] Texts;

	public static UnityEngine.UI.Text[] TextS;

	public Button Sounds;
	public Sprite SoundsOn;
	public Sprite SoundsOff;

	public GoogleAnalyticsV4 componentAnalitycs;
	AdmobVNTIS_Interstitial interstital; 

	// Use this for initialization
	void Start () {
		// Integer division: a 1080-pixel-wide screen gives 36 here.
		Texts [0].fontSize = Screen.width / 30;
		Texts [1].fontSize = Screen.width / 45;
		Texts [2].fontSize = Screen.width / 25;
		Texts [3].fontSize = Screen.width / 25;
		Texts [4].fontSize = Screen.width / 25;
		Texts [5].fontSize = Screen.width / 19;
		Texts [6].fontSize = Screen.width / 19;

		TextS = Texts;
		TextS [5].text = PlayerPrefs.GetInt ("Best").ToString();
		TextS [6].text = PlayerPrefs.GetInt ("Last").ToString();

		// Stored value 1 means sound off; a missing key reads as 0 and leaves the button and flag
		// as they are.
		if (PlayerPrefs.GetInt ("Sounds") == 1) {
			Sounds.image.sprite = SoundsOff;
			StaticParams.isSound = false;	
		}
		Sounds.onClick.AddListener (() =>{
			if(StaticParams.isSound){
				Sounds.image.sprite =  SoundsOff;
				StaticParams.isSound = false;
				PlayerPrefs.SetInt("Sounds",1);
			}else{
				Sounds.image.sprite =  SoundsOn;
				StaticParams.isSound = true;
				PlayerPrefs.SetInt("Sounds",0);
			}
		});
		GameObject.Find("Rating_button").GetComponent<Button>().onClick.AddListener (() =>{
			Rating_Login();
		});
		componentAnalitycs.StartSession ();
		componentAnalitycs.LogEvent ("App Lauched", "Main menu entered", "User in menu", 0);
		componentAnalitycs.LogEvent(new EventHitBuilder()
		                            .SetEventCategory("Game Started")
		                            .SetEventAction("Start"));
		componentAnalitycs.LogScreen("Game");
		Rating_Login ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.Escape) && Controler_cristal.Status_Finish) {
			Application.Quit ();
		}
		if (Input.GetKey ("w")) {
			Time.timeScale = 0;
		}
		if(Input.GetKey ("s")){
			Time.timeScale = 1;
		}
	}
	
	void Rating_Login()
	{
		GooglePlayGames.PlayGamesPlatform.Activate ();
		// The callback runs Rating_Show whether or not sign-in succeeded; Rating_Show checks
		// authentication itself.
		Social.localUser.Authenticate ((bool success) => {
			Rating_Show ();
		});
	}
	
	void Rating_Show()
	{
		if (Social.localUser.authenticated) 
		{
			// Reports the stored best score and opens the leaderboard only if the report
			// succeeded.
			Social.ReportScore(PlayerPrefs.GetInt("Best"), "YOUR_LEADERBOARD_ID", (bool success) => 
			                   {
				if(success)
				{
					((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
				}
			});
		}
	}
	
	void Rating_Post(int _rscore)
	{
		// Reports only when signed in and the "Icon" preference equals -1.
		if (Social.localUser.authenticated && PlayerPrefs.GetInt("Icon")==-1)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID ", (_rscore), (bool success) 
			                   =>{
			});
		}
	}
}
