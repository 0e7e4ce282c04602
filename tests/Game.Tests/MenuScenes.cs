using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// What the menu scenes would hold: the real classes wired with the serialized fields they use,
/// blank objects for art. Boot() is a started game with the sound, menu and dialog managers up.
/// </summary>
public static class MenuScenes
{
    /// <summary>The root of the scene built last.</summary>
    public static GameObject root;

    public static void Boot()
    {
        TestGame.Fresh();
        InitializeManager.Init();
        BootScenes.Register();
        SceneManager.Register("DialogScene", DialogScene);
        SceneManager.Register("OptionScene", OptionScene);
        SceneManager.Register("ArchiveScene", ArchiveScene);
        SceneManager.Register("CreditScene", CreditScene);
        SceneManager.LoadScene("BackGroundScene", LoadSceneMode.Additive);
        EngineLoop.Step();
    }

    /// <summary>Loads the scene as the title does and waits out its opening.</summary>
    public static T Open<T>(string scene) where T : Component
    {
        SceneManager.LoadScene(scene, LoadSceneMode.Additive);
        EngineLoop.Run(70);
        return root.transform.GetComponentInChildren<T>();
    }

    /// <summary>The title scene up as the boot leaves it.</summary>
    public static void Title()
    {
        foreach (string scene in new[] { "XButtonScene", "TouchBlockScene", "TitleScene" }) SceneManager.LoadScene(scene, LoadSceneMode.Additive);
        EngineLoop.Run(70);
    }

    /// <summary>The title up with MainScene as play holds it (PlaySet, world w), the modes unlocked, at the page that mode select opens.</summary>
    public static T ModePage<T>(WorldObject.World w, int mode) where T : MenuManagerBase
    {
        PlaySet.Start(w, -1, world => world.gameObject.AddComponent<RainbowPieceManager>(), false);
        SceneManager.Register("TimerScene", () => Timer(new GameObject("Timer")));
        SceneManager.Register("SpeedrunScene", SpeedrunScene);
        SceneManager.Register("CoinScene", CoinScene);
        SceneManager.Register("FullRunScene", () => (root = new GameObject("FullRun")).AddComponent<FullRunManager>());
        Title();
        SaveDataManager.RecordData records = SaveDataManager.Instance.getRecordData();
        records.unlockedTimeAttack = records.unlockedCoinRun = records.unlockedFullRun = true;
        Page<TitlePageMain>().choosed(0);
        Page<TitleModeMenu>().choosed(mode);
        EngineLoop.Run(2);
        return Page<T>();
    }

    public static T Page<T>() where T : MenuManagerBase => TitleUpdate.Instance.transform.GetComponentInChildren<T>();

    /// <summary>Answers the dialog on screen as its button does; returns the question.</summary>
    public static string Answer(int no)
    {
        EngineLoop.Run(2);
        string text = Shown(DialogManagerInterface.Instance)[0];
        DialogManagerInterface.Instance.chooseChooser(no);
        EngineLoop.Run(2);
        return text;
    }

    static GameObject Inactive(string name, Transform parent)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        g.transform.SetParent(parent, false);
        return g;
    }

    static Text Text(Transform parent) => Placed(new GameObject("text"), parent).AddComponent<Text>();

    static GameObject Placed(GameObject g, Transform parent) { g.transform.SetParent(parent, false); return g; }

    /// <summary>A menu page (inactive until MenuManager shows it) with n items one under another.</summary>
    public static T Page<T>(Transform parent, int n) where T : MenuManagerBase
    {
        GameObject g = Inactive(typeof(T).Name, parent);
        var items = new MenuManagerNode[n];
        for (int i = 0; i < n; i++)
        {
            GameObject item = Placed(new GameObject("item" + i), g.transform);
            item.transform.localPosition = new Vector3(0, -40 * i, 0);
            items[i] = item.AddComponent<MenuManagerNode>().Set("text", item.AddComponent<Text>());
        }
        return g.AddComponent<T>().Set("menus", items);
    }

    /// <summary>The texts on screen under c.</summary>
    public static string[] Shown(Component c) => c.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

    public static Vector3 CursorPosition(Component page) => page.GetComponentInChildren<BoxCursor>().transform.position;

    /// <summary>Stands in for the window's open/close clips (art): full size once "open" plays, gone once "close" plays.</summary>
    class WindowClip : MonoBehaviour
    {
        void Update() => transform.localScale = GetComponent<Animator>().currentState == "close" ? Vector3.zero : Vector3.one;
    }

    public static void DialogScene()
    {
        root = new GameObject("Dialog");
        var anime = root.AddComponent<Animator>();
        root.AddComponent<WindowClip>();
        var box = Placed(Object.Instantiate(MenuManagerBase.getBaseCursor()), root.transform).GetComponent<BoxCursor>();
        root.AddComponent<DialogManagerInterface>().Set("mainText", Text(root.transform)).Set("boxCursor", box).Set("anime", anime)
            .Set("choosers", new[] { Text(root.transform), Text(root.transform) })
            .Set("chooserObject", new[] { new GameObject("yes"), new GameObject("no") });
    }

    static void OptionScene()
    {
        Transform root = (MenuScenes.root = new GameObject("Option")).transform;
        var sound = Page<MenuSound>(root, 4);
        sound.Set("bgmSlider", new GameObject().AddComponent<Slider>()).Set("seSlider", new GameObject().AddComponent<Slider>())
            .Set("bgmText", Text(sound.transform)).Set("seText", Text(sound.transform));
        var graphic = Page<MenuGraphic>(root, 3);
        graphic.Set("fullSwitch", Text(graphic.transform)).Set("resoText", Text(graphic.transform));
        var keys = Page<MenuKeyConfing>(root, 7);
        for (int i = 0; i < 7; i++)
            keys.transform.GetChild(i).gameObject.AddComponent<MenuConfigNode>().Set("configName", i)
                .Set("keyText", Text(keys.transform.GetChild(i))).Set("padText", Text(keys.transform.GetChild(i)));
        GameObject language = Inactive("language", root);
        GameObject template = Inactive("node", language.transform);
        template.AddComponent<Button>();
        template.AddComponent<MenuManagerNode>().Set("text", template.AddComponent<Text>());
        var lang = language.AddComponent<MenuLanguage>().Set("languageTextBase", template);
        var top = Page<OptionMenuTop>(root, 6).Set("anime", root.gameObject.AddComponent<Animator>());
        top.Set("nextMenu", new MenuManagerBase[] { sound, graphic, keys, lang });
        top.gameObject.SetActive(true);
    }

    static void ArchiveScene()
    {
        root = new GameObject("Archive");
        var nodes = new ArchiveMenuNode[3];
        for (int i = 0; i < 3; i++)
        {
            Text title = Text(root.transform);
            nodes[i] = title.gameObject.AddComponent<ArchiveMenuNode>().Set("titleText", title);
        }
        root.AddComponent<ArchiveMenu>().Set("baseLay", Placed(new GameObject("lay"), root.transform)).Set("descText", Text(root.transform))
            .Set("anime", root.AddComponent<Animator>()).Set("menuList", nodes);
    }

    /// <summary>ArchiveScene as the phone build holds it (one scrolling list of every trophy).</summary>
    public static void PhoneArchiveScene()
    {
        root = new GameObject("Archive");
        GameObject node = Inactive("node", Placed(new GameObject("list"), root.transform).transform);
        node.AddComponent<Button>();
        node.AddComponent<ArchiveMenuNode>().Set("titleText", node.AddComponent<Text>());
        root.AddComponent<ArchiveMenuPhone>().Set("baseObject", node).Set("descText", Text(root.transform)).Set("anime", root.AddComponent<Animator>())
            .Set("cursorObj", Placed(new GameObject("cursor"), root.transform).transform).Set("scroll", root.AddComponent<Scrollbar>())
            .Set("touchBlock", Inactive("block", root.transform));
    }

    static void CreditScene()
    {
        root = new GameObject("Credit");
        root.AddComponent<CreditManager>().Set("anime", root.AddComponent<Animator>());
    }

    // ---- what a run loads after MainScene (the other modes' scenes), with only what the hand-over fills ----

    static void Timer(GameObject g) =>
        g.AddComponent<TimerManager>().Set("readyBackSprite", Placed(new GameObject("readyBack"), g.transform).AddComponent<Animator>()).Set("readyText", Text(g.transform)).Set("mainTime", Text(g.transform));

    static void SpeedrunScene()
    {
        root = new GameObject("Speedrun");
        var run = root.AddComponent<SpeedRunManager>();
        foreach (string param in new[] { "rapTime", "textDeath", "textPiece" })
        {
            Text value = Text(root.transform);
            run.Set(param, value.gameObject.AddComponent<SpeedrunParam>().Set("textValue", value).Set("textTitle", Text(root.transform)));
        }
    }

    static void CoinScene()
    {
        PlaySet.Prefab("Coin/Red_coin", coins => coins.AddComponent<CoinMapManager>().Set("sets", new GameObject[0]).Set("coinMax", 3));
        root = new GameObject("Coin");
        root.AddComponent<CoinManager>().Set("remainText", Text(root.transform));
    }
}
