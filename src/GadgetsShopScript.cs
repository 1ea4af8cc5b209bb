/*
 * Runs a gadget shop screen with six buyable gadgets, a belt of three slots, and buttons to buy,
 * equip and unequip. All state lives in GlobalGameSettings.SharedInstance. gadgetSlots holds, for
 * each belt slot, a gadget number 1–6, or 0 for an open empty slot, or a negative value for a slot
 * not yet bought. gadgets[n-1] is 1 when gadget n is owned and not worn, gadgetsPrice[0] is the
 * slot price, and gadgetsPrice[n] is the price of gadget n. Start caches scene objects by name and
 * applies level unlocks, Update raycasts each click and dispatches on the clicked object's name,
 * and setSlot and removeSlot change the slots. refreshGadgetsSlots then redraws everything and
 * renames each button object, so the next click lands in the branch for its new role.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Firebase;

public class GadgetsShopScript : MonoBehaviour
{
	/// <summary>
	/// Result of this frame's pointer raycast; it is set and read only inside Update.
	/// </summary>
	RaycastHit2D hit;
	
	/// <summary>
	/// -1 sets every bit, so the raycast tests all layers unless the Inspector narrows the mask.
	/// </summary>
	public LayerMask mask = -1;
	/// <summary>
	/// Indexed by gadget number: entry 0 is the blank shown for an empty or locked slot, and
	/// entries 1–6 are the icons for gadgets 1–6, as refreshGadgetsSlots reads them.
	/// </summary>
	public List<Sprite> gadgetsSprites = new List<Sprite>();
	/// <summary>
	/// Icons for the one-time new-gadget window, read in Start at indexes 0 to 3 for gadgets 1 to
	/// 4.
	/// </summary>
	public List<Sprite> newGadgetsSprites = new List<Sprite>();
	
	public Sprite slotGadget;
	public Sprite slotGadgetEmpty;
	public Sprite slotGadgetNumber1;
	public Sprite slotGadgetNumber2;
	public Sprite slotGadgetNumber3;
	public Sprite equipGadget;
	public Sprite equipGadgetDown;
	public Sprite removeGadget;
	public Sprite removeGadgetDown;
	public Sprite gadgetPlate;
	public Sprite gadgetPlateEmpty;
	public Sprite belt3;
	public Sprite newItem;
	
	Text BeltTitleText;
	Text BeltDescText;
	
	private Vector3 inputPos;
	private Camera guiCamera;
	private Vector3 mousePos;
		
	/// <summary>
	/// Per belt slot: the table picture, then the slot frame, icon and number renderers;
	/// refreshGadgetsSlots sets all of them from gadgetSlots[0..2].
	/// </summary>
	SpriteRenderer tableGadget1;	
	SpriteRenderer tableGadget2;	
	SpriteRenderer tableGadget3;	
	
	SpriteRenderer gadgetSlot1;
	SpriteRenderer gadgetSlot2;
	SpriteRenderer gadgetSlot3;
	
	SpriteRenderer slotGadget1;
	SpriteRenderer slotGadget2;
	SpriteRenderer slotGadget3;
	
	SpriteRenderer gadgetSlotNumber1;
	SpriteRenderer gadgetSlotNumber2;
	SpriteRenderer gadgetSlotNumber3;
	
	/// <summary>
	/// Remove buttons on the three belt slots; they are hidden by moving them to a local y of -20,
	/// not by deactivating them.
	/// </summary>
	Transform gadgetSlotRemove1;
	Transform gadgetSlotRemove2;
	Transform gadgetSlotRemove3;
	
	SpriteRenderer buyGadget1;
	SpriteRenderer buyGadget2;
	SpriteRenderer buyGadget3;
	SpriteRenderer buyGadget4;
	SpriteRenderer buyGadget5;
	SpriteRenderer buyGadget6;
	SpriteRenderer belt;
	SpriteRenderer gadgetPlate1;
	SpriteRenderer gadgetPlate2;
	SpriteRenderer gadgetPlate3;
	SpriteRenderer gadgetPlate4;
	SpriteRenderer gadgetPlate5;
	SpriteRenderer gadgetPlate6;
	
	/// <summary>
	/// The same objects as the buyGadget renderers, kept as GameObjects because refreshGadgetsSlots
	/// renames them to equipGadgetN or removeGadgetN and Update matches on those names. They must
	/// be found in Start, before any rename makes the original names unfindable.
	/// </summary>
	GameObject buyGadget1Button;
	GameObject buyGadget2Button;
	GameObject buyGadget3Button;
	GameObject buyGadget4Button;
	GameObject buyGadget5Button;
	GameObject buyGadget6Button;
	
	Text gadgetPriceText1;
	Text gadgetPriceText2;	
	Text gadgetPriceText3;
	Text gadgetPriceText4;
	Text gadgetPriceText5;
	Text gadgetPriceText6;
	
	Text beltPriceText;
	
	Text NewGadgetWindowText;

		
	MoneyCounterScript MoneyCounter;
	/// <summary>
	/// Points at the same MoneyCounterScript as MoneyCounter; the callbacks handed to
	/// CcClass.post_show_video in Update use this static one.
	/// </summary>
	public static MoneyCounterScript MoneyCounter2;
	
	/// <summary>
	/// One flag per gadget button, set to 1 for the button clicked this frame; refreshGadgetsSlots
	/// calls changeSpritesManual(false, true) only on flagged buttons. Update clears all six before
	/// handling each click.
	/// </summary>
	int[] gadgetButtonDown = new int[6];
	
	/// <summary>
	/// Scratch holder for the gadget number taken out of a slot, shared by Update and the swap case
	/// in setSlot.
	/// </summary>
	int gadgetNumberRemove;
	
	Transform newGadgetWindow;
	SpriteRenderer newGadgetIcon;
		
	/// <summary>
	/// Set once the first still-locked gadget, checked in the order 2, 3, 4, shows the new-item
	/// teaser plate; later locked gadgets then get their plates destroyed instead.
	/// </summary>
	bool firstGadgetNewItem = false;
		
	/// <summary>
	/// Looks up every scene object by its exact name, so a renamed object makes GetComponent run on
	/// a null result and throw. Later steps depend on this order: first prices, then a first
	/// refresh, then level unlocks that may call setSlot, then a final refresh.
	/// </summary>
	void Start()
	{
		guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		
		newGadgetWindow = GameObject.Find("newGadgetWindow").transform;
		newGadgetIcon = GameObject.Find("newGadgetIcon").GetComponent<SpriteRenderer>();
		
		tableGadget1 = GameObject.Find("tableGadget1").GetComponent<SpriteRenderer>();
		tableGadget2 = GameObject.Find("tableGadget2").GetComponent<SpriteRenderer>();
		tableGadget3 = GameObject.Find("tableGadget3").GetComponent<SpriteRenderer>();
		
		gadgetSlot1 = GameObject.Find("gadgetSlot1").GetComponent<SpriteRenderer>();
		gadgetSlot2 = GameObject.Find("gadgetSlot2").GetComponent<SpriteRenderer>();
		gadgetSlot3 = GameObject.Find("gadgetSlot3").GetComponent<SpriteRenderer>();
		
		slotGadget1 = GameObject.Find("slotGadget1").GetComponent<SpriteRenderer>();
		slotGadget2 = GameObject.Find("slotGadget2").GetComponent<SpriteRenderer>();	
		slotGadget3 = GameObject.Find("slotGadget3").GetComponent<SpriteRenderer>();
					
		gadgetSlotNumber1 = GameObject.Find("gadgetSlotNumber1").GetComponent<SpriteRenderer>();
		gadgetSlotNumber2 = GameObject.Find("gadgetSlotNumber2").GetComponent<SpriteRenderer>();	
		gadgetSlotNumber3 = GameObject.Find("gadgetSlotNumber3").GetComponent<SpriteRenderer>();
		
		gadgetSlotRemove1 = GameObject.Find("gadgetSlotRemove1").transform;
		gadgetSlotRemove2 = GameObject.Find("gadgetSlotRemove2").transform;
		gadgetSlotRemove3 = GameObject.Find("gadgetSlotRemove3").transform;
				
		buyGadget1 = GameObject.Find("buyGadget1").GetComponent<SpriteRenderer>();
		buyGadget2 = GameObject.Find("buyGadget2").GetComponent<SpriteRenderer>();
		buyGadget3 = GameObject.Find("buyGadget3").GetComponent<SpriteRenderer>();
		buyGadget4 = GameObject.Find("buyGadget4").GetComponent<SpriteRenderer>();
		BeltTitleText = GameObject.Find("BeltTitleText").GetComponent<Text>();
		BeltDescText = GameObject.Find("BeltDescText").GetComponent<Text>();
		
		belt = GameObject.Find("belt").GetComponent<SpriteRenderer>();
		gadgetPlate1 = GameObject.Find("gadgetPlate1").GetComponent<SpriteRenderer>();
		gadgetPlate2 = GameObject.Find("gadgetPlate2").GetComponent<SpriteRenderer>();
		gadgetPlate3 = GameObject.Find("gadgetPlate3").GetComponent<SpriteRenderer>();
		gadgetPlate4 = GameObject.Find("gadgetPlate4").GetComponent<SpriteRenderer>();
		gadgetPlate5 = GameObject.Find("gadgetPlate5").GetComponent<SpriteRenderer>();
		gadgetPlate6 = GameObject.Find("gadgetPlate6").GetComponent<SpriteRenderer>();
		
		buyGadget1Button = GameObject.Find("buyGadget1");
		buyGadget2Button = GameObject.Find("buyGadget2");
		buyGadget3Button = GameObject.Find("buyGadget3");
		buyGadget4Button = GameObject.Find("buyGadget4");
		buyGadget5Button = GameObject.Find("buyGadget5");
		buyGadget6Button = GameObject.Find("buyGadget6");
				
		gadgetPriceText1 = GameObject.Find("gadgetPriceText1").GetComponent<Text>();
		gadgetPriceText2 = GameObject.Find("gadgetPriceText2").GetComponent<Text>();
		gadgetPriceText3 = GameObject.Find("gadgetPriceText3").GetComponent<Text>();
		gadgetPriceText4 = GameObject.Find("gadgetPriceText4").GetComponent<Text>();
		gadgetPriceText5 = GameObject.Find("gadgetPriceText5").GetComponent<Text>();
		gadgetPriceText6 = GameObject.Find("gadgetPriceText6").GetComponent<Text>();
		
		beltPriceText = GameObject.Find("beltPriceText").GetComponent<Text>();
		NewGadgetWindowText = GameObject.Find("NewGadgetWindowText").GetComponent<Text>();
		NewGadgetWindowText.text = string.Empty;
					
		
		// Once the second slot is open (gadgetSlots[1] is 0 or higher), the slot price is reset to
		// gadgetSlotPrice.
		if (GlobalGameSettings.SharedInstance.gadgetSlots[1] >= 0) {
			GlobalGameSettings.SharedInstance.gadgetsPrice[0] = GlobalGameSettings.SharedInstance.gadgetSlotPrice;
		}
		
		// The belt price text is filled in only while the third slot is still locked.
		if (GlobalGameSettings.SharedInstance.gadgetSlots[2] < 0) {
			beltPriceText.text = GlobalGameSettings.SharedInstance.gadgetsPrice[0].ToString();
		}

		// This runs before the level checks below so that button names and sprites reflect the
		// saved state. The gadgets their setSlot calls grant are drawn by the refresh at the end.
		refreshGadgetsSlots();		
		
		MoneyCounter = GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>();
		MoneyCounter2 = GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>();	
		
		
		//details
		if (GlobalGameSettings.SharedInstance.firstOpenGadget[0] == 0)
		{
			// First visit only: the main buttons are moved out of view to y -20 and the new-gadget
			// window is moved to the origin, showing gadget 1's icon and name. The other three
			// title objects are destroyed so that only this title remains, and the flag is set to
			// 1 so the window does not appear again.
			GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
			GlobalGameSettings.SharedInstance.firstOpenGadget[0] = 1;
			newGadgetWindow.position = new Vector3(0, 0, 0);
			newGadgetIcon.sprite = newGadgetsSprites[0];
			NewGadgetWindowText.text = "钥匙";
			Destroy(GameObject.Find("photoTitle"));
			Destroy(GameObject.Find("boxTitle"));
			Destroy(GameObject.Find("shockerTitle"));
		}
		
		
		// levels[3] gates gadget 2. A value of 0 means locked, so its buy button is moved out of
		// view to y -60 and its plate shows the new-item sprite with placeholder title and
		// description texts.
		if (GlobalGameSettings.SharedInstance.levels[3] == 0)
		{
			buyGadget2Button.transform.position = new Vector3(-0.05f, -60, 0);
			gadgetPlate2.sprite = gadgetPlateEmpty;
			GameObject.Find("pgadget2").GetComponent<SpriteRenderer>().sprite = newItem;
			
			GameObject.Find("GadgetTitleText2").GetComponent<Text>().text = "新物品";
			GameObject.Find("GadgetDescText2").GetComponent<Text>().text = "还没有激活";
			
			firstGadgetNewItem = true;
		}
		else
		{
			// Gadget 2 is unlocked, so its g2textInfo text is cleared.
			GameObject.Find("g2textInfo").GetComponent<Text>().text = string.Empty;						
			
			//new window
			if (GlobalGameSettings.SharedInstance.firstOpenGadget[1] == 0)
			{
				GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget[1] = 1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[1];
				NewGadgetWindowText.text = "Instant Photo";
				Destroy(GameObject.Find("lockpickTitle"));
				Destroy(GameObject.Find("boxTitle"));
				Destroy(GameObject.Find("shockerTitle"));
				
				// On the first visit after unlocking, a levels[3] value below 2 grants gadget 2
				// for free. Its price text is cleared, it is marked owned, and setSlot places it
				// in a belt slot; the closing refresh in Start draws it.
				if (GlobalGameSettings.SharedInstance.levels[3] < 2)
				{
					gadgetPriceText2.text = string.Empty;
					GlobalGameSettings.SharedInstance.gadgets[1] = 1;
					setSlot(2);
				}
			}
		}
		
		// Gadget 3 is gated by levels[6]. When locked, it shows the teaser only if gadget 2 did
		// not; otherwise its texts are cleared and its plate is destroyed.
		if (GlobalGameSettings.SharedInstance.levels[6] == 0)
		{
			buyGadget3Button.transform.position = new Vector3(2.76f, -60, 0);
			
			if (firstGadgetNewItem == false)
			{
				gadgetPlate3.sprite = gadgetPlateEmpty;
				GameObject.Find("pgadget3").GetComponent<SpriteRenderer>().sprite = newItem;
				
				GameObject.Find("GadgetTitleText3").GetComponent<Text>().text = "新物品";
				GameObject.Find("GadgetDescText3").GetComponent<Text>().text = "还没有激活";
				
				firstGadgetNewItem = true;
			}
			else
			{
				GameObject.Find("GadgetTitleText3").GetComponent<Text>().text = string.Empty;
				GameObject.Find("GadgetDescText3").GetComponent<Text>().text = string.Empty;
				GameObject.Find("g3textInfo").GetComponent<Text>().text = string.Empty;
				Destroy(GameObject.Find("gadgetPlate3"));
			}
		}
		else
		{
			GameObject.Find("g3textInfo").GetComponent<Text>().text = string.Empty;
			
			//new window
			if (GlobalGameSettings.SharedInstance.firstOpenGadget[2] == 0)
			{
				GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget[2] = 1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[2];
				NewGadgetWindowText.text = "Box";
				Destroy(GameObject.Find("lockpickTitle"));
				Destroy(GameObject.Find("photoTitle"));
				Destroy(GameObject.Find("shockerTitle"));
				
				// Same free grant as gadget 2, driven by levels[6] and placing gadget 3.
				if (GlobalGameSettings.SharedInstance.levels[6] < 2)
				{
					gadgetPriceText3.text = string.Empty;
					GlobalGameSettings.SharedInstance.gadgets[2] = 1;
					setSlot(3);
				}
			}
		}
		
		// Gadget 4 is gated by levels[10] and also decides plate 5. When gadget 4 is locked, plate
		// 5 is destroyed in both branches; when it is unlocked, plate 5 gets the teaser.
		if (GlobalGameSettings.SharedInstance.levels[10] == 0)
		{
			buyGadget4Button.transform.position = new Vector3(-2.9f, -60, 0);
						
			if (firstGadgetNewItem == false)
			{
				gadgetPlate4.sprite = gadgetPlateEmpty;
				GameObject.Find("pgadget4").GetComponent<SpriteRenderer>().sprite = newItem;
				GameObject.Find("GadgetTitleText4").GetComponent<Text>().text = "新物品";
				GameObject.Find("GadgetDescText4").GetComponent<Text>().text = "还没有激活";
				
				firstGadgetNewItem = true;
				
				GameObject.Find("g5textInfo").GetComponent<Text>().text = string.Empty;
				Destroy(GameObject.Find("gadgetPlate5"));
			}
			else
			{
				GameObject.Find("GadgetTitleText4").GetComponent<Text>().text = string.Empty;
				GameObject.Find("GadgetDescText4").GetComponent<Text>().text = string.Empty;
				GameObject.Find("g4textInfo").GetComponent<Text>().text = string.Empty;
				Destroy(GameObject.Find("gadgetPlate4"));
				
				GameObject.Find("GadgetTitleText5").GetComponent<Text>().text = string.Empty;
				GameObject.Find("GadgetDescText5").GetComponent<Text>().text = string.Empty;
				GameObject.Find("g5textInfo").GetComponent<Text>().text = string.Empty;
				Destroy(GameObject.Find("gadgetPlate5"));

			}
		}
		else
		{
			GameObject.Find("g4textInfo").GetComponent<Text>().text = string.Empty;
			
			//new window
			if (GlobalGameSettings.SharedInstance.firstOpenGadget[3] == 0)
			{
				GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
				GlobalGameSettings.SharedInstance.firstOpenGadget[3] = 1;
				newGadgetWindow.position = new Vector3(0, 0, 0);
				newGadgetIcon.sprite = newGadgetsSprites[3];
				NewGadgetWindowText.text = "Stun gun";
				Destroy(GameObject.Find("lockpickTitle"));
				Destroy(GameObject.Find("photoTitle"));
				Destroy(GameObject.Find("boxTitle"));
				
				// Same free grant as gadget 2, driven by levels[10] and placing gadget 4.
				if (GlobalGameSettings.SharedInstance.levels[10] < 2)
				{
					gadgetPriceText4.text = string.Empty;
					GlobalGameSettings.SharedInstance.gadgets[3] = 1;
					setSlot(4);
				}
			}
			
			// With gadget 4 unlocked, plate 5 gets the new-item teaser whatever firstGadgetNewItem
			// holds.
			gadgetPlate5.sprite = gadgetPlateEmpty;
			GameObject.Find("pgadget5").GetComponent<SpriteRenderer>().sprite = newItem;
			GameObject.Find("GadgetTitleText5").GetComponent<Text>().text = "新物品";
			GameObject.Find("GadgetDescText5").GetComponent<Text>().text = "还没有激活";
		}
		
		// Plate 6 is destroyed on every path through Start.
		Destroy(GameObject.Find("gadgetPlate6"));
		refreshGadgetsSlots();
	}	

	/// <summary>
	/// Runs every frame, converting the pointer to world space and raycasting. On a frame where a
	/// click hits a collider, it resets the press flags, runs every name check below against the
	/// hit object, and redraws once at the end. Each gadget has its own if chain, and inside a
	/// chain buy, remove and equip exclude each other. Because the rename happens in the closing
	/// refresh, a button's new role takes effect on the next click.
	/// </summary>
	void Update()
	{

		CcClass.CreateInstance();
		
		// Pressing M adds 5000 to totalMoney and shows the new total.
		if (Input.GetKeyDown(KeyCode.M))
		{
			GlobalGameSettings.SharedInstance.totalMoney += 5000;
			MoneyCounter.showScore(GlobalGameSettings.SharedInstance.totalMoney);
		}
		
		mousePos = GetInputPosition();
		// mousePos has z 0, so the z is forced to 0 afterwards to put the point on the 2D plane of
		// the colliders.
		inputPos = guiCamera.ScreenToWorldPoint(mousePos);
        inputPos.z = 0;
        // With a zero direction, the cast reports a collider that contains the point itself,
        // filtered by mask.
        hit = Physics2D.Raycast(inputPos, new Vector2(0,0), 1.5f, mask);
		
		if (HasInput() && hit.collider!=null) {
			
			clearButtonGadgetsDown();
						
			// Buying a belt slot opens slot 2 first and then slot 3, by changing -1 to 0. The
			// money check is strict: with totalMoney 500 and a price of 500, 500 - 500 = 0 fails
			// and the else path runs instead.
			if (hit.collider.name == "buySlot")
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[0] > 0)
				{
					if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == -1)
					{
						GlobalGameSettings.SharedInstance.gadgetSlots[1] = 0;
					}
					else
					if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == -1)
					{
						GlobalGameSettings.SharedInstance.gadgetSlots[2] = 0;
						beltPriceText.text = string.Empty;
	
					}
					
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice[0];											
					MoneyCounter.refreshTotalMoney();					

					// If slot 3 is still locked after this purchase, the price is reset from
					// gadgetSlotPrice and shown again; once slot 3 opens, its text was already
					// cleared above.
					if (GlobalGameSettings.SharedInstance.gadgetSlots[2] < 0)
					{
						GlobalGameSettings.SharedInstance.gadgetsPrice[0] = GlobalGameSettings.SharedInstance.gadgetSlotPrice;
						
						beltPriceText.text = GlobalGameSettings.SharedInstance.gadgetsPrice[0].ToString();
						
					}
				}
				else
				{

					Debug.Log("GadgetsShopScript1");
					// When the money check fails, CcClass.post_show_video receives a callback that
					// adds 300 to totalMoney and refreshes the static counter, along with the
					// value 500. Every buy button repeats this pattern.
					CcClass.post_show_video(()=> {
					                      	GlobalGameSettings.SharedInstance.totalMoney += 300;
					                      	MoneyCounter2.refreshTotalMoney();

					                      }, 500);
					
				}
			}
			
			
			// Buying gadget 1 costs gadgetsPrice[1] (gadget n always uses index n) and equips it
			// at once. gadgets[0] is set to 1 and then back to 0 by setSlot, staying at 1 only if
			// setSlot finds no slot.
			if (hit.collider.name == "buyGadget1")
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[1] > 0)
				{
					gadgetPriceText1.text = string.Empty;
					GlobalGameSettings.SharedInstance.gadgets[0] = 1;	
					
					setSlot(1);

					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice[1];
					MoneyCounter.refreshTotalMoney();
				}
				else
				{	
					Debug.Log("GadgetsShopScript2");
					CcClass.post_show_video(()=> {
					                      	GlobalGameSettings.SharedInstance.totalMoney += 300;
					                      	MoneyCounter2.refreshTotalMoney();

					                      }, 500);					
				}
				
				// Marks button 1 as pressed so the refresh swaps its sprites; this happens on both
				// the paid path and the video path.
				gadgetButtonDown[0] = 1;
				
			}
			else
			if (hit.collider.name == "removeGadget1")
			{					
				// Unequipping frees the slot holding gadget 1 and marks the gadget as owned but
				// not worn, so the refresh shows the equip button.
				removeSlot(1);
				
				GlobalGameSettings.SharedInstance.gadgets[0] = 1;	
				gadgetButtonDown[0] = 1;
			}
			else
			if (hit.collider.name == "equipGadget1")
			{					
				// The equipGadget1 name is given only while gadgets[0] is 1, so no charge applies
				// here; setSlot may push out the gadget in slot 1.
				setSlot(1);
				gadgetButtonDown[0] = 1;
			}
			
			// Gadgets 2 to 6 repeat gadget 1's buy, remove and equip logic with their own indexes:
			// button n reads gadgetsPrice[n], gadgets[n-1] and gadgetButtonDown[n-1].
			if (hit.collider.name == "buyGadget2")
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[2] > 0)
				{
					gadgetPriceText2.text = string.Empty;
					GlobalGameSettings.SharedInstance.gadgets[1] = 1;
					
					setSlot(2);
					
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice[2];
					MoneyCounter.refreshTotalMoney();
				}
				else
				{	
					Debug.Log("GadgetsShopScript3");
					CcClass.post_show_video(()=> {
					                      	GlobalGameSettings.SharedInstance.totalMoney += 300;
					                      	MoneyCounter2.refreshTotalMoney();

					                      }, 500);
					
				}
				
				gadgetButtonDown[1] = 1;
			}
			else
			if (hit.collider.name == "removeGadget2")
			{					
				removeSlot(2);
				
				GlobalGameSettings.SharedInstance.gadgets[1] = 1;
				gadgetButtonDown[1] = 1;
			}
			else
			if (hit.collider.name == "equipGadget2")
			{				
				setSlot(2);
				gadgetButtonDown[1] = 1;
			}
			
			if (hit.collider.name == "buyGadget3")
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[3] > 0)
				{
					gadgetPriceText3.text = string.Empty;
					GlobalGameSettings.SharedInstance.gadgets[2] = 1;
					
					setSlot(3);
					
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice[3];
					MoneyCounter.refreshTotalMoney();
				}
				else
				{	
					Debug.Log("GadgetsShopScript4");
					CcClass.post_show_video(()=> {
					                      	GlobalGameSettings.SharedInstance.totalMoney += 300;
					                      	MoneyCounter2.refreshTotalMoney();

					                      }, 500);
					
				}
				
				gadgetButtonDown[2] = 1;
			}
			else
			if (hit.collider.name == "removeGadget3")
			{					
				removeSlot(3);
				
				GlobalGameSettings.SharedInstance.gadgets[2] = 1;
				gadgetButtonDown[2] = 1;
			}
			else
			if (hit.collider.name == "equipGadget3")
			{				
				setSlot(3);
				gadgetButtonDown[2] = 1;
			}

			
			if (hit.collider.name == "buyGadget4")
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[4] > 0)
				{
					gadgetPriceText4.text = string.Empty;
					GlobalGameSettings.SharedInstance.gadgets[3] = 1;
					
					setSlot(4);
					
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice[4];
					MoneyCounter.refreshTotalMoney();
				}
				else
				{	
					Debug.Log("GadgetsShopScript5");
					CcClass.post_show_video(()=> {
					                      	GlobalGameSettings.SharedInstance.totalMoney += 300;
					                      	MoneyCounter2.refreshTotalMoney();

					                      }, 500);
					
				}
				
				gadgetButtonDown[3] = 1;
			}
			else
			if (hit.collider.name == "removeGadget4")
			{					
				removeSlot(4);
				
				GlobalGameSettings.SharedInstance.gadgets[3] = 1;
				gadgetButtonDown[3] = 1;
			}
			else
			if (hit.collider.name == "equipGadget4")
			{				
				setSlot(4);
				gadgetButtonDown[3] = 1;
			}
			
			
			if (hit.collider.name == "buyGadget5")
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[5] > 0)
				{
					gadgetPriceText5.text = string.Empty;
					GlobalGameSettings.SharedInstance.gadgets[4] = 1;
					
					setSlot(5);
					
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice[5];
					MoneyCounter.refreshTotalMoney();
				}
				else
				{	
					Debug.Log("GadgetsShopScript6");
					CcClass.post_show_video(()=> {
					                      	GlobalGameSettings.SharedInstance.totalMoney += 300;
					                      	MoneyCounter2.refreshTotalMoney();

					                      }, 500);
					
				}
				
				gadgetButtonDown[4] = 1;
			}
			else
			if (hit.collider.name == "removeGadget5")
			{					
				removeSlot(5);
				
				GlobalGameSettings.SharedInstance.gadgets[4] = 1;
				gadgetButtonDown[4] = 1;
			}
			else
			if (hit.collider.name == "equipGadget5")
			{				
				setSlot(5);
				gadgetButtonDown[4] = 1;
			}
			
			if (hit.collider.name == "buyGadget6")
			{
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[6] > 0)
				{
					gadgetPriceText6.text = string.Empty;
					GlobalGameSettings.SharedInstance.gadgets[5] = 1;
					
					setSlot(6);
					
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.gadgetsPrice[6];
					MoneyCounter.refreshTotalMoney();
				}
				else
				{	
					Debug.Log("GadgetsShopScript7");
					CcClass.post_show_video(()=> {
					                      	GlobalGameSettings.SharedInstance.totalMoney += 300;
					                      	MoneyCounter2.refreshTotalMoney();

					                      }, 500);
					
				}
				
				gadgetButtonDown[5] = 1;
			}
			else
			if (hit.collider.name == "removeGadget6")
			{					
				removeSlot(6);
				
				GlobalGameSettings.SharedInstance.gadgets[5] = 1;
				gadgetButtonDown[5] = 1;
			}
			else
			if (hit.collider.name == "equipGadget6")
			{				
				setSlot(6);
				gadgetButtonDown[5] = 1;
			}
			
			
			// Each belt remove button reads which gadget its slot holds, frees that slot and marks
			// the gadget as not worn. A slot value of 1–6 maps to gadgets index 0–5, hence the -1.
			if (hit.collider.name == "gadgetSlotRemove1")
			{
				gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots[0];
				
				removeSlot(gadgetNumberRemove);
								
				GlobalGameSettings.SharedInstance.gadgets[gadgetNumberRemove-1] = 1;
			}
			if (hit.collider.name == "gadgetSlotRemove2")
			{	
				gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots[1];
				
				removeSlot(gadgetNumberRemove);	
				
				GlobalGameSettings.SharedInstance.gadgets[gadgetNumberRemove-1] = 1;
				// The slot 2 and slot 3 handlers also call playClick on that button's
				// ButtonScript.
				gadgetSlotRemove2.GetComponent<ButtonScript>().playClick();	
			}
			if (hit.collider.name == "gadgetSlotRemove3")
			{				
				gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots[2];
				
				removeSlot(gadgetNumberRemove);
				
				GlobalGameSettings.SharedInstance.gadgets[gadgetNumberRemove-1] = 1;				
				gadgetSlotRemove3.GetComponent<ButtonScript>().playClick();	
			}
						

			// A single redraw per click, after all branches have run, so button names change only
			// once dispatch is over.
			refreshGadgetsSlots();
						
		}				
	}

	/// <summary>
	/// Puts gadgetNumber (1–6) into the first slot whose value is 0, checking slots 1, 2, 3 in
	/// order, and sets gadgets[gadgetNumber-1] to 0; negative (locked) slots are skipped. If no
	/// slot is 0 and slot 1 holds a gadget, that gadget is swapped out. For example, slots {2, -1,
	/// -1} with setSlot(4) become {4, -1, -1}, with gadgets[1] = 1 and gadgets[3] = 0. In any other
	/// case nothing changes. It does not redraw; callers run refreshGadgetsSlots.
	/// </summary>
	void setSlot(int gadgetNumber) {
		if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == 0) //cell 1 active
		{
			GlobalGameSettings.SharedInstance.gadgetSlots[0] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets[gadgetNumber-1] = 0;
		}
		else
		if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == 0) //cell 2	active
		{
			GlobalGameSettings.SharedInstance.gadgetSlots[1] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets[gadgetNumber-1] = 0;
		}
		else
		if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == 0) //cell 3 active
		{
			GlobalGameSettings.SharedInstance.gadgetSlots[2] = gadgetNumber;
			GlobalGameSettings.SharedInstance.gadgets[gadgetNumber-1] = 0;
		}
		else //all slots active and they are full
		{
			if (GlobalGameSettings.SharedInstance.gadgetSlots[0] > 0)
			{
				gadgetNumberRemove = GlobalGameSettings.SharedInstance.gadgetSlots[0];
				
				removeSlot(gadgetNumberRemove);
								
				GlobalGameSettings.SharedInstance.gadgets[gadgetNumberRemove-1] = 1;
				
				GlobalGameSettings.SharedInstance.gadgetSlots[0] = gadgetNumber;
				GlobalGameSettings.SharedInstance.gadgets[gadgetNumber-1] = 0;
			}
		}
	}
	
	/// <summary>
	/// Sets to 0 only the first slot, in order 1, 2, 3, that holds gadgetNumber, leaving it open
	/// but empty; with no match nothing changes. It never touches gadgets, so callers mark the
	/// gadget as not worn themselves.
	/// </summary>
	void removeSlot(int gadgetNumber) {
		if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == gadgetNumber)
		{
			GlobalGameSettings.SharedInstance.gadgetSlots[0] = 0;
		}
		else
		if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == gadgetNumber)
		{
			GlobalGameSettings.SharedInstance.gadgetSlots[1] = 0;
		}
		else
		if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == gadgetNumber)
		{
			GlobalGameSettings.SharedInstance.gadgetSlots[2] = 0;
		}
	}
	
	void clearButtonGadgetsDown()
	{
		for (int i=0; i<6; i++)
		{
			gadgetButtonDown[i] = 0;
		}		
	}
	
	/// <summary>
	/// Redraws from shared state in three passes. First, owned unworn gadgets get equip sprites and
	/// the equipGadgetN name. Next, each belt slot is drawn as holding, open or locked. Last, any
	/// gadget found in a slot gets remove sprites and the removeGadgetN name, so this last pass
	/// wins. Prices are then shown only for buttons still named buyGadgetN, and nothing here
	/// renames a button back to buyGadgetN.
	/// </summary>
	void refreshGadgetsSlots()
	{
			if (GlobalGameSettings.SharedInstance.gadgets[0] == 1)
			{
				buyGadget1Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
				buyGadget1Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
				
				if (gadgetButtonDown[0] == 1)
				{
					buyGadget1Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget1Button.name = ("equipGadget1");
			}
		
			if (GlobalGameSettings.SharedInstance.gadgets[1] == 1)
			{
				buyGadget2Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
				buyGadget2Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
				
				if (gadgetButtonDown[1] == 1)
				{
					buyGadget2Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget2Button.name = ("equipGadget2");
			}
			if (GlobalGameSettings.SharedInstance.gadgets[2] == 1)
			{
				buyGadget3Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
				buyGadget3Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
				
				if (gadgetButtonDown[2] == 1)
				{
					buyGadget3Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget3Button.name = ("equipGadget3");
			}
			
			if (GlobalGameSettings.SharedInstance.gadgets[3] == 1)
			{
				buyGadget4Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
				buyGadget4Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
				
				if (gadgetButtonDown[3] == 1)
				{
					buyGadget4Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget4Button.name = ("equipGadget4");
			}
			
			if (GlobalGameSettings.SharedInstance.gadgets[4] == 1)
			{
				buyGadget5Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
				buyGadget5Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
				
				if (gadgetButtonDown[4] == 1)
				{
					buyGadget5Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget5Button.name = ("equipGadget5");
			}
			
			if (GlobalGameSettings.SharedInstance.gadgets[5] == 1)
			{
				buyGadget6Button.GetComponent<ButtonScript>().buttonUpSprite = equipGadget;
				buyGadget6Button.GetComponent<ButtonScript>().buttonDownSprite = equipGadgetDown;
				
				if (gadgetButtonDown[5] == 1)
				{
					buyGadget6Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget6Button.name = ("equipGadget6");
			}
				
			
		//slot 1
		
		if (GlobalGameSettings.SharedInstance.gadgetSlots[0] > 0)
		{
			// A positive value is a gadget number, used directly as the gadgetsSprites index; the
			// slot's remove button is brought into view at local (0.3, 0.28).
			tableGadget1.sprite = gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[0]];
			gadgetSlot1.sprite = slotGadget;
			
			slotGadget1.sprite = tableGadget1.sprite;
			
			gadgetSlotNumber1.sprite = slotGadgetNumber1;
			
			gadgetSlotRemove1.localPosition = new Vector3(0.3f, 0.28f, 0);
		}
		else	
		{
			// A value of 0 is an open empty slot: the frame and number are shown with the blank
			// icon, and the remove button is hidden at y -20. Any negative value is a locked slot:
			// the empty frame and a blank number are shown.
			tableGadget1.sprite = gadgetsSprites[0];	
			
			if (GlobalGameSettings.SharedInstance.gadgetSlots[0] == 0)
			{	
				gadgetSlot1.sprite = slotGadget;	
				slotGadget1.sprite = tableGadget1.sprite;
				gadgetSlotNumber1.sprite = slotGadgetNumber1;
				
				gadgetSlotRemove1.localPosition = new Vector3(0.3f, -20, 0);	
			}
			else
			{
				gadgetSlot1.sprite = slotGadgetEmpty;
				slotGadget1.sprite = gadgetsSprites[0];
				gadgetSlotNumber1.sprite = gadgetsSprites[0];	
				gadgetSlotRemove1.localPosition = new Vector3(0.3f, -20, 0);					
			}
		}
		
		//slot 2
		
		if (GlobalGameSettings.SharedInstance.gadgetSlots[1] > 0)
		{
			tableGadget2.sprite = gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[1]];
			gadgetSlot2.sprite = slotGadget;
			
			slotGadget2.sprite = tableGadget2.sprite;
			
			gadgetSlotNumber2.sprite = slotGadgetNumber2;
			
			gadgetSlotRemove2.localPosition = new Vector3(0.3f, 0.28f, 0);
			
			// Once slot 2 is open or filled, the belt picture switches to belt3 and its title text
			// is set.
			belt.sprite = belt3;
			BeltTitleText.text = "特殊的腰带";
		}
		else	
		{
			tableGadget2.sprite = gadgetsSprites[0];	
			
			if (GlobalGameSettings.SharedInstance.gadgetSlots[1] == 0)
			{	
				gadgetSlot2.sprite = slotGadget;	
				slotGadget2.sprite = tableGadget2.sprite;
				gadgetSlotNumber2.sprite = slotGadgetNumber2;
				
				gadgetSlotRemove2.localPosition = new Vector3(0.3f, -20, 0);	
				
				belt.sprite = belt3;
				BeltTitleText.text = "特殊的腰带";
			}
			else
			{
				gadgetSlot2.sprite = slotGadgetEmpty;
				slotGadget2.sprite = gadgetsSprites[0];
				gadgetSlotNumber2.sprite = gadgetsSprites[0];	
				gadgetSlotRemove2.localPosition = new Vector3(0.3f, -20, 0);					
			}
		}
		
		//slot 3
		
		if (GlobalGameSettings.SharedInstance.gadgetSlots[2] > 0)
		{
			tableGadget3.sprite = gadgetsSprites[GlobalGameSettings.SharedInstance.gadgetSlots[2]];
			gadgetSlot3.sprite = slotGadget;
			
			slotGadget3.sprite = tableGadget3.sprite;
			
			gadgetSlotNumber3.sprite = slotGadgetNumber3;
			
			gadgetSlotRemove3.localPosition = new Vector3(0.3f, 0.28f, 0);
			
			// Once slot 3 is open or filled, every slot is bought, so the belt offer is moved out
			// of view and its texts are cleared.
			belt.transform.localPosition = new Vector3(1.9f, -20, 0);
			BeltTitleText.text = string.Empty;
			BeltDescText.text = string.Empty;
		}
		else		
		{
			tableGadget3.sprite = gadgetsSprites[0];	
			
			if (GlobalGameSettings.SharedInstance.gadgetSlots[2] == 0)
			{	
				gadgetSlot3.sprite = slotGadget;	
				slotGadget3.sprite = tableGadget3.sprite;
				gadgetSlotNumber3.sprite = slotGadgetNumber3;
				gadgetSlotRemove3.localPosition = new Vector3(0.3f, -20, 0);	
				
				belt.transform.localPosition = new Vector3(1.9f, -20, 0);
				BeltTitleText.text = string.Empty;
				BeltDescText.text = string.Empty;
			}
			else
			{
				gadgetSlot3.sprite = slotGadgetEmpty;
				slotGadget3.sprite = gadgetsSprites[0];
				gadgetSlotNumber3.sprite = gadgetsSprites[0];	
				gadgetSlotRemove3.localPosition = new Vector3(0.3f, -20, 0);					
			}
		}
		
		
		// Checks all three slots; a gadget number found in any of them turns that gadget's button
		// into a remove button.
		for (int i=0; i<3; i++)
		{
			if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 1)
			{
				buyGadget1Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget1Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				
				if (gadgetButtonDown[0] == 1)
				{
					buyGadget1Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget1Button.name = ("removeGadget1");
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 2)
			{
				buyGadget2Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget2Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				
				if (gadgetButtonDown[1] == 1)
				{
					buyGadget2Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget2Button.name = ("removeGadget2");
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 3)
			{
				buyGadget3Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget3Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				
				if (gadgetButtonDown[2] == 1)
				{
					buyGadget3Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget3Button.name = ("removeGadget3");
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 4)
			{
				buyGadget4Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget4Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				
				if (gadgetButtonDown[3] == 1)
				{
					buyGadget4Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget4Button.name = ("removeGadget4");
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 5)
			{
				buyGadget5Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget5Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				
				if (gadgetButtonDown[4] == 1)
				{
					buyGadget5Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget5Button.name = ("removeGadget5");
			}
			if (GlobalGameSettings.SharedInstance.gadgetSlots[i] == 6)
			{
				buyGadget6Button.GetComponent<ButtonScript>().buttonUpSprite = removeGadget;
				buyGadget6Button.GetComponent<ButtonScript>().buttonDownSprite = removeGadgetDown;
				
				if (gadgetButtonDown[5] == 1)
				{
					buyGadget6Button.GetComponent<ButtonScript>().changeSpritesManual(false, true);
				}
				
				buyGadget6Button.name = ("removeGadget6");
			}
		}
		
		// A price appears only while the button still has its buy name. Gadgets 2–4 also need
		// their levels value above 0, so locked gadgets show no price, and gadgets 5 and 6 get no
		// price text here.
		if (buyGadget1Button.name == ("buyGadget1"))
		{
			gadgetPriceText1.text = GlobalGameSettings.SharedInstance.gadgetsPrice[1].ToString();
		}
		if (buyGadget2Button.name == ("buyGadget2"))
		{		
			if (GlobalGameSettings.SharedInstance.levels[3] > 0)
			{
				gadgetPriceText2.text = GlobalGameSettings.SharedInstance.gadgetsPrice[2].ToString();
			}
		}
		if (buyGadget3Button.name == ("buyGadget3"))
		{
			if (GlobalGameSettings.SharedInstance.levels[6] > 0)
			{
				gadgetPriceText3.text = GlobalGameSettings.SharedInstance.gadgetsPrice[3].ToString();
			}
		}
		if (buyGadget4Button.name == ("buyGadget4"))
		{
			if (GlobalGameSettings.SharedInstance.levels[10] > 0)
			{
				gadgetPriceText4.text = GlobalGameSettings.SharedInstance.gadgetsPrice[4].ToString();
			}
		}			
	}	
	
	/// <summary>
	/// Only the frame in which the primary button goes down counts, so holding it down does not
	/// repeat a purchase.
	/// </summary>
	bool HasInput(){
       return Input.GetMouseButtonDown(0);
    }
 
    bool InputReleased(){
        return Input.GetMouseButtonUp(0);
    }
 
    Vector3 GetInputPosition(){
        return Input.mousePosition;
    }		
}
