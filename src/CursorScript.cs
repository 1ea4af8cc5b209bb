using UnityEngine;

public class CursorScript : MonoBehaviour
{
	/// <summary>
	/// Holds the name of the object the cursor trigger touches, or "none".
	/// </summary>
	public string objectNearCursor;

    // Start is called before the first frame update
    void Start()
    {
        objectNearCursor = "none";
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay2D(Collider2D coll) {
    	objectNearCursor = coll.gameObject.name;
    }

    /// <summary>
    /// Any exit resets to "none", even if another collider is still overlapping.
    /// </summary>
    private void OnTriggerExit2D(Collider2D coll) {
    	objectNearCursor = "none";
    }
}
