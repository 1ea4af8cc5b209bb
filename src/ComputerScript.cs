using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Класс, реализующий логику панели с лжекомпьютером
/// </summary>
public class ComputerScript : MonoBehaviour {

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
    /// Количество элементов файловой системы, отображаемых в момент запуска (из условия логики игры)
    /// </summary>
private int qElements;
    /// <summary>
    /// Номер текущего отображаемого элемента файловой системы по порядку
    /// </summary>
public int currentElement;
    /// <summary>
    /// Выделение элемента файловой системы - красный прямоугольник вокруг названия файла
    /// </summary>
private Transform selector;
    /// <summary>
    /// Поле, отображающее изображение, соответствующее текущему отображаемому файлу
    /// </summary>
private SpriteRenderer monitor_picture;
    /// <summary>
    /// Поле, отображающее левую цифру кода
    /// </summary>
private SpriteRenderer code1;
    /// <summary>
    /// Поле, отображающее вторую цифру кода
    /// </summary>
private SpriteRenderer code2;
    /// <summary>
    /// Поле, отображающее третью цифру кода
    /// </summary>
private SpriteRenderer code3;
    /// <summary>
    /// Поле, отображающее правую цифру кода
    /// </summary>
private SpriteRenderer code4;
    /// <summary>
    /// Список с файлами, которые будут показаны
    /// </summary>
private List<string> textElements = new List<string>();
    /// <summary>
    /// Названия текущих показанных файлов
    /// </summary>
private List<string> shownTextElements = new List<string>();
    /// <summary>
    /// Индексы изображений, соответствующих файлам
    /// </summary>
private List<int> pictureIndexs = new List<int>();
    /// <summary>
    /// Индексы выбранных и оставшихся после преобразований изображений
    /// </summary>
private List<int> shownPictureIndexs = new List<int>();
    /// <summary>
    /// Список файловых изображений для лжекомпьютера как спрайтов
    /// </summary>
public List<Sprite> monitorPictures = new List<Sprite>();
    /// <summary>
    /// Массив спрайтов с цифрами для вывода кода отпирающего дверь
    /// </summary>
public List<Sprite> spriteNumbers = new List<Sprite>();

    /// <summary>
    /// Строка с текущим кодом требуемым для открытия двери
    /// </summary>
private string codeText = "4578";

    /// <summary>
    /// Ссылка на слой в котором отображается компьютер
    /// </summary>
private GameObject ComputerCanvas;

    /// <summary>
    /// Ссылка на компонент ScreensInput, по флагу паузы которого скрывается панель с компьютером
    /// </summary>
private ScreensInput scPause;

    /// <summary>
    /// Файл аудиозаписи с звуками выбора файла операционной системы
    /// </summary>
public AudioClip fileSetSound;

	void Start () 
	{
        if (!GlobalGameSettings.SharedInstance.mobileControl)
        {
            Destroy(GameObject.Find("mobileUp"));
            Destroy(GameObject.Find("mobileDown"));
            Destroy(GameObject.Find("closeComputer"));

        }
        guiCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
		scPause = GameObject.Find ("LevelObjects").GetComponent<ScreensInput>();
        selector = GameObject.Find("MonitorSelector").transform;
        monitor_picture = GameObject.Find("MonitorPicture").GetComponent<SpriteRenderer>();
        code1 = GameObject.Find("code1").GetComponent<SpriteRenderer>();
        code2 = GameObject.Find("code2").GetComponent<SpriteRenderer>();
        code3 = GameObject.Find("code3").GetComponent<SpriteRenderer>();
        code4 = GameObject.Find("code4").GetComponent<SpriteRenderer>();

        textElements.Add("house.txt");
        textElements.Add("system.bat");
        textElements.Add("autoexec.bat");
        textElements.Add("commmand.com");
        textElements.Add("config.sys");
        textElements.Add("asciibob.txt");
        textElements.Add("superspy.txt");
        textElements.Add("blackcat.txt");
        textElements.Add("boot.dat");

        pictureIndexs.Add(4);
        pictureIndexs.Add(0);
        pictureIndexs.Add(0);
        pictureIndexs.Add(0);
        pictureIndexs.Add(0);
        pictureIndexs.Add(1);
        pictureIndexs.Add(5);
        pictureIndexs.Add(2);
        pictureIndexs.Add(0);

        // A range of 0.1-0.9 compared with 0.5 makes each choice about fifty-fifty.
        if (Random.Range(0.1f, 0.9f) > 0.5)
        {
            qElements = 4;
        }
        else
        {
            qElements = 5;
        }

        // Specific levels replace the base count; France12 can reach 9, which is every entry in
        // textElements.
        if (Application.loadedLevelName == "France7")
        {
            if (Random.Range(0.1f, 0.9f) > 0.5)
            {
                qElements = 5;
            }
            else
            {
                qElements = 6;
            }
        }
        if (Application.loadedLevelName == "France8")
        {
            if (Random.Range(0.1f, 0.9f) > 0.5)
            {
                qElements = 6;
            }
            else
            {
                qElements = 7;
            }
        }

        if (Application.loadedLevelName == "France11")
        {
            if (Random.Range(0.1f, 0.9f) > 0.5)
            {
                qElements = 7;
            }
            else
            {
                qElements = 8;
            }
        }

        if (Application.loadedLevelName == "France12")
        {
            if (Random.Range(0.1f, 0.9f) > 0.5)
            {
                qElements = 8;
            }
            else
            {
                qElements = 9;
            }
        }

        if (Application.loadedLevelName == "France13")
        {
            // France13 always shows three files.
            qElements = 3;
        }

        // With this trophy one file fewer is shown, so France13 drops to 2 and the reminder goes
        // on the last file.
        if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(SlotTrophyType.FictionalVirus))
        {
            qElements--;
        }


        // currentElement is 1-based, matching the elementText1..N object names.
        currentElement = 1;
        generateMenu(qElements);

        ComputerCanvas = GameObject.Find("ComputerCanvas");
    }

    /// <summary>
    /// Метод, осуществляющий логику взаимодействия и переключения в виртуальном меню компьютера
    /// </summary>
    void Update () 
	{
        // Destroy takes effect at the end of the frame, so the rest of this Update still runs.
        if (GlobalGameSettings.SharedInstance.gameover)
            Destroy(this.gameObject);

        if (scPause.gamePaused)
		{
			ComputerCanvas.SetActive(false);
		}
		else
			ComputerCanvas.SetActive(true);

        mousePos = GetInputPosition();
        inputPos = guiCamera.ScreenToWorldPoint(mousePos);
        inputPos.z = 0;
        hit = Physics2D.Raycast(inputPos, new Vector2(0, 0), 1.5f, layerMask);
        if (HasInput() && hit.collider != null)
        {
            
            if (hit.collider.gameObject.name == "closeComputer")
            {
                GameObject.Find("BobHero").GetComponent<BobScript>().autoRemoveScreens();
            }
            if (hit.collider.gameObject.name == "mobileUp")
            {
                
				// The selector moves 0.28 units for each row; the top row is at local y 1.4, so
				// wrapping to row N puts it at 1.4 - (N-1)*0.28, for example 0.56 when N = 4.
				currentElement--;
				selector.position = new Vector2 (selector.position.x, selector.position.y + 0.28f);
				if (currentElement < 1)
				{
					currentElement = qElements;
					selector.localPosition = new Vector2 (selector.localPosition.x, 1.4f-(qElements-1)*0.28f);
				}
				sortElements();
            }
            if (hit.collider.gameObject.name == "mobileDown")
            {
                
				currentElement++;
				selector.position = new Vector2 (selector.position.x, selector.position.y - 0.28f);
				if (currentElement > qElements)
				{
					currentElement = 1;
					selector.localPosition = new Vector2 (selector.localPosition.x, 1.4f);
				}
				sortElements();
            }
        }

        // The arrow keys repeat the mobileUp and mobileDown steps so both inputs move the
        // selection the same way.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
			currentElement--;
			selector.position = new Vector2 (selector.position.x, selector.position.y + 0.28f);
			if (currentElement < 1)
			{
				currentElement = qElements;
				selector.localPosition = new Vector2 (selector.localPosition.x, 1.4f-(qElements-1)*0.28f);
			}
			sortElements();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
	
			currentElement++;
			selector.position = new Vector2 (selector.position.x, selector.position.y - 0.28f);
			if (currentElement > qElements)
			{
				currentElement = 1;
				selector.localPosition = new Vector2 (selector.localPosition.x, 1.4f);
			}
			sortElements();

        }
		
	}

    /// <summary>
    /// Метод, заполняющий список файлов, которые будут отображены при запуске лжекомпьютера
    /// </summary>
	private void generateMenu(int qElem)
	{
		int ind = 0; 
		int cnt = 1;
        //сначала заполняем список файлов
		for (int i=qElem; i>0; i--)
		{
			// Drawing without replacement keeps the shown names unique; names and picture indices
			// are removed together so their positions stay aligned.
			ind = Random.Range (0,textElements.Count);
			shownTextElements.Add(textElements[ind]);
			shownPictureIndexs.Add(pictureIndexs[ind]);
			GameObject.Find("elementText"+cnt).GetComponent<Text>().text=textElements[ind];
			cnt++;
			textElements.RemoveAt(ind);
			pictureIndexs.RemoveAt(ind);
		}

        //публикуем файл reminder.txt в случайном месте
		ind = Random.Range (2,qElem);
        // The clamp keeps the index within the files shown.
        if (ind > qElem - 1)
            ind = qElem - 1;
		GameObject.Find("elementText"+(ind+1)).GetComponent<Text>().text="reminder.txt";
		// Picture index 3 marks the reminder entry; sortElements shows the code digits only for
		// this index.
		shownPictureIndexs[ind] = 3;

        //остальное отображаем
		sortElements ();
	}

    /// <summary>
    /// Метод, обновляющий состояния компьютера согласно действиям пользователя
    /// </summary>
	private void sortElements()
	{
        GetComponent<AudioSource>().PlayOneShot(fileSetSound);
        //цвет всех файлов обнуляется
        for (int i=1, q=qElements+1; i<q; i++)
		{
			// Color takes components from 0 to 1, so 255 is clamped and the selected entry shows
			// white.
			GameObject.Find ("elementText"+i).GetComponent<Text>().color = new Color(0f, 0f, 0f, 1f);
		}
        //выделяем выбранный
        GameObject.Find("elementText"+currentElement).GetComponent<Text>().color =  new Color(255f, 255f, 255f, 1f);
		//меняем графическое содержимое экрана в зависимости от выбранного файла
        monitor_picture.sprite = monitorPictures[shownPictureIndexs[currentElement-1]];

        if (shownPictureIndexs[currentElement - 1] == 3)
        {
            // Takes apart a four-digit code; for example 4578 gives thousands=4, hundreds=5, tens=7,
            // units=8. A leading zero such as "0123" still gives 0,1,2,3.
            int codeValue = int.Parse(codeText);

            int thousands = codeValue / 1000;
            int hundreds = (codeValue - thousands * 1000) / 100;
            int tens = (codeValue - (thousands * 1000 + hundreds * 100)) / 10;
            int units = codeValue - (thousands * 1000 + hundreds * 100 + tens * 10);

            code1.sprite = spriteNumbers[thousands];
            code2.sprite = spriteNumbers[hundreds];
            code3.sprite = spriteNumbers[tens];
            code4.sprite = spriteNumbers[units];
        }
        else
        {
            // spriteNumbers index 10 is the sprite shown when no code digits are displayed.
            code1.sprite = spriteNumbers[10];
            code2.sprite = spriteNumbers[10];
            code3.sprite = spriteNumbers[10];
            code4.sprite = spriteNumbers[10];
        }

	}

    /// <summary>
    /// Метод, получающий код отпирающий дверь
    /// </summary>
    /// <param name="doorName">Имя объекта "дверь"</param>
    public void addDoorCode(string doorName, bool withoutTip=true)
    {
        // By default the tip object is removed; pass false to keep it.
        if (withoutTip)
            Destroy(GameObject.Find("computerTip"));

        // This replaces the default code, so the reminder shows the linked door's code.
        codeText = GameObject.Find(doorName).GetComponent<DoorScript>().getDoorCode();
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
