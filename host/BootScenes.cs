// The scenes that the boot loads, built as Unity would load them from the editor's scene files (which
// are not here): the game's own classes, wired with only the serialized fields they use, and blank
// placeholders for the art (prefabs, fonts) that the boot loads from Resources. Only wiring, no game logic.
// Tests call BootScenes.Register() too, and the per-scene builders below for other screens.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vectrosity;

public static class BootScenes
{
    /// <summary>The scene roots built so far (for a host to list what is on screen).</summary>
    public static readonly List<GameObject> roots = new List<GameObject>();

    public static void Register()
    {
        roots.Clear();
        RegisterArt();
        SceneManager.Register("BackGroundScene", BackGround);
        SceneManager.Register("FirstLoadingScene", FirstLoading);
        SceneManager.Register("TalkScene", Talk);
        SceneManager.Register("XButtonScene", XButton);
        SceneManager.Register("TitleScene", Title);
        SceneManager.Register("TouchBlockScene", TouchBlock);
    }

    /// <summary>Blank placeholders for the prefabs and art that the boot loads.</summary>
    public static void RegisterArt()
    {
        foreach (BackGroundManager.TYPE t in Enum.GetValues(typeof(BackGroundManager.TYPE)))
            Prefab("back_ground/" + t, go =>
            {
                go.AddComponent<Image>();
                go.AddComponent<Mask>();
                Set(go.AddComponent<BackGroundNode>(), "canvas", go.AddComponent<Canvas>());
                Set(go.GetComponent<BackGroundNode>(), "backImage", go.GetComponent<Image>());
                Set(go.GetComponent<BackGroundNode>(), "canvasGroup", go.AddComponent<CanvasGroup>());
            });
        foreach (WorldObject.World w in Enum.GetValues(typeof(WorldObject.World)))
            Prefab("stages/" + w, go => Set(go.AddComponent<WorldObject>(), "checkPointsTable", Child(go.transform, "CheckPoints").transform));
        foreach (PrefabCacheManager.Gimic g in Enum.GetValues(typeof(PrefabCacheManager.Gimic))) Prefab("prefabs/Gimic/" + g, null);
        foreach (PrefabCacheManager.NPC n in Enum.GetValues(typeof(PrefabCacheManager.NPC))) Prefab("prefabs/NPC/" + n, null);
        foreach (EnemyCall.Type e in Enum.GetValues(typeof(EnemyCall.Type))) Prefab("prefabs/Enemy/" + e, null);
        foreach (ParticleManager.ParticleType p in Enum.GetValues(typeof(ParticleManager.ParticleType))) Prefab("particles/" + p, null);
        Prefab("prefabs/UI/BoxCursor", go => Set(go.AddComponent<BoxCursor>(), "cursorImage", go.AddComponent<Image>()));
        Resources.Register("Fonts/FLOPDESIGNFONT", new Font());
    }

    /// <summary>The managers that the code reaches through Instance from every scene (kept in BackGroundScene, never unloaded).</summary>
    public static GameObject Managers()
    {
        var root = Root("Managers");
        var sound = Child(root.transform, "SoundManager");
        Set(sound.AddComponent<SoundManager>(), "criBGM", Child(sound.transform, "BGM").AddComponent<CriAtomSource>());
        Set(sound.GetComponent<SoundManager>(), "criSE", Child(sound.transform, "SE").AddComponent<CriAtomSource>());
        Child(root.transform, "PrefabCacheManager").AddComponent<PrefabCacheManager>();
        Child(root.transform, "ParticleManager").AddComponent<ParticleManager>();
        Child(root.transform, "AssetBundleManager").AddComponent<AssetBundleManager>();
        Child(root.transform, "MenuManager").AddComponent<MenuManager>();
        Child(root.transform, "DialogManager").AddComponent<DialogManager>();
        Child(root.transform, "ScreenFadeManager").AddComponent<ScreenFadeManager>();
        Child(root.transform, "TalkingManager").AddComponent<TalkingManager>();
        root.SetActive(true);
        return root;
    }

    public static void BackGround()
    {
        Managers();
        var root = Root("BackGroundCanvas");
        var line = Child(root.transform, "CenterLine").AddComponent<VectorObject2D>();
        line.vectorLine.Resize(5);
        var back = root.AddComponent<BackGroundManager>();
        Set(back, "backHolder", Child(root.transform, "BackHolder").transform);
        Set(back, "fadeMaterial", new Material());
        Set(back, "centerLine", line);
        root.SetActive(true);
    }

    public static void FirstLoading()
    {
        var root = Root("FirstLoadingCanvas");
        var load = root.AddComponent<FirstLoadManager>();
        Set(load, "canvasGroup", root.AddComponent<CanvasGroup>());
        var circle = Child(root.transform, "Circle");
        var table = circle.AddComponent<PolygonTable>();
        Set(table, "vectorObject", circle.AddComponent<VectorObject2D>());
        table.verTexMax = 50;
        Set(load, "circleTable", table);
        var player = Child(root.transform, "PlayerPos");
        Set(load, "playerPos", player.GetComponent<RectTransform>());
        Set(load, "playerImage", Child(player.transform, "Player").AddComponent<Image>());
        Set(load, "vectorLine", Child(root.transform, "Line").AddComponent<VectorObject2D>());
        Set(load, "playerAnime", root.AddComponent<Animator>());
        Set(load, "persentText", Label(root.transform, "Percent", "0%"));
        root.SetActive(true);
    }

    public static void Talk()
    {
        var root = Root("TalkCanvas");
        var view = root.AddComponent<TalkingManagerInterface>();
        var nodes = new TalkingNode[2];
        for (int i = 0; i < nodes.Length; i++)
        {
            var go = Child(root.transform, "Flow" + i);
            nodes[i] = go.AddComponent<TalkingNode>();
            Set(nodes[i], "anime", go.AddComponent<Animator>());
            Set(nodes[i], "canvas", go.AddComponent<CanvasGroup>());
            Set(nodes[i], "image", go.AddComponent<Image>());
            Set(nodes[i], "text", Label(go.transform, "Text", ""));
        }
        Set(view, "flowAnime", nodes);
        Set(view, "allowAnime", Child(root.transform, "Allow").AddComponent<Animator>());
        Set(view, "okuriPlate", Child(root.transform, "OkuriPlate").AddComponent<Image>());
        root.SetActive(true);
    }

    public static void XButton()
    {
        var root = Root("XButtonCanvas");
        var x = root.AddComponent<XButtonManager>();
        var plate = Child(root.transform, "Plate");
        Set(x, "plate", plate.GetComponent<RectTransform>());
        Set(x, "baseText", Label(plate.transform, "Text", ""));
        Set(x, "anime", root.AddComponent<Animator>());
        var icon = Child(plate.transform, "GuideIcon");
        icon.AddComponent<Image>();
        Set(x, "guideIcon", icon.AddComponent<TutorialGuideIcon>());
        root.SetActive(true);
    }

    public static void TouchBlock()
    {
        var root = Root("TouchBlockCanvas");
        var plate = root.AddComponent<Image>();
        plate.enabled = false;
        Set(root.AddComponent<TouchBlockManager>(), "touchPlate", plate);
        root.SetActive(true);
    }

    public static void Title()
    {
        var root = Root("TitleCanvas");
        var title = root.AddComponent<TitleUpdate>();
        var canvas = root.AddComponent<CanvasGroup>();
        Set(title, "mainCanvas", canvas);
        Set(title, "logoImage", Child(root.transform, "Logo").AddComponent<Image>());
        Set(title, "versionText", Label(root.transform, "Version", ""));

        // GAME_START, ACHIEVEMENTS, OPTION, CREDITS, BUY_INT (no text, hidden), EXIT
        var main = Menu<TitlePageMain>(root, "TitlePageMain", "title_menu1", "title_menu2", "title_menu3", "title_menu4", null, "title_menu5");
        main.transform.GetChild(4).gameObject.SetActive(false);
        // STORY_MODE; the others are named by the menu itself (or "?????" while locked)
        var mode = Menu<TitleModeMenu>(root, "TitleModeMenu", "title_story_2", "", "", "");
        var story = Menu<TitleStoryMenu>(root, "TitleStoryMenu", "title_story_0", "title_story_1");
        Set(story, "mainCanvas", canvas);

        // the seven worlds (icons), Ranking, Return (icon)
        var speed = Menu<TitleSpeedrunMenu>(root, "TitleSpeedrunMenu", null, null, null, null, null, null, null, "ranking_screen_0", null);
        Set(speed, "menuDirection", MenuManagerBase.MenuDirection.Horizontal);
        var speedScore = Child(speed.transform, "Score");
        Set(speed, "scoreObj", speedScore);
        Set(speed, "stageName", Label(speed.transform, "StageName", ""));
        Set(speed, "textRapTime", Label(Caption(speedScore.transform, "title_speed_1").transform, "Value", ""));
        Set(speed, "textYourTime", Label(Caption(speedScore.transform, "title_speed_2").transform, "Value", ""));
        Set(speed, "textRank", Label(Caption(speedScore.transform, "title_speed_3").transform, "Value", ""));
        Set(speed, "textPiece", Label(speedScore.transform, "Piece", ""));
        Set(speed, "congraturationText", Label(speedScore.transform, "Congratulation", "Congratulations!"));
        var box = Child(speed.transform, "BoxCursor");
        Set(box.AddComponent<BoxCursor>(), "cursorImage", box.AddComponent<Image>());
        Set(speed, "boxCursor", box.GetComponent<BoxCursor>());

        // the seven worlds (icons), Return (icon)
        var coin = Menu<TitleCoinMenu>(root, "TitleCoinMenu", null, null, null, null, null, null, null, null);
        Set(coin, "menuDirection", MenuManagerBase.MenuDirection.Horizontal);
        var coinScore = Child(coin.transform, "Score");
        Set(coin, "scoreObj", coinScore);
        Set(coin, "stageName", Label(coin.transform, "StageName", ""));
        Set(coin, "textYourTime", Label(Caption(coinScore.transform, "title_speed_2").transform, "Value", ""));

        // START, RANKING, RETURN (icon)
        var full = Menu<TitleFullRunMenu>(root, "TitleFullRunMenu", "full_choose_1", "full_choose_2", null);
        Set(full, "recordTime", Label(Caption(full.transform, "full_ui_1").transform, "Value", ""));

        Set(title, "menu", main);
        Set(main, "nextMenu", new MenuManagerBase[] { mode });
        Set(mode, "nextMenu", new MenuManagerBase[] { story, speed, coin, full });
        root.SetActive(true);
    }

    // ---- wiring helpers ----

    /// <summary>Sets a serialized field (private ones too, declared on the type or a base type), as the inspector does.</summary>
    public static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

    /// <summary>Reads a serialized field, e.g. a text that a manager holds.</summary>
    public static T Get<T>(object target, string field) => (T)Field(target, field).GetValue(target);

    static FieldInfo Field(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>A scene root, inactive while it is wired so that Awake runs once all is set (as on a scene load).</summary>
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    public static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static Text Label(Transform parent, string name, string text)
    {
        var t = Child(parent, name).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A text shown in the language chosen (a LanguageText of category UI).</summary>
    static Text Caption(Transform parent, string key)
    {
        var t = Label(parent, key, "");
        var lt = t.gameObject.AddComponent<LanguageText>();
        Set(lt, "categoryName", "UI");
        Set(lt, "handleIDNames", new[] { key });
        Set(lt, "texts", new[] { t });
        return t;
    }

    /// <summary>A menu (inactive until MenuManager opens it) with one node per item: a UI key, "" for a text set by the code, null for an icon.</summary>
    static T Menu<T>(GameObject root, string name, params string[] items) where T : MenuManagerBase
    {
        var go = Child(root.transform, name);
        var nodes = new MenuManagerNode[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            var item = Child(go.transform, "Item" + i);
            nodes[i] = item.AddComponent<MenuManagerNode>();
            if (items[i] == null) item.AddComponent<Image>();
            else Set(nodes[i], "text", items[i] == "" ? Label(item.transform, "Text", "") : Caption(item.transform, items[i]));
        }
        var menu = go.AddComponent<T>();
        Set(menu, "menus", nodes);
        go.SetActive(false);
        return menu;
    }

    /// <summary>A prefab: built inactive so that no message runs, registered, then left active as prefabs are.</summary>
    public static void Prefab(string path, Action<GameObject> build)
    {
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        go.SetActive(false);
        build?.Invoke(go);
        Resources.Register(path, go);
        go.SetActive(true);
    }
}
