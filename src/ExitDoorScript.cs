using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Устанавливает входную и выходную двери
/// </summary>
public class ExitDoorScript : MonoBehaviour
{
	//переменная двери
	Transform doorToSlide;
	//Флаг открытия двери на данный момент происходит
	bool openDoor;
	//Флаг закрытия двери
	bool closeDoor;
	//Тип двери
	public string doorType;
//Направление движения

public string whereToSlide;
	BobScript bob;
	//Таймер закрытия двери
	float closeTimer;
	//Размер двери
	float doorDelta = 0.7f;
    //Скорость открытия и закрытия 
    float doorSpeed = 0.02f;
	//состояние двери 
	string doorStatus = "closed";
    //Время до закрытия после того как боб вошел
    float closeStopTime = 1.2f;

    //стрелочки подсказки выхода
    Transform arrow1;
	Transform arrow2;
	Transform arrow3;
	Transform arrow4;
	float arrowsTimer;
	float arrowsStopTime = 0.3f;
	int arrowDir = 1;

    //=========Инициализация=========
    void Start()
    {
        //находим скрипт боба
        bob = GameObject.Find("BobHero").GetComponent<BobScript>();

        //если тип двери стартовая то находим ее по имени
        if (doorType == "start")
        {
			// A start door opens right away in Start; Update then closes it after closeStopTime
			// seconds, and the hero cannot go back.
			doorToSlide = GameObject.Find("startDoor").transform;
            //Эмулируем открытие двери
            fOpenDoor();
        }
        else
        { //иначе  по другому имени 
            doorToSlide = GameObject.Find("endDoor").transform;
        }

        //переменная таймера нужного для закрытия двери
        closeTimer = closeStopTime;

		//пути на выход
		arrow1 = GameObject.Find("exitTarget1").transform;
		arrow2 = GameObject.Find("exitTarget2").transform;
		arrow3 = GameObject.Find("exitTarget3").transform;
		arrow4 = GameObject.Find("exitTarget4").transform;

		//инициализация таймеров движения стрелочек
		StartCoroutine(MoveMapElementBy(arrow1,-0.1f,0.1f,arrowsStopTime,0));
		StartCoroutine(MoveMapElementBy(arrow2,-0.1f,-0.1f,arrowsStopTime,0));
		StartCoroutine(MoveMapElementBy(arrow3,0.1f,-0.1f,arrowsStopTime,0));
		StartCoroutine(MoveMapElementBy(arrow4,0.1f,0.1f,arrowsStopTime,0));

		arrowsTimer = arrowsStopTime;
        arrowDir *= -1;
		// The arrows begin invisible and only become visible through showArrows.
		arrow1.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		arrow2.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		arrow3.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		arrow4.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
	}



	void Update ()
	{
		//покачивание стрелочек туда и обратно
		arrowsTimer -=Time.deltaTime;
		// A new move of 0.1 starts every 0.3 seconds and each one lasts 0.3 seconds, so the arrows
		// swing around their start point without drifting away.
		if(arrowsTimer<=0)
		{
			arrowsTimer = arrowsStopTime;
			if(arrowDir>0)
			{
				StartCoroutine(MoveMapElementBy(arrow1,-0.1f,0.1f,arrowsStopTime,0));
				StartCoroutine(MoveMapElementBy(arrow2,-0.1f,-0.1f,arrowsStopTime,0));
				StartCoroutine(MoveMapElementBy(arrow3,0.1f,-0.1f,arrowsStopTime,0));
				StartCoroutine(MoveMapElementBy(arrow4,0.1f,0.1f,arrowsStopTime,0));
			}
			else
			{
				StartCoroutine(MoveMapElementBy(arrow1,0.1f,-0.1f,arrowsStopTime,0));
				StartCoroutine(MoveMapElementBy(arrow2,0.1f,0.1f,arrowsStopTime,0));
				StartCoroutine(MoveMapElementBy(arrow3,-0.1f,0.1f,arrowsStopTime,0));
				StartCoroutine(MoveMapElementBy(arrow4,-0.1f,-0.1f,arrowsStopTime,0));
			}

			arrowDir *= -1;
		}

        //если боб вошел на уровень то таймер закрытия двери запускается и если пришло время закрытия двери,
        //дверь закрывается обратно и боб больше не может уйти до конца уровня назад
        if(doorStatus == "opened" && doorType == "start")
		{
			closeTimer -= Time.deltaTime;
			if(closeTimer <= 0)
			{
				closeTimer = closeStopTime;
				//закрываем дверь
				fCloseDoor();
			}
		}

		//если дверь открывается то двигаем ее нужно до тех пор, пока дверь не окроется
		//по умолчанию дверь "закрыта"
		if(openDoor == true)
		{
			//might be needed a different speed depending on doorThickness
			//Может потребоваться другая скорость в зависимости от толщины двери
			if(whereToSlide == "left")
			{
				doorToSlide.position = new Vector2(doorToSlide.position.x -doorSpeed,doorToSlide.position.y);
			}
			else
			{
				doorToSlide.position = new Vector2(doorToSlide.position.x +doorSpeed,doorToSlide.position.y);
			}


			// 0.7 / 0.02 is 35 frames of travel; the speed is per frame, so the time the slide
			// takes depends on frame rate.
			doorDelta -= doorSpeed;
            //если дверь открылась то изменяем необходимые параметры для дальнейшей работы:
            //для стартовой двери боб выходит на уровень, для выходной боб идет к выходу
            if (doorDelta <= 0)
			{
				doorDelta = 0.7f;
				openDoor = false;
				doorStatus = "opened";
				// When the slide ends, a start door lets the hero step out and an exit door sends
				// the hero to the exit.
				if(doorType == "start")
				{
					bob.startDoorOut();
				}
				if(doorType == "exit")
				{
					bob.goToExit();
				}
			}
		}

		//Если требуется проиграть анимацию закрытия дверей то
		//мы двигаем двери в обратную сторону
		if(closeDoor == true)
		{
			//Возможно потребуется изменить скорость закрытия двери 
			if(whereToSlide == "left")
			{
				doorToSlide.position = new Vector2(doorToSlide.position.x +doorSpeed,doorToSlide.position.y);
			}
			else
			{
				doorToSlide.position = new Vector2(doorToSlide.position.x -doorSpeed,doorToSlide.position.y);
			}
			doorDelta -= doorSpeed;

			if(doorDelta <= 0)
			{
				doorDelta = 0.7f;
				closeDoor = false;
				doorStatus = "closed";
				// The level map scene loads only after the exit door has fully closed behind the
				// hero.
				if(doorType == "exit")
				{
					SceneManager.LoadScene("LevelMap");
				}
			}
		}

	}

	//Открывает дверь
	public void fOpenDoor()
	{
		// Only a fully closed door can open and only a fully opened door can close, so the two
		// slides never run together.
		if(doorStatus == "closed")
		{
			doorStatus = "opening";
			closeDoor = false;
			openDoor = true;

			if(doorType == "exit")
			{
				arrow1.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
				arrow2.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
				arrow3.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
				arrow4.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
			}
		}
	}

	//Закрвает дверь, сначала дверь должна быть открыта
	//нужно избегать ситуации с одновременным открытием закрытием
	//двери
	public void fCloseDoor()
	{
		if(doorStatus == "opened")
		{
			doorStatus = "closing";
			openDoor = false;
			closeDoor = true;
		}
	}

	//Отображает подсказку где выход
	public void showArrows()
	{
		// The tag is set only here, so the exit counts as "endLevel" once the arrows have been
		// shown.
		tag = "endLevel";
		arrow1.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		arrow2.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		arrow3.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
		arrow4.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
	}

	//Убирает "подсказку" выхода
	public void hideArrows()
	{
		arrow1.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		arrow2.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		arrow3.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
		arrow4.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
	}

	IEnumerator MoveMapElementBy (Transform element,float moveX,float moveY,float time,float delay)
	{
		yield return new WaitForSeconds (delay);
		float fraction = 0.0f;
		// time must be nonzero; fraction can pass 1 on the last frame, and Lerp clamps it so the
		// element stops exactly at dest.
		float rate = 1.0f / time;
		Vector3 startPos = element.localPosition;
		var dest = startPos;
		dest.x += moveX;
		dest.y += moveY;
		while (fraction < 1.0f)
		{
			fraction += Time.deltaTime * rate;
			element.localPosition = Vector3.Lerp (startPos, dest, fraction);
			yield return 0;
		}
	}
}
