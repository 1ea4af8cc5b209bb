/*
 * Animates a collected coin in fixed steps. It grows and rises, pauses while still growing, then
 * flies toward the FlyMoneyGUI object while fading. On arrival it adds its value to the level's
 * money, updates the MoneyCounter display and destroys itself. The value comes from setMoney,
 * which applies the bonus coefficients; until that is called it stays 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Производит подбор монет бобом
/// </summary>
public class FlyMoneyScript : MonoBehaviour
{
    SpriteRenderer moneyRenderer; 
    Vector3 endPoint;
    float rastX;
    float rastY;
    /// <summary>
    /// Shared by all three phases: it is reset to 1.0 at each phase change and lowered every fixed
    /// step, so it counts steps rather than seconds.
    /// </summary>
    float phaseCountdown = 1.0f;
    float deltaX = 0.2f;
    float deltaY = 0.2f;
    float showSpeed = 0.02f;
    string status = "up";
    int money;
    MoneyCounterScript moneyCounter;

    void Start()
    {
        moneyRenderer = GetComponent<SpriteRenderer>();
        endPoint = GameObject.Find("FlyMoneyGUI").transform.position;
        moneyCounter = GameObject.Find("MoneyCounter").GetComponent<MoneyCounterScript>();
    }

    void FixedUpdate()
    {
        //Если монета только что появилась
        if (status == "up")
        {
            //Меняем ее размер
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x+showSpeed,
                gameObject.transform.localScale.y + showSpeed, 1);
            //И передвигаем ее в верх
            transform.position = new Vector3(transform.position.x, transform.position.y + 0.05f, transform.position.z);

            //Через заданный период времени вычисляем расстояние до основной корзины хранения монет
            phaseCountdown -= 0.1f;
            if (phaseCountdown < 0)
            {
                phaseCountdown = 1.0f;
                status = "delay";

                rastX = Mathf.Abs(endPoint.x - transform.position.x);
                rastY = Mathf.Abs(endPoint.y - transform.position.y);

                // Each step moves the coin 2.5% of the distance, and the flight lasts about 40
                // steps (1.0 / 0.025), so it covers roughly the whole gap. For example, from (2,
                // 1) to an end point at (4, 5) this gives deltaX 0.05 and deltaY 0.1. The distance
                // is taken before the pause, which does not move the coin.
                deltaX = rastX * 0.025f;
                deltaY = rastY * 0.025f;

                if (endPoint.x < transform.position.x)
                {
                    deltaX *= -1;
                }
                if (endPoint.y < transform.position.y)
                {
                    deltaY *= -1;
                }
            }
        }
        else if (status == "delay")
        {
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + showSpeed,
                            gameObject.transform.localScale.y + showSpeed, 1);

            phaseCountdown -= 0.1f;
            if (phaseCountdown < 0)
            {
                phaseCountdown = 1.0f;
                status = "none";
            }
        }
        else
        {
            // Alpha drops by only 0.001 per step, so over about 40 steps the coin fades just
            // slightly before it is destroyed.
            moneyRenderer.color = new Color(1, 1, 1, moneyRenderer.color.a-0.001f);
            phaseCountdown -= 0.025f;
            transform.position = new Vector3(transform.position.x + deltaX, transform.position.y + deltaY, transform.position.z);
            if (phaseCountdown < 0)
            {
                // The value is credited once, here, right before Destroy, so whatever money holds
                // at this moment is what counts.
                GlobalGameSettings.SharedInstance.levelMoney += money;
                moneyCounter.setScore(money);
                Destroy(gameObject);
            }
        }
    }

    //Устанавливает сумма монет, учитывая коэффициенты увеличения
    public void setMoney(int amount)
    {
        money = amount;

        if (GlobalGameSettings.SharedInstance.checkTrophyInSlots(12) == true )
        {
            // Both bonuses are computed from the base amount and are not compounded: with amount
            // 10 and a coefficient of 0.5 this adds 5. Mathf.RoundToInt rounds halves to the even
            // integer.
            money += Mathf.RoundToInt(amount * GlobalGameSettings.SharedInstance.goldBarCoef);
        }

        if (GlobalGameSettings.SharedInstance.skin9LupenMoreMoney == true)
        {
            money += Mathf.RoundToInt(amount * GlobalGameSettings.SharedInstance.moreMoneyCoef);
        }
    }

    //конвертирует монетки в строку для вывода в интерфейс
    string ConvertMoneyToString()
    {
        int currentMoney = GlobalGameSettings.SharedInstance.levelMoney;
        string resultStr = string.Empty;
        int ones;
        int tens;
        int hundreds;
        // Splits the total into decimal digits: 1234 gives 1, 2, 3, 4 and "1234", and 507 gives
        // "0507". Every digit adds at least one character, so the result has at least four. A
        // total above 9999 puts all the leading digits in thousands, so 12345 gives "12345".
        int thousands = currentMoney / 1000;
        hundreds = (currentMoney - (thousands * 1000)) / 100;
        tens = (currentMoney - ((thousands * 1000)+(hundreds*100))) / 10;
        ones = currentMoney - ((thousands * 1000) + (hundreds * 100) + (tens * 10));

        if (thousands > 0)
        {
            resultStr += thousands;
        }
        else
        {
            resultStr += "0";
        }

        if (hundreds>0)
            {
            resultStr += hundreds;
            }
            else
            {
            resultStr += "0";
            }

        if (tens>0)
        {
            resultStr += tens;
        }
        else
        {
            resultStr += "0";
        }

        if (ones > 0)
        {
            resultStr += ones;
        }
        else
        {
            resultStr += "0";
        }

        return resultStr;
    }
}
