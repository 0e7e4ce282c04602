/*
 * The colour-change tutorial page. Its text is the localized color_2 string formatted with the
 * player's current unit colour as a hex code, and Update rewrites it whenever the colour changes.
 * The first time the player enters the trigger, it moves the ride object's camera position,
 * switches the player to camera mode and fades the canvas in over about 20 frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialAnimeColor : TutorialAnime
{

    [SerializeField] Text tutoText;

    /// <summary>
    /// Starts as BLACK; Start already formats the text, so a player who is black from the start
    /// needs no refresh.
    /// </summary>
    PlayerUpdate.UNIT_COLOR unitColor = PlayerUpdate.UNIT_COLOR.BLACK;

    bool draw = false;

    void Start()
    {
        tutoText.text = string.Format(LanguageManager.Instance.getTutorialArray()["color_2"],transColorID(PlayerBody.getUnitColor(PlayerUpdate.Instance.unitColor)));
    }

    void Update()
    {
        if(PlayerUpdate.Instance.unitColor != unitColor) {
            unitColor = PlayerUpdate.Instance.unitColor;
            tutoText.text = string.Format(LanguageManager.Instance.getTutorialArray()["color_2"],transColorID(PlayerBody.getUnitColor(unitColor)));
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // draw makes this fire only once, and the layer must be the one named Player.
        if (!draw && other.gameObject.layer == LayerMask.NameToLayer("Player")) {
            /// ジャンプ台に乗ったとき
            PlayerUpdate.Instance.getRideObj().setCameraPos(new Vector2(450,-200));
            PlayerUpdate.Instance.setCameraMode();
            /// チュートリアルを開ける
            draw = true;
            StartCoroutine(fadeIn());
        }
    }

    IEnumerator fadeIn()
    {
        float cnt = 0;
        while(cnt < 1) {
            cnt += 0.05f;
            if(cnt >= 1) cnt = 1;
            canvasGroup.alpha = cnt;
            yield return null;
        }
    }

    string transColorID(Color32 c)
    {
		// Writes each channel as two lowercase hex digits, so Color32(255, 0, 0, 255) becomes
		// "#ff0000ff".
		return "#"+c.r.ToString("x2")+c.g.ToString("x2")+c.b.ToString("x2")+c.a.ToString("x2");
    }
}
