/*
 * Map button for the world set in the inspector. It stops the sound and prepares the world, fades
 * to black over 1 second, and after the fade runs updateWorld. Once that finishes, it toggles the
 * pause menu and lifts the pause.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using MobileInput;

//インスペクタで設定するワールド
public class WorldMapNode : MonoBehaviour
{
    [SerializeField]
    private WorldObject.World worldColor;
    [SerializeField]
    private WorldMapManager manager;

    public void inputSaveData()
    {
    }

    public void pushButton()
    {
        SoundManager.Instance.stop(1f);
        MainScStart.Instance.setUpWorld(worldColor, 0);
        ScreenFadeManager.Instance.startFade(Color.black, 1, () =>
        {
            MainScStart.Instance.updateWorld(() =>
            {
                PauseMenuManagerBase.Instance.pauseOnOff();
                PauseManager.Instance.changePause(false);
            });
        });
    }
}
