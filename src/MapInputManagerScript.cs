/*
 * Drives the level map scene: each frame it converts the mouse position to world space, finds the
 * 2D collider under it and, on a left-button press, acts on that collider by its name. Numbered
 * level buttons play a click, store the level number in GlobalGameSettings, set the loading label
 * and start loading their scene asynchronously. Other names show or hide the clear-progress
 * dialog, return to the main menu or open the secret room. Panels are hidden by parking them at y
 * = -20 and shown by moving them back. After a progress reset, a flag in GlobalGameSettings makes
 * Update reload this scene once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapInputManagerScript : MonoBehaviour {
	private RaycastHit2D hit;
	private Vector3 inputPos;
	private Camera guiCamera;
	private Vector3 mousePos;
	private MoneyCounterScript MoneyCounter;
	public AudioClip button_click;
	private Text LoadingText;
	/// <summary>
	/// Confirmation dialog for clearing progress; it is shown at the origin and hidden at y = -20.
	/// </summary>
	private Transform clearProgressConfirm;
	/// <summary>
	/// All bits set, so by default the raycast considers every layer.
	/// </summary>
	public LayerMask mask = -1;

	// Use this for initialization
	void Start () {
		// Reset here so that a flag left set before this scene loaded cannot trigger a reload on
		// the first frame, since Start runs before the first Update.
		GlobalGameSettings.SharedInstance.clearIsComplete = false;
		// These lookups run once, by object name; if an object is missing, Find returns null and
		// the GetComponent or transform access throws.
		guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		LoadingText = GameObject.Find("LoadingText").GetComponent<Text>();
		clearProgressConfirm = GameObject.Find("clearProgressConfirm").transform;
		
		// When the first entry of levels is 0, the secret room entry is parked off-screen at y =
		// -20.
		if(GlobalGameSettings.SharedInstance.levels[0]==0){
			GameObject.Find("levelsSecretRoom").transform.localPosition = new Vector3(0f,-20f,0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Another script sets this flag once a progress reset finishes; reloading the current
		// scene rebuilds the map from the cleared data. Clearing it asks for that reload once.
		if (GlobalGameSettings.SharedInstance.clearIsComplete){
			GlobalGameSettings.SharedInstance.clearIsComplete = false;
			Application.LoadLevelAsync(Application.loadedLevelName);
		}

		// Screen pixels are converted to world units, and z is zeroed so the point sits on the map
		// plane.
		mousePos = GetInputPosition();
        inputPos = guiCamera.ScreenToWorldPoint (mousePos);
        inputPos.z = 0f;

		// With a zero direction the cast reports only a collider that contains the point under the
		// cursor. The result is stored in hit every frame, even when there is no click.
		hit = Physics2D.Raycast (inputPos, new Vector2(0f,0f), 1.5f, mask);

		// Only the frame in which the left button goes down counts, so holding the button does not
		// repeat the action.
		if(HasInput()){
			if(hit.collider != null){
			
				// The checks below are separate ifs, but a collider has one name, so at most one
				// branch runs per press.
				if(hit.collider.name == "progressConfirmButton"){
					// Hides the dialog, resets progress through GlobalGameSettings, moves the
					// camera and shows a wait message. The scene reload is left to the
					// clearIsComplete check at the top of Update.
					clearProgressConfirm.position = new Vector3(0,-20,0);
					GlobalGameSettings.SharedInstance.clearProgress();
					GlobalGameSettings.SharedInstance.clearProgress();
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 0;
					LoadingText.text = "请稍后...";
				}
				if(hit.collider.name == "progressCloseButton"){
					clearProgressConfirm.position = new Vector3(0,-20,0);
				}
				// The main menu loads synchronously, unlike the map's other scene loads, which are
				// asynchronous.
				if(hit.collider.name == "backToMainmenu"){
					CcClass.post_show_inter(3,500);
					Application.LoadLevel ("MainMenu");
				}
				// Brings the confirmation dialog on screen; progressConfirmButton and
				// progressCloseButton both park it at y = -20 again.
				if(hit.collider.name == "clearTheProgress"){
					clearProgressConfirm.position = new Vector3(0,0,0);
				}
				
				// The secret room loads BobsRoom without changing currentLevelNumber or the
				// loading label.
				if(hit.collider.name == "levelsSecretRoom"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("BobsRoom");
				}
				// russia1 moves the camera and loads Russia1 but, unlike the numbered buttons,
				// leaves currentLevelNumber and the loading label unchanged and makes no CcClass
				// call.
				if(hit.collider.name == "russia1"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					Application.LoadLevelAsync("Russia1");
				}

				// Every level button follows one pattern: a click on the AudioSource of MapBuilds,
				// the camera moved to (14, 0, -10), currentLevelNumber set, the loading label set,
				// CcClass.post_show_inter(3,500) called, then the scene loaded asynchronously.
				// levelBuildNumberN stores N and loads FranceN; for example, levelBuildNumber7
				// stores 7 and loads France7, while level0 stores 0 and loads Level0.
				if(hit.collider.name == "level0"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 0;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("Level0");
				}

				if(hit.collider.name == "levelBuildNumber1"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 1;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France1");
				}

				if(hit.collider.name == "levelBuildNumber2"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 2;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France2");
				}

				if(hit.collider.name == "levelBuildNumber3"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 3;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France3");
				}

				if(hit.collider.name == "levelBuildNumber4"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 4;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France4");
				}

				if(hit.collider.name == "levelBuildNumber5"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 5;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France5");
				}

				if(hit.collider.name == "levelBuildNumber6"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 6;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France6");
				}

				if(hit.collider.name == "levelBuildNumber7"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 7;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France7");
				}

				if(hit.collider.name == "levelBuildNumber8"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 8;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France8");
				}

				if(hit.collider.name == "levelBuildNumber9"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 9;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France9");
				}

				if(hit.collider.name == "levelBuildNumber10"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 10;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France10");
				}

				if(hit.collider.name == "levelBuildNumber11"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 11;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France11");
				}
				if(hit.collider.name == "levelBuildNumber12"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 12;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France12");
				}
				if(hit.collider.name == "levelBuildNumber13"){
					GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(button_click);
					guiCamera.transform.position = new Vector3(14f,0f,-10f);
					GlobalGameSettings.SharedInstance.currentLevelNumber = 13;
					LoadingText.text = "加载中...";
					CcClass.post_show_inter(3,500);
					Application.LoadLevelAsync("France13");
				}
			}
		}
	
	}

	/// <summary>
	/// Input comes only from the mouse: this is true only on the frame the left button is pressed.
	/// </summary>
	bool HasInput(){
		return Input.GetMouseButtonDown(0);
	}
	
	bool InputReleased(){
		return Input.GetMouseButtonUp(0);
	}
	
	/// <summary>
	/// Screen-space position in pixels, with z = 0, which ScreenToWorldPoint then maps into the
	/// world.
	/// </summary>
	Vector3 GetInputPosition(){
		return Input.mousePosition;
	}

	/// <summary>
	/// For levels 1 to 13, a level whose entry levels[i - 1] is above 0 has its two fence objects
	/// destroyed and its building moved to its local origin; any other level's building is parked
	/// at y = -20. For example, levels[2] = 1 removes level3FenceFront and level3FenceBack and
	/// places levelBuildNumber3. levels needs at least 13 entries, or indexing throws.
	/// </summary>
	void refreshLevelBuilds(){
		for(int i=1;i<=13;i++){
			if(GlobalGameSettings.SharedInstance.levels[i-1] > 0){
				Destroy (GameObject.Find("level"+i+"FenceFront"));
				Destroy (GameObject.Find("level"+i+"FenceBack"));
				GameObject.Find("levelBuildNumber"+i).transform.localPosition = new Vector3(0f,0f,0f);
			} else{
				GameObject.Find("levelBuildNumber"+i).transform.localPosition = new Vector3(0f,-20f,0f);
			}
			
		}
	}
}
