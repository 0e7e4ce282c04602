/*
 * Scripted unlock sequence that starts when a Player-layer collider enters its trigger while the
 * game is not paused. It pauses the game, stops the sound and zooms the camera out. It then waits,
 * shakes the camera, and enables gimicWorld at the peak of a white flash. After the flash it
 * tapers the shake, zooms back, saves blackPortalOpened, unpauses, hides itself and plays the home
 * BGM. run only activates the object; the sequence itself starts from the trigger.
 */
using UnityEngine;
using System.Collections;

public class BlackUnlockEvent : MonoBehaviour
{
    [SerializeField]
    private GimicWorldChange gimicWorld;

    private int xButtonID = -1;

    public BlackUnlockEvent()
    {

    }

    public void run()
    {
        transform.gameObject.SetActive(true);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The pause check keeps the sequence from starting again while it is already running.
        if (other.gameObject.layer == LayerMask.NameToLayer("Player") && !PauseManager.Instance.getNowPause())
        {
            PauseManager.Instance.changePause(true);

            StartCoroutine(runner());
        }
    }

    IEnumerator runner()
    {
        GameCamera.Instance.inPause(false);

        SoundManager.Instance.stop(1.0f);

        // The current zoom is stored so it can be restored near the end.
        float defaultScale              = GameCamera.Instance.getCameraScale();

        GameCamera.Instance.CameraSpeed = 1.4f;
        GameCamera.Instance.destinationScale = 1.4f;

        // The loop waits for 1.3 rather than the 1.4 destination, so it can end before the zoom
        // fully settles.
        while (GameCamera.Instance.getCameraScale() < 1.3f)
        {
            yield return null;
        }

        float waitTime = 2.0f;

        while (waitTime > 0.0f)
        {
            waitTime -= Time.deltaTime;
            yield return null;
        }

        SoundManager.Instance.play(SoundLibrary.SE.black_portal);

        waitTime = 2.0f;
        while (waitTime > 0.0f)
        {
            GameCamera.Instance.cameraQuake(0.1f, 0.1f);
            waitTime -= Time.deltaTime;
            yield return null;
        }

        // flash turns true only after the fade to white and the fade back both finish. The camera
        // keeps shaking until then.
        bool flash = false;
        ScreenFadeManager.Instance.startFade(Color.white, 1, delegate
        {
            gimicWorld.enabled = true;

            ScreenFadeManager.Instance.endFade(1, delegate
            {
                flash = true;
            });
        });

        while (!flash)
        {
            GameCamera.Instance.cameraQuake(0.1f, 0.1f);
            yield return null;
        }

        // The shake strength falls by 0.001 per frame, not per second, so starting from 0.1 it
        // tapers over about 100 frames.
        waitTime = 0.1f;
        while (waitTime > 0.0f)
        {
            GameCamera.Instance.cameraQuake(waitTime, 0.1f);
            waitTime -= 0.001f;
            yield return null;
        }

        waitTime = 1.0f;
        while (waitTime > 0.0f)
        {
            waitTime -= Time.deltaTime;
            yield return null;
        }

        GameCamera.Instance.destinationScale = defaultScale;

        // Waits until the zoom is back under 1.01 before saving and unpausing.
        while(GameCamera.Instance.getCameraScale() > 1.01f)
        {
            yield return null;
        }

        // Saving this flag stops CenterCircle from starting the sequence again on later loads.
        SaveDataManager.Instance.getGameData().blackPortalOpened = true;

        SaveDataManager.Instance.save();

        GameCamera.Instance.CameraSpeed = 1.0f;

        PauseManager.Instance.changePause(false);

        // Deactivating the object stops its coroutines only at the next yield, so the BGM call
        // below still runs.
        transform.gameObject.SetActive(false);

        SoundManager.Instance.play(SoundLibrary.BGM.home, 0);
    }
}
