/*
 * Handles clicks on the level-fail screen. The next button returns to the level map, and the
 * restart button reloads the current level's scene, named France plus the level number. Both cover
 * the screen with a black background and loading text before loading.
 */
using UnityEngine;
using Heyzap;
using UnityEngine.UI;

public class LevelFailInputScript : MonoBehaviour {
	private RaycastHit2D hit;
	public LayerMask mask = -1;
	private Vector3 inputPos;
	private Camera guiCamera;
	private Vector3 mousePos;
	private Text LoadingText;

	void Start () {
		guiCamera = GameObject.Find ("MainCamera").GetComponent<Camera> ();

		LoadingText = GameObject.Find ("LoadingText").GetComponent<Text> ();
	}

	void Update () {

		mousePos = GetInputPosition();
		inputPos = guiCamera.ScreenToWorldPoint(mousePos);
		inputPos.z = 0;
		hit = Physics2D.Raycast(inputPos, new Vector2(0, 0), 1.5f, -1);
		
		if (HasInput() &&  hit.collider != null ) {
			
			// The next button responds only while listener volume is above zero. Past 5 s since
			// the stored ad time, the screen is blacked out and audio muted, and nextScreen
			// restores volume to 1 before loading.
			if (hit.collider.name == "nextButton" && AudioListener.volume > 0) {
				if (Time.time - GlobalGameSettings.SharedInstance.adsTimestamp > 5) {
					GameObject.Find("failBackground").GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
					GameObject.Find ("restartButton").GetComponent<SpriteRenderer> ().color = new Color(1, 1, 1, 0);
					GameObject.Find ("nextButton").GetComponent<SpriteRenderer> ().color = new Color(1, 1, 1, 0);
					LoadingText.text = "加载中...";
					AudioListener.volume = 0;
				}
				nextScreen();
			}

			if (hit.collider.name == "restartButton") {
				hit.collider.gameObject.GetComponent<ButtonScript>().playClick();

				GameObject.Find("failBackground").GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
				GameObject.Find ("restartButton").GetComponent<SpriteRenderer> ().color = new Color(1, 1, 1, 0);
				GameObject.Find ("nextButton").GetComponent<SpriteRenderer> ().color = new Color(1, 1, 1, 0);
				LoadingText.text = "加载中...";

				// For level 3 this loads the scene France3.
				Application.LoadLevelAsync ("France"+GlobalGameSettings.SharedInstance.currentLevelNumber);
			}
		}


	}

	private void nextScreen() {
		AudioListener.volume = 1;
		GameObject.Find ("nextButton").GetComponent<ButtonScript>().playClick();
		Application.LoadLevelAsync ("LevelMap");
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
