/*
 * Loads prefabs and a font from Resources on first request and keeps them in per-category
 * dictionaries for later calls. Paths are built from enum names: Gimic.Canon loads
 * "prefabs/Gimic/Canon". Worlds can also be loaded in the background through loadWorld, which
 * reports progress to a callback and finishes by passing 1. Instance is set in Awake, so callers
 * depend on that having run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class PrefabCacheManager : MonoBehaviour
{

    // public
    public static PrefabCacheManager Instance { get; set; }

    /// <summary>
    /// Member names double as resource file names under prefabs/Gimic, so renaming a member changes
    /// which prefab loads.
    /// </summary>
    public enum Gimic
    {
        CheckPoint,
        Laser,
        Dopple,
        Propera,
        ProperaDyson,
        RainbowPiece,
        FoundChara,
        FindingChara,
        Reverse,
        Reverse2,
        SwitchSpin,
        MultiLine,
        Canon,
        CanonCell,
    }
    public enum NPC
    {
        Dreal,
        SignBoard,
        History,
    }

    void Awake()
    {
        Instance = this;
    }


    // 辞書
    Dictionary<WorldObject.World, GameObject> worldList = new Dictionary<WorldObject.World, GameObject>();
    Dictionary<Gimic, GameObject> gimicList = new Dictionary<Gimic, GameObject>();
    Dictionary<NPC, GameObject> npcList = new Dictionary<NPC, GameObject>();
    Dictionary<EnemyCall.Type, GameObject> enemyList = new Dictionary<EnemyCall.Type, GameObject>();
    Font defaultFont;

    /// <summary>
    /// ワールドの表示
    /// </summary>
    public GameObject getWorld(WorldObject.World w)
    {

        // 辞書に存在しないとき
        if (!worldList.ContainsKey(w))
        {
            var res = Resources.Load("stages/" + w.ToString()) as GameObject;
            // A failed load stores null under the key, so later calls return null without trying
            // again.
            worldList.Add(w, res);
        }
        return worldList[w];
    }

    public void loadWorld(WorldObject.World w, UnityAction<float> call)
    {
        if (!worldList.ContainsKey(w))
        {
            // Loading starts only for a world that isn't cached; a cached world gets an immediate
            // callback of 1.
            StartCoroutine(loadingWorld(w, call));
        }
        else
        {
            if(call !=null)
            {
                call(1);
            }
        }
    }

    IEnumerator loadingWorld(WorldObject.World w, UnityAction<float>call)
    {
        ResourceRequest request = Resources.LoadAsync("stages/" + w.ToString());
        while (!request.isDone)
        {
            if (call != null)
            {
                // request.progress is passed on every frame while the load runs.
                call(request.progress);
            }

            yield return null;
        }

        // The world is cached only after the load finishes, and the final callback of 1 comes
        // after that.
        worldList.Add(w, request.asset as GameObject);
        if (call != null)
        {
            call(1);
        }
    }

    public GameObject getGimic(Gimic t)
    {
        if (!gimicList.ContainsKey(t))
        {
            var res = Resources.Load("prefabs/Gimic/" + t.ToString()) as GameObject;
            gimicList.Add(t, res);
        }
        return gimicList[t];
    }
    public GameObject getNPC(NPC t)
    {
        if (!npcList.ContainsKey(t))
        {
            var res = Resources.Load("prefabs/NPC/" + t.ToString()) as GameObject;
            npcList.Add(t, res);
        }
        return npcList[t];
    }

    public GameObject getEnemy(EnemyCall.Type t)
    {
        if (!enemyList.ContainsKey(t))
        {
            var res = Resources.Load("prefabs/Enemy/" + t.ToString()) as GameObject;
            enemyList.Add(t, res);
        }
        return enemyList[t];
    }

    public Font getFont()
    {
        if (defaultFont == null)
        {
            // The font lives in a field rather than a dictionary; a failed load leaves it null, so
            // the next call tries again.
            defaultFont = Resources.Load("Fonts/FLOPDESIGNFONT") as Font;
        }

        return defaultFont;
    }
}
