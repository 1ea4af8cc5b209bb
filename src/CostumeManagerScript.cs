/*
 * Shows the chosen costume on this object's SpriteRenderer and unlocks costumes from entries of
 * the shared GlobalGameSettings.levels array. About 0.1 s after Start, Update calls
 * ShowNewCostumeWindow once. That method raises totalCostumes for each qualifying entry and, the
 * first time a costume qualifies, brings newCostumeWindow into view and moves MainButtons away. It
 * then redraws the twelve costume slots and asks BobRoomInputManagerScript to refresh its line.
 * Start must run before that call, because it sets noneSprite and bonusCostume, which the call
 * reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostumeManagerScript : MonoBehaviour {

    /// <summary>
    /// Placeholder sprite for locked slots, borrowed from index 0 of the trophy shop's sprite list.
    /// </summary>
    private Sprite noneSprite;
    public List<Sprite> costumes = new List<Sprite>();
    public bool bonusCostume = false;
    private bool checkForNewCostumes = true;
    /// <summary>
    /// One-shot delay in seconds before Update runs the unlock check.
    /// </summary>
    private float timer = 0.1f;

	// Use this for initialization
	void Start () {
        // The stored costume number is used directly as a 0-based index into costumes.
        gameObject.GetComponent<SpriteRenderer>().sprite = costumes[GlobalGameSettings.SharedInstance.getCostumeNumber()]; 
        noneSprite = GameObject.Find("trophiesBack").GetComponent<TrophyShopScript>().trophiesSprites[0];

        // When levels[1] is 0, the check runs at once instead of after the delay. The window and
        // MainButtons are then forced back to the hidden-window layout, which overrides any window
        // a later block opened. bonusCostume has not yet been set from the three-star check below,
        // so that check plays no part in this path.
        if (GlobalGameSettings.SharedInstance.levels[1] == 0)
        {
            checkForNewCostumes = false;
            ShowNewCostumeWindow();
            GameObject.Find("newCostumeWindow").transform.localPosition = new Vector3(0, -20, 0);
            GameObject.Find("MainButtons").transform.position = new Vector3(0, 0, 0);
        }

        if (GlobalGameSettings.SharedInstance.CheckAllLevelsThreeStars())
        {
            bonusCostume = true;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The flag is cleared before the call, so the check runs only once per scene load.
        if (checkForNewCostumes)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                checkForNewCostumes = false;
                ShowNewCostumeWindow();
            }
        }
	}

    public void hangCostume(int costumeNumber)
    {
   
        // costumeNumber is 1-based: 1 selects index 0 in the settings, the franceCostumes flags
        // and the costumes list.
        GlobalGameSettings.SharedInstance.setupBobCostume(costumeNumber - 1);
        GlobalGameSettings.SharedInstance.franceCostumes[costumeNumber - 1] = 1;
        gameObject.GetComponent<SpriteRenderer>().sprite = costumes[costumeNumber - 1];
     }

    private void ShowNewCostumeWindow()
    {
        // The blocks run in order and each overwrites totalCostumes. The last qualifying block
        // decides the count. For example, if levels[1] and levels[4] are at least 1 but levels[2]
        // is 0, the count ends at 6. If several costumes are new at once, all are flagged as seen,
        // but newCostumeItem shows only the last one.
        if (GlobalGameSettings.SharedInstance.levels[1] >= 1)
        {
            GlobalGameSettings.SharedInstance.totalCostumes = 4;
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[3] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.franceFirstCostumes[3] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0, 0);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[3];
            }
           }

        if (GlobalGameSettings.SharedInstance.levels[2] >= 1)
        {
            GlobalGameSettings.SharedInstance.totalCostumes = 5;
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[4] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.franceFirstCostumes[4] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0, 0);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[4];
            }
        }

        if (GlobalGameSettings.SharedInstance.levels[4] >= 1)
        {
            GlobalGameSettings.SharedInstance.totalCostumes = 6;
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[5] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.franceFirstCostumes[5] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0, 0);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[5];
            }
        }

        if (GlobalGameSettings.SharedInstance.levels[5] >= 1)
        {
            GlobalGameSettings.SharedInstance.totalCostumes = 7;
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[6] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.franceFirstCostumes[6] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0, 0);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[6];
            }
        }

        if (GlobalGameSettings.SharedInstance.levels[7] >= 1)
        {
            GlobalGameSettings.SharedInstance.totalCostumes = 8;
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[7] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.franceFirstCostumes[7] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0, 0);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[7];
            }
        }

        if (GlobalGameSettings.SharedInstance.levels[8] >= 1)
        {
            GlobalGameSettings.SharedInstance.totalCostumes = 9;
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[8] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.franceFirstCostumes[8] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0, 0);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[8];
            }
        }

        if (GlobalGameSettings.SharedInstance.levels[9] >= 1)
        {
            GlobalGameSettings.SharedInstance.totalCostumes = 10;
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[9] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.franceFirstCostumes[9] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0, 0);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[9];
            }
        }

        if (GlobalGameSettings.SharedInstance.levels[11] >= 1)
        {           
            GlobalGameSettings.SharedInstance.totalCostumes = 11;
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[10] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.franceFirstCostumes[10] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0, 0);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[10];
            }
        }

        // The bonus costume also sets its own franceCostumes entry, so it is marked without
        // passing through hangCostume.
        if (bonusCostume)
        {
            GlobalGameSettings.SharedInstance.totalCostumes = 12;
            if (GlobalGameSettings.SharedInstance.franceFirstCostumes[11] == 0)
            {
                GameObject.Find("MainButtons").transform.position = new Vector3(0, -20, 0);
                GlobalGameSettings.SharedInstance.franceFirstCostumes[11] = 1;
                GlobalGameSettings.SharedInstance.franceCostumes[11] = 1;
                GameObject.Find("newCostumeWindow").transform.position = new Vector3(0, 0, 0);
                GameObject.Find("newCostumeItem").GetComponent<SpriteRenderer>().sprite = costumes[11];
            }
        }
        RefreshCostumesList();
    }

    private void RefreshCostumesList()
    {
        // counter counts down once per slot, so the first totalCostumes slots get their costume
        // and the rest get noneSprite. With totalCostumes 5, costume0 to costume4 show sprites and
        // costume5 to costume11 show the placeholder. The scene must contain objects named
        // costume0 through costume11.
        int counter = GlobalGameSettings.SharedInstance.totalCostumes;
        for (int i = 0; i < 12; i++)
        {
            if (counter > 0)
            {
                GameObject.Find("costume" + i).GetComponent<SpriteRenderer>().sprite = costumes[i];
            }
            else
            {
                GameObject.Find("costume" + i).GetComponent<SpriteRenderer>().sprite = noneSprite;
            }
            counter--;
        }
        // Runs after every slot sprite is set, so the input manager sees the updated slots.
        GameObject.Find("Menuelements").GetComponent<BobRoomInputManagerScript>().refreshCostumeLine();
    }
}
