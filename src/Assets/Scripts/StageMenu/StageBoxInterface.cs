/*
 * Plays the stage-name banner animation and unloads StageBoxScene afterwards. A new play call
 * restarts the animation from time 0 and replaces any running watcher. The watcher waits until the
 * name text object is deactivated, then clears Instance so that StageBox reloads the scene next
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageBoxInterface : MonoBehaviour
{
    [SerializeField]
    private Animator anime;
    [SerializeField]
    private Text areaNameObj;
    public static StageBoxInterface Instance { get; set; }
    IEnumerator runningCall;

    void Awake()
    {
        Instance = this;
    }

    public void play(string worldName)
    {
        if (worldName == string.Empty) { return; }
        if (runningCall != null)
        {
            StopCoroutine(runningCall);
        }
        anime.Play("StageBox",0,0f);
        areaNameObj.text = worldName;
        runningCall = run();
        StartCoroutine(runningCall);
    }

    private IEnumerator run()
    {
        // Waits one frame so that the restarted animation can run before the active check.
        yield return null;
        while (areaNameObj.gameObject.activeSelf)
        {
            yield return null;
        }
        Instance = null;
        runningCall = null;
        SceneManager.UnloadSceneAsync("StageBoxScene");
    }

}
