/*
 * A sleeping companion character the player collects. Start disables the component when this is a
 * tutorial one and progress has reached FIRST_FRIEND, when the world is already cleared, or
 * outside Story mode. Otherwise it builds the character from a cached prefab in its unit colour.
 * Update starts run once the PolygonTable reports the player riding. run wakes the character,
 * raises it, flies it into the player and plays a talk whose callback frees the player. In
 * tutorial mode it also unlocks colour change and saves FIRST_FRIEND progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutoCharaGet : MonoBehaviour
{

	[SerializeField] PlayerUpdate.UNIT_COLOR unitColor = PlayerUpdate.UNIT_COLOR.RED;

    [SerializeField] bool tutoMode = false;

    PolygonTable table;

    Transform thisObject;
    PlayerTink tink;
    Image bodyImage;
    Image heartImage;

    Vector2 backPos;

    bool running = false;
    bool rectUp = false;

    void Start()
    {

        if(tutoMode && (SaveDataManager.Instance.getGameData().gameProgress >= SaveDataManager.GameProgress.FIRST_FRIEND)) {
            this.enabled = false;
            return;
        }

        if(SaveDataManager.Instance.getNowWorld().worldCleared) {
            /// すでにクリア済み
            this.enabled = false;
            return;
        }

        if(InterfaceManager.Instance.gameMode != InterfaceManager.GameMode.Story) {
            this.enabled = false;
            return;
        }

        /// キャラクター作成
        GameObject pref = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.FindingChara);
            // The prefab is parented with worldPositionStays false and placed at this transform's
            // origin.
            GameObject inst = Instantiate(pref);
            inst.transform.SetParent(transform,false);
            inst.transform.localPosition = Vector2.zero;
        table = transform.GetComponent<PolygonTable>();
            thisObject = inst.transform;
		// The prefab layout is assumed: child 0 holds the body Image and has the PlayerTink in its
		// first child, and child 1 holds the heart Image.
		tink = thisObject.GetChild(0).GetChild(0).GetComponent<PlayerTink>();
        bodyImage = thisObject.GetChild(0).GetComponent<Image>();
        heartImage = thisObject.GetChild(1).GetComponent<Image>();
        tink.setStatus(PlayerTink.State.SLEEPING);

		Color c = PlayerBody.getUnitColor(unitColor);
		bodyImage.color = c;
		// The heart uses the body's hue at alpha 0.125 and stays hidden until run shows it.
		c.a = 0.125f;
		heartImage.color = c;
		heartImage.enabled = false;

		backPos = thisObject.transform.position;
		// Clears this object's rotation so the character is not drawn tilted.
		transform.eulerAngles = Vector3.zero;
	}

	void Update()
	{
		// running guarantees run starts once; the player is put into STOP for the whole sequence.
		if(!running && table.RideOn) {
			/// 講演フラグをたてる
			running = true;
			PlayerUpdate.Instance.State = PlayerUpdate.STATE.STOP;
			StartCoroutine(run());
		}
		if(rectUp) {
			/// まだ上向いてる！
			thisObject.eulerAngles = new Vector3(0,0,Mathf.Atan2(thisObject.position.y - backPos.y,thisObject.position.x - backPos.x) * Mathf.Rad2Deg - 90);
			backPos = thisObject.position;
		}
	}

	IEnumerator run()
	{
		/// カメラを固定
		GameCamera.Instance.setFixCamera(table.transform.position);
		/// ちょっと待つ
		float cnt = 1;
		Vector2 playerPos = PlayerUpdate.Instance.transform.position;
		while(cnt > 0) {
			cnt -= Time.deltaTime;
			yield return null;
		}
		/// 「起動、起動しました」
		tink.setStatus(PlayerTink.State.AWAKENING);
		cnt = 2.5f;
		while(cnt > 0) {
			cnt -= Time.deltaTime;
			yield return null;
		}
		/// ハートちゃんをみせる
		heartImage.enabled = true;
		/// 「私を」を待つ
		/// ちょっと上にあげる
		Vector2 nowPos = thisObject.localPosition;
		float startPos = nowPos.y;
		cnt = 1.0f;
		while(cnt > 0) {
			// cnt shrinks geometrically, 1, 0.909, 0.826 and so on, and snaps to 0 after about 49
			// frames. Because cnt 1 maps to startPos, the character eases upward by 240 local
			// units.
			cnt /= 1.1f;
			if(cnt <= 0.01f) {
				cnt = 0;
			}
			nowPos.y = Mathf.Lerp(startPos + 240,startPos,cnt);
			thisObject.localPosition = nowPos;
			yield return null;
		}
		/// ちょっと待つ
		cnt = 0.75f;
		while(cnt > 0) {
			cnt -= Time.deltaTime;
			yield return null;
		}
		/// 「プレイヤーのもとに向かう！」
		cnt = 1;
		nowPos = thisObject.position;
		// Rotates the character to face along the line between it and the player.
		thisObject.eulerAngles = new Vector3(0,0,Mathf.Atan2(nowPos.y - PlayerUpdate.Instance.transform.position.y,nowPos.x - PlayerUpdate.Instance.transform.position.x) * Mathf.Rad2Deg + 90);
		while(cnt>0) {
			// The flight takes 20 frames. The Lerp runs from the player's current position, read
			// each frame, at cnt 0 to the start point at cnt 1, so it ends on the player even if
			// they move.
			cnt -= 0.05f;
			if(cnt <= 0) {
				cnt = 0;
			}
			thisObject.position = Vector2.Lerp(PlayerUpdate.Instance.transform.position,nowPos,cnt);
			yield return null;
		}
        /// ぽんっ
	    ParticleManager.Instance.play(ParticleManager.ParticleType.Check_Hit,thisObject.position);
	    /// 消えちゃう
	    thisObject.gameObject.SetActive(false);
		/// 喋る
		TalkingManager.Instance.play(new string[]{ LanguageManager.Instance.getTalkingArray()["friend_get"]},Color.black,
		delegate (){
			// This runs only after the dialogue closes, releasing the player from STOP.
			PlayerUpdate.Instance.breek();
			PlayerUpdate.Instance.State = PlayerUpdate.STATE.NORMAL;
		});
        SoundManager.Instance.play(SoundLibrary.SE.water_drop);
        if (tutoMode)
        {
            PlayerUpdate.Instance.transform.GetComponent<PlayerController>().colorChangeActive = true;

            var gameData = SaveDataManager.Instance.getGameData();
            gameData.setUnitColor(unitColor, PlayerUpdate.UNIT_COLOR.COLOR_B);
            /// セーブ
            gameData.gameProgress = SaveDataManager.GameProgress.FIRST_FRIEND;
            SaveDataManager.Instance.save();
        }
	}

}
