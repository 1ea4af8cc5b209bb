using UnityEngine;

/// <summary>
/// Shows in the hero's room the trophies kept in storage: each "franceTropy&lt;id&gt;Full" object
/// is visible only while its id is in trophiesInStorage.
/// </summary>
public class TrophyInRoomScript : MonoBehaviour {

	void Start () {
		refreshTrophiesInStorage();
	}

	public void refreshTrophiesInStorage() {
		for (int id = 1; id < 14; id++) {
			bool inStorage = false;
			for (int i = 0; i < 12; i++) {
				if (GlobalGameSettings.SharedInstance.trophiesInStorage[i] == id) {
					inStorage = true;
				}
			}
			// Hidden by alpha, not deactivated, since the trophy shop still finds these objects
			// by name for their sprites.
			if (inStorage) {
				GameObject.Find("franceTropy" + id + "Full").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
			} else {
				GameObject.Find("franceTropy" + id + "Full").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
			}
		}
	}
}
