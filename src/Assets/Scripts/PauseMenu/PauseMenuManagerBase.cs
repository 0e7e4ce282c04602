/*
 * Toggles the pause menu and fades the listed canvas groups over 0.3 seconds: to alpha 0.5 when
 * pausing, back to 1 when resuming. Pausing switches the game pause on at once and starts the
 * pausingCrou loop after the fade. Resuming stops that loop and switches the pause off only when
 * the fade ends. fadeCrouc is non-null during a fade, which blocks toggling until the fade
 * finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PauseMenuManagerBase : MonoBehaviour
{
    public static PauseMenuManagerBase Instance { get; set; }

    [SerializeField]
    private GameObject menus;
    [SerializeField]
    private CanvasGroup[] fadeCanvases;
    private IEnumerator pausingCrou;
    private IEnumerator fadeCrouc;
    private bool pauseActive;
    private float fadeLevel = 1;

    private void Awake()
    {
        Instance = this;
        // The iterator is created once, and the same object is started on each pause.
        pausingCrou = pause();
    }

    /*----------------------------
     * 
     *      基本メニュー処理
     * 
     *----------------------------*/

    protected bool able = true;

    public void pauseOnOff()
    {
        // Ignores toggles while a fade is running; fade sets fadeCrouc back to null when it ends.
        if (fadeCrouc != null) { return; }
        pauseActive = !pauseActive;
        menus.gameObject.SetActive(pauseActive);
        if (fadeCrouc != null) { StopCoroutine(fadeCrouc); }
        if (pauseActive)
        {
            PauseManager.Instance.changePause(true);
            fadeCrouc = fade(0.5f,true);
        }
        else
        {
            fadeCrouc = fade(1, false);
            StopCoroutine(pausingCrou);
        }
        StartCoroutine(fadeCrouc);
    }

    private IEnumerator fade(float to , bool pauseON)
    {
        float from = fadeLevel;
        float time = 0;
        while (time <= 0.3f)
        {
            // From 1 to 0.5, at time 0.15 this gives 0.75.
            fadeLevel = Mathf.Lerp(from, to, time / 0.3f);
            foreach (CanvasGroup c in fadeCanvases)
            {
                c.alpha = fadeLevel;
            }
            time += Time.deltaTime;
            yield return null;
        }
        // The loop can stop short of the target, so alpha is snapped to the exact target.
        foreach (CanvasGroup c in fadeCanvases)
        {
            c.alpha = to;
        }
        able = true;
        if (pauseON)
        {
            StartCoroutine(pausingCrou);
        }
        else
        {
            PauseManager.Instance.changePause(false);
        }
        fadeCrouc = null;
    }

    public void inPause()
    {
        PauseManager.Instance.changePause();
    }

    private IEnumerator pause()
    {
        // Calls the virtual pausing hook once per frame until pauseActive goes false.
        while (pauseActive)
        {
            pausing();
            yield return null;
        }
    }

    public virtual void pausing()
    {
    }

}
