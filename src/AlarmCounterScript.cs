/*
 * Drives a four-digit sprite counter, using either the alert set (adc1–adc4 plus dots) or the
 * wdc1–wdc4 set, chosen by isAlertBar in Start. showSeconds and showMSeconds swap digit sprites,
 * while ShowAlarmBar, HideAlarmBar and resetAlarmBar switch alpha and the tick sound on or off.
 * setScaleSpeedDigits starts an Update-driven animation of the AlarmDigits object: grow, shrink,
 * then glide to endPoint. The digitsStatus string tracks that animation. Start must run before any
 * public method, since they all use the renderers and transform it looks up.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlarmCounterScript : MonoBehaviour {

    /// <summary>
    /// Indexes 0–9 are used as the sprites for those digits, and index 10 is shown in place of a
    /// zero tens digit, so the list needs at least 11 entries.
    /// </summary>
    public List<Sprite> digits = new List<Sprite>();
    SpriteRenderer adc1;
    SpriteRenderer adc2;
    SpriteRenderer adc3;
    SpriteRenderer adc4;
    SpriteRenderer dots;
    public bool isAlertBar;

    float digitsScaleSpeed = 0.01f;
    float digitsSpeed;
    Transform alarmDigits;
    Vector3 endPoint;
    float rastX, rastY;
    /// <summary>
    /// Animation state, advanced in order "scaleUp", "scaleDown", "move", "stop"; the empty string
    /// means idle.
    /// </summary>
    private string digitsStatus = string.Empty;

    public AudioClip clockTick;
    float deltaColor = 1.0f;
    float showSpeed = 0.02f;

    float deltaX = 0.2f;
    float deltaY = 0.2f;

    bool timerOn = false;
    bool startMove = false;
    bool moveStarted = false;

	void Start () {
        if (isAlertBar) 
        {
            // Each named object must exist and be active in the scene, or Find returns null and
            // the GetComponent call throws.
            adc1 = GameObject.Find("adc1").GetComponent<SpriteRenderer>();
            adc2 = GameObject.Find("adc2").GetComponent<SpriteRenderer>();
            adc3 = GameObject.Find("adc3").GetComponent<SpriteRenderer>();
            adc4 = GameObject.Find("adc4").GetComponent<SpriteRenderer>();
            dots = GameObject.Find("dots").GetComponent<SpriteRenderer>();
        }
        else
        {
            adc1 = GameObject.Find("wdc1").GetComponent<SpriteRenderer>();
            adc2 = GameObject.Find("wdc2").GetComponent<SpriteRenderer>();
            adc3 = GameObject.Find("wdc3").GetComponent<SpriteRenderer>();
            adc4 = GameObject.Find("wdc4").GetComponent<SpriteRenderer>();
        }
        
        // Only the alert set is hidden at start; the wdc renderers keep whatever alpha the scene
        // gave them.
        if (isAlertBar) HideAlarmBar();

        alarmDigits = GameObject.Find("AlarmDigits").transform;
        endPoint = new Vector3(0.47f, 3.55f, 0.0f);
    }
	
	void Update () {

        // The state blocks are checked in sequence, so a state set in one block is acted on by the
        // next block in the same frame.
        if(digitsStatus == "scaleUp")
        {
            // With the values from setScaleSpeedDigits (0.1 start, 0.1 step), the scale passes 4.2
            // after about 42 frames, drifting left 0.024 per frame meanwhile.
            alarmDigits.localScale = new Vector3(alarmDigits.localScale.x + digitsScaleSpeed, alarmDigits.localScale.y + digitsScaleSpeed,1.0f);

            alarmDigits.position = new Vector3(alarmDigits.position.x - 0.024f, alarmDigits.position.y , alarmDigits.position.z);
            if (alarmDigits.localScale.x > 4.2f) digitsStatus = "scaleDown";
           
        }

        if (digitsStatus == "scaleDown")
        {
            alarmDigits.localScale = new Vector3(alarmDigits.localScale.x - digitsScaleSpeed, alarmDigits.localScale.y - digitsScaleSpeed, 1.0f);
            // Shifting right by the same 0.024 undoes most of the leftward drift from growing;
            // shrinking from about 4.3 to below 1.1 takes about 33 frames.
            alarmDigits.position = new Vector3(alarmDigits.position.x + 0.024f, alarmDigits.position.y, alarmDigits.position.z);
            if (alarmDigits.localScale.x < 1.1f)
            {
                digitsStatus = "move";

                rastX = Mathf.Abs(endPoint.x - alarmDigits.position.x);
                rastY = Mathf.Abs(endPoint.y - alarmDigits.position.y);

                // Each step is 1/40 of the remaining gap, so the glide reaches endPoint in about
                // 40 frames, e.g. a 2.0 gap gives 0.05 per frame.
                deltaX = rastX * 0.025f;
                deltaY = rastY * 0.025f;

                // The distances are absolute, so the sign is restored here to point the step
                // toward endPoint.
                if (endPoint.x < alarmDigits.position.x) deltaX *= -1;
                if (endPoint.y < alarmDigits.position.y) deltaY *= -1;
            }
        }

        if (digitsStatus == "move")
        {
            alarmDigits.position = new Vector3(alarmDigits.position.x + deltaX, alarmDigits.position.y + deltaY, alarmDigits.position.z);
            // Stops only when both axes are within 0.01, which the exact 1/40 steps meet after the
            // fortieth move.
            if(Mathf.Abs( alarmDigits.position.x - endPoint.x) < 0.01f && Mathf.Abs(alarmDigits.position.y - endPoint.y) < 0.01f) digitsStatus = "stop";
        }

        if (timerOn)
        {
            
            if(startMove)
            {
                alarmDigits.position = new Vector3(alarmDigits.position.x + deltaX, alarmDigits.position.y + deltaY, alarmDigits.position.z);
                if (Mathf.Abs(alarmDigits.position.x - endPoint.x) < 0.01f && Mathf.Abs(alarmDigits.position.y - endPoint.y) < 0.01f)
                {
                    startMove = false;
                }
            }

            if(alarmDigits.localScale.x < 1.1f)
            {
                timerOn = false;
            }

            deltaColor -= digitsScaleSpeed;
            if (deltaColor <= 0 && moveStarted == false)
            {
                moveStarted = true;
                startMove = true;

                rastX = Mathf.Abs(endPoint.x - alarmDigits.position.x);
                rastY = Mathf.Abs(endPoint.y - alarmDigits.position.y);

                deltaX = rastX * 0.025f;
                deltaY = rastY * 0.025f;

                if (endPoint.x < alarmDigits.position.x) deltaX *= -1;
                if (endPoint.y < alarmDigits.position.y) deltaY *= -1;
            }
            if (!moveStarted) alarmDigits.position = new Vector3(alarmDigits.position.x + 0.005f, alarmDigits.position.y + 0.01f, alarmDigits.position.z);

        }
    }

    public void setScaleSpeedDigits(float sec)
    {
        // Resets position and scale so every call replays the same grow, shrink and glide sequence
        // from a fixed start.
        alarmDigits.localPosition = new Vector3(-0.52f, -3.0f, 0.0f);

        alarmDigits.localScale = new Vector3(0.1f, 0.1f, 1.0f);
        digitsScaleSpeed = 0.1f;
        deltaColor = 1.5f;
        
        digitsStatus = "scaleUp";
    }

    public void ShowAlarmBar()
    {
        // Moves the alarm bar back into view before making it opaque.
        if(isAlertBar) GameObject.Find("alarmBar").transform.localPosition = new Vector3(0f, 3.58f, 0f);
        if(isAlertBar) GameObject.Find("alarmBar").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        if(isAlertBar) GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        adc1.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        adc2.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        adc3.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        adc4.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        if (isAlertBar) dots.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        // Requires an AudioSource on this object; the clockTick clip is assigned on every call,
        // then played.
        gameObject.GetComponent<AudioSource>().clip = clockTick;
        gameObject.GetComponent<AudioSource>().Play();
    }

    public void HideAlarmBar()
    {
        if (isAlertBar) GameObject.Find("alarmBar").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        if (isAlertBar) GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        adc1.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        adc2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        adc3.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        adc4.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        if (isAlertBar) dots.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        gameObject.GetComponent<AudioSource>().Stop();
        // Clearing the state halts the digit animation wherever it currently is.
        digitsStatus = string.Empty;
    }

    /// <summary>
    /// Same as HideAlarmBar except that the alarmBar object's renderer is left as it is.
    /// </summary>
    public void resetAlarmBar()
    {
        if (isAlertBar) GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        adc1.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        adc2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        adc3.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        adc4.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        if (isAlertBar) dots.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        gameObject.GetComponent<AudioSource>().Stop();
        digitsStatus = string.Empty;
    }

    public void showSeconds(int sec)
    {
        int deca, secInt;
        deca = sec / 10; /// десятки
        secInt = sec - deca * 10; /// единицы
        // Example: 37 gives adc4 the sprite for 3 and adc3 the sprite for 7, while 5 gives adc4
        // the index-10 sprite. Expects sec from 0 to 99.
        if (deca > 0) adc4.sprite = digits[deca]; else adc4.sprite = digits[10];
        adc3.sprite = digits[secInt];
    }

    public void showMSeconds(int mSec)
    {
        // A negative value leaves both digits unchanged; unlike showSeconds, a zero tens digit is
        // drawn, so 4 shows as 04.
        if (mSec >= 0)
        {
            int mSecInt, decaMsec;
            decaMsec = mSec / 10; /// десятки
            mSecInt = mSec - decaMsec * 10; /// единицы
            adc2.sprite = digits[decaMsec];
            adc1.sprite = digits[mSecInt];
        }
    }
}
