using UnityEngine;

/// <summary>
/// A scientist (tagged Robot) that Bob knocks out with a kick; a rewind brings him back.
/// </summary>
public class ScientistScript : MonoBehaviour {

	public EnemiesSensorScript sensor;
	private Spine.Unity.SkeletonAnimation scientistAnim;
	private BobScript bob;
	private bool knockedOut = false;

	void Start () {
		scientistAnim = GetComponent<Spine.Unity.SkeletonAnimation>();
		bob = GameObject.Find("BobHero").GetComponent<BobScript>();
	}

	void Update () {
		if (!knockedOut && sensor.bobHere && bob.bobKick) {
			// Recorded with the tag before it is cleared, so the rewind finds this scientist.
			bob.interactWithEnemy(name, tag);
			knockedOut = true;
			tag = "Untagged";
			scientistAnim.loop = false;
			scientistAnim.AnimationName = "anim_disable";
		}
	}

	public void resurrectScientist() {
		knockedOut = false;
		tag = "Robot";
		scientistAnim.loop = true;
		scientistAnim.AnimationName = "anim_idle";
	}
}
