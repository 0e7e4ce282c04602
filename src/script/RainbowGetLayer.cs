/*
 * Plays the overlay shown after a rainbow piece is picked up. run pauses the BGM, plays the
 * jingle, fills remainText with either the all-found message or the remaining count, and fades the
 * canvas in. state becomes OPEN only after the fade and a further hold, and from then on A, B or a
 * call to endRun closes it. endRun blocks touches, resumes sound and fades out. When the total
 * piece count is at most one, a hint conversation plays before endCall runs and PieceTakenScene is
 * unloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// にじのかけらを取ったときのレイヤー
/// </summary>
public class RainbowGetLayer : MonoBehaviour
{

    /// <summary>
    /// シングルトンインスタンス
    /// </summary>
    public static RainbowGetLayer Instance { get; set; }

    /// <summary>
    /// 今の処理状態
    /// </summary>
    private enum State
    {
        /// <summary>
        /// 待機前
        /// </summary>
        WAIT,
        /// <summary>
        /// フェードイン済み
        /// </summary>
        OPEN,
        /// <summary>
        /// フェードアウト中
        /// </summary>
        CLOSE,
    }

    /// <summary>
    /// 表示の基盤のキャンバスグループ
    /// </summary>
    [SerializeField]
    private CanvasGroup canvasGroup;

    /// <summary>
    /// 表示するハートの画像
    /// </summary>
    [SerializeField]
    private Image heartImage;

    [SerializeField]
    private Text remainText;

    [SerializeField]
    private Button nextButton;

    /// <summary>
    /// 現在の処理段階
    /// </summary>
    private State state;

    /// <summary>
    /// 処理完了時に呼ばれる
    /// </summary>
    private UnityEngine.Events.UnityAction endCall;

    private void Awake()
    {
        // Overwritten on every Awake, so the most recently loaded layer is used.
        Instance = this;
    }

    /// <summary>
    /// 演出を走らせる
    /// </summary>
    /// <param name="call">処理終了後に呼ばれる</param>
    public void run(UnityEngine.Events.UnityAction call)
    {
        SoundManager.Instance.pause(true);
        SoundManager.Instance.play( SoundLibrary.SE.jingle_piece_get );

        int count = RainbowPieceMaster.getNowPiece();

        if (count >= RainbowPieceMaster.PIECE_MAX)
        {
            remainText.text = LanguageManager.Instance.getFoundPieceArray()["m3"];
        }
        else
        {
            // With 4 pieces found, 15 - 4 = 11 fills the format placeholder.
            remainText.text = string.Format(LanguageManager.Instance.getFoundPieceArray()["m2"], (RainbowPieceMaster.PIECE_MAX - count));
        }

        endCall = call;
        // The heart image and input handling start only after fadeIn finishes, including its hold.
        StartCoroutine( fadeIn(()=> { state = State.OPEN; heartImage.enabled = true; }));
    }

    private void Update()
    {
        switch (state)
        {
            case State.WAIT:
                break;

            case State.OPEN:

                //何かボタンが押されたらにじのかけら取得レイヤーを消す
                if (KeyConfig.GetButtonDown("A") || KeyConfig.GetButtonDown("B") )
                {
                    endRun();
                }

                break;

            case State.CLOSE:
                break;
        }

    }

    /// <summary>
    /// 演出を終了させる
    /// </summary>
    public void endRun()
    {
        // Ignores calls before the layer opens and repeat presses while it is closing.
        if (state != State.OPEN)
        {
            return;
        }

        TouchBlockManager.blockOn(true);

        state = State.CLOSE;
        SoundManager.Instance.pause(false);

        if (nextButton != null)
        {
            nextButton.gameObject.SetActive(false);
        }

        StartCoroutine(fadeOut(() =>
        {
            TouchBlockManager.blockOn(false);
            if (endCall != null) { endCall(); }
        }));
    }

    private IEnumerator fadeIn(UnityEngine.Events.UnityAction action)
    {
        //滑らかにアルファ値を今に持っていく
        float cnt = 0;
        while (cnt < 1)
        {
            // Steps of 0.08 reach 1 on the 13th frame, where 0.96 + 0.08 is clamped.
            cnt += 0.08f;
            if (cnt >= 1)
            {
                cnt = 1;
            }

            canvasGroup.alpha = Mathf.Lerp(0, 1, cnt);
            yield return null;
        }

        //次へのボタンがこの時間無視される

        cnt = 3;
        // 3 / 0.02 is 150 frames, about 2.5 seconds at 60 fps, so the hold depends on frame rate.
        while (cnt > 0)
        {
            cnt -= 0.02f;
            yield return null;
        }

        if (action != null)
        {
            action();
        }


    }

    /// <summary>
    /// フェードアウトするコルーチン
    /// </summary>
    /// <param name="action">終了後に処理されるデリゲート</param>
    /// <returns></returns>
    private IEnumerator fadeOut(
        UnityEngine.Events.UnityAction action
        )
    {
        //滑らかにアルファ値を今に持っていく
        float cnt = 0;
        while (cnt < 1)
        {
            cnt += 0.08f;
            if (cnt >= 1)
            {
                cnt = 1;
            }
            canvasGroup.alpha = Mathf.Lerp(1, 0, cnt);
            yield return null;
        }

        // A total of one or fewer means this was the first piece, so the hint dialogue plays.
        if (RainbowPieceMaster.getNowPiece() <= 1)
        {
            // The touch block is lifted so the talk can take input, then restored until action
            // lifts it again.
            TouchBlockManager.blockOn(false);
            bool end = false;

            // The hint text is split into talk lines at each "<br>" followed by
            // Environment.NewLine.
            var text = LanguageManager.Instance.getHintArray()["hint_5"].Split(new string[] { "<br>" + System.Environment.NewLine }, System.StringSplitOptions.None);
            TalkingManager.Instance.play(text, Color.black, () => { end = true; });

            while(end == false)
            {
                yield return null;
            }
            TouchBlockManager.blockOn(true);
        }


        if (action != null)
        {
            action();
        }

        //入っているキャンバスを消す
        SceneManager.UnloadScene("PieceTakenScene");
    }

}
