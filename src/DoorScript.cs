using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Устанавливает двери (выход, клерк, охрана)
/// </summary>
public class DoorScript : MonoBehaviour
{
	//Переменные кода двери
	string passCode;
	string passCodeEasy;
	public string stairName;
	public bool isElevator;
	//Скорость открытия двери
	float showSpeed = 0.05f;
	bool open = false;
	string prevTag;
	bool regenerateAgain = false;

	void Start ()
	{
		//Генерация пароля двери
		generateDoorCode();
		//Дверь закрыта
		open = false;
		// The tag is saved here so closeDoor can restore it after openDoor sets the door to
		// "Untagged".
		prevTag = tag;
	}

	void Update ()
	{
		//Если дверь открыта
		if(open == true){
			//меняем размер двери
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - showSpeed,gameObject.transform.localScale.y,1);
			//Если дверь можно завершить открывать
			if(gameObject.transform.localScale.x <= 0){
				open = false;
			}
		}
        // Runs once per door the first time the game is sped up, so the code the hero sees before
        // fast play is replaced.
        if (Time.timeScale > 1.0f && !regenerateAgain)
        {
            generateDoorCode();
            regenerateAgain = true;
        }
	}

	//Генерация кода любой двери
	private void generateDoorCode()
    {
        // Random.Range with int bounds excludes the upper bound, so this picks 0, 1 or 2 and the
        // final else branch below is never taken.
        int randomParamOfFullCode = UnityEngine.Random.Range(0, 3);
        if (randomParamOfFullCode == 0)
        {
            // Every full code is four characters with exactly two nonzero digits, each from 1 to
            // 9, for example "0470".
            passCode = "0" + UnityEngine.Random.Range(1, 10).ToString() + "" + UnityEngine.Random.Range(1, 10).ToString() + "0";
        }
        else if (randomParamOfFullCode == 1)
        {
            passCode = UnityEngine.Random.Range(1, 10).ToString() + "0" + UnityEngine.Random.Range(1, 10).ToString() + "0";
        }
        else if (randomParamOfFullCode == 2)
        {
            passCode = "0" + UnityEngine.Random.Range(1, 10).ToString() + "0" + UnityEngine.Random.Range(1, 10).ToString();
        }
        else
        {
            passCode = "0" + UnityEngine.Random.Range(1, 10).ToString() + "" + UnityEngine.Random.Range(1, 10).ToString() + "0";
        }

        // Same exclusive bound as above, so the easy code never takes the "000" + digit form.
        int randomParamOfFastCode = UnityEngine.Random.Range(0, 3);
        if(randomParamOfFastCode == 0)
        {
            // The easy code holds one nonzero digit in one of the first three places, for example
            // "0500".
            passCodeEasy = UnityEngine.Random.Range(1, 10).ToString() + "000";
        }else if(randomParamOfFastCode == 1)
        {
            passCodeEasy = "0" + UnityEngine.Random.Range(1, 10).ToString()+"00";
        } else if(randomParamOfFastCode == 2 )
        {
            passCodeEasy = "00" + UnityEngine.Random.Range(1, 10).ToString() + "0";
        } else
        {
            passCodeEasy = "000" + UnityEngine.Random.Range(1, 10).ToString();
        }
    }

    /// <summary>
    /// Returns the easy or the full code depending on the global skin flag, read at each call.
    /// </summary>
    public string getDoorCode()
	{
		//Если дверь легко взламывается, то возвращаем ее (возвращаем не
        //случайный код ,который всегда будет 4 цифры, а простой код, то
        //есть от 1 до 4 ненулевых цифр)
        if ( GlobalGameSettings.SharedInstance.skin6GavsCodeEasy == true ){
			return passCodeEasy;
		} else
		//если нет то возвращаем обычный пароль 
		{
			return passCode;
		}
	}

	//При открытии двери она переносится на слой бека
	//И в стене создается проход.
	public void openDoor()
	{
		// The door's own tag picks whether the paired object named by stairName is a stair or a
		// lift; the tag is changed at the end, so openDoor only branches correctly while the door
		// is still tagged.
		if(tag == "HackerDoors" || tag == "Doors")
		{
            //Меняем тег "аналогичной двери " на двери, перевод ее на слой бека.(на другой стороне стены)
            GameObject.Find(stairName).tag = "Stairs";
            //меняем тег выхода на лестничный выход
			GameObject.Find(stairName).GetComponent<StairsScript>().exitStair.tag = "Stairs";
            //Проигрываем звук открытия двери
            GameObject.Find("topBar").GetComponent<SoundsCollectionsScript>().playSound("doorOpenSound");
        }
		else
		{
            //для лифта делаем тоже самое что и с лестницей но для лифта
            //У лифта есть две двери одна с одной стороны вторая с другой
            //Меняем тег аналогичной на другой стороне
            GameObject.Find(stairName).tag = "Elevators";
            //меняем тренигрующий фрагмент лифта, на триггерный фрагмент на который можно встать
            GameObject.Find(stairName).GetComponent<ElevatorScript>().exitLift.tag = "Elevators";
        }
		//Дверь открывается
		open = true;
		//Устанавливаем тег двери
		tag = "Untagged";
	}

	/// <summary>
	/// The tag is restored before the branch, because the branch tests the tag to find the kind of
	/// the paired object.
	/// </summary>
	public void closeDoor()
	{
		//Возвращаем двери прежний тег
		tag = prevTag;
		//То же самое с другой стороны стены
		if(tag == "HackerDoors" || tag == "Doors")
		{
			GameObject.Find(stairName).tag = "Untagged";
			GameObject.Find(stairName).GetComponent<StairsScript>().exitStair.tag = "Untagged";
		}
		else
		{
			GameObject.Find(stairName).tag = "Untagged";
			GameObject.Find(stairName).GetComponent<ElevatorScript>().exitLift.tag = "Untagged";
		}
		open = false;

		// The scale is reset to full size because Update shrinks x to zero or below while the door
		// opens.
		gameObject.transform.localScale = new Vector3(1f,1f,1f);
        //Перегенерируем код.
		generateDoorCode();
	}
}
