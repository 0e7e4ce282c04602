/*
 * Shows a world's ranking in pages of ten rows, switched with left and right, plus a player row.
 * setMode locks input, shows a sending message, uploads the local record unless it is at or above
 * 50000000, then fetches the board and opens page 0. The fetch callback re-enables input even on
 * error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Vectrosity;
using NCMB;

public class MenuRankingViewer : MenuManagerBase
{
    [SerializeField]
    GameObject menusObject;

    [SerializeField]
    Text worldTitleText;
    [SerializeField]
    Text systemText;
    [SerializeField]
    GameObject rankBaseObj;

    [SerializeField]
    MenuRankingNameInput inputNameObj;

    [SerializeField]
    InputSetsuna setsuna;

    NCMBObject[] rankData;
    int nowRankIndex = 0;

    WorldObject.World nowWorld = WorldObject.World.RoadToEnd;

    List<MenuRankingViewNode> rankBaseList = new List<MenuRankingViewNode>();

    public override void init()
    {
        // Eleven rows are cloned: indexes 0 to 9 show the current page and index 10 is the player
        // row.
        for(int a = 0; a < 11; a++)
        {
            GameObject b = Instantiate(rankBaseObj);
            b.SetActive(true);
            b.transform.SetParent(rankBaseObj.transform.parent, false);
            rankBaseList.Add(b.transform.GetComponent<MenuRankingViewNode>());
        }

        base.init();
    }

    public void setMode(WorldObject.World w)
    {
        running = false;
        nowWorld = w;
        menusObject.SetActive(false);
        systemText.enabled = true;
        systemText.text = LanguageManager.Instance.getUIArray()["ranking_screen_sending"];
        if (w == WorldObject.World.RoadToEnd) worldTitleText.text = LanguageManager.Instance.getUIArray()["title_story_5"];
        else worldTitleText.text = LanguageManager.Instance.getWorldNameArray()[w.ToString()];

        // Only the ten page rows are cleared; the player row keeps its text until the fetch fills
        // it.
        for(int a = 0; a < 10; a++)
        {
            rankBaseList[a].inputEmpty(a + 1);
        }

        int score = 0;
        if (w != WorldObject.World.RoadToEnd) score = SaveDataManager.Instance.getRecordData().getSpeedRun(w).time;
        else score = SaveDataManager.Instance.getRecordData().fullRunRecord;

        if (score >= 50000000)
        {
            getRankingData(w);
            return;
        }

        // The upload result is ignored; the board is fetched either way.
        RankingManager.Instance.sendData(w, (bool success) =>
        {
            getRankingData(w);
        });
    }

    public override void up()
    {
        base.up();
        // Pages wrap within 0 to 9, matching the 100-entry fetch limit. Left from page 0 gives -1,
        // plus 10, which is page 9; right from page 9 gives 10, minus 10, which is page 0.
        if (setsuna.getKey(InputSetsuna.Direction.LEFT))
        {
            nowRankIndex--;
            if (nowRankIndex < 0) nowRankIndex += 10;
            setRankIndex(nowRankIndex);
        }
        else if (setsuna.getKey(InputSetsuna.Direction.RIGHT))
        {
            nowRankIndex++;
            if (nowRankIndex >= 10) nowRankIndex -= 10;
            setRankIndex(nowRankIndex);
        }
    }

    public void setRankIndex(int index)
    {
        for (int a = 0; a < 10; a++)
        {
            // Row a of page index shows entry index*10+a, so page 3, row 4 shows rankData[34]
            // labelled rank 35. Entries past the fetched count show their rank with dashes.
            if (index * 10 + a <= rankData.Length - 1)
            {
                rankBaseList[a].gameObject.SetActive(true);
                rankBaseList[a].inputData(nowWorld, index * 10 + a + 1, rankData[index * 10 + a]);
            }
            else
            {
                rankBaseList[a].inputEmpty(index *10 + a + 1);
            }
        }
    }

    void getRankingData(WorldObject.World w)
    {
        RankingManager.Instance.getRankingData(w, (NCMBObject[] list) =>
        {
            if (list != null)
            {
                rankData = null;
                System.GC.Collect();
                rankData = list;
                systemText.enabled = false;

                // A freshly fetched board always opens on the first page.
                nowRankIndex = 0;
                setRankIndex(0);

                if (w == WorldObject.World.RoadToEnd)
                {
                    rankBaseList[10].inputPlayerData(nowWorld, SaveDataManager.Instance.getRecordData().fullRunRecord, list);
                }
                else
                {
                    rankBaseList[10].inputPlayerData(nowWorld, SaveDataManager.Instance.getRecordData().getSpeedRun(w).time, list);
                }
                menusObject.SetActive(true);
            }
            else
            {
                sendError();
            }
            // Input is re-enabled on error too, with the error message shown and the menus hidden.
            running = true;
        });
    }

    void sendError()
    {
        systemText.text = LanguageManager.Instance.getUIArray()["ranking_screen_error"];
    }

    public override void choosed(int no)
    {
        base.choosed(no);

        switch (no)
        {
            case 0:
                // Case 0 opens the name editor behind an empty menu entry; closing it pops that
                // entry and reloads the board with the new name.
                MenuManager.Instance.addMenu(null);
                inputNameObj.run(() =>
                {
                    MenuManager.Instance.backMenu();
                    setMode(nowWorld);
                });
                break;
            case 1:
                running = false;
                cansel();
                break;
        }
    }

    public override void cansel()
    {
        // The page index resets before the menu is left.
        nowRankIndex = 0;
        base.cansel();
    }
}
