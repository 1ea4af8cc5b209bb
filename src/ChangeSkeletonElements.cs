using UnityEngine;
using Spine.Unity;

/// <summary>
/// Puts costume parts on the hero's skeleton after its skin is set.
/// </summary>
public class ChangeSkeletonElements : MonoBehaviour {

	// Hat n is the attachment "hat"+n in the slot "hat", matching skin "skin"+n.
	public void changeHat(int hatNumber) {
		GetComponent<SkeletonAnimation>().skeleton.SetAttachment("hat", "hat" + hatNumber);
	}
}
