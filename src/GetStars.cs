/*
 * Shows a level's earned stars in two places, reading the count from the shared GlobalGameSettings
 * instance. On the level map, Start fills up to three map star sprites from the saved star count.
 * On the result screen, startShow must be called first; after that, Update plays the three TV star
 * animations with their sounds one after another.
 */
using UnityEngine;

public class GetStars : MonoBehaviour {
	public Sprite starFull;
	public AudioClip star1, star2, star3;

	private float timer;
	public int levelNumber;
	private Spine.Unity.SkeletonAnimation star1Anim, star2Anim, star3Anim;
	string status = "wait";
	/// <summary>
	/// Delay in seconds before each TV star plays. For a 2-star result, star1 plays after 0.3 s,
	/// star2 after another 0.3 s, then the sequence stops.
	/// </summary>
	private float starShowSpeed = 0.3f;

	// Use this for initialization
	void Start () {
		timer = starShowSpeed;

		if (Application.loadedLevelName == "LevelMap") {
			// levelNumber is one-based, so it is shifted by one to index the saved arrays. Stars
			// are drawn only for levels whose saved state is at least 1.
			if (GlobalGameSettings.SharedInstance.levels [levelNumber - 1] >= 1) {
				if (GlobalGameSettings.SharedInstance.levelsStars [levelNumber - 1] > 0) {
					GameObject.Find ("mapStar1"+levelNumber).GetComponent<SpriteRenderer>().sprite= starFull;
				}
				if (GlobalGameSettings.SharedInstance.levelsStars [levelNumber - 1] > 1) {
					GameObject.Find ("mapStar2"+levelNumber).GetComponent<SpriteRenderer>().sprite= starFull;
				}
				if (GlobalGameSettings.SharedInstance.levelsStars [levelNumber - 1] > 2) {
					GameObject.Find ("mapStar3"+levelNumber).GetComponent<SpriteRenderer>().sprite= starFull;
				}
			}

		}

	}
	
	// Update is called once per frame
	void Update () {


		// Each stage advances to the next only if the level earned more stars; otherwise it falls
		// back to "wait", where Update does nothing.
		if (status == "star1") {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				timer = starShowSpeed;
				if (GlobalGameSettings.SharedInstance.currentLevelStars > 1) {
					status = "star2";
				} else {
					status = "wait";
				}
				star1Anim.AnimationName = "action";
				GetComponent<AudioSource>().PlayOneShot(star1);
			}
		}

		if (status == "star2") {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				timer = starShowSpeed;
				if (GlobalGameSettings.SharedInstance.currentLevelStars > 2) {
					status = "star3";
				}
				else {
					status = "wait";
				}
				star2Anim.AnimationName = "action";
				GetComponent<AudioSource>().PlayOneShot(star2);
			}
		}

		if (status == "star3") {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				timer = starShowSpeed;
				status = "wait";
				star3Anim.AnimationName = "action";
				GetComponent<AudioSource>().PlayOneShot(star3);
			}
		}

	}


	public void startShow() {
		star1Anim = GameObject.Find ("tvStar1").GetComponent<Spine.Unity.SkeletonAnimation> ();
		star2Anim = GameObject.Find ("tvStar2").GetComponent<Spine.Unity.SkeletonAnimation> ();
		star3Anim = GameObject.Find ("tvStar3").GetComponent<Spine.Unity.SkeletonAnimation> ();
		// With zero stars, status stays "wait" and no TV star animation or sound is touched.
		if (GlobalGameSettings.SharedInstance.currentLevelStars > 0) {
			status = "star1";
		}
	}
}
