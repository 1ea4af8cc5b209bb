/*
 * Drives one room screen by polling the mouse each frame, raycasting under the cursor through the
 * main camera, and acting on the hit collider's name or tag. Clicks open or close the costume,
 * gadget and trophy panels, page through the costume list, buy or wear costumes, and collect a
 * daily money bonus. Paging happens in two steps: an arrow click only increments leftClickCount or
 * rightClickCount, and a later Update spends one count, shifts currentPosInCostumeList by four and
 * starts slide coroutines, while costumesMove blocks more paging until MoveElementByX ends.
 * refreshCostumePrice then relabels the four reused costume buttons from GlobalGameSettings
 * arrays. Start must run first because every reference is found by scene object name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BobRoomInputManagerScript : MonoBehaviour {

	private RaycastHit2D						hit;
	/// <summary>
	/// The default of -1 sets every bit, so the raycast in Update considers colliders on all layers
	/// unless the inspector narrows it.
	/// </summary>
	public LayerMask 				 			mask = -1;					// what to click
	private Vector3 							inputPos;
	private Camera 								guiCamera;
	private Vector3 							mousePos;

	/// <summary>
	/// Indexed by zero-based costume index; refreshCostumePrice reads entries
	/// currentPosInCostumeList - 1 through currentPosInCostumeList + 2 for visible slots, so it
	/// must be at least that long.
	/// </summary>
	public string[] 							costumeDescText;

	/// <summary>
	/// The four text, price and button slots are reused for every page: slot k shows costume number
	/// currentPosInCostumeList + k - 1.
	/// </summary>
	private Text 								costumeText1;
	private Text 								costumeText2;
	private Text 								costumeText3;
	private Text 								costumeText4;

	private Text 								costumePriceText1;
	private Text 								costumePriceText2;
	private Text 								costumePriceText3;
	private Text 								costumePriceText4;

	private GameObject 							costumeButton1;
	private GameObject 							costumeButton2;
	private GameObject 							costumeButton3;
	private GameObject 							costumeButton4;

	/// <summary>
	/// Filled with the price when the purchase dialog opens and cleared when it is confirmed or
	/// closed.
	/// </summary>
	private Text 								confirmPrice;

	private Transform 							costumeBack;
	private Transform 							gadgetBack;
	private Transform 							trophiesBack;
	private Transform 							MainButtons;
	private GameObject 							CostumeCanvas;
	private GameObject 							TrophyCanvas;
	private GameObject 							GadgetCanvas;
	private GameObject 							confirmCostumeDialog;

	private CostumeManagerScript 				Costumes;

	private Transform 							costumesList;
	private Transform 							costumeLineLeft;
	private Transform 							costumeLine;
	private Transform 							costumeLineRight;
	/// <summary>
	/// Assigned only in refreshCostumeLine, so it stays 0 and the line markers do not slide until
	/// that method has been called.
	/// </summary>
	private float 								deltaXCostumeLine;

	/// <summary>
	/// Pending page requests; an arrow click in one direction zeroes the other count, and Update
	/// spends one per completed slide.
	/// </summary>
	private int 								leftClickCount;
	private int 								rightClickCount;

	/// <summary>
	/// True from the start of a page slide until MoveElementByX finishes; while true, arrow clicks
	/// and paging are ignored.
	/// </summary>
	private bool 								costumesMove;
	/// <summary>
	/// True while the purchase dialog is open; it keeps the panel close, arrow and costume-slot
	/// handling in Update from running.
	/// </summary>
	private bool 								confirmationShow;
	/// <summary>
	/// Only ever assigned false in this class, so the main-room button block in Update, which
	/// requires false, stays enabled.
	/// </summary>
	private bool 								changesShow;
	/// <summary>
	/// One-based costume number taken from the clicked button's name; it is used minus one as an
	/// index into the GlobalGameSettings costume arrays.
	/// </summary>
	public int 									currentCostumeNumber;

	/// <summary>
	/// Name of the clicked costume button, looked up again by name on confirm to switch that
	/// button's sprite.
	/// </summary>
	private string 								buttonPriceName;
	private string 								costumePriceName;

	/// <summary>
	/// Scaled in place by refreshCostumeLine: halved to 1.43 for 5 to 8 costumes, or multiplied by
	/// 0.33 to about 0.94 for more than 8.
	/// </summary>
	private float 								costumeLineSideBasePositionsX = 2.86f;
	/// <summary>
	/// One-based number of the first costume on the visible page; paging moves it in steps of four,
	/// so it takes the values 1, 5, 9, 13 and so on.
	/// </summary>
	private int 								currentPosInCostumeList = 1;

	private MoneyCounterScript 					MoneyCounter;

	private SpriteRenderer 						changeCostume;
	private SpriteRenderer 						manageTrophiesButton;
	private SpriteRenderer 						getGadget;

	private GameObject 							changeCostumeBut;
	private GameObject 							manageTrophiesBut;
	private GameObject 							getGadgetBut;

	private Transform 							takeMoneyButton;
	private Transform 							newCostumeWindow;

	/// <summary>
	/// Requested when the daily bonus is collected; WaitForRequest stores the response text as the
	/// current time and timestamp.
	/// </summary>
	public string url = "http://timestamp.example/utility/timestamp.php";
	private WWW 								www;

	// Use this for initialization
	void Start () {

		// Each reference is found by exact object name. GameObject.Find only returns active
		// objects, so these lookups must run before the canvases and dialog are deactivated below.
		guiCamera 					= GameObject.Find("MainCamera").GetComponent<Camera>();

		changeCostumeBut			= GameObject.Find("changeCostume");
		manageTrophiesBut			= GameObject.Find("manageTrophiesButton");
		getGadgetBut				= GameObject.Find("getGadget");

		costumeBack 				= GameObject.Find ("costumeBack").transform;
		gadgetBack 					= GameObject.Find ("gadgetBack").transform;
		trophiesBack 				= GameObject.Find ("trophiesBack").transform;
		MainButtons 				= GameObject.Find ("MainButtons").transform;
		CostumeCanvas 				= GameObject.Find ("CostumeCanvas");
		TrophyCanvas 				= GameObject.Find ("TrophyCanvas");
		GadgetCanvas 				= GameObject.Find ("GadgetCanvas");
		confirmCostumeDialog		= GameObject.Find ("confirmCostumeDialog");

		Costumes 					= GameObject.Find ("Costumes").GetComponent<CostumeManagerScript> ();

		costumesList 				= GameObject.Find ("costumesList").transform;
		costumeLineLeft 			= GameObject.Find ("costumeLineLeft").transform;
		costumeLine 				= GameObject.Find ("costumeLine").transform;
		costumeLineRight 			= GameObject.Find ("costumeLineRight").transform;

		changeCostume 				= GameObject.Find("changeCostume").GetComponent<SpriteRenderer>();
		manageTrophiesButton 		= GameObject.Find("manageTrophiesButton").GetComponent<SpriteRenderer>();
		getGadget 					= GameObject.Find("getGadget").GetComponent<SpriteRenderer>();

		costumeButton1 				= GameObject.Find("costumeButton1");
		costumeButton2 				= GameObject.Find("costumeButton2");
		costumeButton3 				= GameObject.Find("costumeButton3");
		costumeButton4 				= GameObject.Find("costumeButton4");

		confirmPrice 				= GameObject.Find("costumeConfirmPrice").GetComponent<Text>();

		costumeText1 				= GameObject.Find("costumeText1").GetComponent<Text>();
		costumeText2 				= GameObject.Find("costumeText2").GetComponent<Text>();
		costumeText3 				= GameObject.Find("costumeText3").GetComponent<Text>();
		costumeText4 				= GameObject.Find("costumeText4").GetComponent<Text>();

		costumePriceText1 			= GameObject.Find("costumePriceText1").GetComponent<Text>();
		costumePriceText2 			= GameObject.Find("costumePriceText2").GetComponent<Text>();
		costumePriceText3 			= GameObject.Find("costumePriceText3").GetComponent<Text>();
		costumePriceText4 			= GameObject.Find("costumePriceText4").GetComponent<Text>();

		takeMoneyButton 			= GameObject.Find("takeMoneyButton").transform;
		newCostumeWindow 			= GameObject.Find("newCostumeWindow").GetComponent<Transform>();

		// Panels start hidden. Once they are inactive they can no longer be found by name, which
		// is why the references above are cached first.
		CostumeCanvas				.SetActive( false );
		TrophyCanvas				.SetActive( false );
		GadgetCanvas				.SetActive( false );
		confirmCostumeDialog		.SetActive( false );

		// When the first level entry is 0, the main buttons are parked at y = -20. Throughout this
		// class that off-screen y, not deactivation, is how windows are hidden.
		if( GlobalGameSettings.SharedInstance.levels[ 0 ] == 0 ) {
			GameObject.Find("MainButtons").transform.position = new Vector3 (0.0f, -20.0f, 0.0f);
		}
		MoneyCounter = GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>();

		currentPosInCostumeList = 1;

		// Seeds costume numbers 1 to 4 for the first page; refreshCostumePrice overwrites them
		// whenever the page is redrawn.
		costumeButton1.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList;
		costumeButton2.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 1;
		costumeButton3.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 2;
		costumeButton4.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 3;

	}
	
	// Update is called once per frame
	void Update () {

		// Runs every frame. The button sits on screen at y = -0.6 only while a bonus is pending;
		// after collection the bonus is 0 and the next frame parks it.
		if(GlobalGameSettings.SharedInstance.dailyMoneyBonus == 0) {
			takeMoneyButton.transform.localPosition = new Vector3(0.0f, -20.0f, 0.0f);
		} else {
			takeMoneyButton.transform.localPosition = new Vector3(0.0f, -0.6f, 0.0f);
		}

		// Page left only when no slide is running and the page is not the first. For example,
		// position 5 becomes 1 and the list slides +8 units over 0.5 seconds.
		if ( leftClickCount > 0 && ( costumesMove == false ) && currentPosInCostumeList > 1 ) {

			costumesMove = true;

			// The position changes before refreshCostumePrice, so the four slots show the new
			// page's costumes while the slide is still animating.
			currentPosInCostumeList = currentPosInCostumeList - 4;
			leftClickCount = leftClickCount - 1;

			// Only MoveElementByX clears costumesMove; the three line markers use MoveElementByX2,
			// which leaves the lock alone.
			StartCoroutine(MoveElementByX(costumesList, 8.0f, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLine, -deltaXCostumeLine, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLineLeft, -deltaXCostumeLine, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLineRight, -deltaXCostumeLine, 0.5f, 0f));

			refreshCostumePrice ();
		}

		// This is equivalent to currentPosInCostumeList < totalCostumes - 3. With 8 costumes,
		// position 1 passes (2 < 6) and moves to 5, then position 5 fails (6 < 6), so paging stops
		// on the last page.
		if( rightClickCount > 0 && ( costumesMove == false ) && ( currentPosInCostumeList + 1 ) < ( GlobalGameSettings.SharedInstance.totalCostumes - 2 ) ) {

			costumesMove = true;

			currentPosInCostumeList = currentPosInCostumeList + 4;
			rightClickCount = rightClickCount - 1;

			StartCoroutine(MoveElementByX(costumesList, -8.0f, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLine, deltaXCostumeLine, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLineLeft, deltaXCostumeLine, 0.5f, 0f));
			StartCoroutine(MoveElementByX2(costumeLineRight, deltaXCostumeLine, 0.5f, 0f));

			refreshCostumePrice ();
		}
		// Converts screen pixels to world space through the main camera. z is zeroed so the 2D
		// raycast origin lies on the scene plane.
		mousePos = GetInputPosition ();

		inputPos = guiCamera.ScreenToWorldPoint (mousePos);

		inputPos.z = 0.0f;

		// With a zero direction vector the cast acts as a point test at inputPos, filtered by
		// mask.
		hit = Physics2D.Raycast(inputPos, new Vector2(0,0), 1.5f, mask);

			// Only acts on the frame the left button goes down and only when something was hit.
			// The name checks below are separate ifs, so one click can pass through several
			// blocks.
			if ( HasInput () && hit.collider != null) {

			// Confirms a purchase: closes the dialog, restores the costume canvas and moves the
			// slot buttons back from layer 1 to layer 5.
			if ( hit.collider.name == "confirmButton" ) {

					confirmPrice.text = string.Empty;
					confirmationShow = false;
					confirmCostumeDialog.SetActive( false );
					CostumeCanvas.SetActive( true );

					costumeButton1.layer = 5;
					costumeButton2.layer = 5;
					costumeButton3.layer = 5;
					costumeButton4.layer = 5;

					// Wears the bought costume, then finds the clicked slot by its saved name and
					// redraws it with sprite arguments (true, false), the same arguments
					// refreshCostumePrice uses for owned costumes.
					Costumes.hangCostume( currentCostumeNumber );

					GameObject.Find( buttonPriceName ).GetComponent<ButtonScript>().changeSpritesManual( true, false );

					refreshCostumePrice ();

					// The price is deducted after the UI update. For example, 1000 money and a
					// price of 300 leave 700, which is then shown on the counter.
					GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[ currentCostumeNumber - 1 ];

					GameObject.Find( "MoneyCounter" ).GetComponent<MoneyCounterScript>().showScore( GlobalGameSettings.SharedInstance.totalMoney );

					
			}
			// Closes the purchase dialog with the same UI restore as confirm, but nothing is
			// charged or worn.
			if ( hit.collider.name == "confirmCloseButton" ) {

				confirmPrice.text = string.Empty;
				confirmationShow = false;
				confirmCostumeDialog.SetActive( false );
				CostumeCanvas.SetActive( true );

				costumeButton1.layer = 5;
				costumeButton2.layer = 5;
				costumeButton3.layer = 5;
				costumeButton4.layer = 5;
				
			}

			if ( changesShow == false ) {
				
				if (hit.collider.name == "roomBackButton") {

					// Saves progress before the asynchronous load of the LevelMap scene, so the
					// save happens before the scene changes.
					hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
					GlobalGameSettings.SharedInstance.saveBobsRoomProgress();

					CcClass.post_show_inter(3, 500);
					CcClass.post_show_banner(1, 1000);

					Application.LoadLevelAsync("LevelMap");
				}
				// The costume button and the new-costume popup's confirm button both open the
				// costume panel: both popups are parked first, then refreshMainButtons hides all
				// panels and greys this button, then the costume panel is brought to the origin.
				if (hit.collider.name == "changeCostume" || hit.collider.name == "newCostumeConfirmButton") {

					GameObject.Find("newGadgetWindow").transform.position = new Vector3 (0.0f, -20.0f, 0.0f);
					GameObject.Find("newCostumeWindow").transform.position = new Vector3 (0.0f, -20.0f, 0.0f);

					MainButtons.position = new Vector3 (0.0f, 0.0f, 0.0f);

					refreshMainButtons( "changeCostume" );
					
					refreshCostumePrice();
					
					costumeBack.position = new Vector3(0.0f, 0.0f, 0.0f);
					CostumeCanvas.SetActive( true );
					
					hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
					GameObject.Find("NewGadgetWindowText").GetComponent<Text>().text = string.Empty;
				}
				// Dismisses the new-costume popup and restores the main buttons without opening
				// any panel.
				if (hit.collider.name == "newCostumeCloseButton") {
					GameObject.Find("newCostumeWindow").transform.localPosition = new Vector3( .0f, -20.0f, 0.0f );
					MainButtons.position = new Vector3 (0.0f, 0.0f, 0.0f);
				}
				if (hit.collider.name == "newGadgetCloseButton") {
					GameObject.Find("newGadgetWindow").transform.position = new Vector3 (0.0f, -20.0f, 0.0f);
					MainButtons.position = new Vector3 (0.0f, 0.0f, 0.0f);
					GameObject.Find("NewGadgetWindowText").GetComponent<Text>().text = string.Empty;
				}

				// Opens the gadget panel by the same sequence as the costume panel: park both
				// popups, clear the popup text, reset the main buttons, then show the gadget
				// panel.
				if (hit.collider.name == "getGadget" || hit.collider.name == "newGadgetConfirmButton" ) {

					GameObject.Find("newCostumeWindow").transform.localPosition = new Vector3 (.0f , -20.0f, 0.0f);
					GameObject.Find("newGadgetWindow").transform.position = new Vector3 (0.0f, -20.0f, 0.0f);
					MainButtons.position = new Vector3 (0.0f, 0.0f, 0.0f);
					GameObject.Find("NewGadgetWindowText").GetComponent<Text>().text = string.Empty;

					refreshMainButtons( "getGadget" );
					
					gadgetBack.position = new Vector3(0.0f, 0.0f, 0.0f);
					GadgetCanvas.SetActive( true );
					
					hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
					
				} 
				
				// checkForNewTrophies runs on the trophy panel's script before its canvas is
				// activated.
				if (hit.collider.name == "manageTrophiesButton") {
					
					refreshMainButtons( hit.collider.name );

					trophiesBack.position = new Vector3(0.0f, 0.0f, 0.0f);

					trophiesBack.GetComponent<TrophyShopScript>().checkForNewTrophies();

					TrophyCanvas.SetActive( true );

				}

				// Moves the pending bonus into total money. For example, 500 plus a bonus of 200
				// gives 700. The bonus is then zeroed, so the next Update parks this button.
				if ( hit.collider.name == "takeMoneyButton") {
					GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney + GlobalGameSettings.SharedInstance.dailyMoneyBonus;
					MoneyCounter.showScore( GlobalGameSettings.SharedInstance.totalMoney );
					GlobalGameSettings.SharedInstance.dailyMoneyBonus = 0;

					GameObject.Find( "StorageMoneyCounter" ).GetComponent<UniversalCounterScript>().showScore( 0 );
					GameObject.Find( "takeMoneyButton" ).GetComponent<ButtonScript>().playClick();
					
					// The request runs in a coroutine, so the frame is not blocked; WaitForRequest
					// writes the result when it arrives.
					www = new WWW( url );
					StartCoroutine( WaitForRequest( www ) );
				}
			}

			// Blocked while the purchase dialog is open, so its buttons are the only ones that
			// respond.
			if ( confirmationShow == false ) {
				// refreshMainButtons with an empty string closes every panel and makes all three
				// main buttons clickable and white again.
				if (hit.collider.name == "costumeWindowCloseButton") {

					changesShow = false;
					
					refreshMainButtons( string.Empty );

					hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
				}
				if (hit.collider.name == "closeGadgetsButton") {
					
					changesShow = false;
					
					refreshMainButtons( string.Empty );
				}
				if (hit.collider.name == "closeTrophiesButton") {

					changesShow = false;
					
					refreshMainButtons( string.Empty );
					
					hit.collider.gameObject.GetComponent<ButtonScript>().playClick();
				}
				// Arrow clicks only queue a request. The paging code near the top of Update
				// consumes it on the next frame, because that code runs before this input
				// handling.
				if (hit.collider.name == "arrowButtonLeft") {
					if( costumesMove == false ) {
						rightClickCount = 0;
						leftClickCount = leftClickCount + 1;
					}
				}
				if (hit.collider.name == "arrowButtonRight") {
					if( costumesMove == false ) {
						leftClickCount = 0;
						rightClickCount = rightClickCount + 1;
					}
				}

				// refreshCostumePrice gives the "Robot" tag only to visible slots; hidden slots
				// are untagged and inactive.
				if (hit.collider.tag == "Robot") {

					buttonPriceName = hit.collider.name;

					// Button names come from refreshCostumePrice as "costumeButton" plus the
					// costume number. A name beyond 22 matches none of these checks and leaves
					// currentCostumeNumber at its previous value.
					if( buttonPriceName == "costumeButton1" ) { currentCostumeNumber = 1; }
					if( buttonPriceName == "costumeButton2" ) { currentCostumeNumber = 2; }
					if( buttonPriceName == "costumeButton3" ) { currentCostumeNumber = 3; }
					if( buttonPriceName == "costumeButton4" ) { currentCostumeNumber = 4; }
					if( buttonPriceName == "costumeButton5" ) { currentCostumeNumber = 5; }
					if( buttonPriceName == "costumeButton6" ) { currentCostumeNumber = 6; }
					if( buttonPriceName == "costumeButton7" ) { currentCostumeNumber = 7; }
					if( buttonPriceName == "costumeButton8" ) { currentCostumeNumber = 8; }
					if( buttonPriceName == "costumeButton9" ) { currentCostumeNumber = 9; }
					if( buttonPriceName == "costumeButton10" ) { currentCostumeNumber = 10; }
					if( buttonPriceName == "costumeButton11" ) { currentCostumeNumber = 11; }
					if( buttonPriceName == "costumeButton12" ) { currentCostumeNumber = 12; }
					if( buttonPriceName == "costumeButton13" ) { currentCostumeNumber = 13; }
					if( buttonPriceName == "costumeButton14" ) { currentCostumeNumber = 14; }
					if( buttonPriceName == "costumeButton15" ) { currentCostumeNumber = 15; }
					if( buttonPriceName == "costumeButton16" ) { currentCostumeNumber = 16; }
					if( buttonPriceName == "costumeButton17" ) { currentCostumeNumber = 17; }
					if( buttonPriceName == "costumeButton18" ) { currentCostumeNumber = 18; }
					if( buttonPriceName == "costumeButton19" ) { currentCostumeNumber = 19; }
					if( buttonPriceName == "costumeButton20" ) { currentCostumeNumber = 20; }
					if( buttonPriceName == "costumeButton21" ) { currentCostumeNumber = 21; }
					if( buttonPriceName == "costumeButton22" ) { currentCostumeNumber = 22; }

					// An owned costume is worn directly with no charge. If getCostumeNumber
					// reports the clicked costume's zero-based index, costume 1 is hung instead.
					if ( GlobalGameSettings.SharedInstance.franceCostumes[ currentCostumeNumber - 1 ] == 1) {

						if( ( currentCostumeNumber - 1 ) == GlobalGameSettings.SharedInstance.getCostumeNumber() ) {

							Costumes.hangCostume( 1 );

						} else {

							Costumes.hangCostume(currentCostumeNumber);
						}
						
					} else {

						// Requires money strictly above the price. For example, 300 money and a
						// price of 300 leave 0, which fails this check and falls to the video
						// branch.
						if ( ( GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[ currentCostumeNumber - 1 ] ) > 0) {

					// Opens the purchase dialog and hides the costume canvas. The slot buttons
					// move to layer 1 while it is open and return to layer 5 on confirm or close.
					confirmationShow = true;
					confirmCostumeDialog.SetActive( true );
					CostumeCanvas.SetActive( false );

					costumeButton1.layer = 1;
					costumeButton2.layer = 1;
					costumeButton3.layer = 1;
					costumeButton4.layer = 1;

					confirmPrice.text = GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[ currentCostumeNumber - 1 ].ToString ();

						} else {
							// When money is short, a video is requested through CcClass; its
							// callback adds 300 to total money and redraws through the static
							// GadgetsShopScript.MoneyCounter2.
							CcClass.post_show_video(() => {

								GlobalGameSettings.SharedInstance.totalMoney = GlobalGameSettings.SharedInstance.totalMoney + 300;
								
								GadgetsShopScript.MoneyCounter2.refreshTotalMoney();
								
							}, 500);
						}

					}
				}
			}
		}
	}
	/// <summary>
	/// Redraws the four slots for the page starting at currentPosInCostumeList. Slot k reads
	/// zero-based index currentPosInCostumeList - 1 + k. franceFirstCostumes decides whether the
	/// slot is shown, and franceCostumes decides the owned sprite and whether a price is shown. For
	/// position 5, indices 4 to 7 become costumeButton5 to costumeButton8.
	/// </summary>
	private void refreshCostumePrice() {

		// Sprites for slots 1 and 2 are set here, before visibility is decided; slots 3 and 4 get
		// theirs at the end of the method.
		if( GlobalGameSettings.SharedInstance.franceCostumes[ currentPosInCostumeList - 1 ] == 1 ) {
			costumeButton1.GetComponent<ButtonScript>().changeSpritesManual( true, false );
		} else {
			costumeButton1.GetComponent<ButtonScript>().changeSpritesManual( false, false );
		}
		if( GlobalGameSettings.SharedInstance.franceCostumes[ currentPosInCostumeList ] == 1 ) {
			costumeButton2.GetComponent<ButtonScript>().changeSpritesManual( true, false );
		} else {
			costumeButton2.GetComponent<ButtonScript>().changeSpritesManual( false, false );
		}

		if( GlobalGameSettings.SharedInstance.franceFirstCostumes[ currentPosInCostumeList - 1 ] == 1 ) {
			costumeText1.text = costumeDescText[ currentPosInCostumeList - 1 ];
			costumeButton1.name = "costumeButton" + currentPosInCostumeList;
			costumeButton1.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList;
			// The price appears only for costumes not yet owned; owned ones show an empty price
			// label.
			if( GlobalGameSettings.SharedInstance.franceCostumes[ currentPosInCostumeList - 1 ] == 0 ) {
				costumePriceText1.text = GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[ currentPosInCostumeList - 1 ].ToString();
			} else {
				costumePriceText1.text = string.Empty;
			}
			costumeButton1.tag = "Robot";
			costumeButton1.SetActive( true );
		} else {
			costumeText1.text = string.Empty;
			// A hidden slot is renamed "empty", untagged and deactivated, so the name and tag
			// checks in Update cannot match it.
			costumeButton1.name = "empty";
			costumeButton1.SetActive( false );
			costumeButton1.tag = "Untagged";
			costumePriceText1.text = string.Empty;
		}
		if( GlobalGameSettings.SharedInstance.franceFirstCostumes[ currentPosInCostumeList ] == 1 ) {
			costumeText2.text = costumeDescText[ currentPosInCostumeList ];
			costumeButton2.name = "costumeButton" + ( currentPosInCostumeList + 1 );
			costumeButton2.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 1;

			if( GlobalGameSettings.SharedInstance.franceCostumes[ currentPosInCostumeList ] == 0 ) {
				costumePriceText2.text = GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[ currentPosInCostumeList ].ToString();
			} else {
				costumePriceText2.text = string.Empty;
			}
			costumeButton2.tag = "Robot";
			costumeButton2.SetActive( true );
		} else {
			costumeText2.text = string.Empty;
			costumeButton2.name = "empty";
			costumeButton2.SetActive( false );
			costumeButton2.tag = "Untagged";
			costumePriceText2.text = string.Empty;
		}
		if( GlobalGameSettings.SharedInstance.franceFirstCostumes[ currentPosInCostumeList + 1 ] == 1 ) {
			costumeText3.text = costumeDescText[ currentPosInCostumeList + 1 ];
			costumeButton3.name = "costumeButton" + ( currentPosInCostumeList + 2 );
			costumeButton3.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 2;
			if( GlobalGameSettings.SharedInstance.franceCostumes[ currentPosInCostumeList + 1 ] == 0 ) {
				costumePriceText3.text = GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[ currentPosInCostumeList + 1 ].ToString();
			} else {
				costumePriceText3.text = string.Empty;
			}
			costumeButton3.tag = "Robot";
			costumeButton3.SetActive( true );
		} else {
			costumeText3.text = string.Empty;
			costumeButton3.name = "empty";
			costumeButton3.SetActive( false );
			costumeButton3.tag = "Untagged";
			costumePriceText3.text = string.Empty;
		}
		if( GlobalGameSettings.SharedInstance.franceFirstCostumes[ currentPosInCostumeList + 2 ] == 1 ) {
			costumeText4.text = costumeDescText[ currentPosInCostumeList + 2 ];
			costumeButton4.name = "costumeButton" + ( currentPosInCostumeList + 3 );
			costumeButton4.GetComponent<ButtonScript>().costumeNumber = currentPosInCostumeList + 3;
			if( GlobalGameSettings.SharedInstance.franceCostumes[ currentPosInCostumeList + 2 ] == 0 ) {
				costumePriceText4.text = GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[ currentPosInCostumeList + 2 ].ToString();
			} else {
				costumePriceText4.text = string.Empty;
			}
			costumeButton4.tag = "Robot";
			costumeButton4.SetActive( true );
		} else {
			costumeText4.text = string.Empty;
			costumeButton4.name = "empty";
			costumeButton4.SetActive( false );
			costumeButton4.tag = "Untagged";
			costumePriceText4.text = string.Empty;
		}
		// Sprites for slots 3 and 4 are skipped at position 21, the sixth page reached by steps of
		// four from 1.
		if( currentPosInCostumeList < 21 ) {
			if( GlobalGameSettings.SharedInstance.franceCostumes[ currentPosInCostumeList + 1 ] == 1 ) {
				costumeButton3.GetComponent<ButtonScript>().changeSpritesManual( true, false );
			} else {
				costumeButton3.GetComponent<ButtonScript>().changeSpritesManual( false, false );
			}
			if( GlobalGameSettings.SharedInstance.franceCostumes[ currentPosInCostumeList + 2 ] == 1 ) {
				costumeButton4.GetComponent<ButtonScript>().changeSpritesManual( true, false );
			} else {
				costumeButton4.GetComponent<ButtonScript>().changeSpritesManual( false, false );
			}
		}
	}
	
	/// <summary>
	/// Not called within this class. It chooses the line-marker slide distance and layout from the
	/// costume count: 5 to 8 costumes give delta 2.8 with the line at x = -1.4 and scale 35, while
	/// more than 8 give delta 1.9 with x = -1.9 and scale 23.3. Four or fewer change nothing, so
	/// delta stays 0.
	/// </summary>
	public void refreshCostumeLine() {
		if( GlobalGameSettings.SharedInstance.totalCostumes > 4 && GlobalGameSettings.SharedInstance.totalCostumes < 9 ) {

			deltaXCostumeLine = 2.8f;
			// The base position is scaled in place, so repeated calls compound. For example, two
			// calls with more than 8 costumes give 2.86 × 0.33 × 0.33, about 0.31.
			costumeLineSideBasePositionsX = costumeLineSideBasePositionsX / 2;
			
			costumeLine.localPosition = new Vector2 (-deltaXCostumeLine / 2, -2.02f);
			costumeLine.localScale = new Vector3 (35.0f, 1.0f, 1.0f);
			
			costumeLineRight.localPosition = new Vector3 (0.05f, -2.02f, 0.0f);
			
		}
		
		if(GlobalGameSettings.SharedInstance.totalCostumes > 8 ) {

			deltaXCostumeLine = 1.9f;
			costumeLineSideBasePositionsX = costumeLineSideBasePositionsX * 0.33f;
			
			costumeLine.localPosition = new Vector2 (-deltaXCostumeLine, -2.02f);
			costumeLine.localScale = new Vector3 (23.3f, 1.0f, 1.0f);
			
			costumeLineRight.localPosition = new Vector3 (-0.91f, -2.02f, 0.0f);
			
		}
	}
	/// <summary>
	/// Resets all three panels to y = -20, deactivates their canvases, and makes all three main
	/// buttons white and clickable. Callers then bring their own panel back to the origin, so it
	/// must run before that step.
	/// </summary>
	void refreshMainButtons( string currentSelectedButton ) {
		
		costumeBack.position = new Vector3 (0.0f, -20.0f, 0.0f);
		gadgetBack.position = new Vector3 (0.0f, -20.0f, 0.0f);
		trophiesBack.position = new Vector3 (0.0f, -20.0f, 0.0f);

		CostumeCanvas.SetActive( false );
		TrophyCanvas.SetActive( false );
		GadgetCanvas.SetActive( false );
		
		changeCostume.color 				= new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
		manageTrophiesButton.color 			= new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
		getGadget.color 					= new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
		
		changeCostumeBut.GetComponent<ButtonScript>().notClickable = false;
		manageTrophiesBut.GetComponent<ButtonScript>().notClickable = false;
		getGadgetBut.GetComponent<ButtonScript>().notClickable = false;

		// The name must match an active object with both a SpriteRenderer and a ButtonScript, such
		// as "changeCostume"; that button is greyed to 0.3 and made unclickable.
		if( currentSelectedButton != string.Empty ) {
			GameObject.Find( currentSelectedButton ).GetComponent<SpriteRenderer>().color = new Vector4(0.3f, 0.3f, 0.3f, 1.0f);
			GameObject.Find( currentSelectedButton ).GetComponent<ButtonScript>().notClickable = true;
		}
	}
	/// <summary>
	/// Returns true only on the single frame the left button goes down, so holding the button does
	/// not repeat actions.
	/// </summary>
	bool HasInput() {

		return Input.GetMouseButtonDown(0);
	}

	bool InputReleased() {

		return Input.GetMouseButtonUp(0);
	}

	/// <summary>
	/// Returns screen-space pixels; Update converts them to world space.
	/// </summary>
	private Vector3 GetInputPosition() {

		return Input.mousePosition;
	}
	
	/// <summary>
	/// rate = 1 / time, so elapsedTime reaches 1 after time seconds. With 0.5 seconds, rate is 2,
	/// and at 60 frames per second each frame adds about 0.033, finishing in roughly 15 frames.
	/// Vector3.Lerp clamps its factor, so the last step lands exactly on end.
	/// </summary>
	IEnumerator MoveElementByX(Transform element, float moveAmmount, float time, float delay) {
		
		float elapsedTime = 0f;
		float rate = 1 / time;                                             // how long it should take in seconds
		
		yield return new WaitForSeconds(delay);
		
		// The start is read after the delay, so the move is relative to wherever the element is at
		// that moment.
		Vector3 startPosition = element.localPosition;
		Vector3 end = startPosition;
		end.x += moveAmmount;
		
		while (elapsedTime < 1)
		{
			elapsedTime += Time.deltaTime * rate;
			
			element.localPosition = Vector3.Lerp(startPosition, end, elapsedTime);
			
			// Yields once so the next step runs on the following frame.
			yield return true;
		}
		// Ends the paging lock, so the next queued arrow request can be processed in Update.
		costumesMove = false;
	}
	
	/// <summary>
	/// Same frame-by-frame slide as MoveElementByX but without touching costumesMove; it is used
	/// for the line markers so only the list slide controls the paging lock.
	/// </summary>
	IEnumerator MoveElementByX2(Transform element, float moveAmmount, float time, float delay) {
		
		float elapsedTime = 0f;
		float rate = 1 / time;                                             // how long it should take in seconds

		yield return new WaitForSeconds(delay);

		Vector3 startPosition = element.localPosition;
		Vector3 end = startPosition;
		end.x += moveAmmount;
		
		while (elapsedTime < 1)
		{
			elapsedTime += Time.deltaTime * rate;
			
			element.localPosition = Vector3.Lerp(startPosition, end, elapsedTime);
			
			yield return true;
		}
	}

	/// <summary>
	/// Waits until the download finishes. On success the response text is stored as both
	/// currentTime and timestamp and saved; on any error both are set to "0" and saved.
	/// </summary>
	IEnumerator WaitForRequest( WWW www ) {
		
		yield return www;
		
		if( www.error == null) {
			GlobalGameSettings.SharedInstance.currentTime = www.data;
			GlobalGameSettings.SharedInstance.timestamp = GlobalGameSettings.SharedInstance.currentTime;
			GlobalGameSettings.SharedInstance.saveTimestamp();
			
			Debug.Log( "currentTime " + GlobalGameSettings.SharedInstance.currentTime );
			Debug.Log( "timestamp " + GlobalGameSettings.SharedInstance.timestamp );
			
		} else {
			GlobalGameSettings.SharedInstance.currentTime = "0";
			GlobalGameSettings.SharedInstance.timestamp = "0";
			GlobalGameSettings.SharedInstance.saveTimestamp();
		}
	}
}
