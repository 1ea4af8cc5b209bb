using UnityEngine;

/// <summary>
/// The score TV of the level-complete screen, with a MoneyCounterScript and a GetStars on the same
/// object: it counts up the level's money and shows its stars.
/// </summary>
public class TVScoreScript : MonoBehaviour {

	/// <summary>
	/// Set right after Instantiate to show the money at once instead of counting it up.
	/// </summary>
	public bool showTotal = false;
	private float showTimer = 0.5f;
	private bool scoreShown = false;

	void Update () {
		// Runs after the counter's own Start, which would clear a score given earlier.
		if (!scoreShown) {
			showTimer -= Time.deltaTime;
			if (showTotal || showTimer <= 0) {
				scoreShown = true;
				if (showTotal) {
					GetComponent<MoneyCounterScript>().showScore(GlobalGameSettings.SharedInstance.levelMoney);
				} else {
					GetComponent<MoneyCounterScript>().setScore(GlobalGameSettings.SharedInstance.levelMoney);
				}
				GetComponent<GetStars>().startShow();
			}
		}
	}
}
