/*
 * Shows a price as a row of up to six digit sprites and hides the leading zeros. showCostumePrice
 * looks up a costume by its 1-based number in GlobalGameSettings. It shows that costume's price
 * only while its franceCostumes entry is 0, and hides every digit otherwise. showScore splits the
 * value into decimal digits and fades the unused high digits out. For each high digit it shows, it
 * moves the object right by deltaCenterX, so a shorter number stays centred. Start must run first,
 * because showScore moves the object relative to the position Start caches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CostumeCounterPrice : MonoBehaviour
{
	/// <summary>
	/// Indexed directly by digit value, so it needs sprites for 0 through 9 in order.
	/// </summary>
	public List<Sprite> digits = new List<Sprite>();
	public SpriteRenderer costumeDigit1;
	public SpriteRenderer costumeDigit2;
	public SpriteRenderer costumeDigit3;
	public SpriteRenderer costumeDigit4;
	public SpriteRenderer costumeDigit5;
	public SpriteRenderer costumeDigit6;

	/// <summary>
	/// Each showScore call begins from this position, so the centring shifts from earlier calls
	/// don't add up.
	/// </summary>
	private Vector3 startPos;
	/// <summary>
	/// Added to x once for each visible digit from digit6 down to digit2.
	/// </summary>
	private float deltaCenterX = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.localPosition;
        hideNumbers();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void hideNumbers() {
        costumeDigit1.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        costumeDigit2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        costumeDigit3.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        costumeDigit4.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        costumeDigit5.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        costumeDigit6.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    public void showCostumePrice(int costumeNumber) {
        // costumeNumber starts at 1, so costume 1 reads index 0 of both arrays.
        if (GlobalGameSettings.SharedInstance.franceCostumes[costumeNumber-1] == 0) {
            showScore(GlobalGameSettings.SharedInstance.franceSeasonCostumePrice[costumeNumber-1]);
        } else {
            hideNumbers();
        }
    }

	/// <summary>
	/// The score must be between 0 and 999999, so every digit is a valid index into digits.
	/// </summary>
	public void showScore(int score) {
        bool isDigit1st = false;
        transform.localPosition = startPos;
        int digit1,digit2,digit3,digit4,digit5,digit6;
        // Each digit is what remains after the higher digits are taken away, divided by its place
        // value. For example, 1250 gives digit6 0, digit5 0, digit4 1, digit3 2, digit2 5 and
        // digit1 0.
        digit6 = score / 100000;
        digit5 = (score - (digit6 * 100000)) / 10000;
        digit4 = (score - ((digit6 * 100000) + (digit5 * 10000))) / 1000;
        digit3 = (score - ((digit6 * 100000) + (digit5 * 10000) + (digit4 * 1000))) / 100;
        digit2 = (score - ((digit6 * 100000) + (digit5 * 10000) + (digit4 * 1000) + (digit3 * 100))) / 10;
        digit1 = (score - ((digit6 * 100000) + (digit5 * 10000) + (digit4 * 1000) + (digit3 * 100) + (digit2 * 10)));

        // Once a nonzero digit is found, isDigit1st keeps every lower digit visible, zeros
        // included. For 1250, digits 4, 3 and 2 show and shift x by 0.3 in total, and z is set to
        // 10.
        if (digit6 == 0) {
            costumeDigit6.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        } else {
            transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX, transform.localPosition.y, 10);
            costumeDigit6.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            isDigit1st = true;
        }

        if (digit5 == 0 && isDigit1st == false) {
            costumeDigit5.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        } else {
            transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX, transform.localPosition.y, 10); 
            costumeDigit5.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            isDigit1st = true;
        }

        if (digit4 == 0 && isDigit1st == false) {
            costumeDigit4.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        } else {
            transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX, transform.localPosition.y, 10);
            costumeDigit4.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            isDigit1st = true;
        }

        if (digit3 == 0 && isDigit1st == false) {
            costumeDigit3.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        } else {
            transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX, transform.localPosition.y, 10); 
            costumeDigit3.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            isDigit1st = true;
        }

        if (digit2 == 0 && isDigit1st == false) {
            costumeDigit2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        } else {
            transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX, transform.localPosition.y, 10); 
            costumeDigit2.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            isDigit1st = true;
        }
        
        // The ones digit is always shown with no shift, so 0 still appears as a single digit.
        costumeDigit1.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Hidden digits still get a sprite, but they stay invisible because their alpha is 0.
        costumeDigit6.sprite = digits[digit6];
        costumeDigit5.sprite = digits[digit5];
        costumeDigit4.sprite = digits[digit4];
        costumeDigit3.sprite = digits[digit3];
        costumeDigit2.sprite = digits[digit2];
        costumeDigit1.sprite = digits[digit1];
		
	}
}
