/*
 * Shows the stage name banner, only in Normal mode and only for a non-empty name. If StageBoxScene
 * is already loaded, the name goes straight to its interface. Otherwise the scene is loaded
 * additively, and the call waits until loading finishes and the interface's Awake has set
 * Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class StageBox : MonoBehaviour
{
    public static StageBox Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    public void play(string worldName)
    {
        if (InterfaceManager.Instance.gameMode != InterfaceManager.GameMode.Normal) { return; }
        if(worldName == string.Empty) { return; }
        StartCoroutine(run(worldName));
    }

    private IEnumerator run(string w)
    {
        if (StageBoxInterface.Instance != null)
        {
            StageBoxInterface.Instance.play(w);
        }
        else
        {
            AsyncOperation loadance = SceneManager.LoadSceneAsync("StageBoxScene", LoadSceneMode.Additive);
            while (!loadance.isDone)
            {
                yield return null;
            }
            // isDone can be true before the interface has set Instance, so this loop waits for
            // that as well.
            while (StageBoxInterface.Instance == null) { yield return null; }
            StageBoxInterface.Instance.play(w);
        }
    }
}
