/*
 * Drives a sprite button that shows its down image when the left mouse button is pressed over its
 * collider and its up image when the button is released. Each frame, Update first refreshes shop
 * and costume buttons from the shared GlobalGameSettings instance, then runs the press and release
 * handling, so a press uses whatever images were chosen earlier that frame. Start must run before
 * Update because it caches the renderer, the camera found under the name "MainCamera", and the
 * inspector-set up/down pair. changeCostumeButton later restores that saved pair, and
 * changeSpritesManual, together with changeSprites, chooses between the put-on pair and the
 * current pair.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour 
{
    RaycastHit2D hit;

    public LayerMask layerMask;

    Vector3 inputPos;
    Vector3 mousePos;
    Camera guiCamera;

    public Sprite buttonLack;
    public Sprite buttonUpSprite;
    public Sprite buttonDownSprite;
    public GameObject buttonName;

    SpriteRenderer buttonSprite;

    //this extension allows dynamic change from button to button
    public Sprite buttonPutonUpSprite;
    public Sprite buttonPutonDownSprite;
    public Sprite buttonTakeoffUpSprite;
    public Sprite buttonTakeoffDownSprite;
    public bool changeSprites = false;
    public bool costumeButton = false;
    public int costumeNumber = 0;
    /// <summary>
    /// These hold the inspector-set pair so that changeCostumeButton(false) can restore it after
    /// buttonLack has replaced both fields.
    /// </summary>
    Sprite savedButtonUp;
    Sprite savedButtonDown;
    /// <summary>
    /// Scales only the RGB channels; 0.5 halves the brightness while alpha stays at 1.
    /// </summary>
    float grayCoef = 0.5f;
    /// <summary>
    /// Skips only the press and release handling; the money and costume refresh above it still runs
    /// every frame.
    /// </summary>
    public bool notClickable = false;

    //fetch the camera and set the sprite 
    void Start()
    {
        buttonSprite = GetComponent<SpriteRenderer>();
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();

        savedButtonUp    = buttonUpSprite;
        savedButtonDown  = buttonDownSprite;
    }

    //this function has 2 features - 1 it updates the shop and costume button sprites depending on the money
    //and the costume state, 2 it checks the clicked touched position in the game and if the position
    //there is matched with the button name we handed out it shows the pressed sprite

    void Update()
    {
        // The checks below are independent ifs keyed on the GameObject name. For buySlot, slot 1
        // is checked first against gadgetsPrice[0], and only when slot 1 is not -1 is slot 2
        // checked against gadgetSlotPrice.
        if(this.name == "buySlot")
        {
        	if(GlobalGameSettings.SharedInstance.gadgetSlots[1] == -1)
        	{
	        	// Example: totalMoney 100 and price 120 give -20, so the sprite is left unchanged;
	        	// with a price of 100 the difference is 0, which counts as affordable.
	        	if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[0] >= 0)
        		{
        			changeSpritesManual(false);
        		}
        		else
        		{
	            	Debug.Log("ButtonScript");
        		}
        	}
        	else if(GlobalGameSettings.SharedInstance.gadgetSlots[2] == -1)
        	{
	        	if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetSlotPrice >= 0)
        		{
        			changeSpritesManual(false);
        		}
        		else
        		{
            		Debug.Log("ButtonScript2");
        		}
        	}
        }

        if(this.name == "buyGadget1")
        {
        	if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[1] >= 0)
    		{
    			changeSpritesManual(false);
    		}
    		else
    		{
        		Debug.Log("ButtonScript3");
    		}
        }

        if(this.name == "buyGadget2")
        {
        	if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[2] >= 0)
    		{
    			changeSpritesManual(false);
    		}
    		else
    		{
        		Debug.Log("ButtonScript4");
    		}
        }

        if(this.name == "buyGadget3")
        {
        	if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[3] >= 0)
    		{
    			changeSpritesManual(false);
    		}
    		else
    		{
        		Debug.Log("ButtonScript5");
    		}
        }

        if(this.name == "buyGadget4")
        {
        	if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.gadgetsPrice[4] >= 0)
    		{
    			changeSpritesManual(false);
    		}
    		else
    		{
        		Debug.Log("ButtonScript6");
    		}
        }

        if(this.name == "buyTrophySlot2")
        {
        	if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.trophySlotPrice2 >= 0)
    		{
    			changeSpritesManual(false);
    		}
    		else
    		{
        		Debug.Log("ButtonScript7");
    		}
        }

        if(this.name == "buyTrophySlot3")
        {
        	if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.trophySlotPrice3 >= 0)
    		{
    			changeSpritesManual(false);
    		}
    		else
    		{
        		Debug.Log("ButtonScript8");
    		}
        }


        // costumeNumber is 1-based here because it indexes the costume arrays at costumeNumber -
        // 1, so costume buttons need a value of at least 1.
        if(costumeButton)
        {
        	// When the entry is 0, the button is drawn at full color and shows either its saved
        	// pair or buttonLack depending on money. Any other value switches the button to
        	// take-off or put-on images.
        	if(GlobalGameSettings.SharedInstance.franceCostumes[costumeNumber - 1] == 0)
        	{
        		buttonSprite.color = new Color(1f, 1f, 1f, 1f);

	        	if(GlobalGameSettings.SharedInstance.totalMoney - GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[costumeNumber - 1] >= 0)
	        	{
	        		changeCostumeButton(false);
	        	}
	        	else
	        	{
	        		changeCostumeButton(true);
	        	}
        	}
        	else
        	{
        		// Cleared so that the press handler uses the buttonUpSprite and buttonDownSprite
        		// assigned just below, not the put-on pair.
        		changeSprites = false;

        		// getCostumeNumber is compared with the zero-based index, so the matching button
        		// gets the take-off pair. These field changes only appear on the next press or
        		// release.
        		if(costumeNumber - 1 == GlobalGameSettings.SharedInstance.getCostumeNumber())
        		{
					buttonUpSprite   = buttonTakeoffUpSprite;
					buttonDownSprite = buttonTakeoffDownSprite;
        		}
        		else
        		{
					buttonUpSprite   = buttonPutonUpSprite;
					buttonDownSprite = buttonPutonDownSprite; 
        		}

        		//special condition when the default costume is put on, the button is not activated
        		//and has to gray itself out
        		if((costumeNumber == 1) && 
        			(GlobalGameSettings.SharedInstance.franceCostumes[costumeNumber - 1] == 1) && 
        			(GlobalGameSettings.SharedInstance.getCostumeNumber() == 0))
        		{
        			buttonSprite.color = new Color(grayCoef, grayCoef, grayCoef, 1f);
        			// Pressing this grayed button then swaps in an up image, so it shows no
        			// pressed look.
        			buttonDownSprite = buttonTakeoffUpSprite; 
        		}
        		else
        		{
        			buttonSprite.color = new Color(1f, 1f, 1f, 1f);
        		}

	        	
        	}
        }

		// The screen mouse position is converted through guiCamera into world space and z is
		// flattened. A raycast with a zero direction and a distance of 1.5 then finds a collider
		// on layerMask at that point.
		mousePos = GetInputPosition();
		inputPos = guiCamera.ScreenToWorldPoint(mousePos);
		inputPos.z = 0;        
       	hit = Physics2D.Raycast(inputPos, new Vector2(0, 0), 1.5f, layerMask);

        if(!notClickable)
        {
	        if (HasInput())
	        {
		        // The match is by name, so any collider whose name equals buttonName's name also
		        // triggers the click and the down image.
		        if ((hit.collider != null) && (hit.collider.name == buttonName.name))
		        {
		        	playClick();
		        	if(changeSprites)
		        	{
		        		buttonSprite.sprite = buttonPutonDownSprite;
		        	}
		        	else
		        	{
		            	buttonSprite.sprite = buttonDownSprite;
		        	}
		        }
	        }

	        // The release resets the image wherever the mouse is, even if the press began on
	        // another button.
	        if (InputReleased())
	        {
	        	if(changeSprites)
	        	{
	                buttonSprite.sprite = buttonPutonUpSprite;
	        	}
	        	else
	        	{
	        		buttonSprite.sprite = buttonUpSprite;
	        	}
	        }
        }
    }

    public void playClick()
    {
	   	// PlayOneShot plays the source's own clip, so rapid clicks overlap instead of restarting
	   	// the sound.
	   	GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
    }

    /// <summary>
    /// Unlike the owned-costume path in Update, this sets the displayed sprite at once, always to
    /// the up image.
    /// </summary>
    void changeCostumeButton(bool showLack)
    {
    	if(showLack)
    	{
    		buttonUpSprite = buttonLack;
    		buttonDownSprite = buttonLack;
    	}
    	else
    	{
	    	buttonUpSprite   = savedButtonUp;
	    	buttonDownSprite = savedButtonDown; 
    	}

     	buttonSprite.sprite = buttonUpSprite;
    }

    /// <summary>
    /// putOn picks the put-on pair over the current up/down pair; pressed picks the down image. Update
    /// calls this with false every frame on affordable shop buttons, which resets any pressed image
    /// that frame.
    /// </summary>
    public void changeSpritesManual(bool putOn, bool pressed = false)
    {
    	changeSprites = putOn;

        if(!pressed)
        {
        	if(changeSprites)
        	{
                buttonSprite.sprite = buttonPutonUpSprite;
        	}
        	else
        	{
        		buttonSprite.sprite = buttonUpSprite;
        	}
        }
        else
        {
        	if(changeSprites)
        	{
                buttonSprite.sprite = buttonPutonDownSprite;
        	}
        	else
        	{
        		buttonSprite.sprite = buttonDownSprite;
        	}
        }
    }      

    /// <summary>
    /// GetMouseButtonDown is true only in the frame the button goes down, so holding the button
    /// does not repeat the click sound.
    /// </summary>
    private bool HasInput()
    {
       return Input.GetMouseButtonDown(0);
    }

    private bool InputReleased()
    {
       return Input.GetMouseButtonUp(0);
    }

    private Vector3 GetInputPosition()
    {
        return Input.mousePosition;
    }          
}
