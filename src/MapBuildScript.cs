/*
 * Controls the fence pairs around one building on the level map, chosen by levelNumber, and opens
 * the building when levels[levelNumber - 1] is above 0. On the first visit after that, Start picks
 * a starting state; Update and the coroutines then hand control back and forth through buildStatus
 * and fencesKol, removing the pairs from the highest index down to 1. On later visits the fences
 * are destroyed at once. The building number stays hidden at y -20 until the building is open.
 */
using UnityEngine;
using System.Collections;

public class MapBuildScript : MonoBehaviour {
    public int fencesKol;
    public int levelNumber;

    public AudioClip house_unhide;
    private Transform frontFence1;
    private Transform frontFence2;
    private Transform frontFence3;
    private Transform backFence1;
    private Transform backFence2;
    private Transform backFence3;
    /// <summary>
    /// Keeps the starting fence count, because fencesKol is reused as a countdown once the
    /// animation starts.
    /// </summary>
    private int qFences;
    /// <summary>
    /// Update compares these strings exactly: "close", "open", "startRemoveFences" plus 3, 2, 1 or
    /// -1 to begin a step, and "removeFence…" or "removeLastFence" while coroutines run.
    /// </summary>
    public string buildStatus = "close";
    private float openSpeed = 0.5f;


    void Start() {
        qFences = fencesKol;
        frontFence1 = GameObject.Find("level" + levelNumber + "FenceFront1").transform;
        frontFence2 = GameObject.Find("level" + levelNumber + "FenceFront2").transform;
        backFence1 = GameObject.Find("level" + levelNumber + "FenceBack1").transform;
        backFence2 = GameObject.Find("level" + levelNumber + "FenceBack2").transform;
        // Only a count above 2 finds a third pair; with 2, frontFence3 and backFence3 stay null
        // and are never touched.
        if (fencesKol > 2) {
            frontFence3 = GameObject.Find("level" + levelNumber + "FenceFront3").transform;
            backFence3 = GameObject.Find("level" + levelNumber + "FenceBack3").transform;
        }
        GameObject.Find("levelBuildNumber" + levelNumber).transform.localPosition = new Vector3(0f, -20f, 0f);
        // levelNumber is 1-based, so level 1 reads index 0.
        if (GlobalGameSettings.SharedInstance.levels[levelNumber - 1] > 0) {

            // Setting firstOpenLevel to 1 here means the sound and animation play once; later
            // visits take the branch that destroys the fences straight away.
            if (GlobalGameSettings.SharedInstance.firstOpenLevel[levelNumber - 1] == 0) {
                GlobalGameSettings.SharedInstance.firstOpenLevel[levelNumber - 1] = 1;
                if (fencesKol == 3) {
                    buildStatus = "startRemoveFences3";
                    GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(house_unhide);
                } else {
                    buildStatus = "startRemoveFences2";
                    GameObject.Find("MapBuilds").GetComponent<AudioSource>().PlayOneShot(house_unhide);
                }
            } else {
                buildStatus = "open";
                Destroy(frontFence1.gameObject);
                Destroy(frontFence2.gameObject);
                Destroy(backFence1.gameObject);
                Destroy(backFence2.gameObject);

                if (qFences > 2) {
                    Destroy(frontFence3.gameObject);
                    Destroy(backFence3.gameObject);
                }
                GameObject.Find("levelBuildNumber" + levelNumber).transform.localPosition = new Vector3(0f, 0f, 0f);
            }

        } else {
            buildStatus = "close";
        }
    }


    // Update is called once per frame
    void Update() {
        if (buildStatus == "startRemoveFences3") {
            // The coroutines for the two fences each decrement fencesKol when done. Setting it to
            // 4 makes two decrements give 2, so the state becomes "startRemoveFences2". The 3 set
            // in that state works the same way and gives 1.
            buildStatus = "removeFence" + fencesKol;
            fencesKol = 4;
            StartCoroutine(MoveElementByY(frontFence3, 0.44f, openSpeed, 0f));
            StartCoroutine(MoveElementByY(backFence3, 0.44f, openSpeed, 0f));
        }
        // Reached either from Start when there are two pairs or after the third pair finishes; the
        // faded third pair is destroyed here before the second starts moving.
        if (buildStatus == "startRemoveFences2") {
            buildStatus = "removeFence" + fencesKol;

            if (qFences > 2) {
                Destroy(frontFence3.gameObject);
                Destroy(backFence3.gameObject);
            }
            fencesKol = 3;
            StartCoroutine(MoveElementByY(frontFence2, 0.44f, openSpeed, 0f));
            StartCoroutine(MoveElementByY(backFence2, 0.44f, openSpeed, 0f));
        }
        // The second pair is destroyed and the first only fades. fencesKol is 1 here, and the two
        // RemoveLastFence decrements take it to -1, which is why the final state name ends in -1.
        if (buildStatus == "startRemoveFences1") {
            buildStatus = "removeLastFence";
            Destroy(frontFence2.gameObject);
            Destroy(backFence2.gameObject);
            StartCoroutine(RemoveLastFence(frontFence1, 0.44f, openSpeed, 0f));
            StartCoroutine(RemoveLastFence(backFence1, 0.44f, openSpeed, 0f));
        }

        // Removes the last pair and moves the building number to y 0 so it shows; the status stays
        // "open" from then on.
        if (buildStatus == "startRemoveFences-1") {
            buildStatus = "open";
            Destroy(frontFence1.gameObject);
            Destroy(backFence1.gameObject);

            GameObject.Find("levelBuildNumber" + levelNumber).transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    /// <summary>
    /// Slides element down by moveAmmount over time seconds: rate 1/time makes i reach 1 after that
    /// long, so 0.5 s gives rate 2. Alpha falls 0.015 per frame, so the fade depends on frame rate;
    /// at 60 fps about 30 frames lower it by about 0.45. Each call ends by decrementing fencesKol
    /// and naming the next state.
    /// </summary>
    IEnumerator MoveElementByY(Transform element, float moveAmmount, float time, float delay) {
        yield return new WaitForSeconds(delay);
        float i = 0.0f;
        float rate = 1.0f / time;
        Vector3 start = element.localPosition;
        Vector3 end = start;
        end.y -= moveAmmount;

        // Vector3.Lerp clamps i, so overshooting 1 on the last frame still lands exactly at end.
        while (i < 1.0) {
            i += Time.deltaTime * rate;
            element.localPosition = Vector3.Lerp(start, end, i);
            element.GetComponent<UnityEngine.SpriteRenderer>().color = new Color(1f, 1f, 1f, element.GetComponent<UnityEngine.SpriteRenderer>().color.a - 0.015f);
            yield return 0;
        }
        fencesKol--;
        buildStatus = "startRemoveFences" + fencesKol;
    }

    /// <summary>
    /// Same timing as MoveElementByY, but the fence only fades and is not moved; at 0.025 per
    /// frame, about 30 frames at 60 fps lower alpha by about 0.75.
    /// </summary>
    IEnumerator RemoveLastFence(Transform element, float moveAmmount, float time, float delay) {
        yield return new WaitForSeconds(delay);
        float i = 0.0f;
        float rate = 1.0f / time;
        Vector3 start = element.localPosition;
        Vector3 end = start;
        end.y -= moveAmmount;

        while (i < 1.0) {
            i += Time.deltaTime * rate;
            element.GetComponent<UnityEngine.SpriteRenderer>().color = new Color(1f, 1f, 1f, element.GetComponent<UnityEngine.SpriteRenderer>().color.a - 0.025f);
            yield return 0;
        }
        fencesKol--;
        buildStatus = "startRemoveFences" + fencesKol;
    }
}
