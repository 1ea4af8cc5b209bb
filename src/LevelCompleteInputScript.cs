/*
 * Runs the level-complete screen as a timed sequence: the TVDictor object for 2.5 s, then the
 * stolen trophy for 1.8 s, then a spawned TVScore. Clicks on the next button either skip straight
 * to the scores or leave the scene. The interstitial display listener registered in Start also
 * leaves the scene when an ad hides or fails. Progress is saved once in Start.
 */
using UnityEngine;
using Heyzap;
using Firebase.Database;

public class LevelCompleteInputScript : MonoBehaviour {
	private RaycastHit2D hit;
	public LayerMask mask = -1;
	private Vector3 inputPos;
	private Camera guiCamera;
	private Vector3 mousePos;
	private float dictorTimer = 2.5f;
	private float trophyTimer = 1.8f;
	private string currentScreen = "dictor";

	void Start () {
		guiCamera = GameObject.Find ("MainCamera").GetComponent<Camera> ();	

		// Hidden, failed and fetch_failed ad states all lead to nextScreen, so an ad that fails
		// still moves the game on.
		HZInterstitialAd.AdDisplayListener adDisplayListener = delegate(string adState, string adTag) {
			if (adState.Equals("hide")){
				nextScreen ();
			}
			if (adState.Equals("failed")){
				nextScreen ();
			}
			if (adState.Equals("fetch_failed")){
				nextScreen ();
			}
		};
		HZInterstitialAd.SetDisplayListener(adDisplayListener);
		GlobalGameSettings.SharedInstance.saveBobsRoomProgress ();

	}
	
	void Update () {

		if (currentScreen == "dictor") {
			dictorTimer -= Time.deltaTime;
			if (dictorTimer <= 0) {
				currentScreen = "trophy";
				Destroy(GameObject.Find ("TVDictor"));
				GameObject.Find("StolenTrophy").transform.position = new Vector3(-0.3f, -0.6f, 0f);
			}
		}

		if (currentScreen == "trophy") {
			trophyTimer -= Time.deltaTime;
			if (trophyTimer <= 0) {
				currentScreen = "scores";
				Instantiate(Resources.Load("TVScore"), new Vector3(-0.3f, 1.3f, 0f), transform.rotation);
				Destroy(GameObject.Find ("StolenTrophy"));
			}
		}

		mousePos = GetInputPosition();
		inputPos = guiCamera.ScreenToWorldPoint(mousePos);
		inputPos.z = 0;
		// A zero direction makes the ray test only the clicked point, and every layer is tested.
		hit = Physics2D.Raycast(inputPos, new Vector2(0, 0), 1.5f, -1);
		
		if (HasInput() && hit.collider != null) {		
			if (hit.collider.name == "nextButton") {
				nextButtonAction();
					
			}
		}

	}


	// The ads SDK keeps one listener for the whole app, so it goes with this screen.
	void OnDestroy () {
		HZInterstitialAd.SetDisplayListener(null);
	}


	void nextButtonAction() {
		// The first press before the scores appear skips the sequence. Setting currentScreen to
		// scores also stops both timers in Update.
		if (currentScreen != "scores") {
			currentScreen = "scores";
			GameObject TV = Instantiate(Resources.Load("TVScore"), new Vector3(-0.3f, 1.3f, 0f), transform.rotation) as GameObject;
			TV.GetComponent<TVScoreScript>().showTotal = true;
			Destroy(GameObject.Find ("StolenTrophy"));
			Destroy(GameObject.Find ("TVDictor"));
			return;
		}
		// More than 5 s after the stored ad time, the button is moved off screen and audio is
		// muted; nextScreen then sets volume back to 1.
		if (Time.time - GlobalGameSettings.SharedInstance.adsTimestamp > 5 && AudioListener.volume > 0) {
			GameObject.Find("nextButton").transform.position = new Vector2(0, -20f);
			AudioListener.volume = 0;
		}
		nextScreen ();
	}


	private void nextScreen() {
		AudioListener.volume = 1;
		if (GlobalGameSettings.SharedInstance.currentLevelNumber == 13) {
			Application.LoadLevelAsync ("SeasonEnd");
		} else {
			Application.LoadLevelAsync ("BobsRoom");
		}
	}


	#region Input
	// Input testing
	
	bool HasInput(){
		return Input.GetMouseButtonDown(0);
	}
	
	bool InputReleased(){
		return Input.GetMouseButtonUp(0);
	}
	
	Vector3 GetInputPosition(){
		return Input.mousePosition;
	}
	#endregion
}
