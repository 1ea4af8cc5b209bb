/*
 * Draws the three in-game gadget slots and their tip markers from the shared GlobalGameSettings
 * slot and gadget arrays, and edits those arrays before drawing. Start first blanks all tips.
 * Then, for gadgets 2, 3 and 4, tied to levels 4, 7 and 11, it pulls the gadget out of the slots
 * while that level's saved state is below 2; when that level is the one being played, it forces
 * the gadget into the first slot through setSlot. refreshGadgetsSlots then draws the result, and
 * showTips and hideTips swap the tip sprite for whichever slots hold a given gadget.
 */
using UnityEngine;
using System.Collections.Generic;


public class IngameGadgetTopScript : MonoBehaviour {

	private SpriteRenderer gadgetSlot1, gadgetSlot2, gadgetSlot3;
	private SpriteRenderer tip1, tip2, tip3;
	public Sprite tipSprite;
	/// <summary>
	/// Index 0 is the empty sprite. Any other entry is looked up directly by the gadget number
	/// stored in a slot, so the list needs an entry for each such number.
	/// </summary>
	public List<Sprite> gadgetsSprites = new List<Sprite>();
	// Use this for initialization
	void Start () {
		gadgetSlot1 = GameObject.Find ("gadgetSlot1").GetComponent<SpriteRenderer>();
		gadgetSlot2 = GameObject.Find ("gadgetSlot2").GetComponent<SpriteRenderer>();
		gadgetSlot3 = GameObject.Find ("gadgetSlot3").GetComponent<SpriteRenderer>();

		tip1 = GameObject.Find ("tip1").GetComponent<SpriteRenderer>();
		tip2 = GameObject.Find ("tip2").GetComponent<SpriteRenderer>();
		tip3 = GameObject.Find ("tip3").GetComponent<SpriteRenderer>();

		tip1.sprite = gadgetsSprites [0];
		tip2.sprite = gadgetsSprites [0];
		tip3.sprite = gadgetsSprites [0];

		if (GlobalGameSettings.SharedInstance.levels [3] < 2 && GlobalGameSettings.SharedInstance.currentLevelNumber == 4) {
			// Example: playing level 4, with level 4 not yet at 2 and gadget 3 in the first slot.
			// removeSlot(2) changes nothing and gadgets[1] becomes 1. setSlot(2) then returns
			// gadget 3 (gadgets[2] = 1) and places 2, setting gadgets[1] back to 0.
			removeSlot (2);
			GlobalGameSettings.SharedInstance.gadgets [1] = 1;
			if (GlobalGameSettings.SharedInstance.gadgetSlots [0] != 2) {
				GlobalGameSettings.SharedInstance.gadgets [1] = 1;
				setSlot (2);
			}
		} else if (GlobalGameSettings.SharedInstance.levels [3] < 2) {
			removeSlot (2);
			GlobalGameSettings.SharedInstance.gadgets [1] = 1;
		}



		if (GlobalGameSettings.SharedInstance.levels [6] < 2 && GlobalGameSettings.SharedInstance.currentLevelNumber == 7) {
			removeSlot (3);
			GlobalGameSettings.SharedInstance.gadgets [2] = 1;
			if (GlobalGameSettings.SharedInstance.gadgetSlots [0] != 3) {
				GlobalGameSettings.SharedInstance.gadgets [2] = 1;
				setSlot (3);
			}
		} else if (GlobalGameSettings.SharedInstance.levels [6] < 2) {
			removeSlot (3);
			GlobalGameSettings.SharedInstance.gadgets [2] = 1;
		}
	

		if (GlobalGameSettings.SharedInstance.levels [10] < 2 && GlobalGameSettings.SharedInstance.currentLevelNumber == 11) {
			removeSlot (4);
			GlobalGameSettings.SharedInstance.gadgets [3] = 1;
			if (GlobalGameSettings.SharedInstance.gadgetSlots [0] != 4) {
				GlobalGameSettings.SharedInstance.gadgets [3] = 1;
				setSlot (4);
			}
		} else if (GlobalGameSettings.SharedInstance.levels [10] < 2) {
			removeSlot (4);
			GlobalGameSettings.SharedInstance.gadgets [3] = 1;
		}
			

		refreshGadgetsSlots ();
		// A negative value in slot 2 or 3 removes that slot's object from the scene;
		// refreshGadgetsSlots has already drawn it blank.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [1] < 0) {
			Destroy(GameObject.Find ("gameGadgetSlot2"));
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [2] < 0) {
			Destroy(GameObject.Find ("gameGadgetSlot3"));
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void refreshGadgetsSlots() {
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] > 0) {
			gadgetSlot1.sprite = gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[0]];
		} else {
			gadgetSlot1.sprite = gadgetsSprites[0];
			tip1.sprite = gadgetsSprites[0];
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [1] > 0) {
			gadgetSlot2.sprite = gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[1]];
		} else {
			gadgetSlot2.sprite = gadgetsSprites[0];
			tip2.sprite = gadgetsSprites[0];
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [2] > 0) {
			gadgetSlot3.sprite = gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[2]];
		} else {
			gadgetSlot3.sprite = gadgetsSprites[0];
			tip3.sprite = gadgetsSprites[0];
		}
	}

	public void showTips(int gadgetNumber) {
		// Each slot is checked on its own, so every slot holding the gadget gets the tip.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == gadgetNumber) {
			tip1.sprite = tipSprite;
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [1] == gadgetNumber) {
			tip2.sprite = tipSprite;
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [2] == gadgetNumber) {
			tip3.sprite = tipSprite;
		}
	}

	public void hideTips(int gadgetNumber) {
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == gadgetNumber) {
			tip1.sprite = gadgetsSprites[0];
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [1] == gadgetNumber) {
			tip2.sprite = gadgetsSprites[0];
		}
		if (GlobalGameSettings.SharedInstance.gadgetSlots [2] == gadgetNumber) {
			tip3.sprite = gadgetsSprites[0];
		}
	}


	private void setSlot(int gadgetNumber) {
		// Only the first slot is ever filled here. A negative first slot is left unchanged and no
		// gadget is taken.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == 0) {
			GlobalGameSettings.SharedInstance.gadgetSlots [0] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets [gadgetNumber - 1] = 0;
		} else if (GlobalGameSettings.SharedInstance.gadgetSlots [0] > 0) {
			int previousGadget = GlobalGameSettings.SharedInstance.gadgetSlots [0];
			GlobalGameSettings.SharedInstance.gadgetSlots [0] = 0;
			GlobalGameSettings.SharedInstance.gadgets [previousGadget-1] = 1;
			GlobalGameSettings.SharedInstance.gadgetSlots [0] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets [gadgetNumber - 1] = 0;
		}
	}

	private void removeSlot(int gadgetNumber) {
		// Clears only the first matching slot, checking in order 1, 2, 3, and does not touch the
		// gadgets array.
		if (GlobalGameSettings.SharedInstance.gadgetSlots [0] == gadgetNumber) {
			GlobalGameSettings.SharedInstance.gadgetSlots [0] = 0;
		}
		else if (GlobalGameSettings.SharedInstance.gadgetSlots [1] == gadgetNumber) {
			GlobalGameSettings.SharedInstance.gadgetSlots [1] = 0;
		}
		else if (GlobalGameSettings.SharedInstance.gadgetSlots [2] == gadgetNumber) {
			GlobalGameSettings.SharedInstance.gadgetSlots [2] = 0;
		}
	}
}
