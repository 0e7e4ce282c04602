/*
 * Shows talk pages through TalkingManagerInterface. If TalkScene is already loaded, the call goes
 * straight to the interface. Otherwise the scene is loaded additively, and the call waits until
 * loading finishes and the interface's Awake has set Instance. The callback is passed through for
 * when the talk ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class TalkingManager : MonoBehaviour
{
    public static TalkingManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    public void play(string[] text, Color c, UnityAction in_call)
    {
        StartCoroutine(run(text, c, in_call));
    }

    private IEnumerator run(string[] text, Color c, UnityAction in_call)
    {
        if (TalkingManagerInterface.Instance != null)
        {
            TalkingManagerInterface.Instance.play(text, c, in_call);
        }
        else
        {
            AsyncOperation loadance = SceneManager.LoadSceneAsync("TalkScene", LoadSceneMode.Additive);
            while (!loadance.isDone)
            {
                yield return null;
            }
            // isDone can be true before the interface has set Instance, so this loop waits for
            // that as well.
            while (TalkingManagerInterface.Instance == null) { yield return null; }
            TalkingManagerInterface.Instance.play(text, c, in_call);
        }
    }
}
