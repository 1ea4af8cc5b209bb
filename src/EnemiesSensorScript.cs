using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This script determines enemies ability to see someone
/// Установка дистанции убийства бобу, если боб в радиусе врага
/// </summary>
public class EnemiesSensorScript : MonoBehaviour
{
	public bool bobHere = false;
	public bool bobHereForDetective = false;
	public bool enemyHere = false;
	public bool enemyWalkingHere = false;
	BobScript bob;
	Transform bobHero;

	void Start ()
	{
		bob = GameObject.Find("BobHero").GetComponent<BobScript>();
		bobHero = GameObject.Find("BobHero").transform;
	}

	void Update ()
	{
		// A hero kept for the detective while hiding here is let go once he is neither hiding nor
		// held by the sensor, as after leaving by a stair or lift.
		if (!bobHere && !bob.bobInShadow && !bob.bobFinish)
		{
			bobHereForDetective = false;
		}
        //если боб в зоне врага (сенсора) и у боба есть шокер
        if (bobHere == true && bob.bobShocker == true && !enemyWalkingHere )
        {
            //если враг слева а боб идет налево или враг справа а боб иде направо 
            if( (bobHero.position.x<transform.position.x && bob.getDirection() == "right") || 
                (bobHero.position.x>transform.position.x && bob.getDirection() == "left"))
            {
                //устанавливаем дистанцию в которую враг должен забить боба, для удачного убийства
                bob.setEnemyDistance(Mathf.Abs(transform.position.x - bobHero.position.x) + GetComponent<BoxCollider2D>().size.x * 0.5f);
            }
            else
            {
                //устанавливаем дистанцию в которую враг должен забить боба, для удачного убийства
                bob.setEnemyDistance(GetComponent<BoxCollider2D>().size.x * 0.5f - Mathf.Abs(transform.position.x - bobHero.position.x));
            }
            bob.bobShocker = false;
            enemyWalkingHere = false;
        }
	}

	//Отмечает, кто находится в зоне сенсора (враг,труп,боб)
    void OnTriggerStay2D(Collider2D coll)
	{
		// An object named "Body" counts as a corpse even if it also carries the Enemies tag,
		// because this test comes first.
		if(coll.gameObject.name == "Body")
		{
			enemyHere = true;
		}
		else if(coll.gameObject.tag == "Enemies")
		{
			enemyWalkingHere =true;
		}
		//Если боб в тени или закончил уровень, то враг его не видит
        if((bob.bobInShadow == true || bob.bobFinish == true) && coll.gameObject.name == "BobHero")
        {
            bobHere = false;
        }
        else if (coll.gameObject.name == "BobHero")
        {
            bobHere = true;
        }
        // This flag ignores shadow, so the detective can still see a hero standing in shadow.
        if (bob.endLevel == true && coll.gameObject.name == "BobHero")
        {
            bobHereForDetective = false;
        }
        else if (coll.gameObject.name == "BobHero")
        {
            bobHereForDetective = true;
        }
	}

    //Сбрасывает флаги, когда кто то выходит из зоны сенсора
	void OnTriggerExit2D(Collider2D coll)
	{
		if(coll.gameObject.name == "BobHero")
		{
			bobHere = false;
		}
		// A hero who hides (his body leaves physics) keeps bobHereForDetective set; Update clears
		// it once he stops hiding away from the sensor.
		if(coll.gameObject.name == "BobHero" && bob.bobInShadow == false)
		{
			bobHereForDetective = false;
		}
		if(coll.gameObject.name == "Body")
		{
			enemyHere = false;
		}
		else if(coll.gameObject.tag == "Enemies")
		{
			enemyWalkingHere =false;
		}
	}

	//Очистка сенсора от трупа
	public void ClearEnemy()
	{
		enemyHere = false;
	}

	//Очищает сенсор от идущего врага
	public void ClearEnemyWalk()
	{
		enemyWalkingHere = false;
	}
}
