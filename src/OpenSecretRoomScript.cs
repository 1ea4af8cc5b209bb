/*
 * Controls the secret room entry on the map, which stays parked at y = -20 until levels[0] is
 * above 0. The first time that holds, a saved flag is set and two pairs of fences are animated
 * away in two stages before the entry is shown at y = 0.6; on later loads the fences are destroyed
 * and the entry shown at once. buildStatus strings form a state machine. Update reacts to a start
 * state by switching to a waiting state and launching coroutines, and the coroutines set the next
 * start state when they finish.
 */
using UnityEngine;
using System.Collections;

public class OpenSecretRoomScript : MonoBehaviour {
	/// <summary>
	/// The inspector value is used only in the waiting-state name; Update sets it to 3 when the
	/// animation begins.
	/// </summary>
	public int fencesKol;
	private Transform frontFence1;
	private Transform frontFence2;
	private Transform backFence1;
	private Transform backFence2;
	public string buildStatus = "close";
	private int qFences;
	/// <summary>
	/// Seconds each fence stage takes.
	/// </summary>
	private float openSpeed = 0.5f;

	void Start () {
		qFences = fencesKol;
		frontFence1 = GameObject.Find("secretRoomFenceFront1").transform;
		frontFence2 = GameObject.Find("secretRoomFenceFront2").transform;
		backFence1 = GameObject.Find("secretRoomFenceBack1").transform;
		backFence2 = GameObject.Find("secretRoomFenceBack2").transform;
		
		// Parked off-screen first; only the open branches bring it back.
		GameObject.Find("levelsSecretRoom").transform.localPosition = new Vector3(0f,-20f,0f);
		
		if(GlobalGameSettings.SharedInstance.levels[0] > 0){
			if(GlobalGameSettings.SharedInstance.firstOpenSecretRoom == 0){
				GlobalGameSettings.SharedInstance.firstOpenSecretRoom = 1;
				// Saved so that later loads take the open branch and skip the animation.
				GlobalGameSettings.SharedInstance.saveParam("bob4_firstOpenSecretRoom",1);
				buildStatus = "startRemoveFences2";
			} else{
				buildStatus = "open";
				
				Destroy (frontFence1.gameObject);
				Destroy (frontFence2.gameObject);
				Destroy (backFence1.gameObject);
				Destroy (backFence2.gameObject);
				
				GameObject.Find("levelsSecretRoom").transform.localPosition = new Vector3(0f,0.6f,0f);
			}
		} else{
			buildStatus = "close";
		}
	}
	
	// Update is called once per frame
	void Update () {
		// fencesKol is set to 3 because each stage runs two coroutines, and each one decrements it
		// once when it finishes. After the first stage it goes from 3 to 1, giving
		// startRemoveFences1; after the second it goes from 1 to -1, giving startRemoveFences-1.
		// Both coroutines of a stage advance by the same deltaTime, so they finish in the same
		// frame and Update sees only the later status.
		if(buildStatus == "startRemoveFences2"){
			// Changing the status first keeps this branch from running again while the coroutines
			// play.
			buildStatus = "removeFence"+fencesKol;
			fencesKol = 3;
			StartCoroutine(MoveElementByY(frontFence2, 0.44f, openSpeed, 0.0f));
			StartCoroutine(MoveElementByY(backFence2, 0.44f, openSpeed, 0.0f));
		}
		if(buildStatus == "startRemoveFences1"){
			buildStatus = "removeLastFence";
			Destroy(frontFence2.gameObject);
			Destroy(backFence2.gameObject);
			
			StartCoroutine(RemoveLastFence(frontFence1, 0.44f, openSpeed, 0.0f));
			StartCoroutine(RemoveLastFence(backFence1, 0.44f, openSpeed, 0.0f));
		}
		if(buildStatus == "startRemoveFences-1"){
			buildStatus = "open";
			Destroy(frontFence1.gameObject);
			Destroy(backFence1.gameObject);
			
			GameObject.Find("levelsSecretRoom").transform.localPosition = new Vector3(0f,0.6f,0f);
		
		}
		
	}
	
	//Start delay function followeed by moving object
	IEnumerator MoveElementByY(Transform element, float moveAmmount, float time, float delay)
	{	
		yield return new WaitForSeconds(delay); 
		
		var i= 0.0f;
		var rate= 1.0f/time;
		var SpawnPos = element.localPosition; 
		var EndPos = SpawnPos; EndPos.y -= moveAmmount;
		
		// rate = 1 / time, so with openSpeed 0.5, i grows by twice deltaTime each frame and the
		// loop lasts about half a second; Lerp clamps i above 1. Alpha drops by 0.015 per frame,
		// not per second.
		while(i < 1.0)
		{
			i += Time.deltaTime * rate;
			element.localPosition = Vector3.Lerp(SpawnPos, EndPos, i);
			element.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f, element.GetComponent<SpriteRenderer>().color.a - 0.015f);
			yield return 0;
		}
		fencesKol--;
		buildStatus = "startRemoveFences"+fencesKol;
		
	}

	IEnumerator RemoveLastFence(Transform element, float moveAmmount, float time, float delay)
	{	
		yield return new WaitForSeconds(delay); 
		
		var i= 0.0f;
		var rate= 1.0f/time;
		var SpawnPos = element.localPosition; 
		var EndPos = SpawnPos; EndPos.y -= moveAmmount;
		
		while(i < 1.0)
		{
			i += Time.deltaTime * rate;
			// This loop only fades the fence, by 0.025 per frame; the object is destroyed when
			// Update reaches startRemoveFences-1.
			element.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f, element.GetComponent<SpriteRenderer>().color.a - 0.025f);
			yield return 0;
		}
		fencesKol--;
		buildStatus = "startRemoveFences"+fencesKol;
		
	}
}
