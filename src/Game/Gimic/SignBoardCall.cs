/*
 * In Story mode, spawns the chosen NPC prefab under this object and configures its
 * TalkingLauncher. It passes the forced-conversation flag and a dialogue category parsed from
 * categoryID together with handle. In any other mode the object deactivates itself without
 * spawning anything.
 */
using System;
using UnityEngine;

public class SignBoardCall : MonoBehaviour
{


    [SerializeField]
    private string categoryID = "Talking";
    [SerializeField]
    private PrefabCacheManager.NPC npc;
    [SerializeField]
    private string[] handle;
    [SerializeField]
    private bool forcedConv;
    // Start is called before the first frame update
    void Start()
    {
        //チュートリアル終了時のNPCにはエラーが出る
        if (InterfaceManager.Instance.gameMode != InterfaceManager.GameMode.Story)
        {
            // Deactivating here also stops Update and skips every NPC setup step below.
            transform.gameObject.SetActive(false);
            return;
        }

        //NPCを生成
        GameObject temp = PrefabCacheManager.Instance.getNPC(npc);
        GameObject obj = Instantiate(temp);
        obj.transform.SetParent(transform, false);
        obj.transform.localPosition = Vector3.zero;
        // The category is found with Enum.Parse, which throws if categoryID does not exactly match
        // a LanguageManager.Category name.
        TalkingLauncher talk = obj.transform.GetComponent<TalkingLauncher>();
        //強制会話フラグ取得
        talk.forcedConv = forcedConv;
        //会話の設定
        talk.setHandle((LanguageManager.Category)Enum.Parse(typeof(LanguageManager.Category), categoryID), handle);

        bufPos = transform.localPosition;
        defaultPos = transform.localPosition;
    }

    private Vector3 defaultPos;
    private Vector3 bufPos;
    private float r;
    // Update is called once per frame
    void Update()
    {

    }
}
