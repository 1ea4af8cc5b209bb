using UnityEngine;
using Spine.Unity;

/// <summary>
/// Moves this object to a random local spot and replays the Spine action every 4 to 7 seconds, but
/// only while setAnim(true) is in effect.
/// </summary>
public class BlinkScript : MonoBehaviour 
{

  	private SkeletonAnimation anim;
    private float animTimer; 
    private bool showAnim = false;

	// Use this for initialization
	void Start () 
	{
		anim = GetComponent<SkeletonAnimation>();
		animTimer = Random.Range(4f, 7f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(showAnim)
		{
	        animTimer -= Time.deltaTime;
	        if (animTimer <=  0)
	        {
	            // Reset before moving so the next blink waits a fresh 4 to 7 seconds.
	            animTimer = Random.Range(4f, 7f);

	            transform.localPosition = new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(0.6f, 1.2f), 0);

	            //sets the animation to idle and then to action to make the spine add it above the 
	            //currently running animation
	            anim.AnimationName = "idle";
	            anim.AnimationName = "action";
	        }		
		}
	}

	public void setAnim(bool animset)
	{
		showAnim = animset;
	}
}
