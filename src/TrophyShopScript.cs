/*
 * Runs a trophy screen that moves trophy ids between a 12-position storage array and three
 * showcase slots, both kept in GlobalGameSettings.SharedInstance, and lets the player buy the
 * second and third slots. Showcase slots hold a trophy id above 0, 0 when bought but empty, and a
 * negative value when not bought. Update turns each left click into a 2D raycast and acts on the
 * hit collider's name: storage and showcase taps set currentSelectedTrophy and open the card,
 * while the card button, remove buttons and buy buttons change the shared arrays or money. After
 * every hit the refresh methods redraw the button, room view, showcase, card and storage from
 * those arrays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TrophyShopScript : MonoBehaviour {

	public Sprite storageSlot; //images in storage
	public Sprite storageSlotSelected; //images in storage that in expositon
	public Sprite showcaseSlotSelected; //slot that is selected
	public Sprite showcaseSlot; //default showcase slot
	public Sprite showcaseSlotEmpty; //creating showcase slot
	
	/// <summary>
	/// Indexed by trophy id, with entry 0 as the blank sprite used wherever a slot or the card
	/// shows no trophy, so each id in use needs an entry here and in the two lists below.
	/// </summary>
	public List<Sprite> trophiesSprites = new List<Sprite>();
	public List<string> trophyNames = new List<string>();
	public List<string> trophyDescs = new List<string>();
	/// <summary>
	/// Per-day storage income text per trophy id, with id 0 blank; it is kept in step with
	/// trophyStorageMoneyInt, which refreshTrophiesInStorage adds up.
	/// </summary>
	private string[] trophyStorageMoney = new string[]{"", "50", "55", "65", "70", "75", "80", "85", "90", "95", "100", "105", "110", "115"};
	/// <summary>
	/// Numeric per-day income per trophy id; the 14 entries cover ids 0 to 13, and id 0 adds
	/// nothing.
	/// </summary>
	private int[] trophyStorageMoneyInt = new int[]{0, 50, 55, 65, 70, 75, 80, 85, 90, 95, 100, 105, 110, 115};

	private SpriteRenderer storageSlot1, storageSlot2, storageSlot3, storageSlot4, storageSlot5, storageSlot6, storageSlot7, storageSlot8, storageSlot9, storageSlot10, storageSlot11, storageSlot12;
	private SpriteRenderer showcaseSlot1, showcaseSlot2, showcaseSlot3; //showcase images
	private SpriteRenderer showcaseSlotSelected1, showcaseSlotSelected2, showcaseSlotSelected3; //show for selected trophy - disable previous one
	private SpriteRenderer showcaseTrophySlot1, showcaseTrophySlot2, showcaseTrophySlot3; //trophies inside of showcase
	/// <summary>
	/// Buy buttons for slots 2 and 3; refreshShowcase hides them by moving them to y -20.
	/// </summary>
	private Transform buyTrophySlot2, buyTrophySlot3;
	public Sprite podium1, podium2, podium3;
	private SpriteRenderer trophyPodium1, trophyPodium2, trophyPodium3; //sprites of podiums
	private SpriteRenderer trophyOnPodium1, trophyOnPodium2, trophyOnPodium3; //sprites of trophies on podiums
	private Transform Podiums;
	/// <summary>
	/// Room view of the stored trophies, refreshed after every tap in Update.
	/// </summary>
	private TrophyInRoomScript trophiesInRoom;
	private GameObject toExposition;
	private ButtonScript toExpositionButton;
	private Transform trophySlotRemove1, trophySlotRemove2, trophySlotRemove3;

	private RaycastHit2D hit;
	public LayerMask mask = ~0; 
	private Vector3 inputPos;
	private Camera guiCamera;
	private Vector3 mousePos;

	private SpriteRenderer selectedTrophy; //sprite of selected trophy
	/// <summary>
	/// Id of the trophy whose card is open, 0 for none; every refresh method reads it, and it is
	/// reset to 0 whenever the card closes.
	/// </summary>
	public int currentSelectedTrophy;
	private Text trophyName, trophyDesc; //texts with name and description of selected trophy
	private Text trophyMoneyInStorage; //text that shows additional money from trophy
	private Text storageMoney; //total sum of money from trophies in storage
	private Text tmis1, tmis2; //sliding text after text that showing addtional money from trophy
	/// <summary>
	/// Daily income of all stored trophies, recomputed by each refreshTrophiesInStorage call; Start
	/// reads it only after that call has run.
	/// </summary>
	private int sumForDayBonus = 0;

	private Text trophySlotPriceText2, trophySlotPriceText3;

	private UniversalCounterScript StorageMoneyCounter;
	private Transform selectedTrophyCard;

	// Use this for initialization
	void Start () {
		// Every reference is looked up by scene object name, so a missing or renamed object makes
		// the chained GetComponent call throw.
		guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		selectedTrophy = GameObject.Find("selectedTrophy").GetComponent<SpriteRenderer>();
		// Entry 0 is the blank sprite, so the card starts out showing no trophy.
		selectedTrophy.sprite = trophiesSprites[0];

		showcaseSlot1 = GameObject.Find("showcaseSlot1").GetComponent<SpriteRenderer>();
		showcaseSlot2 = GameObject.Find("showcaseSlot2").GetComponent<SpriteRenderer>();
		showcaseSlot3 = GameObject.Find("showcaseSlot3").GetComponent<SpriteRenderer>();
		showcaseTrophySlot1 = GameObject.Find("showcaseTrophySlot1").GetComponent<SpriteRenderer>();
		showcaseTrophySlot2 = GameObject.Find("showcaseTrophySlot2").GetComponent<SpriteRenderer>();
		showcaseTrophySlot3 = GameObject.Find("showcaseTrophySlot3").GetComponent<SpriteRenderer>();
		showcaseSlotSelected1 = GameObject.Find("showcaseSlotSelected1").GetComponent<SpriteRenderer>();
		showcaseSlotSelected2 = GameObject.Find("showcaseSlotSelected2").GetComponent<SpriteRenderer>();
		showcaseSlotSelected3 = GameObject.Find("showcaseSlotSelected3").GetComponent<SpriteRenderer>();
		buyTrophySlot2 = GameObject.Find("buyTrophySlot2").transform;
		buyTrophySlot3 = GameObject.Find("buyTrophySlot3").transform;
		trophyOnPodium1 = GameObject.Find("trophyOnPodium1").GetComponent<SpriteRenderer>();
		trophyOnPodium2 = GameObject.Find("trophyOnPodium2").GetComponent<SpriteRenderer>();
		trophyOnPodium3 = GameObject.Find("trophyOnPodium3").GetComponent<SpriteRenderer>();
		trophyPodium1 = GameObject.Find("trophyPodium1").GetComponent<SpriteRenderer>();
		trophyPodium2 = GameObject.Find("trophyPodium2").GetComponent<SpriteRenderer>();
		trophyPodium3 = GameObject.Find("trophyPodium3").GetComponent<SpriteRenderer>();
		Podiums = GameObject.Find("Podiums").transform;
		trophiesInRoom = GameObject.Find("Trophies").GetComponent<TrophyInRoomScript>();
		toExposition = GameObject.Find ("toExposition");
		toExpositionButton = toExposition.GetComponent<ButtonScript>();
		trophySlotRemove1 = GameObject.Find ("trophySlotRemove1").transform;
		trophySlotRemove2 = GameObject.Find ("trophySlotRemove2").transform;
		trophySlotRemove3 = GameObject.Find ("trophySlotRemove3").transform;

		trophyName = GameObject.Find ("trophyName").GetComponent<Text>();
		trophyDesc = GameObject.Find ("trophyDesc").GetComponent<Text>();
		trophyMoneyInStorage = GameObject.Find ("trophyMoneyInStorage").GetComponent<Text>();
		storageMoney = GameObject.Find ("storageMoney").GetComponent<Text>();
		tmis1 = GameObject.Find ("tmis1").GetComponent<Text>();
		tmis2 = GameObject.Find ("tmis2").GetComponent<Text>();

		trophySlotPriceText2 = GameObject.Find ("trophySlotPriceText2").GetComponent<Text>();
		trophySlotPriceText3 = GameObject.Find ("trophySlotPriceText3").GetComponent<Text>();

		// Only one price label is filled: slot 2's while slot 2 is unbought, otherwise slot 3's
		// while slot 3 is unbought; buying slot 2 in Update then fills slot 3's label.
		if (GlobalGameSettings.SharedInstance.trophySlots[1] < 0){
			trophySlotPriceText2.text = GlobalGameSettings.SharedInstance.trophySlotPrice2.ToString();
		} else if (GlobalGameSettings.SharedInstance.trophySlots[2] < 0) {
			trophySlotPriceText3.text = GlobalGameSettings.SharedInstance.trophySlotPrice3.ToString();
		}

		selectedTrophyCard = GameObject.Find ("selectedTrophyCard").transform;

		// This must run before the daily bonus check below, because it is what computes
		// sumForDayBonus.
		refreshTrophiesInStorage();
		refreshShowcase();

		StorageMoneyCounter = GameObject.Find ("StorageMoneyCounter").GetComponent<UniversalCounterScript>();
		clearShowcaseSlotsSelect();
		currentSelectedTrophy = 0;

		// When isOneDayLeft returns true, the storage income just summed is shown on the counter
		// and stored as the daily money bonus.
		if (GlobalGameSettings.SharedInstance.isOneDayLeft() == true){
			StorageMoneyCounter.showScore(sumForDayBonus);
			GlobalGameSettings.SharedInstance.dailyMoneyBonus = sumForDayBonus;
		}
	}

	// Update is called once per frame
	void Update () {
		mousePos = GetInputPosition();
		inputPos = guiCamera.ScreenToWorldPoint (mousePos);
		inputPos.z = 0f;
		// Casts from the tapped world point against the mask layers, which default to every layer;
		// with a zero direction the cast does not travel, so the hit is a collider under that
		// point.
		hit = Physics2D.Raycast( inputPos, new Vector2( 0f, 0f ), 1.5f, mask );
		// A click that hits no collider closes an open card: the selection resets to 0 and the
		// card moves to y -20, the off-screen position this script uses to hide objects.
		if (HasInput() && currentSelectedTrophy != 0 && hit.collider == null){ //closing card of trophy, if player tapped somewhere else
			currentSelectedTrophy = 0;
			selectedTrophyCard.localPosition = new Vector3(-1.87f, -20f, 0f);
			clearShowcaseSlotsSelect();
			refreshShowcase();
			refreshSelectedTrophy();
		}

		InputReleased();
		// Each branch below compares the hit collider's name, so scene object names and the name
		// set by changeExpositionButton decide which action runs.
		if (HasInput () && hit.collider != null){
			// Storage taps select whatever id sits at that position; an empty position gives 0,
			// which hides the card further down.
			if (hit.collider.name == "slotTrophy1"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[0];
			}
			if (hit.collider.name == "slotTrophy2"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[1];
			}
			if (hit.collider.name == "slotTrophy3"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[2];
			}
			if (hit.collider.name == "slotTrophy4"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[3];
			}
			if (hit.collider.name == "slotTrophy5"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[4];
			}
			if (hit.collider.name == "slotTrophy6"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[5];
			}
			if (hit.collider.name == "slotTrophy7"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[6];
			}
			if (hit.collider.name == "slotTrophy8"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[7];
			}
			if (hit.collider.name == "slotTrophy9"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[8];
			}
			if (hit.collider.name == "slotTrophy10"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[9];
			}
			if (hit.collider.name == "slotTrophy11"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[10];
			}
			if (hit.collider.name == "slotTrophy12"){
				clearShowcaseSlotsSelect();
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophiesInStorage[11];
			}
			// Slot 1 is highlighted only when it holds a trophy, but its value is copied either
			// way; refreshSelectedTrophy later turns a negative value into 0.
			if (hit.collider.name == "showcaseSlot1"){
				if (GlobalGameSettings.SharedInstance.trophySlots[0] > 0){
					clearShowcaseSlotsSelect();
					showcaseSlotSelected1.sprite = showcaseSlotSelected;
				}
				currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophySlots[0];
			}
			// Slots 2 and 3 select their trophy only when they hold one; otherwise the selection
			// is cleared.
			if (hit.collider.name == "showcaseSlot2"){
				if (GlobalGameSettings.SharedInstance.trophySlots[1] > 0){
					clearShowcaseSlotsSelect();
					showcaseSlotSelected2.sprite = showcaseSlotSelected;
					currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophySlots[1];
				}else{
					currentSelectedTrophy = 0;
				}
			}
			if (hit.collider.name == "showcaseSlot3"){
				if (GlobalGameSettings.SharedInstance.trophySlots[2] > 0){
					clearShowcaseSlotsSelect();
					showcaseSlotSelected3.sprite = showcaseSlotSelected;
					currentSelectedTrophy = GlobalGameSettings.SharedInstance.trophySlots[2];
				}else{
					currentSelectedTrophy = 0;
				}
			}
			// The card follows the selection: it sits on screen at y -1.18 for a trophy and off
			// screen at y -20 for none.
			if (currentSelectedTrophy == 0){
				clearShowcaseSlotsSelect();
				selectedTrophyCard.localPosition = new Vector3(-1.87f, -20f, 0f);
			}else{
				selectedTrophyCard.localPosition = new Vector3(-1.87f, -1.18f, 0f);
			}
			// Money must exceed the price: with totalMoney 500 and a price of 500 the difference
			// is 0, so the else branch runs. Buying sets the slot to 0 (bought and empty), passes
			// the price label on to slot 3 and brings slot 3's buy button on screen.
			if (hit.collider.name == "buyTrophySlot2"){
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.trophySlotPrice2 > 0){
					GlobalGameSettings.SharedInstance.trophySlots[1] = 0;
					trophySlotPriceText2.text = string.Empty;
					trophySlotPriceText3.text = GlobalGameSettings.SharedInstance.trophySlotPrice3.ToString();
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.trophySlotPrice2;
					GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>().showScore(GlobalGameSettings.SharedInstance.totalMoney);
					buyTrophySlot3.localPosition = new Vector3(-0.5f, 1.2f, 0f);
				}
				else {
					Debug.Log("TrophyShopScript1");
					// The callback given here adds 300 to totalMoney and refreshes the money
					// counter through GadgetsShopScript.MoneyCounter2.
					CcClass.post_show_video(() => {
						GlobalGameSettings.SharedInstance.totalMoney += 300;
						GadgetsShopScript.MoneyCounter2.refreshTotalMoney();
					}, 500);
				}
			}
			// Same money rule as slot 2; once slot 3 is set to 0, refreshShowcase switches to the
			// three-podium layout and hides both buy buttons.
			if (hit.collider.name == "buyTrophySlot3"){
				if (GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.trophySlotPrice3 > 0){
					GlobalGameSettings.SharedInstance.trophySlots[2] = 0;
					trophySlotPriceText3.text = string.Empty;
					GlobalGameSettings.SharedInstance.totalMoney -= GlobalGameSettings.SharedInstance.trophySlotPrice3;
					GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>().showScore(GlobalGameSettings.SharedInstance.totalMoney);
				}
				else {
					Debug.Log("TrophyShopScript2");
					CcClass.post_show_video(() => {
						GlobalGameSettings.SharedInstance.totalMoney += 300;
						GadgetsShopScript.MoneyCounter2.refreshTotalMoney();
					}, 500);
				}
			}

			// The card button is named toExposition only after refreshExpositionButton found the
			// selected id in storage, so this branch handles stored trophies.
			if (hit.collider.name == "toExposition"){
				if (currentSelectedTrophy != 0){
					var expAdded = true;
					clearShowcaseSlotsSelect();
					// The trophy goes into the first slot equal to 0; unbought slots are negative
					// and never match, so they count as busy.
					if (GlobalGameSettings.SharedInstance.trophySlots[0] == 0){
						showcaseSlotSelected1.sprite = showcaseSlotSelected;
						GlobalGameSettings.SharedInstance.trophySlots[0] = currentSelectedTrophy;
					}else if (GlobalGameSettings.SharedInstance.trophySlots[1] == 0){
						showcaseSlotSelected2.sprite = showcaseSlotSelected;
						GlobalGameSettings.SharedInstance.trophySlots[1] = currentSelectedTrophy;
					}else if (GlobalGameSettings.SharedInstance.trophySlots[2] == 0){
						showcaseSlotSelected3.sprite = showcaseSlotSelected;
						GlobalGameSettings.SharedInstance.trophySlots[2] = currentSelectedTrophy;
					}else{ //all slots busy
						expAdded = false;
					}
					if (expAdded){ //trophy added to exp, delete from storage
						// Only the first storage position holding this id is cleared, which leaves
						// a gap for refreshTrophiesInStorage to close.
						for (int i = 1; i < 13; i++){
							if (GlobalGameSettings.SharedInstance.trophiesInStorage[i-1] == currentSelectedTrophy){
								GlobalGameSettings.SharedInstance.trophiesInStorage[i-1] = 0;
								break;
							}
						}
					}
					
					// With no empty slot, the selected trophy swaps with the first slot that holds
					// a trophy. For example, with storage [4,7,...] and slots [2,5,-1], selecting
					// 7 gives storage [4,2,...] and slots [7,5,-1].
					if (!expAdded){ //if exposition is full, change trophies
						if (GlobalGameSettings.SharedInstance.trophySlots[0] > 0){ //try slot1
							var trophyInSlot = GlobalGameSettings.SharedInstance.trophySlots[0];
							replaceTrophyInSlot(currentSelectedTrophy, trophyInSlot);
							showcaseSlotSelected1.sprite = showcaseSlotSelected;
							GlobalGameSettings.SharedInstance.trophySlots[0] = currentSelectedTrophy;
						}else if (GlobalGameSettings.SharedInstance.trophySlots[1] > 0){ //slot2
							var trophyInSlot = GlobalGameSettings.SharedInstance.trophySlots[1];
							replaceTrophyInSlot(currentSelectedTrophy, trophyInSlot);
							showcaseSlotSelected2.sprite = showcaseSlotSelected;
							GlobalGameSettings.SharedInstance.trophySlots[1] = currentSelectedTrophy;
						}else if (GlobalGameSettings.SharedInstance.trophySlots[2] > 0){ //slot3;
							var trophyInSlot = GlobalGameSettings.SharedInstance.trophySlots[2];
							replaceTrophyInSlot(currentSelectedTrophy, trophyInSlot);
							showcaseSlotSelected3.sprite = showcaseSlotSelected;
							GlobalGameSettings.SharedInstance.trophySlots[2] = currentSelectedTrophy;
						}
					}
				}
			}
			//*************************************************** back to storage
			var trophyToStorage = 0;
			// Moving a trophy back is allowed only while CheckFullTrophiesInStorage returns true;
			// the slots are searched from 3 down to 1 for the selected id.
			if (hit.collider.name == "toStorage" && GlobalGameSettings.SharedInstance.CheckFullTrophiesInStorage() == true){
				if (GlobalGameSettings.SharedInstance.trophySlots[2] ==  currentSelectedTrophy){
					trophyToStorage = GlobalGameSettings.SharedInstance.trophySlots[2];
					GlobalGameSettings.SharedInstance.trophySlots[2] = 0;
				}else if (GlobalGameSettings.SharedInstance.trophySlots[1] == currentSelectedTrophy){
					trophyToStorage = GlobalGameSettings.SharedInstance.trophySlots[1];
					GlobalGameSettings.SharedInstance.trophySlots[1] = 0;
				}else if (GlobalGameSettings.SharedInstance.trophySlots[0] == currentSelectedTrophy){
					trophyToStorage = GlobalGameSettings.SharedInstance.trophySlots[0];
					GlobalGameSettings.SharedInstance.trophySlots[0] = 0;
				}
			}
			// The remove buttons take a slot's content directly, whatever is selected;
			// refreshShowcase places them on screen only for slots that hold a trophy.
			if (hit.collider.name == "trophySlotRemove1"){
				trophyToStorage = GlobalGameSettings.SharedInstance.trophySlots[0];
				GlobalGameSettings.SharedInstance.trophySlots[0] = 0;
			}
			if (hit.collider.name == "trophySlotRemove2"){
				trophyToStorage = GlobalGameSettings.SharedInstance.trophySlots[1];
				GlobalGameSettings.SharedInstance.trophySlots[1] = 0;
			}
			if (hit.collider.name == "trophySlotRemove3"){
				trophyToStorage = GlobalGameSettings.SharedInstance.trophySlots[2];
				GlobalGameSettings.SharedInstance.trophySlots[2] = 0;
				hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
			}
			// The returned id goes into the first storage position equal to 0.
			if (trophyToStorage > 0){ //any trophy was moved to storage
				for (int i = 1; i < 13; i++){
					if (GlobalGameSettings.SharedInstance.trophiesInStorage[i-1] == 0){
						GlobalGameSettings.SharedInstance.trophiesInStorage[i-1] = trophyToStorage;
						break;
					}
				}
			}

			// trophiesInRoom (the room view) is refreshed before this script's own storage
			// refresh, which is the step that packs the array.
			refreshExpositionButton();
			trophiesInRoom.refreshTrophiesInStorage();
			// The showcase and card redraw from the updated slots and selection, and the storage
			// refresh comes last so it also recomputes sumForDayBonus.
			refreshShowcase();
			refreshSelectedTrophy();
			refreshTrophiesInStorage();

		}

	}
//*******************************************************************************************************************
	void changeExpositionButton(string buttonName){
		// Renaming the GameObject is what switches the action, because Update matches taps on this
		// collider by its current name.
		toExposition.name = buttonName;
		if (buttonName == "toExposition"){
			toExpositionButton.notClickable = false;
			toExpositionButton.changeSpritesManual(false, true);
		}else if (buttonName == "toStorage"){
			// As toStorage, the button is clickable only while CheckFullTrophiesInStorage returns
			// true, the same test the toStorage branch in Update applies.
			if (GlobalGameSettings.SharedInstance.CheckFullTrophiesInStorage() == true){
				toExpositionButton.notClickable = false;
			}else{
				toExpositionButton.notClickable = true;
			}
			toExpositionButton.changeSpritesManual(true, true);

		}
	}

	void clearShowcaseSlotsSelect(){
		// Setting the blank entry 0 hides all three highlights.
		showcaseSlotSelected1.sprite = trophiesSprites[0];
		showcaseSlotSelected2.sprite = trophiesSprites[0];
		showcaseSlotSelected3.sprite = trophiesSprites[0];
	}

	/// <summary>
	/// Redraws each slot from its value (above 0 shows the trophy, 0 shows the bought frame,
	/// negative shows showcaseSlotEmpty), then lays out the podiums by how many slots are bought.
	/// </summary>
	void refreshShowcase(){
		if (GlobalGameSettings.SharedInstance.trophySlots[0] > 0){ //slot1
			showcaseTrophySlot1.sprite = trophiesSprites[GlobalGameSettings.SharedInstance.trophySlots[0]];
			// The podium picture is copied from a scene object named franceTropy, then the id,
			// then Full, so id 3 reads franceTropy3Full; every id that can sit in a slot needs
			// such an object.
			trophyOnPodium1.sprite = GameObject.Find("franceTropy"+GlobalGameSettings.SharedInstance.trophySlots[0]+"Full").GetComponent<SpriteRenderer>().sprite;
			showcaseSlot1.sprite = showcaseSlot;
			// The remove button is shown at y 0.8 only while CheckFullTrophiesInStorage returns
			// true, the same condition for moving a trophy back.
			if (GlobalGameSettings.SharedInstance.CheckFullTrophiesInStorage()){
				trophySlotRemove1.localPosition = new Vector3(0.4f, 0.8f, 0f);
			}else{
				trophySlotRemove1.localPosition = new Vector3(0.4f, -20f, 0f);
			}
		}else{ //показ пьедестала без трофея
			trophySlotRemove1.localPosition = new Vector3(0.4f, -20f, 0f);
			showcaseTrophySlot1.sprite = trophiesSprites[0];
			trophyOnPodium1.sprite = trophiesSprites[0];
			if (GlobalGameSettings.SharedInstance.trophySlots[0] == 0){ //покупка слота1
				showcaseSlot1.sprite = showcaseSlot;
			}else{ //слот1 не куплен
				showcaseSlot1.sprite = showcaseSlotEmpty;
			}
		}
		if (GlobalGameSettings.SharedInstance.trophySlots[1] > 0){ //slot2
			showcaseTrophySlot2.sprite = trophiesSprites[GlobalGameSettings.SharedInstance.trophySlots[1]];
			trophyOnPodium2.sprite = GameObject.Find("franceTropy"+GlobalGameSettings.SharedInstance.trophySlots[1]+"Full").GetComponent<SpriteRenderer>().sprite;
			showcaseSlot2.sprite = showcaseSlot;
			if (GlobalGameSettings.SharedInstance.CheckFullTrophiesInStorage()){
				trophySlotRemove2.localPosition = new Vector3(0.4f, 0.8f, 0f);
			}else{
				trophySlotRemove2.localPosition = new Vector3(0.4f, -20f, 0f);
			}
		}else{
			trophySlotRemove2.localPosition = new Vector3(0.4f, -20f, 0f);
			showcaseTrophySlot2.sprite = trophiesSprites[0];
			trophyOnPodium2.sprite = trophiesSprites[0];
			if (GlobalGameSettings.SharedInstance.trophySlots[1] == 0){ //покупка слота2
				showcaseSlot2.sprite = showcaseSlot;
			}else{
				showcaseSlot2.sprite = showcaseSlotEmpty;
			}
		}
		if (GlobalGameSettings.SharedInstance.trophySlots[2] > 0){ //slot3
			showcaseTrophySlot3.sprite = trophiesSprites[GlobalGameSettings.SharedInstance.trophySlots[2]];
			trophyOnPodium3.sprite = GameObject.Find("franceTropy"+GlobalGameSettings.SharedInstance.trophySlots[2]+"Full").GetComponent<SpriteRenderer>().sprite;
			showcaseSlot3.sprite = showcaseSlot;
			if (GlobalGameSettings.SharedInstance.CheckFullTrophiesInStorage()){
				trophySlotRemove3.localPosition = new Vector3(0.4f, 0.8f, 0f);
			}else{
				trophySlotRemove3.localPosition = new Vector3(0.4f, -20f, 0f);
			}
		}else{
			trophySlotRemove3.localPosition = new Vector3(0.4f, -20f, 0f);
			showcaseTrophySlot3.sprite = trophiesSprites[0];
			trophyOnPodium3.sprite = trophiesSprites[0];
			if (GlobalGameSettings.SharedInstance.trophySlots[2] == 0){ //покупка слота3
				showcaseSlot3.sprite = showcaseSlot;
			}else{
				showcaseSlot3.sprite = showcaseSlotEmpty;
			}
			// While slot 2 is unbought, slot 3 is drawn blank and its buy button stays off screen,
			// so slot 3 can only be bought after slot 2.
			if (GlobalGameSettings.SharedInstance.trophySlots[1] < 0){ //слот3 не куплен, а слот2 не куплен
				trophySlotRemove3.localPosition = new Vector3(0.4f, -20f, 0f);
				showcaseTrophySlot3.sprite = trophiesSprites[0];
				showcaseSlot3.sprite = trophiesSprites[0];
				buyTrophySlot3.localPosition = new Vector3(-0.5f, -20f, 0f);
			}
		}
		 //задать расположение подиумов
		if (GlobalGameSettings.SharedInstance.trophySlots[2] >= 0){
			// Slot 3 bought: three podium3 sprites with Podiums at x 0, and both buy buttons
			// hidden.
			trophyPodium1.sprite = podium3;
			trophyPodium2.sprite = podium3;
			trophyPodium3.sprite = podium3;
			Podiums.position = new Vector3 (0f, 0f, 0f);
			buyTrophySlot2.localPosition = new Vector3(-1.9f, -20f, 0f);
			buyTrophySlot3.localPosition = new Vector3(-0.5f, -20f, 0f);
		}else if (GlobalGameSettings.SharedInstance.trophySlots[1] >= 0){
			// Only slot 2 bought: two podiums shifted to x 0.6, and slot 2's buy button hidden;
			// slot 3's button keeps its current position.
			trophyPodium1.sprite = podium2;
			trophyPodium2.sprite = podium2;
			trophyPodium3.sprite = trophiesSprites[0];
			Podiums.position = new Vector3 (0.6f, 0f, 0f);
			buyTrophySlot2.localPosition = new Vector3(-1.9f, -20f, 0f);
		}else{
			// Neither slot bought: a single podium at x 1.2.
			trophyPodium1.sprite = podium1;
			trophyPodium2.sprite = trophiesSprites[0];
			trophyPodium3.sprite = trophiesSprites[0];
			Podiums.position = new Vector3 (1.2f, 0f, 0f);
		}
	}

	void refreshSelectedTrophy(){
		// A negative value, which a tap on an unbought slot 1 can copy, becomes 0 so the lookups
		// below use the blank entries.
		if (currentSelectedTrophy < 0){
			currentSelectedTrophy = 0;
		}
		// Name, description and income are looked up by id, so these lists and trophyStorageMoney
		// need an entry for every id that can be selected.
		trophyName.text = trophyNames[currentSelectedTrophy];
		trophyDesc.text = trophyDescs[currentSelectedTrophy];
		trophyMoneyInStorage.text = trophyStorageMoney[currentSelectedTrophy];
		// With nothing selected, tmis1 shows entry 0 of trophyNames; otherwise it shows the
		// per-day suffix after the income.
		if (currentSelectedTrophy == 0){
			tmis1.text = trophyNames[0];
		}else{
			tmis1.text = "/每天";
		}
		selectedTrophy.sprite = trophiesSprites[currentSelectedTrophy];
		for (int i = 1; i < 13; i++){ //подсветка трофеев в слотах, которые есть в экспозиции
			// Marks the storage position that holds the selected trophy with storageSlotSelected
			// and resets all the others; id 0 marks none.
			if (currentSelectedTrophy == GlobalGameSettings.SharedInstance.trophiesInStorage[i-1] && currentSelectedTrophy > 0){
				GameObject.Find("slotTrophy"+i).GetComponent<SpriteRenderer>().sprite = storageSlotSelected;
			}else{
				GameObject.Find("slotTrophy"+i).GetComponent<SpriteRenderer>().sprite = storageSlot;
			}
		}
	}

	/// <summary>
	/// Picks the card button from where the selected id lives: found in storage makes it
	/// toExposition and clears the showcase highlights, found in a slot makes it toStorage, and
	/// found nowhere leaves it as it was.
	/// </summary>
	void refreshExpositionButton(){
		var trophyInExposition = false;
		for (int i = 1; i < 13; i++){ //проверки на выбранный трофей в слотах
			if (currentSelectedTrophy == GlobalGameSettings.SharedInstance.trophiesInStorage[i-1] && currentSelectedTrophy > 0){
				trophyInExposition = true;
			} 
		}
		if (trophyInExposition){
			changeExpositionButton("toExposition");
			clearShowcaseSlotsSelect();
		}else if (GlobalGameSettings.SharedInstance.trophySlots[0] == currentSelectedTrophy){
			changeExpositionButton("toStorage");
		}else if (GlobalGameSettings.SharedInstance.trophySlots[1] == currentSelectedTrophy){
			changeExpositionButton("toStorage");
		}else if (GlobalGameSettings.SharedInstance.trophySlots[2] == currentSelectedTrophy){
			changeExpositionButton("toStorage");
		}
	}

	void refreshTrophiesInStorage(){
		// The sum is reset before recounting, so repeated calls don't add up.
		sumForDayBonus = 0;
		for (int i = 0; i < 12; i++){ //двигаю трофеи объектами сверху
			// A single pass pulls the next entry into each empty position, so [3,0,7,9] becomes
			// [3,7,9,0], while [0,0,5] becomes [0,5,0] because each call moves an item up only one
			// position per gap; the i < 11 test keeps i+1 inside the 12 entries.
			if (GlobalGameSettings.SharedInstance.trophiesInStorage[i] == 0 && i < 11){
				GlobalGameSettings.SharedInstance.trophiesInStorage[i] = GlobalGameSettings.SharedInstance.trophiesInStorage[i+1];
				GlobalGameSettings.SharedInstance.trophiesInStorage[i+1] = 0;
			}
		}
		for (int i = 1; i < 13; i++){
			// Draws each storage position and adds its id's income; 0 draws the blank sprite and
			// adds nothing.
			if (GlobalGameSettings.SharedInstance.trophiesInStorage[i-1] == 0){
				GameObject.Find("trophyInSlot"+i).GetComponent<SpriteRenderer>().sprite = trophiesSprites[0];
			}else{
				GameObject.Find("trophyInSlot"+i).GetComponent<SpriteRenderer>().sprite = trophiesSprites[GlobalGameSettings.SharedInstance.trophiesInStorage[i-1]];
				sumForDayBonus += trophyStorageMoneyInt[GlobalGameSettings.SharedInstance.trophiesInStorage[i-1]];
			}
		}
		// When checkTrophyInSlots(11) returns true, the sum grows by diamondCoef and is rounded:
		// 200 with a coefficient of 0.1 gives 220.
		if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(11)){
			sumForDayBonus = Mathf.RoundToInt(sumForDayBonus+sumForDayBonus*GlobalGameSettings.SharedInstance.diamondCoef);
		} 
		storageMoney.text = sumForDayBonus+string.Empty;
		// Pads the per-day suffix with spaces by digit count so it sits after the number: none for
		// one digit, three for two, six for three, and eight from four digits up.
		if (sumForDayBonus < 10){
			tmis2.text = "/每天";
		}else if (sumForDayBonus < 100){
			tmis2.text = "   /每天";
		}else if (sumForDayBonus < 1000){
			tmis2.text = "      /每天";
		}else{
			tmis2.text = "        /每天";
		}
	}

	/// <summary>
	/// Asks the TrophyAppearScript of each occupied storage position to run startNewTrophy with the
	/// id stored there; empty positions are skipped.
	/// </summary>
	public void checkForNewTrophies(){
		for (int i = 1; i < 13; i++){
			if (GlobalGameSettings.SharedInstance.trophiesInStorage[i-1] > 0){
				var trophy = GlobalGameSettings.SharedInstance.trophiesInStorage[i-1];
				GameObject.Find("trophyInSlot"+i).GetComponent<TrophyAppearScript>().startNewTrophy(trophy);
			}
		}
	}

	/// <summary>
	/// Writes slotTrophy into the first storage position holding curSelectTrophy; if no position
	/// holds it, storage is left unchanged.
	/// </summary>
	void replaceTrophyInSlot(int curSelectTrophy, int slotTrophy){
		for (int i = 1; i < 13; i++){
			if (GlobalGameSettings.SharedInstance.trophiesInStorage[i-1] == curSelectTrophy){
				GlobalGameSettings.SharedInstance.trophiesInStorage[i-1] = slotTrophy;
				break;
			}
		}
	}

	private bool HasInput(){
		// True only in the frame the left mouse button goes down, so each click is handled once in
		// Update.
		return Input.GetMouseButtonDown(0);
	}
	
	private bool InputReleased(){
		return Input.GetMouseButtonUp (0);
	}

	private Vector3 GetInputPosition(){
		// Screen-pixel position of the mouse, which Update converts to world space.
		return Input.mousePosition;
	}

}
