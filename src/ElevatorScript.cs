using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Устанавливает лифт и производит его передвижение
/// </summary>
public class ElevatorScript : MonoBehaviour
{

	//выход на другом этаже
	public Transform exitLift;
	public Transform leftDoor;
	public Transform rightDoor;
	bool openDoor = false;
	bool closeDoor = false;
	public Vector2 leftDoorOpen;
	public Vector2 leftDoorClose;
	Vector2 rightDoorOpen;
	Vector2 rightDoorClose;
	float doorsDelta = 0.35f;
	//Скорости открытия и закрытия
    float doorsSpeed = 0.04f;
    //Текущий статус двери (открываются,закрываются,закрыты,открыты)
	public string doorStatus = "closed";
    //Направление движения боба
	public string whereBobToGo = "left";
    //Кто в лифте
	public string someOneInLift;
    //Направление выхода
	public string whereToExit = "left";
    //Звук двери лифта открывается
	public AudioClip openDoorsSound;
    //Звук двери лифта закрывается
	public AudioClip closeDoorsSound;

    void Start()
    {
        //Левая дверь открыта
        leftDoorOpen = new Vector2(leftDoor.position.x - doorsDelta, leftDoor.position.y);
        //Левая дверь закрыта
        leftDoorClose = new Vector2(leftDoor.position.x, leftDoor.position.y);
        //правая дверь открыта
        rightDoorOpen = new Vector2(rightDoor.position.x + doorsDelta, leftDoor.position.y);
        //правая дверь закрыта
        rightDoorClose = new Vector2(rightDoor.position.x, leftDoor.position.y);
        //Человека в лифте нету
        someOneInLift = "none";
    }

    void Update()
    {
        // While the game is sped up above 1.1, the rider is cleared and the doors are forced shut
        // on every frame.
        if(Time.timeScale>1.1)
        {
            someOneInLift = "none";
            CloseDoors("none");
        }

        if (openDoor == true)
        {
            // Only the left door is tested; the right door moves in the same step, so both travel
            // together.
            //если левая дверь еще не открылась то меняем ее позицию
            if (leftDoor.position.x > leftDoorOpen.x)
            {
                //двигаем левую дверь на зарданное значение
                leftDoor.position = new Vector2(leftDoor.position.x - doorsSpeed, leftDoor.position.y);
                //двигаем правую дверь на заданное значение
                rightDoor.position = new Vector2(rightDoor.position.x + doorsSpeed, rightDoor.position.y);
            }

            //уменьшаем необходимое значение для остановки двери
            doorsDelta -= doorsSpeed;

            //если обе двери открылись устанавливаем корректные значения
            if (doorsDelta <= 0)
            {
                // The exact open positions are set afterwards because nine steps of 0.04 overshoot
                // the 0.35 gap by 0.01.
                doorsDelta = 0.35f;
                openDoor = false;

                //устанавливаем корректные значения
                leftDoor.position = leftDoorOpen;
                rightDoor.position = rightDoorOpen;

                doorStatus = "opened";
            }
        }

        //если двери двигаются на закрытие
        if (closeDoor == true)
        {
            //если левая дверь еще не закрылась то ставим ее на место
            if (leftDoor.position.x < leftDoorClose.x)
            {
                //левую дверь
                leftDoor.position = new Vector2(leftDoor.position.x + doorsSpeed, leftDoor.position.y);
                //правую дверь
                rightDoor.position = new Vector2(rightDoor.position.x - doorsSpeed, rightDoor.position.y);
            }

            //уменьшаем значение необходимое для остановки
            doorsDelta -= doorsSpeed;

            //если двери закрыты то устанавливаем их в корректное положение и состояние
            if (doorsDelta <= 0)
            {
                doorsDelta = 0.35f;
                closeDoor = false;

                leftDoor.position = leftDoorClose;
                rightDoor.position = rightDoorClose;

                doorStatus = "closed";
            }
        }
    }

    //Открывает двери лифта
    public void OpenDoors()
    {
		// Opening is allowed from "closing" as well, so a closing lift reverses; doorsDelta
		// restarts at 0.35 whatever distance is left.
		if(doorStatus == "closed" || doorStatus == "closing")
		{
			doorStatus = "opening";
			doorsDelta = 0.35f;
			closeDoor = false;
			openDoor = true;
			//Проигрываем звук открытия дверей
			GetComponent<AudioSource>().PlayOneShot(openDoorsSound);
		}
    }
    //Закрывает двери лифта
    public void CloseDoors(string whoCloses)
	{
		// Only the current rider, the string "none", or "detective" when the lift is empty may
		// close the doors.
		if(whoCloses == someOneInLift || whoCloses == "none" || (someOneInLift == "none" && whoCloses == "detective"))
		{
			// A closed or closing lift is left alone, which avoids replaying the closing sound.
			if(doorStatus == "opened" || doorStatus == "opening")
			{
				doorStatus = "closing";
				doorsDelta = 0.35f;
				openDoor = false;
				closeDoor = true;
				//Проигрываем звук закрытия лифта
				GetComponent<AudioSource>().PlayOneShot(closeDoorsSound);
			}
		}
    }

	//Удаляет цикличный звук жужжания лифта
	public void EndLoop()
	{
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().Stop();
	}

	//Если в лифте Боб или клерк то мент не может в него войти, и наоборот
	public void setBusy(string whoInLift)
	{
		// Both ends of the lift share the rider, so the other floor's lift is marked busy as well.
		someOneInLift = whoInLift;
        exitLift.GetComponent<ElevatorScript>().someOneInLift = whoInLift;
		if(whoInLift != "none")
		{
            //скрываем иконки над бобом
			GameObject.Find("BobHero").GetComponent<BobScript>().hideBobIcons();
            //закрывам лифт в который боб собирается залезть
			exitLift.GetComponent<ElevatorScript>().CloseDoors(whoInLift);
		}
	}
}
