using UnityEngine;

/// <summary>
/// A stair (or a door between floors), paired with its exit on the other floor, as a lift is.
/// </summary>
public class StairsScript : MonoBehaviour {

	//выход на другом этаже
	public Transform exitStair;
	//Кто-то идет по лестнице
	public bool isBusy = false;
	//Направление движения боба (куда он ушел от лестницы)
	public string whereBobToGo = "left";
	//Направление выхода
	public string whereToExit = "left";

	public void setBusy(bool busy) {
		// Both ends of the stair share the flag, so nobody enters from the other floor meanwhile.
		isBusy = busy;
		exitStair.GetComponent<StairsScript>().isBusy = busy;
	}
}
