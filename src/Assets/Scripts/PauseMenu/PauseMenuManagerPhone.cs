/*
 * Phone variant of PauseMenuManagerBase. It adds serialized sound button and sound-stop image
 * fields, and its Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

//ポーズメニュー処理
public class PauseMenuManagerPhone : PauseMenuManagerBase
{
    [Header("音楽オプション")]
    [SerializeField]
    private Button soundBt;
    [SerializeField]
    private Image soundStop;

    void Start()
    {
    }
}
