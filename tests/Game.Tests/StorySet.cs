using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The story event scenes: what each scene would hold, wired with the fields the code uses.</summary>
public static class StorySet
{
    /// <summary>A fresh game with its language data and the boot managers (sound, talk...).</summary>
    public static void Boot()
    {
        MenuScenes.Boot();
        Register();
    }

    /// <summary>A fresh game in play in world w (build adds to the world), with the story scenes.</summary>
    public static PlayerUpdate Play(WorldObject.World w, Action<Transform> build)
    {
        TestGame.Fresh();
        var player = PlaySet.Start(w, -1, world => { Register(); build(world); });
        player.gameObject.tag = "Player";   // as the player prefab is tagged
        return player;
    }

    public static string[] Pages(string text) => text.Split(new[] { "<br>" + Environment.NewLine }, StringSplitOptions.None);

    /// <summary>An NPC (a sign calling the NPC prefab) in the world being built.</summary>
    public static void Npc(string name, bool forced, params string[] handles) =>
        Part<SignBoardCall>(PlaySet.World.gameObject, name).Set("npc", PrefabCacheManager.NPC.Dreal).Set("handle", handles).Set("forcedConv", forced);

    /// <summary>Waits for a talk, reads it to its end with A and gives the pages shown.</summary>
    public static List<string> ReadTalk()
    {
        var seen = new List<string>();
        EngineLoop.RunUntil(() => TalkingManagerInterface.Instance != null, 3000);
        while (true)
        {
            EngineLoop.Run(20);
            if (TalkingManagerInterface.Instance == null) return seen;
            seen.AddRange(Bubbles().Where(b => b != "" && !seen.Contains(b)));
            TestGame.Press(KeyCode.Z);
        }
    }

    /// <summary>The root of the status or debug screen built last.</summary>
    public static GameObject Scene;

    /// <summary>Moves the cursor of the menu down to item n, tilts it sideways (side: +1 right, -1 left) and presses A.</summary>
    public static void Choose(MenuManagerBase menu, int n, float side = 0)
    {
        for (int i = 0; i < 8 && menu.getNowIndex() != n; i++) Tilt("Vertical", -1);
        if (side != 0) Tilt("Horizontal", side);
        TestGame.Press(KeyCode.Z);
        EngineLoop.Run(3);
    }

    /// <summary>Tilts the stick on axis for a frame and lets it go.</summary>
    static void Tilt(string axis, float v) { Input.SetAxis(axis, v); EngineLoop.Step(); Input.SetAxis(axis, 0); EngineLoop.Step(); }

    /// <summary>The texts of the two talk bubbles.</summary>
    public static string[] Bubbles() => Array.ConvertAll(TalkingManagerInterface.Instance.GetComponentsInChildren<Text>(), t => t.text);

    /// <summary>Registers the story scenes that the game loads on its own.</summary>
    public static void Register()
    {
        SceneManager.Register("StageClearScene", () =>
        {
            var root = Root<ClearSceneManager>("StageClearCanvas", "anime", "arrowAnime");
            var c = root.GetComponent<ClearSceneManager>();
            c.Set("nameText", Part<Text>(root, "Name")).Set("remainText", Part<Text>(root, "Remain"));
            c.Set("charaImage", Part<Image>(root, "Chara")).Set("pieceImage", Part<Image>(root, "Piece"));
            c.Set("canvasGroup", root.AddComponent<CanvasGroup>()).Set("sprites", new[] { new Sprite(), new Sprite() });
            root.SetActive(true);
        });
        SceneManager.Register("PieceTakenScene", () =>
        {
            var root = Root<RainbowGetLayer>("PieceTakenCanvas");
            root.GetComponent<RainbowGetLayer>().Set("canvasGroup", root.AddComponent<CanvasGroup>()).Set("heartImage", Part<Image>(root, "Heart"))
                .Set("remainText", Part<Text>(root, "Remain")).Set("nextButton", Part<Button>(root, "Next"));
            root.SetActive(true);
        });
        SceneManager.Register("TutorialScene", () =>
        {
            var root = Root<TutorialManager>("TutorialCanvas", "anime");
            var run = Panel<TutorialAnimeDush>(root, "Run");
            foreach (string t in new[] { "upText", "downText", "jumpText", "upTextSub" }) run.Set(t, Part<Text>(run.gameObject, t));
            var phone = Part<TutorialAnimePhone1>(run.transform.GetChild(0).gameObject, "Phone");   // the touch hints, in the box
            phone.Set("plateLeft", Part<Image>(phone.gameObject, "Left")).Set("plateRight", Part<Image>(phone.gameObject, "Right"))
                .Set("moveButton", Part<Image>(phone.gameObject, "Bar")).Set("guideText", new[] { Part<Text>(phone.gameObject, "Up"), Part<Text>(phone.gameObject, "Up2"), Part<Text>(phone.gameObject, "Down") });
            var colour = Panel<TutorialAnimeColor>(root, "Colour");
            colour.Set("tutoText", Part<Text>(colour.gameObject, "Text"));
            root.GetComponent<TutorialManager>().Set("objects", new TutorialAnime[] { run, Panel<TutorialAnime>(root, "Jump"), colour });
            root.SetActive(true);
        });
        SceneManager.Register("PrologueScene", () =>
        {
            var root = Root<PrologueUpdate>("PrologueCanvas");
            var talk = Part<TalkingLauncher>(root, "Talk").Set("talkHandle", new[] { "Eden" });
            root.GetComponent<PrologueUpdate>().Set("talkingLauncher", talk).Set("canvasGroup", root.AddComponent<CanvasGroup>());
            root.SetActive(true);
        });
        SceneManager.Register("EndingScene", () =>
        {
            var root = Root<EndingManager>("EndingCanvas");
            root.GetComponent<EndingManager>().Set("spriteImages", new[] { Part<Image>(root, "Normal"), Part<Image>(root, "True") })
                .Set("whiteOutImage", Part<Image>(root, "WhiteOut")).Set("endingImage", Hidden(Part<Image>(root, "Ending")))
                .Set("endingPlate", Hidden(Part<CanvasGroup>(root, "Staff"))).Set("thankyouPlate", Hidden(Part<RectTransform>(root, "ThankYou")))
                .Set("touchPlate", Off(Part<Image>(root, "Touch")));
            root.SetActive(true);
        });
        SceneManager.Register("LastResultScene", () =>
        {
            var root = Root<LastResultManager>("LastResultCanvas");
            var result = root.GetComponent<LastResultManager>();
            foreach (string t in new[] { "textTitle", "textTime", "textDeath", "textPiece" }) result.Set(t, Part<Text>(root, t));
            result.Set("pushButton", Off(Part<Text>(root, "pushButton")));
            result.Set("canvasGroup", root.AddComponent<CanvasGroup>());
            root.SetActive(true);
        });
        SceneManager.Register("DialogScene", MenuScenes.DialogScene);
        SceneManager.Register("MainPauseScene", () =>
        {
            var root = new GameObject("MainPause");
            root.SetActive(false);
            var main = Part<RectTransform>(root, "Main").gameObject;
            var menu = MenuScenes.Page<PauseMenuManagerPC>(root.transform, 6).Set("mainObj", main).Set("canvasGroup", root.AddComponent<CanvasGroup>());
            menu.gameObject.SetActive(true);
            root.SetActive(true);
        });
        SceneManager.Register("StatusScene", () =>
        {
            var root = Scene = new GameObject("Status");
            root.SetActive(false);
            var views = new[] { Part<RectTransform>(root, "Crew").gameObject, Hidden(Part<RectTransform>(root, "Play")).gameObject };
            var cards = new GameCrewSavingNode[6];
            for (int i = 0; i < 6; i++)
            {
                var card = cards[i] = Part<GameCrewSavingNode>(views[0], "Card" + i);
                foreach (string t in new[] { "nameText", "clearText" }) card.Set(t, Part<Text>(card.gameObject, t));
                card.Set("image", Part<Image>(card.gameObject, "Face")).Set("mouth", Part<Image>(card.gameObject, "Mouth").gameObject)
                    .Set("anime", card.gameObject.AddComponent<Animator>())
                    .Set("tink", Part<Image>(card.gameObject, "Eye").gameObject.AddComponent<PlayerTink>().Set("sprites", new[] { new Sprite(), new Sprite() }));
            }
            var play = views[1].AddComponent<GameStatusPlayTime>();
            foreach (string t in new[] { "playTime", "deathCount", "pieceCount" }) play.Set(t, Part<Text>(views[1], t));
            var menu = MenuScenes.Page<GameStatusMenu>(root.transform, 2).Set("viewMenu", views).Set("crewMenu", views[0].AddComponent<GameCrewSaving>().Set("nodes", cards));
            menu.gameObject.SetActive(true);
            root.SetActive(true);
        });
        SceneManager.Register("DebugScene", () =>
        {
            var root = Scene = new GameObject("Debug");
            root.SetActive(false);
            var setsuna = root.AddComponent<InputSetsuna>();
            var menu = MenuScenes.Page<DebugMenu>(root.transform, 6).Set("setsuna", setsuna);
            var sound = MenuScenes.Page<DebugSoundTest>(root.transform, 3).Set("setsuna", setsuna);   // after the menu, as a page over it
            menu.Set("sound_menu", sound.Set("textBGM", Part<Text>(sound.gameObject, "BGM")).Set("textSE", Part<Text>(sound.gameObject, "SE")));
            foreach (string t in new[] { "checkText", "worldText", "clearText", "backText" }) menu.Set(t, Part<Text>(menu.gameObject, t));
            Part<FPSChecker>(root, "Fps");
            Part<DebugTimer>(root, "Timer");
            var speed = Part<DebugValue>(root, "Speed");
            speed.Set("text", speed.gameObject.AddComponent<Text>());
            menu.gameObject.SetActive(true);
            root.SetActive(true);
        });
        PlaySet.Prefab("prefabs/NPC/Dreal", go => go.AddComponent<TalkingLauncher>());
        PlaySet.Prefab("prefabs/Gimic/FindingChara", go =>
        {
            var body = Part<Image>(go, "Body");
            Part<Image>(go, "Heart");
            Part<Image>(body.gameObject, "Eye").gameObject.AddComponent<PlayerTink>().Set("sprites", new[] { new Sprite(), new Sprite() });
        });
        PlaySet.Prefab("prefabs/Gimic/RainbowPiece", go => go.AddComponent<RainbowPiece>().Set("thisObject", Part<Image>(go, "Piece").gameObject));
    }

    /// <summary>An object shown later, from below.</summary>
    static T Hidden<T>(T part) where T : Component
    {
        part.transform.localPosition = new Vector3(0, -20, 0);
        part.gameObject.SetActive(false);
        return part;
    }

    static T Off<T>(T part) where T : Behaviour
    {
        part.enabled = false;
        return part;
    }

    /// <summary>A tutorial panel with one box of hints.</summary>
    static T Panel<T>(GameObject root, string name) where T : TutorialAnime
    {
        var panel = Part<T>(root, name);
        panel.Set("boxes", new[] { Part<RectTransform>(panel.gameObject, "Box").transform }).Set("canvasGroup", panel.gameObject.AddComponent<CanvasGroup>());
        return panel;
    }

    public static void StageClear()
    {
        SceneManager.LoadScene("StageClearScene", LoadSceneMode.Additive);
        EngineLoop.Step();
    }

    /// <summary>A started game in the Blue world whose RainbowPieceManager has three places (taken: the pieces saved before).</summary>
    public static Transform[] PieceWorld(params int[] taken)
    {
        Boot();
        InterfaceManager.Instance.nowWorld = WorldObject.World.Blue;
        foreach (int i in taken) SaveDataManager.Instance.getWorld(WorldObject.World.Blue).getPiece(i);
        new GameObject("Pause").AddComponent<PauseManager>();
        var world = new GameObject("World");
        world.SetActive(false);
        var table = new Transform[3];
        for (int i = 0; i < 3; i++) table[i] = Part<RectTransform>(world, "Place" + i);
        world.AddComponent<RainbowPieceManager>().Set("pieceTable", table);
        world.SetActive(true);
        EngineLoop.Step();
        return table;
    }

    /// <summary>The player takes the piece at place; gives the "left" text shown.</summary>
    public static string Take(Transform place)
    {
        EngineLoop.Send(place.GetChild(0).gameObject, "OnTriggerEnter2D", PlayerBody());
        EngineLoop.Run(2);
        return RainbowGetLayer.Instance.GetComponentsInChildren<Text>()[0].text;
    }

    public static void TakeAllPieces()
    {
        foreach (WorldObject.World w in Enum.GetValues(typeof(WorldObject.World)))
            for (int i = 0; i < (RainbowPieceMaster.getWorldPiece(w)?.Length ?? 0); i++) SaveDataManager.Instance.getWorld(w).getPiece(i);
    }

    /// <summary>What touches a trigger as the player.</summary>
    static Collider2D PlayerBody()
    {
        var go = new GameObject("Player") { layer = LayerMask.NameToLayer("Player"), tag = "Player" };
        return go.AddComponent<CircleCollider2D>();
    }

    /// <summary>An inactive scene root holding T, with an Animator for each of the named fields.</summary>
    static GameObject Root<T>(string name, params string[] animators) where T : Component
    {
        var root = new GameObject(name);
        root.SetActive(false);
        var t = root.AddComponent<T>();
        foreach (string a in animators) t.Set(a, Part<Animator>(root, a));
        return root;
    }

    public static T Part<T>(GameObject parent, string name) where T : Component => PlaySet.Child(parent.transform, name).AddComponent<T>();
}
