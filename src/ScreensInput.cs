using UnityEngine;

/// <summary>
/// The level's own input on LevelObjects: the pause button, the mobile taps (walk cross, up
/// button, gadget slots), the music, and what follows a capture (a rewind or the fail scene).
/// </summary>
public class ScreensInput : MonoBehaviour {
	private RaycastHit2D hit;
	public LayerMask mask = -1;
	private Vector3 inputPos;
	private Camera guiCamera;
	private Vector3 mousePos;

	public bool gamePaused;
	public bool isCrossShow;

	public AudioClip gameMusic;
	public AudioClip alarmMusic;
	public AudioClip rewindMusic;
	private AudioSource music;

	// Seconds of the busted animation and sound before the rewind or the fail scene.
	public float gameoverDelay = 2.0f;
	private float gameoverTimer;

	private BobScript bob;
	private CrossScript cross;

	void Start () {
		guiCamera = GameObject.Find ("MainCamera").GetComponent<Camera> ();
		bob = GameObject.Find ("BobHero").GetComponent<BobScript> ();
		cross = GameObject.Find ("Cross").GetComponent<CrossScript> ();
		music = GetComponent<AudioSource> ();
		// A level starts in play; a capture in the level left before leaves gameover set.
		GlobalGameSettings.SharedInstance.gameover = false;
		gameoverTimer = gameoverDelay;
		PlayMusic (gameMusic);
	}

	void Update () {
		// BobScript shows the capture on the first frame of gameover; the delay lets it play out.
		if (GlobalGameSettings.SharedInstance.gameover) {
			gameoverTimer -= Time.deltaTime;
			if (gameoverTimer <= 0) {
				gameoverTimer = gameoverDelay;
				// Once the alarm was raised, the level goes back to the alarm door, which the rewind
				// closes again; gameover is cleared first, or BobScript catches Bob again when the
				// rewind ends. BobScript removes RewindScreen after the first rewind: one a level.
				if (GlobalGameSettings.SharedInstance.levelAlertDoorIsOpen && GameObject.Find ("RewindScreen") != null) {
					GlobalGameSettings.SharedInstance.gameover = false;
					GlobalGameSettings.SharedInstance.levelAlertDoorIsOpen = false;
					bob.startRewind ();
				} else {
					bob.restoreUsedGadgets ();
					Application.LoadLevelAsync ("LevelFail");
				}
			}
		}

		mousePos = GetInputPosition();
		inputPos = guiCamera.ScreenToWorldPoint(mousePos);
		inputPos.z = 0;
		hit = Physics2D.Raycast(inputPos, new Vector2(0, 0), 1.5f, mask);

		if (HasInput()) {
			string hitName = hit.collider != null ? hit.collider.name : "";
			if (hitName == "pauseButton") {
				gamePaused = !gamePaused;
			} else if (GlobalGameSettings.SharedInstance.mobileControl && !gamePaused) {
				if (hitName == "mobileUp") {
					bob.upKey = true;
				} else if (hitName.StartsWith ("gameGadgetSlot")) {
					// Slots gameGadgetSlot1..3 are gadgetSlots[0..2], as keys 1..3 in BobScript.
					int slot = int.Parse (hitName.Substring (14)) - 1;
					if (bob.currentAction == "bobStay" || bob.currentAction == "bobInShadow" || bob.currentAction == "umbrella" && GlobalGameSettings.SharedInstance.gadgetSlots[slot] == 6) {
						bob.useGadgetInSlot (slot);
					}
				} else if (!bob.isBusy) {
					cross.showCross (inputPos);
				}
			}
		}
	}

	public void ChangeGameMusic () {
		PlayMusic (alarmMusic);
	}

	public void SetRewindMusic () {
		PlayMusic (rewindMusic);
	}

	// The rewind puts the level back to before the alarm, so its game music plays again.
	public void ReturnOriginalMusic () {
		PlayMusic (gameMusic);
	}

	void PlayMusic (AudioClip clip) {
		music.clip = clip;
		music.Play ();
	}

	#region Input
	// Input testing

	bool HasInput(){
		return Input.GetMouseButtonDown(0);
	}

	Vector3 GetInputPosition(){
		return Input.mousePosition;
	}
	#endregion
}
