using UnityEngine;

/// <summary>
/// Holds a camera reference set in the Inspector; both lifecycle methods are empty.
/// </summary>
public class CameraPlaceScript : MonoBehaviour 
{
	public GameObject camera;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
