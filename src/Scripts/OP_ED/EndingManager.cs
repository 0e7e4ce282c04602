/*
 * Plays the ending sequence as one coroutine, then hands off to the result scene. run starts
 * running, which steps through dialogue, camera shake, white-out, the credits plate and a
 * thank-you plate. Between stages it waits on TalkingManager callbacks, timers and input.
 * unlockArchive records clear progress and trophies before the visuals branch on perfect clear.
 * The sequence ends by loading LastResultScene additively, waiting for its manager's Instance,
 * starting it and unloading this scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// エンディング管理クラス
/// </summary>
public class EndingManager : MonoBehaviour {

    /// <summary>
    /// Singleton
    /// </summary>
    /// <returns></returns>
    public static EndingManager Instance { get; set; }

    [SerializeField]
    Image[] spriteImages = null;
    [SerializeField]
    Image whiteOutImage;
    [SerializeField]
    Image endingImage;

    [SerializeField]
    CanvasGroup endingPlate;
    [SerializeField]
    Transform thankyouPlate;
    [SerializeField]
    Image touchPlate;

    private void Awake () {
        // Set in Awake so other objects can call run or next through Instance.
        Instance = this;
    }

    /// <summary>
    /// 演出開始
    /// </summary>
    public void run() {
        StartCoroutine(running());
    }

    /// <summary>
    /// ゲーム演出
    /// </summary>
    /// <returns></returns>
    IEnumerator running() {
        //ゲームクリアの言葉
        bool end = false;
        // Dialogue text is split at each "<br>" followed by a newline, and each piece becomes one
        // line passed to TalkingManager.
        var last_texts = LanguageManager.Instance.getEndingArray()["last_comment"].Split(
            new string[] {"<br>" + System.Environment.NewLine}, System.StringSplitOptions.None);
		TalkingManager.Instance.play(last_texts, Color.black, () => {
			end = true;
		});

		while (end == false) {
			yield return null;
		}

        GameCamera.Instance.inPause(false);
        SoundManager.Instance.stop(0.1f);
        SoundManager.Instance.play(SoundLibrary.SE.ending_portal);

        // Progress and trophies are written here, before the shaking and scene unload that follow.
        unlockArchive();

        //トロフィーチェック
        bool trueEnding = RainbowPieceMaster.isPerfectClear();

        // Exactly one of the first two images shows: index 1 for a perfect clear, index 0
        // otherwise.
        spriteImages[0].enabled = !trueEnding;
        spriteImages[1].enabled = trueEnding;

        // Two seconds of light shake come first, then two more at 0.15 strength, both counted with
        // Time.deltaTime.
        float cnt = 2;
        while(cnt > 0) {
            GameCamera.Instance.cameraQuake(0.1f,0.1f);
            cnt -= Time.deltaTime;
            yield return null;
        }
        cnt = 2;
        while (cnt > 0) {
            GameCamera.Instance.cameraQuake(0.15f, 0.1f);
            cnt -= Time.deltaTime;
            yield return null;
        }

        Color c = Color.white;
        c.a = 0;
        // Alpha rises 0.005 per frame, so the white-out takes 200 frames while the shake grows
        // stronger.
        while (c.a < 1) {
            c.a += 0.005f;
            if (c.a >= 1.0f) {
                c.a = 1;
            }
            whiteOutImage.color = c;
            GameCamera.Instance.cameraQuake(0.2f, 0.1f);
            yield return null;
        }

        // MainScene is unloaded only once the screen is fully white, which hides the switch.
        SceneManager.UnloadScene("MainScene");

        cnt = 7;
        while (cnt > 0) {
            cnt -= Time.deltaTime;
            yield return null;
		}
        endingImage.gameObject.SetActive(true);
        SoundManager.Instance.play(SoundLibrary.BGM.ending);

        c.a = 1;
        // Fades the white away at 0.002 per frame, about 500 frames, revealing the ending image.
        while (c.a > 0) {
            c.a -= 0.002f;
            if(c.a <= 0) {
                c.a = 0;
            }
            whiteOutImage.color = c;
            yield return null;
        }

        end = false;
        var texts = LanguageManager.Instance.getEndingArray()[trueEnding == true ? "ending_true" : "ending_normal"].Split(
            new string[] { "<br>" + System.Environment.NewLine }, System.StringSplitOptions.None);

        TalkingManager.Instance.play(texts, Color.black, () => {
			end = true;
		});

		while (end == false) {
			yield return null;
		}

        // The same overlay is reused in black and darkened to 40 percent behind the text plates. c
        // keeps this black colour for the final fade.
        c = new Color(0, 0, 0, 0);
        while(c.a < 0.4f) {
            c.a += 0.005f;
            if(c.a >= 0.4f) {
                c.a = 0.4f;
            }
            whiteOutImage.color = c;
            yield return null;
        }

        endingPlate.gameObject.SetActive(true);
        Vector2 platePos = endingPlate.transform.localPosition;
        // The plate rises 2 units per frame until its y reaches 0, fading in over the first 50
        // frames.
        while (platePos.y < 0) {
            if (endingPlate.alpha < 1) {
                endingPlate.alpha += 0.02f;
            }
            if (endingPlate.alpha >= 1) {
                endingPlate.alpha = 1;
            }
            platePos.y += 2;
            endingPlate.transform.localPosition = platePos;
            yield return null;
        }
        endingPlate.gameObject.SetActive(false);

        thankyouPlate.gameObject.SetActive(true);
        platePos = thankyouPlate.localPosition;
        while (platePos.y < 0) {
            platePos.y += 2;
            thankyouPlate.localPosition = platePos;
            yield return null;
        }
        cnt = 3;
        while (cnt > 0) {
            cnt -= Time.deltaTime;
            yield return null;
        }
        if (touchPlate != null) {
            touchPlate.enabled = true;
        }

        endNext = false;
        // Continues on either next() or the A button. endNext is cleared first, so an earlier call
        // does not skip the wait.
        while(endNext == false && KeyConfig.GetButtonDown("A") == false) {
            yield return null;
        }

        if (touchPlate != null) {
            touchPlate.enabled = false;
        }

        endingPlate.gameObject.SetActive(false);
        thankyouPlate.gameObject.SetActive(false);

        // Darkens from 0.4 to full black at 0.003 per frame, about 200 frames.
        while (c.a  < 1) {
            c.a += 0.003f;
            if(c.a >= 1) {
                c.a = 1;
            }
            whiteOutImage.color = c;
            yield return null;
        }

        var async = SceneManager.LoadSceneAsync("LastResultScene", LoadSceneMode.Additive);
        while (async.isDone == false) {
            yield return null;
        }
        // LastResultManager sets Instance in its Awake, so after loading, this loop waits until it
        // exists before calling run.
        while (LastResultManager.Instance == null) {
            yield return null;
        }
        LastResultManager.Instance.run();

        SceneManager.UnloadScene("EndingScene");
    }

    /// <summary>
    /// 図鑑を開放する
    /// </summary>
    private void unlockArchive() {
        //クリア
        SaveDataManager.Instance.getGameData().gameProgress = SaveDataManager.GameProgress.GAME_CLEAR;

        //トロフィ
        SaveDataManager.Instance.getTrophyData().unlock(SaveDataManager.TrophyData.Trophy.CLEAR_NORMAL);

        //記録
        SaveDataManager.Instance.getRecordData().unlockedArchive = true;

        //真エンディング
        if (RainbowPieceMaster.isPerfectClear()) {
            // A perfect clear also unlocks the 100 percent trophy and time attack. Full run
            // additionally needs 100 deaths or fewer.
            SaveDataManager.Instance.getTrophyData().unlock(SaveDataManager.TrophyData.Trophy.CLEAR_100);

            //記録
            SaveDataManager.Instance.getRecordData().unlockedTimeAttack = true;

            if (SaveDataManager.Instance.getGameData().deathCount <= 100) {
                //記録
                SaveDataManager.Instance.getRecordData().unlockedFullRun = true;
            }
        }

        //noDeath
        int miss = SaveDataManager.Instance.getGameData().deathCount;
        // The death thresholds are checked separately, so fewer deaths unlock every looser one
        // too: 30 deaths unlocks the 100 and 50 trophies but not the 10.
        if (miss <= 100) {
            SaveDataManager.Instance.getTrophyData().unlock(SaveDataManager.TrophyData.Trophy.CLEAR_MISS_100);
        }
        if (miss <= 50) {
            SaveDataManager.Instance.getTrophyData().unlock(SaveDataManager.TrophyData.Trophy.CLEAR_MISS_50);
        }
        if (miss <= 10) {
            SaveDataManager.Instance.getTrophyData().unlock(SaveDataManager.TrophyData.Trophy.CLEAR_MISS_10);
        }



        SaveDataManager.Instance.getBaseData().isReview = true;

        // One save at the end writes all of the changes above.
        SaveDataManager.Instance.save();
    }

    bool endNext;
    /// <summary>
    /// 終了
    /// </summary>
    public void next() {
        endNext = true;
    }
}
