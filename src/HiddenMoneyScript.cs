/*
 * Only stores moneyAmount; its Start and Update do nothing.
 */
using UnityEngine;

public class HiddenMoneyScript : MonoBehaviour {

	public int moneyAmount;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
