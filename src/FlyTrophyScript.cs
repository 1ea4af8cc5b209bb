/*
 * Animates the trophy that appears at the end of a level. Start picks its sprite from the loaded
 * scene's name and, for the France levels, records the trophy number in the global settings.
 * Update then takes it through a rise-and-grow phase, a short pause, and a flight that shrinks it
 * toward a fixed point, where it stops. The phases are held in the status string and advance once
 * per frame, so the timing depends on frame rate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Вылетающий трофей, полет в конце уровня вверх 
/// </summary>
public class FlyTrophyScript : MonoBehaviour
{
    //рендерер трофея
    SpriteRenderer trophyRenderer;
    //конечный пинт движения
    Vector3 endPoint;
    //растояния по х
    float rastX;
    //растояния по у
    float rastY;
    /// <summary>
    /// Used only by the pause phase: it is reset to 1.0 and lowered by 0.1 per frame.
    /// </summary>
    float phaseCountdown = 1.0f;
    float deltaX = 0.2f;
    float deltaY = 0.2f;
    /// <summary>
    /// Tracks growth during the rise. Starting at 1.0 and growing by scaleSpeed (0.02) per frame,
    /// it passes 1.7 after about 35 frames, which ends the rise.
    /// </summary>
    float deltaScale = 1.0f;
    float showSpeed = 0.02f;
    //скорость изменения размера
    float scaleSpeed = 0.02f;
    //статус    
    string status = "up";

    //Все трофеи
    public List<Sprite> trophies = new List<Sprite>();

    //Начальная настройка появления трофея
    void Start ()
    {
        //компонент рендерера трофея и конечная точка - положение бара с трофеями      
        trophyRenderer = GetComponent<SpriteRenderer>();
        // These are fixed world coordinates rather than a looked-up object, so the flight target
        // does not follow any object moved in the scene.
        endPoint = new Vector3(-0.98f,3.52f, 0);

        //Устанавливаем трофей из фонарика
        if (Application.loadedLevelName == "Level0")
        {
            // Indexes 14 and 15 here mean the list needs at least 16 sprites. These two scenes set
            // the sprite but leave currentLevelTrophy as it was.
            trophyRenderer.sprite = trophies[14];
        }
        //Устанавливаем трофей из карты
        if (Application.loadedLevelName == "Russia1")
        {
            trophyRenderer.sprite = trophies[15];
        }
        //Устанавливаем трофеи для каждого уровня
        if (Application.loadedLevelName == "France1")
        {
            // For France1 to France13 the list index equals the level number and is also stored as
            // currentLevelTrophy. A scene matching none of the names keeps the renderer's existing
            // sprite and sets nothing.
            trophyRenderer.sprite = trophies[1];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 1;
        }
        if (Application.loadedLevelName == "France2")
 		{
 			trophyRenderer.sprite = trophies[2];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 2;
        }
        if (Application.loadedLevelName == "France3")
 		{
 			trophyRenderer.sprite = trophies[3];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 3;
        }
        if (Application.loadedLevelName == "France4")
 		{
 			trophyRenderer.sprite = trophies[4];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 4;
        }
        if (Application.loadedLevelName == "France5")
 		{
 			trophyRenderer.sprite = trophies[5];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 5;
        }
        if (Application.loadedLevelName == "France6")
 		{
 			trophyRenderer.sprite = trophies[6];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 6;
        }
        if (Application.loadedLevelName == "France7")
 		{
 			trophyRenderer.sprite = trophies[7];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 7;
        }
        if (Application.loadedLevelName == "France8")
 		{
 			trophyRenderer.sprite = trophies[8];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 8;
        }
        if (Application.loadedLevelName == "France9")
 		{
 			trophyRenderer.sprite = trophies[9];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 9;
        }
        if (Application.loadedLevelName == "France10")
 		{
 			trophyRenderer.sprite = trophies[10];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 10;
        }
        if (Application.loadedLevelName == "France11")
 		{
 			trophyRenderer.sprite = trophies[11];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 11;
        }
        if (Application.loadedLevelName == "France12")
 		{
 			trophyRenderer.sprite = trophies[12];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 12;
        }
        if (Application.loadedLevelName == "France13")
 		{
 			trophyRenderer.sprite = trophies[13];
            GlobalGameSettings.SharedInstance.currentLevelTrophy = 13;
        }
    }

    void Update () {
        //Если трофей только что вылетел, он поднимается на +0.015 y и его размер меняется
        if (status == "up")
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + 0.015f, transform.position.z);
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + scaleSpeed,
                gameObject.transform.localScale.y + scaleSpeed, 1);

            deltaScale += scaleSpeed;

            if (deltaScale > 1.7f)
            {
                phaseCountdown = 1.0f;
                status = "delay";

                //вычисляем расстояние до конечных позицией
                rastX = Mathf.Abs(endPoint.x - transform.position.x);
                rastY = Mathf.Abs(endPoint.y - transform.position.y);

                // Each frame moves the trophy 2.5% of the gap, so about 40 frames cover it. At
                // (1.02, 0.52) the gap to the end point is 2.0 by 3.0, giving deltaX -0.05 after
                // the sign flip and deltaY 0.075.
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
            // The pause lasts about ten frames while phaseCountdown falls by 0.1 each time.
            phaseCountdown -= 0.1f;
            if (phaseCountdown < 0)
            {
                phaseCountdown = 1.0f;
                status = "fly";
            }
        }
        else if (status == "fly")
        {

            //уменьшаем размер трофея
            if (gameObject.transform.localScale.x > 0.5f)
            {
                // Each axis shrinks by 0.02 per frame only while it is above 0.5, so neither axis
                // goes much below 0.5, however large it grew.
                gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - scaleSpeed,
                                gameObject.transform.localScale.y, 1);
            }
            if (gameObject.transform.localScale.y > 0.5f)
            {
                gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x,
                                gameObject.transform.localScale.y - scaleSpeed, 1);
            }

            //Двигаем
            transform.position = new Vector3(transform.position.x + deltaX,
                transform.position.y + deltaY, transform.position.z);

            //Если трофей прилетел на место, он там остается
            if (Mathf.Abs(transform.position.x - endPoint.x) < 0.01f)
            {
                // Arrival needs both axes within 0.01 of the end point; the position is not
                // snapped to it.
                if (Mathf.Abs(transform.position.y - endPoint.y) < 0.01f)
                {
                    if(status != "installed")
                    {

                        // Once installed, no branch of Update matches, so the trophy stays where
                        // it is and no further work is done.
                        status = "installed";
                    } 
                }
            }
        }
    }
}
