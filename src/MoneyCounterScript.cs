/*
 * Draws a number of up to six digits with six sprite renderers, mdc1 for ones through mdc6 for
 * hundred-thousands, choosing each sprite from digits by that digit's value. Callers either show a
 * value at once with showScore or refreshTotalMoney, or add to a target with setScore. After
 * setScore, Update counts the shown value up by 10 per frame until it passes the target, then
 * shows the target itself. Leading zeros are hidden by making their renderers transparent, and a
 * counter flagged isTotalMoneyCounter also shifts its local x for each extra visible digit.
 */
using UnityEngine;
using System.Collections.Generic;


public class MoneyCounterScript : MonoBehaviour {
	private SpriteRenderer mdc1;
	private SpriteRenderer mdc2;
	private SpriteRenderer mdc3;
	private SpriteRenderer mdc4;
	private SpriteRenderer mdc5;
	private SpriteRenderer mdc6;
	/// <summary>
	/// Target value the count-up ends on; setScore adds to it.
	/// </summary>
	private int currentScoreToSpini;
	/// <summary>
	/// Value currently shown during the count-up; it is reset to 0 in Start.
	/// </summary>
	public int currentScore;
	private bool startSpini;
	public bool isTotalMoneyCounter;
	/// <summary>
	/// Local x added for each visible digit from tenThousands down to tens, on the total money
	/// counter only.
	/// </summary>
	private float deltaCenterX = 0.08f;
	/// <summary>
	/// Captured in Start; showScore returns here first, so shifts from earlier calls do not add up.
	/// </summary>
	private Vector3 startPos;
	
	/// <summary>
	/// Must hold the sprites for 0 to 9 in that order, because each digit value indexes the list
	/// directly.
	/// </summary>
	public List<Sprite> digits = new List<Sprite>();

	// Use this for initialization
	void Start () {
		startPos = transform.localPosition;
		// Renderers are found by global name, so any counter in the scene binds to the first
		// objects named mdc1 to mdc6.
		mdc1 = GameObject.Find("mdc1").GetComponent<SpriteRenderer>();
		mdc2 = GameObject.Find("mdc2").GetComponent<SpriteRenderer>();
		mdc3 = GameObject.Find("mdc3").GetComponent<SpriteRenderer>();
		mdc4 = GameObject.Find("mdc4").GetComponent<SpriteRenderer>();
		mdc5 = GameObject.Find("mdc5").GetComponent<SpriteRenderer>();
		mdc6 = GameObject.Find("mdc6").GetComponent<SpriteRenderer>();
		currentScoreToSpini = 0;
		currentScore = 0;
		startSpini = false;

		if (isTotalMoneyCounter) refreshTotalMoney();
	}
	
	// Update is called once per frame
	void Update () {
		// Example: a target of 25, counting from 0, shows 10, 20 and 30 on successive frames. On
		// the next frame 30 > 25, so counting stops and 25 is shown. The test is strictly greater,
		// so a target equal to currentScore still takes one more step of 10 before stopping.
		if (startSpini){
			if (currentScore>currentScoreToSpini){
				startSpini = false;
				showScore (currentScoreToSpini);
			} else{
				currentScore+=10;
				showScore (currentScore);
			}
		}
	}

	public void refreshTotalMoney(){
		showScore (GlobalGameSettings.SharedInstance.totalMoney);
	}

	/// <summary>
	/// Makes all six digits transparent; a later showScore restores alpha only for the renderers
	/// mdc2 to mdc6 that it decides to show.
	/// </summary>
	public void hideNumbers(){
		mdc1.color = new Color(1f,1f,1f,0.0f);
		mdc2.color = new Color(1f,1f,1f,0.0f);
		mdc3.color = new Color(1f,1f,1f,0.0f);
		mdc4.color = new Color(1f,1f,1f,0.0f);
		mdc5.color = new Color(1f,1f,1f,0.0f);
		mdc6.color = new Color(1f,1f,1f,0.0f);
	}

	/// <summary>
	/// Adds to the target rather than replacing it, so two calls of 50 count up to 100, and
	/// currentScore continues from where it is.
	/// </summary>
	public void setScore(int score){
		currentScoreToSpini += score;
		startSpini = true;
	}

	/// <summary>
	/// Clears both values, so the count restarts from 0 and runs up to score.
	/// </summary>
	public void setScoreAfterRewind(int score){
		currentScoreToSpini = 0;
		currentScore = 0;
		setScore(score);
	}

	/// <summary>
	/// The score must be between 0 and 999,999; a higher value gives hundredThousands above 9 and falls outside
	/// digits.
	/// </summary>
	public void showScore(int score){
		bool startShow = false;
		transform.localPosition = startPos;
		int tens;
		int hundreds;
		int thousands;
		int tenThousands;
		int hundredThousands;
		
		// hundredThousands tenThousands thousands hundreds tens
		hundredThousands = score / 100000;
		// Each step subtracts the higher digits already found and divides by the place value; for
		// 4072 this gives tenThousands 0, thousands 4, hundreds 0, tens 7 and ones 2.
		tenThousands = (score - (hundredThousands*100000))/10000;
		thousands = (score - (hundredThousands*100000 + tenThousands*10000))/1000;
		hundreds = (score - (hundredThousands*100000 + tenThousands*10000 + thousands*1000))/100;
		tens = (score - (hundredThousands*100000 + tenThousands*10000 + thousands*1000 + hundreds*100))/10;
		int ones = score - (hundredThousands*100000 + tenThousands*10000 + thousands*1000 + hundreds*100 + tens*10);
		
		// startShow turns on at the first non-zero digit from the top, and after that zeros are
		// drawn too. For 4072, mdc6 and mdc5 are hidden while mdc4, mdc3 and mdc2 are shown. The
		// colour of the ones renderer is never changed here.
		if (hundredThousands==0){
			mdc6.color = new Color(1f,1f,1f,0.0f);
		} else{
			mdc6.color = new Color(1f,1f,1f,1.0f);
			startShow = true;
		}

		if (tenThousands==0 && !startShow){
			mdc5.color = new Color(1f,1f,1f,0.0f);
		} else{
			// For 4072, three shifts apply (for mdc4, mdc3 and mdc2), moving x by 0.24 from
			// startPos. z is set to 10 whenever a shift happens, and showing mdc6 adds no shift.
			if (isTotalMoneyCounter){
				transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX,transform.localPosition.y,10f);
			}
			mdc5.color = new Color(1f,1f,1f,1.0f);
			startShow = true;
		}

		if (thousands==0 && !startShow){
			mdc4.color = new Color(1f,1f,1f,0.0f);
		} else{
			if (isTotalMoneyCounter){
				transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX,transform.localPosition.y,10f);
			}
			mdc4.color = new Color(1f,1f,1f,1.0f);
			startShow = true;
		}

		if (hundreds==0 && !startShow){
			mdc3.color = new Color(1f,1f,1f,0.0f);
		} else{
			if (isTotalMoneyCounter){
				transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX,transform.localPosition.y,10f);
			}
			mdc3.color = new Color(1f,1f,1f,1.0f);
			startShow = true;
		}

		if (tens==0 && !startShow){
			mdc2.color = new Color(1f,1f,1f,0.0f);
		} else{
			if (isTotalMoneyCounter){
				transform.localPosition = new Vector3(transform.localPosition.x + deltaCenterX,transform.localPosition.y,10f);
			}
			mdc2.color = new Color(1f,1f,1f,1.0f);
			startShow = true;
		}

		// Sprites are assigned even to hidden digits; only alpha decides visibility.
		mdc6.sprite = digits[hundredThousands];
		mdc5.sprite = digits[tenThousands];
		mdc4.sprite = digits[thousands];
		mdc3.sprite = digits[hundreds];
		mdc2.sprite = digits[tens];
		mdc1.sprite = digits[ones];
	}
}
