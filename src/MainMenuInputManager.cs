/*
 * Drives the main menu scene: each frame it turns the mouse position into a world point, finds any
 * 2D collider under it, and reacts to clicks on the play button, the skip button or the comic.
 * Start looks up the camera, comic, loading text and play button by name, so those objects must
 * exist when the scene opens; it also starts a coroutine that writes a fetched time string into
 * GlobalGameSettings. When levels[0] is 0, a play click moves the camera and fades the comic in.
 * Once the fade ends, any click loads Level0. Otherwise a play click goes straight to LevelMap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Firebase;
using Firebase.Database;

public class MainMenuInputManager : MonoBehaviour {
    public LayerMask mask = -1;
    RaycastHit2D hit;
    /// <summary>
    /// Cap, in characters, on logText; DebugLog drops whole leading lines until the text fits.
    /// </summary>
    const int kMaxLogSize = 16382;
    private Vector3 inputPos;
    private Camera guiCamera;
    public GUISkin fb_GUISkin;
    private float colorSpeed = 0.01f;
    private Vector3 mousePos;
    /// <summary>
    /// startShowComix is true only while the comic fades in; showComix turns true when the fade
    /// ends, and from then a click loads the next scene.
    /// </summary>
    private bool showComix = false;
    private bool startShowComix = false;
    private SpriteRenderer franceComix;
    private Text LoadingText;
    private Transform menuPlayButton;
    public string url = "http://timestamp-service.example/utility/timestamp.php";
    WWW www;

    void Start() {
        GlobalGameSettings.SharedInstance.adsTimestamp = Time.time;
        // The request starts here and WaitForRequest handles the response whenever it arrives;
        // Start carries on without waiting for it.
        www = new WWW(url);
        StartCoroutine(WaitForRequest(www));
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        franceComix = GameObject.Find("franceComix").GetComponent<SpriteRenderer>();
        LoadingText = GameObject.Find("LoadingText").GetComponent<Text>();
        if (!GlobalGameSettings.SharedInstance.initComplete) {
            GlobalGameSettings.SharedInstance.initVariables();
        }
        menuPlayButton = GameObject.Find("menuPlayButton").transform;
        loadPricesFromDatabase();

        CcClass.CreateInstance();
    }

    void Update() {

        mousePos = GetInputPosition();

        inputPos = guiCamera.ScreenToWorldPoint(mousePos);
        inputPos.z = 0.0f;
        // A raycast with a zero direction only reports a collider that overlaps the point itself,
        // so hit is whatever sits under the pointer.
        hit = Physics2D.Raycast(inputPos, new Vector2(0f, 0f), 1.5f, -1);
        if (startShowComix) {
            // Adds 0.01 to each channel per frame, so going from black to 1 takes 100 frames,
            // after which the colour is pinned to white. Building the Color from three values also
            // sets alpha to 1.
            franceComix.color = new Color(franceComix.color.r + colorSpeed, franceComix.color.g + colorSpeed, franceComix.color.b + colorSpeed);
            if (franceComix.color.r >= 1) {
                startShowComix = false;
                franceComix.color = new Color(1f, 1f, 1f);
                showComix = true;
            }
        }

        // The play button grows while it is under the pointer, but the scale resets only when
        // nothing at all is hit; over another collider the last scale stays.
        if (hit.collider != null) {
            if (hit.collider.name == "menuPlayButton") {
                menuPlayButton.transform.localScale = new Vector3(gameObject.transform.localScale.x + 0.1f, gameObject.transform.localScale.y + 0.1f, 1f);
            }
        } else {
            menuPlayButton.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // Checked before the button handling and ended with return, so a click on the shown comic
        // is never also treated as a button click in the same frame.
        if (HasInput() && showComix) {
            // The load has begun: later taps, and the skip button under this one, load nothing more.
            showComix = false;
            // A 0 in levels[0] selects Level0 and resets currentLevelNumber to 0; any other value
            // sends the player to LevelMap.
            if (GlobalGameSettings.SharedInstance.levels[0] == 0) {
                GlobalGameSettings.SharedInstance.currentLevelNumber = 0;
                LoadingText.text = "加载中...";
                franceComix.color = new Color(0f, 0f, 0f);
                Destroy(GameObject.Find("skipButton").gameObject);
                Application.LoadLevelAsync("Level0");
            } else {
                LoadingText.text = "加载中...";
                franceComix.color = new Color(0f, 0f, 0f);
                Destroy(GameObject.Find("skipButton").gameObject);
                Application.LoadLevelAsync("LevelMap"); 
            }
            return;
        }


        if (HasInput() && hit.collider != null) {
            if (hit.collider.name == "menuPlayButton") {
                if (GlobalGameSettings.SharedInstance.levels[0] == 0) {

                    // Shifts the camera to x 16 and arms the fade that runs at the top of Update
                    // from the next frame.
                    guiCamera.transform.position = new Vector3(16f, 0f, -10f);
                    startShowComix = true;
                } else {
                    Application.LoadLevelAsync("LevelMap"); 
                }
            }
            if (hit.collider.name == "skipButton") {

                // Skip jumps straight to the end of the comic fade and then loads the same scene
                // that a tap on the comic would; showComix stays false so no later tap loads again.
                if (GlobalGameSettings.SharedInstance.levels[0] == 0) {
                    startShowComix = false;
                    franceComix.color = new Color(1f, 1f, 1f);
                    showComix = false;

                    GlobalGameSettings.SharedInstance.currentLevelNumber = 0;
                    LoadingText.text = "加载中...";
                    franceComix.color = new Color(0f, 0f, 0f);
                    Application.LoadLevelAsync("Level0");
                    // The skip button is destroyed once the async load has been requested, so it
                    // cannot be clicked again while loading.
                    Destroy(hit.collider.gameObject);

                } else {
                    startShowComix = false;
                    franceComix.color = new Color(1f, 1f, 1f);
                    showComix = false;
                    LoadingText.text = "加载中...";
                    franceComix.color = new Color(0f, 0f, 0f);
                    Application.LoadLevelAsync("LevelMap");
                    Destroy(hit.collider.gameObject);
                }
            }
        }

    }

    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    void InitializeFirebase() {

    }

    /// <summary>
    /// Echoes s to the console and appends it to logText. When the text passes kMaxLogSize, lines
    /// are cut from the front one newline at a time; a 16390-character log loses oldest lines until
    /// it is at most 16382 characters.
    /// </summary>
    public void DebugLog(string s) {
        print(s);
        logText += s + "\n";

        while (logText.Length > kMaxLogSize) {
            int index = logText.IndexOf("\n");
            logText = logText.Substring(index + 1);
        }
        scrollViewVector.y = int.MaxValue;
    }


    Vector2 controlsScrollViewVector = Vector2.zero;
    Vector2 scrollViewVector = Vector2.zero;
    string logText = String.Empty;

    void OnGUI() {
        
    }


    void loadPricesFromDatabase() {
        Debug.Log("Load prices from database");
}
    /// <summary>
    /// Yields until the request completes, then stores the response body in currentTime, or "0" on
    /// error. A stored timestamp of "0" is replaced by the fetched time and saved, so only a
    /// successful fetch made while it is still "0" sets it.
    /// </summary>
    IEnumerator WaitForRequest(WWW www) {
        yield return www;
        if (www.error == null) {
            GlobalGameSettings.SharedInstance.currentTime = www.data;
            Debug.Log("currentTime " + GlobalGameSettings.SharedInstance.currentTime);
            Debug.Log("timestamp " + GlobalGameSettings.SharedInstance.timestamp);
            if (GlobalGameSettings.SharedInstance.timestamp == "0") {
                GlobalGameSettings.SharedInstance.timestamp = GlobalGameSettings.SharedInstance.currentTime;
                GlobalGameSettings.SharedInstance.saveTimestamp();
            }
        } else {
            GlobalGameSettings.SharedInstance.currentTime = "0";
        }
    }
    /// <summary>
    /// True only on the frame the left button goes down, so holding it does not repeat an action.
    /// </summary>
    bool HasInput() {
        return Input.GetMouseButtonDown(0);
    }

    bool InputReleased() {
        return Input.GetMouseButtonUp(0);
    }

    Vector3 GetInputPosition() {

        return Input.mousePosition;

    }
}
