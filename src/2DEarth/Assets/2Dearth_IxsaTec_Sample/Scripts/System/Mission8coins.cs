/*
 * Mission to touch every Mission8coinsNode under coinBox. Start caches the coins and hides the
 * box, and createMissonParts shows it. readyRun resets the count, clears each coin's coinGot and
 * gives every coin a shared callback. The callback counts pickups and reports missionClear to
 * MissionBoard once all coins are collected.
 */
using UnityEngine;
using System.Collections;

public class Mission8coins : MissonBase
{
    [SerializeField]
    private GameObject coinBox;

    [SerializeField]
    private GameObject parts;

    private UnityEngine.Events.UnityAction getCallBack;

    private Mission8coinsNode[] coins;

    private int nowCoin = 0;

    void Start()
    {
        coins = coinBox.GetComponentsInChildren<Mission8coinsNode>();
        coinBox.SetActive(false);
    }

    public override void stopMission()
    {
    }

    public override void clearMission()
    {
    }

    override protected IEnumerator readyRun()
    {
        nowCoin     = 0;
        // readyGo is set and cleared within the same frame, so the wait in missionDescRun ends
        // right away.
        readyGo     = true;

        if(getCallBack == null)
        {
            // The callback is built once and reused on later runs. Only nowCoin is reset between
            // attempts.
            getCallBack = delegate
            {
                nowCoin++;

                if (nowCoin >= coins.Length)
                {
                    MissionBoard.Instance.missionClear();
                }
            };
        }
        foreach (var coin in coins) { coin.callBack = getCallBack; coin.coinGot = false; }

        readyGo     = false;

        yield return null;
    }

    public override string getMissionName()
    {
        // The name includes the coin count, so eight coins give "8枚コイン集めろ".
        return coins.Length + "枚コイン集めろ";
    }

    public override void createMissonParts(GameObject parentObj)
    {
        coinBox.SetActive(true);
    }

}
