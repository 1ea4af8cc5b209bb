using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Класс, реализующий логику работы панели с кодом (диалоговое окно с числами)
/// </summary>
public class CodePanelScript : MonoBehaviour {

    private RaycastHit2D hit;

    /// <summary>
    /// Переменная (вектор), хранящая координаты касания/клика мыши
    /// </summary>
    private Vector3 inputPos;
    /// <summary>
    /// Переменная (вектор), хранящая координаты в виртуальном мире, в которых произошло касание/клик
    /// </summary>
    private Vector3 mousePos;
    /// <summary>
    /// Ссылка на камеру
    /// </summary>
    private Camera guiCamera;
    /// <summary>
    /// Маска, определяющая слой объектов, с которыми производится пересечение луча
    /// </summary>
    public LayerMask layerMask;
    /// <summary>
    /// Компонент, отображающий введенные пользователем числа
    /// </summary>
    private Text codeText;
    /// <summary>
    /// Код, которым можно открыть дверь
    /// </summary>
    private string door_code;
    /// <summary>
    /// Имя двери, открываемой данным кодом
    /// </summary>
    private string door_name;
    /// <summary>
    /// Имя панели с кодом
    /// </summary>
    private string code_panel_name;
    /// <summary>
    /// Спрайты кнопок с цифрами
    /// </summary>
    public List<Sprite> codepanel_buttons = new List<Sprite>();
    /// <summary>
    /// Список объектов SpriteRenderer, ответственных за картинки кнопок
    /// </summary>
    private List<SpriteRenderer> cp_buttons = new List<SpriteRenderer>();
    /// <summary>
    /// Флаг того, показывать ли панель с кодом на экране
    /// </summary>
    private bool isShow = true;
    /// <summary>
    /// Время отображения панели на экране
    /// </summary>
    private float panelTimer;
    /// <summary>
    /// Время отображения панели на экране
    /// </summary>
    private float panelStopTime = 0.3f;
    /// <summary>
    /// Аудиозапись звука при нажатии кнопки
    /// </summary>
    public AudioClip buttonPressedSound;
    /// <summary>
    /// Аудиозапись звука при открытии панели с кодом
    /// </summary>
    public AudioClip codepanelSound;
    /// <summary>
    /// Объект на экране, отображающий введенные пользователем числа
    /// </summary>
    public GameObject codePanelText;
    //ссылка на слой, в котором отображается панель с кнопками
    /// <summary>
    /// Ссылка на слой, в котором отображается панель с кнопками
    /// </summary>
    private GameObject CodeCanvas;
    //ссылка на класс, отвечающий за скрытие панели при паузе игры
    /// <summary>
    /// Ссылка на класс, отвечающий за скрытие панели при паузе игры
    /// </summary>
    private ScreensInput scPause;
    /// <summary>
    /// Флаг того, совпал ли введенный пользователем код с правильным, инициализирируется в случае окончания работы с панелью
    /// </summary>
    private bool codeRight;


    //Метод, задающий параметры объектов на старте
    void Start () {
	    CodeCanvas = GameObject.Find ("CodeCanvas");
		scPause = GameObject.Find ("LevelObjects").GetComponent<ScreensInput>();
		guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		codeText = codePanelText.GetComponent<Text>();
        isShow = true;


        cp_buttons.Add(GameObject.Find("cbUp0").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp1").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp2").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp3").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp4").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp5").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp6").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp7").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp8").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp9").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp10").GetComponent<SpriteRenderer>());
        cp_buttons.Add(GameObject.Find("cbUp11").GetComponent<SpriteRenderer>());
        panelTimer = panelStopTime;
        GetComponent<AudioSource>().PlayOneShot(codepanelSound);
		codeText.text = string.Empty;
	}
	
    //Метод, реализующий логику обработки ввода пользователя
    void Update () 
	{
        // Once the game is over the panel stops taking input and falls into the close-down
        // countdown at the end of Update.
        if (GlobalGameSettings.SharedInstance.gameover)
            isShow = false;

        // While isShow is false none of the input below runs, so a finished panel ignores taps and
        // keys until it destroys itself.
        if (isShow)
		{
			//проверяем флаг паузы игры
			if(scPause.gamePaused)
			{
                //если игра на паузе, скрываем панель с кнопками
				CodeCanvas.SetActive(false);
				return;
			}
			else
			{
                //если игра не на паузе, показываем панель 
                CodeCanvas.SetActive(true);
			}

            // The ray is cast every frame, but its result is used only on the frame the mouse
            // button goes down.
            mousePos = GetInputPosition();
            inputPos = guiCamera.ScreenToWorldPoint (mousePos);
            inputPos.z = 0;
            // A zero-length direction makes this a point test: it returns whichever collider on
            // layerMask lies under the cursor.
            hit = Physics2D.Raycast (inputPos, new Vector2 (0, 0), 1.5f, layerMask);

            // On that frame the release branch below is skipped, so pressed sprites are restored
            // only on a later frame's mouse-up.
            if (HasInput ())
			{
				//проверяем, что при нажатии мыши под курсором что-то есть
				if (hit.collider != null && codeText.text.Length < 4)
				{
                    //далее необходимо определить, по какой кнопке совершен клик и внести соответствующие изменения
                    if (hit.collider.gameObject.name == "closeComputer")
                    {
                        // The hero is unfrozen at once with false, and again when the countdown
                        // runs out.
                        isShow = false;
                        GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(false);
                    }
                    
                    if (hit.collider.gameObject.name == "cbUp0")
                    {
                        // codepanel_buttons holds the twelve normal sprites at 0-11 and the
                        // pressed sprites at 12-23, so button n pressed is n + 12; for example
                        // cbUp3 uses 15.
                        cp_buttons[0].sprite = codepanel_buttons[12];
                        codeText.text = codeText.text + "0";
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }

                    if (hit.collider.gameObject.name == "cbUp1")
                    {
                        cp_buttons[1].sprite = codepanel_buttons[13];
                        codeText.text = codeText.text + "1";
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }

                    if (hit.collider.gameObject.name == "cbUp2")
                    {
                        cp_buttons[2].sprite = codepanel_buttons[14];
                        codeText.text = codeText.text + "2";
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }

                    if (hit.collider.gameObject.name == "cbUp3")
                    {
                        cp_buttons[3].sprite = codepanel_buttons[15];
                        codeText.text = codeText.text + "3";
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }

                    if (hit.collider.gameObject.name == "cbUp4")
                    {
                        cp_buttons[4].sprite = codepanel_buttons[16];
                        codeText.text = codeText.text + "4";
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }

                    if (hit.collider.gameObject.name == "cbUp5")
                    {
                        cp_buttons[5].sprite = codepanel_buttons[17];
                        codeText.text = codeText.text + "5";
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }

                    if (hit.collider.gameObject.name == "cbUp6")
                    {
                        cp_buttons[6].sprite = codepanel_buttons[18];
                        codeText.text = codeText.text + "6";
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }

                    if (hit.collider.gameObject.name == "cbUp7")
                    {
                        cp_buttons[7].sprite = codepanel_buttons[19];
                        codeText.text = codeText.text + "7";
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }

                    if (hit.collider.gameObject.name == "cbUp8")
                    {
                        cp_buttons[8].sprite = codepanel_buttons[20];
                        codeText.text = codeText.text + "8";
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }

                    if (hit.collider.gameObject.name == "cbUp9")
                    {
                        cp_buttons[9].sprite = codepanel_buttons[21];
                        codeText.text = codeText.text + "9";
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }
                    // cbUp10 acts as backspace: it removes the last character and does nothing on
                    // empty text.
                    if (hit.collider.gameObject.name == "cbUp10")
                    {
                        cp_buttons[10].sprite = codepanel_buttons[22];
                        if (codeText.text.Length > 0)
                        {
                            codeText.text = codeText.text.Substring(0, codeText.text.Length - 1);
                        }
                        GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                    }

					// cbUp11 clears all entered digits.
					if (hit.collider.gameObject.name == "cbUp11")
					{
                        cp_buttons[11].sprite = codepanel_buttons[23];
						codeText.text = "";
						GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
                  	}
				}
            }
			else if (InputReleased())
			{
				// Any mouse-up puts every button back to its normal sprite, since the code does
				// not track which one was pressed.
				cp_buttons[0].sprite = codepanel_buttons[0];
				cp_buttons[1].sprite = codepanel_buttons[1];
				cp_buttons[2].sprite = codepanel_buttons[2];
				cp_buttons[3].sprite = codepanel_buttons[3];
				cp_buttons[4].sprite = codepanel_buttons[4];
				cp_buttons[5].sprite = codepanel_buttons[5];
				cp_buttons[6].sprite = codepanel_buttons[6];
				cp_buttons[7].sprite = codepanel_buttons[7];
				cp_buttons[8].sprite = codepanel_buttons[8];
				cp_buttons[9].sprite = codepanel_buttons[9];
				cp_buttons[10].sprite = codepanel_buttons[10];
				cp_buttons[11].sprite = codepanel_buttons[11];
            }

            //далее следует блок, проверяющий клавиши, нажатые пользователем
			if (Input.GetKeyDown(KeyCode.Keypad0)||Input.GetKeyDown(KeyCode.Alpha0))
			{
				cp_buttons[0].sprite = codepanel_buttons[12];
				codeText.text = codeText.text + "0";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}
			if (Input.GetKeyDown(KeyCode.Keypad1)||Input.GetKeyDown(KeyCode.Alpha1))
			{
                cp_buttons[1].sprite = codepanel_buttons[13];
				codeText.text = codeText.text + "1";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}
			if (Input.GetKeyDown(KeyCode.Keypad2)||Input.GetKeyDown(KeyCode.Alpha2))
			{
				cp_buttons[2].sprite = codepanel_buttons[14];
				codeText.text = codeText.text + "2";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}
			if (Input.GetKeyDown(KeyCode.Keypad3)||Input.GetKeyDown(KeyCode.Alpha3))
			{
				cp_buttons[3].sprite = codepanel_buttons[15];
				codeText.text = codeText.text + "3";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}
			if (Input.GetKeyDown(KeyCode.Keypad4)||Input.GetKeyDown(KeyCode.Alpha4))
			{
				cp_buttons[4].sprite = codepanel_buttons[16];
                codeText.text = codeText.text + "4";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}
			if (Input.GetKeyDown(KeyCode.Keypad5)||Input.GetKeyDown(KeyCode.Alpha5))
			{
            	cp_buttons[5].sprite = codepanel_buttons[17];
				codeText.text = codeText.text + "5";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
            }
			if (Input.GetKeyDown(KeyCode.Keypad6)||Input.GetKeyDown(KeyCode.Alpha6))
			{
				cp_buttons[6].sprite = codepanel_buttons[18];
				codeText.text = codeText.text + "6";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}
			if (Input.GetKeyDown(KeyCode.Keypad7)||Input.GetKeyDown(KeyCode.Alpha7))
			{
             	cp_buttons[7].sprite = codepanel_buttons[19];
				codeText.text = codeText.text + "7";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}
			if (Input.GetKeyDown(KeyCode.Keypad8)||Input.GetKeyDown(KeyCode.Alpha8))
			{
				cp_buttons[8].sprite = codepanel_buttons[20];
				codeText.text = codeText.text + "8";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}
			if (Input.GetKeyDown(KeyCode.Keypad9)||Input.GetKeyDown(KeyCode.Alpha9))
			{
				cp_buttons[9].sprite = codepanel_buttons[21];
				codeText.text = codeText.text + "9";
                GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}

			
			// On key-up only the matching button goes back to its normal sprite.
			if (Input.GetKeyUp(KeyCode.Keypad0)||Input.GetKeyUp(KeyCode.Alpha0))
			{
				cp_buttons[0].sprite = codepanel_buttons[0];
			}
			if (Input.GetKeyUp(KeyCode.Keypad1)||Input.GetKeyUp(KeyCode.Alpha1))
			{
				cp_buttons[1].sprite = codepanel_buttons[1];
			}
			if (Input.GetKeyUp(KeyCode.Keypad2)||Input.GetKeyUp(KeyCode.Alpha2))
			{
				cp_buttons[2].sprite = codepanel_buttons[2];
			}
			if (Input.GetKeyUp(KeyCode.Keypad3)||Input.GetKeyUp(KeyCode.Alpha3))
			{
				cp_buttons[3].sprite = codepanel_buttons[3];
			}
			if (Input.GetKeyUp(KeyCode.Keypad4)||Input.GetKeyUp(KeyCode.Alpha4))
			{
				cp_buttons[4].sprite = codepanel_buttons[4];
			}
			if (Input.GetKeyUp(KeyCode.Keypad5)||Input.GetKeyUp(KeyCode.Alpha5))
			{
				cp_buttons[5].sprite = codepanel_buttons[5];
			}
			if (Input.GetKeyUp(KeyCode.Keypad6)||Input.GetKeyUp(KeyCode.Alpha6))
			{
				cp_buttons[6].sprite = codepanel_buttons[6];
			}
			if (Input.GetKeyUp(KeyCode.Keypad7)||Input.GetKeyUp(KeyCode.Alpha7))
			{
				cp_buttons[7].sprite = codepanel_buttons[7];
			}
			if (Input.GetKeyUp(KeyCode.Keypad8)||Input.GetKeyUp(KeyCode.Alpha8))
			{
				cp_buttons[8].sprite = codepanel_buttons[8];
			}
			if (Input.GetKeyUp(KeyCode.Keypad9)||Input.GetKeyUp(KeyCode.Alpha9))
			{
				cp_buttons[9].sprite = codepanel_buttons[9];
			}

			// Backspace and Escape work the same as the on-screen buttons cbUp10 and cbUp11.
			if (Input.GetKeyDown(KeyCode.Backspace))
			{
				cp_buttons[10].sprite = codepanel_buttons[22];
				if(codeText.text.Length > 0)
				{
					codeText.text = codeText.text.Substring(0, codeText.text.Length-1);
				}
				GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				cp_buttons[11].sprite = codepanel_buttons[23];
				codeText.text = "";
				GetComponent<AudioSource>().PlayOneShot(buttonPressedSound);
			}
			
			if (Input.GetKeyUp(KeyCode.Backspace))
			{        	
				cp_buttons[10].sprite = codepanel_buttons[10];
			}
			if (Input.GetKeyUp(KeyCode.Escape))
			{	
				cp_buttons[11].sprite = codepanel_buttons[11];
			}
			
			// The code is checked once four characters are present; two digit keys pressed in the
			// same frame can push the text past four, which counts as a wrong code.
			if (codeText.text.Length >= 4)
			{
                //проверяем, совпадает ли введенный код с верным
                if (codeText.text == door_code)
                {
                    // The order below follows the success flow: play the sound, open the door,
                    // hide the panel, record the rewind event, then remove the message.
                    GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("codeGrantedSound");
                    GameObject.Find(door_name).GetComponent<DoorScript>().openDoor();
                    isShow = false;
                    GameObject.Find("BobHero").GetComponent<BobScript>().writeEventForRewind(code_panel_name, "CodePanels");
                    //удаляем соответствующее сообщение из очереди вывода
                    GameObject.Find(code_panel_name).GetComponent<PanelScript>().removeMessage();
                    codeRight = true;

                }
                else
                {
                	GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("codeErrorSound");
                    // "err" has three characters, so it can never match the length check; isShow
                    // is set to false at once, so the panel closes without taking more input.
                    codeText.text = "err";
                    isShow = false;
                }
			}
        }
        // The panel stays on screen for panelStopTime (0.3 s) after closing, so the result shows
        // before the object is destroyed.
        if (!isShow)
        {
            panelTimer -= Time.deltaTime;
            if (panelTimer <= 0)
            {
                // The value passed to UnFreezeBob depends on whether the code was correct.
                if (codeRight)
                    GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(true);
                else
                    GameObject.Find("BobHero").GetComponent<BobScript>().UnFreezeBob(false);
                // Destroying the panel ends it; a new panel must be created to try again.
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Метод, заполняющий переменные для дальнейшей работы данного блока скрипта
    /// </summary>
    /// <param name="doorName">Имя двери, с которой взаимодействует панель</param>
    /// <param name="cpName">Короткое имя данной панели как элемента уровня</param>
    public void addDoorCode(string doorName, string cpName)
    {
        // Must be called before the first four-character check, or door_code is null and no entry
        // can match.
        door_name = doorName;
        // The door object is found by name, so doorName must match a live GameObject with a
        // DoorScript.
        door_code = GameObject.Find(doorName).GetComponent<DoorScript>().getDoorCode();
        code_panel_name = cpName;
    }


    /// <summary>
    /// Метод, определяющий, что был совершен клик/касание экрана мобильного устройства
    /// </summary>
    bool HasInput()
    {
        return Input.GetMouseButtonDown(0);
    }

    /// <summary>
    /// Метод, определяющий, что касание/клик были окончены
    /// </summary>
    bool InputReleased()
    {
        return Input.GetMouseButtonUp(0);
    }

    /// <summary>
    /// Метод, возвращающий позицию, по которой был клик/касание
    /// </summary>
    Vector3 GetInputPosition()
    {
        return Input.mousePosition;
    }
}
