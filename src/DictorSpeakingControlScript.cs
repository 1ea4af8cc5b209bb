/*
 * Plays a newsreader animation that switches between speaking and pausing for random lengths of
 * time. After 7.5 seconds it spawns the TVScore resource once and destroys the TVBack object.
 */
using UnityEngine;

public class DictorSpeakingControlScript : MonoBehaviour
{
	private Animator anim;

	private GameObject tvBack;
	
	private float speakTimer = 2.5f;
	private float delayTimer = 0.5f;
	private float commonTimer = 7.5f;

	private string currentStatus = "stop"; //"speak"

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        tvBack = GameObject.Find("TVBack");
    }

    // Update is called once per frame
    void Update()
    {
    	commonTimer -= Time.deltaTime;
    	if (commonTimer <= 0) {
    		// Setting the timer to infinity stops it from reaching zero again, so the spawn and
    		// destroy run only once.
    		commonTimer = Mathf.Infinity;
    		Instantiate(Resources.Load("TVScore"), new Vector3(-0.3f,1.3f,0), transform.rotation);
    		Destroy(tvBack);
    	}

    	if (currentStatus == "stop") {
    		delayTimer -= Time.deltaTime;
    		if (delayTimer <= 0) {
    			// The next pause length is chosen here, before the speaking phase starts.
    			delayTimer = Random.Range(0.6f, 1.2f);
    			anim.SetBool("startSpeak", true);
    			anim.SetBool("speak", true);
    			currentStatus = "speak";
    		}
    	}

    	if (currentStatus == "speak") {
    		speakTimer -= Time.deltaTime;
    		if (speakTimer <= 0) {
    			speakTimer = Random.Range(1.5f, 3.0f);
    			anim.SetBool("speak", false);
    			currentStatus = "stop";
    		}
    	}
    }

    void startSpeak() {
    	    // Resets the flag that Update set to true at the start of each speaking phase.
    	    anim.SetBool("startSpeak", false);
    }
}
