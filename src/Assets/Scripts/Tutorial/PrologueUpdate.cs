/*
 * Plays the prologue as one coroutine. It waits for the background black-out callback, pauses a
 * second and fades the canvas in. It then runs the talk and waits for its callback. It saves
 * PROLOGUE progress, loads MainScene additively and saves Blue as the last world. Finally it
 * switches to that world, waits two seconds and unloads PrologueScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class PrologueUpdate : MonoBehaviour
{

    [SerializeField] TalkingLauncher talkingLauncher;

    [SerializeField] CanvasGroup canvasGroup;

    void Start()
    {
        canvasGroup.alpha = 0;
        StartCoroutine(fadeIn());
    }

    IEnumerator fadeIn()
    {
        float cnt = 0;
        bool fade = false;
        BackGroundManager.Instance.changeBack(delegate
        {
            fade = true;
        }, 1, BackGroundManager.TYPE.BlackOut);
        // fade is set only by the changeBack callback, so this loop holds until the black-out
        // reports completion.
        while(!fade) {
            yield return null;
        }
        cnt = 1;
        while(cnt > 0) {
            cnt -= Time.deltaTime;
            yield return null;
        }
        cnt = 0;
        while(cnt < 1) {
            // At 0.01 per frame the fade-in takes 100 frames.
            cnt += 0.01f;
            if(cnt > 1) cnt = 1;
            canvasGroup.alpha = cnt;
            yield return null;
        }
        bool finishTalk = false;
        TouchBlockManager.blockOn(false);
        talkingLauncher.startTalking(delegate
        {
            finishTalk = true;
        });
        // finishTalk is flipped by the talking callback, so the sequence resumes only after the
        // dialogue ends.
        while(!finishTalk) {
            yield return null;
        }
        cnt = 1;
        while(cnt > 0) {
            cnt -= Time.deltaTime;
            yield return null;
        }
        TouchBlockManager.blockOn (true);
		SaveDataManager.Instance.getGameData().gameProgress = SaveDataManager.GameProgress.PROLOGUE;
        SaveDataManager.Instance.save();

        AsyncOperation async = SceneManager.LoadSceneAsync ("MainScene", LoadSceneMode.Additive);
        while (!async.isDone) {
            yield return null;
        }
        
        // This runs after MainScene has finished loading, so changeWorld can act on its objects.
        SaveDataManager.Instance.getGameData().lastWorld = WorldObject.World.Blue.ToString();
        SaveDataManager.Instance.save();
        MainScStart.Instance.changeWorld(WorldObject.World.Blue,0);
		cnt = 2;
		while (cnt > 0) {
			cnt -= Time.deltaTime;
				yield return null;
		}
        SceneManager.UnloadScene("PrologueScene");
	}


}
