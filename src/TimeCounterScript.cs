using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the seconds spent in the level and shows them as minutes:seconds on its Text.
/// </summary>
public class TimeCounterScript : MonoBehaviour {

	private float levelTime = 0f;
	private Text timeText;

	void Start () {
		timeText = GetComponent<Text>();
	}

	void Update () {
		levelTime += Time.deltaTime;
		int seconds = getSeconds();
		timeText.text = seconds / 60 + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>
	/// Whole seconds counted so far.
	/// </summary>
	public int getSeconds() {
		return (int)levelTime;
	}

	/// <summary>
	/// Continues the count from the given seconds, as after a rewind.
	/// </summary>
	public void setTimer(int seconds) {
		levelTime = seconds;
	}
}
