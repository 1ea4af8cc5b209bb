using UnityEngine;

public class CrossScript : MonoBehaviour {

	//флаг, указывающий, что крест нужно показывать
	private bool showStart;
	//переменная для шкалирования креста, используется для плавного увеличения размера креста
	private float currentScale;

	//скорость показа (увеличения) креста при нажатии мыши
	private float showSpeed = 0.1f;

	private ScreensInput screen;
	private GameObject bob;

	void Start ()
	{
		showStart = false;
		currentScale = 0;
		screen = GameObject.Find ("LevelObjects").GetComponent<ScreensInput>();
		bob = GameObject.Find ("BobHero");
	}

	void FixedUpdate () {
		//если крест нужно показывать
		if (showStart)
		{
			// The scale grows by 0.1 every physics step, so it reaches full size in about ten
			// FixedUpdate calls.
			gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x+showSpeed, gameObject.transform.localScale.y+showSpeed, 1);
			currentScale += showSpeed;
			//если достигли максимального размера
			if (currentScale >= 1.0f)
			{
				showStart = false;
				gameObject.transform.localScale = new Vector3 (1, 1, 1);
			}
		}
	}

	///<summary>
	///Метод, вызываемый из класса BobScript для появления креста на экране
	///</summary>
	public void showCross(Vector3 newPos)
	{
		// The tap point is lowered by 0.4 before the height check, and the cross is placed at the
		// hero's y plus 0.4.
		newPos = new Vector3 (newPos.x, newPos.y-0.4f, newPos.z);
		// Taps more than one unit away vertically from the hero are ignored, and no cross is
		// shown.
		if (Mathf.Abs(newPos.y - bob.transform.position.y) < 1f)
		{
			transform.position = new Vector2(newPos.x, bob.transform.position.y+0.4f);
			currentScale = 0;
			gameObject.transform.localScale = new Vector3 (currentScale, currentScale, 1);
			showStart = true;
			screen.isCrossShow = true;
			bob.GetComponent<BobScript>().newCross();
		}	
	}

	///<summary>
	///Метод, вызываемый из класса BobScript для скрытия креста при ударе
	///</summary>
	public void hideCross()
	{
		showStart = false;
		currentScale = 0;
		gameObject.transform.localScale = new Vector3 (currentScale, currentScale, 1);
		// Moves the cross out of the visible area in addition to scaling it to zero.
		transform.localPosition = new Vector3 (10.0f, 5.0f, 0.0f);
		screen.isCrossShow = false;
	}

}
