/*
 * Result scene that types out a title and three records (piece count, play time and death count)
 * one after another, then waits for input and returns to the title scene. run switches the
 * background and starts runner. runner chains tapeAnimation coroutines, waiting on each one's
 * callback flag before starting the next.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// ゲームの結果を表示するシーン
/// クリア時時間
/// 死んだ数
/// </summary>
public class LastResultManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake. The ending scene polls it after loading this scene additively.
    /// </summary>
    public static LastResultManager Instance { get; set; }

    [SerializeField]
    Text textTitle;
    [SerializeField]
    Text textTime;
    [SerializeField]
    Text textDeath;
    [SerializeField]
    Text textPiece;
    [SerializeField]
    Text pushButton;
    [SerializeField]
    CanvasGroup canvasGroup;

    bool nextFlag;

    /// <summary>
    /// 演出開始
    /// </summary>
    public void run() {
        BackGroundManager.Instance.changeBack(BackGroundManager.TYPE.Sea);
        StartCoroutine(runner());
    }
    IEnumerator runner() {
        float timeCount = 0;
        bool tapeAnime = false;

        pushButton.text = LanguageManager.Instance.getEndingArray()["result5"];

        timeCount = 3;
        while (timeCount > 0) {
            timeCount -= Time.deltaTime;
            yield return null;
        }

        tapeAnime = false;
        StartCoroutine(tapeAnimation(LanguageManager.Instance.getEndingArray()["result1"],
            string.Empty, textTitle, () => {
                tapeAnime = true;
            }));

        while (tapeAnime == false) {
            yield return null;
        }

        var save = SaveDataManager.Instance.getGameData();


        tapeAnime = false;
        StartCoroutine(tapeAnimation(LanguageManager.Instance.getEndingArray()["result2"], 
            string.Format("{0}/{1}", RainbowPieceMaster.getNowPiece(), RainbowPieceMaster.PIECE_MAX), textTime, () => {
            tapeAnime = true;
        }));

        while (tapeAnime == false) {
            yield return null;
        }

        tapeAnime = false;
        StartCoroutine(tapeAnimation(LanguageManager.Instance.getEndingArray()["result3"], 
            PlayTimeManager.getTimeWithString(save.playTime), textDeath, () => {
            tapeAnime = true;
        }));

        while (tapeAnime == false) {
            yield return null;
        }

        tapeAnime = false;
        StartCoroutine(tapeAnimation(LanguageManager.Instance.getEndingArray()["result4"],
            save.deathCount.ToString(), textPiece, () => {
                tapeAnime = true;
            }));

        while (tapeAnime == false) {
            yield return null;
        }

        timeCount = 2;
        while (timeCount > 0) {
            timeCount -= Time.deltaTime;
            yield return null;
        }
        pushButton.enabled = true;
        
        timeCount = 2;
        // Counts down by 0.02 per frame, so this wait is a fixed 100 frames regardless of frame
        // time.
        while (timeCount > 0) {
            timeCount -= 0.02f;
            yield return null;
        }

        nextFlag = false;
        // Either next() or the A button continues. nextFlag is cleared first, so only a call made
        // from here on counts.
        while(nextFlag == false && KeyConfig.GetButtonDown("A") == false) {
            yield return null;
        }

        timeCount = 1;
        // The canvas fades out over 50 frames before the title scene loads additively and this
        // scene unloads.
        while(timeCount > 0) {
            timeCount -= 0.02f;
            canvasGroup.alpha = timeCount;
            yield return null;
        }

        var async = SceneManager.LoadSceneAsync("TitleScene", LoadSceneMode.Additive);
        while(async.isDone == false) {
            yield return null;
        }

        SceneManager.UnloadScene("LastResultScene");
    }

    public void next() {
        nextFlag = true;
    }

    /// <summary>
    /// Appends name to the Text one character every 7 frames, the first at once. After 60 more
    /// frames it adds a newline and record, waits one second and calls call. Text is appended, so
    /// anything already in the field stays; e.g. a 4-character name finishes on frame 22.
    /// </summary>
    IEnumerator tapeAnimation(string name, string record, Text text, UnityEngine.Events.UnityAction call) {
        int cnt = 0;

        int i = 0;
        while (i < name.Length) {
            if (cnt <= 0) {
                text.text += name[i];
                cnt = 7;
                i++;
            }
            cnt--;
            yield return null;
        }
        cnt = 60;
        while (cnt > 0) {
            cnt--;
            yield return null;
        }

        // The title passes an empty record, which leaves a blank line under it.
        text.text += ("\n" + record);

        float timeCount = 1;
        while(timeCount > 0) {
            timeCount -= Time.deltaTime;
            yield return null;
        }

        if (call != null) {
            call();
        }
    }

    private void Awake () {
        Instance = this;
	}
}
