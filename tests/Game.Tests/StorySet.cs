using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The story event scenes (issue 8): what each scene would hold, wired with the fields the code uses.</summary>
public static class StorySet
{
    /// <summary>A fresh game with its language data and the boot managers (sound, talk...).</summary>
    public static void Boot()
    {
        TestGame.Fresh();
        BootScenes.Register();
        InitializeManager.Init();
        BootScenes.Managers();
        Register();
    }

    public static string Bgm() => BootScenes.Get<CriAtomSource>(SoundManager.Instance, "criBGM").cueName;
    public static string Se() => BootScenes.Get<CriAtomSource>(SoundManager.Instance, "criSE").cueName;

    public static string[] Pages(string text) => text.Split(new[] { "<br>" + Environment.NewLine }, StringSplitOptions.None);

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
            root.GetComponent<TutorialManager>().Set("objects", new TutorialAnime[] { run, Panel<TutorialAnime>(root, "Jump") });
            root.SetActive(true);
        });
        Prefab("prefabs/Gimic/RainbowPiece", go => go.AddComponent<RainbowPiece>().Set("thisObject", Part<Image>(go, "Piece").gameObject));
    }

    /// <summary>A tutorial panel with one box of hints.</summary>
    static T Panel<T>(GameObject root, string name) where T : TutorialAnime
    {
        var panel = Part<T>(root, name);
        panel.Set("boxes", new[] { Part<RectTransform>(panel.gameObject, "Box").transform }).Set("canvasGroup", panel.gameObject.AddComponent<CanvasGroup>());
        return panel;
    }

    /// <summary>A prefab, built inactive and registered.</summary>
    static void Prefab(string path, Action<GameObject> build)
    {
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        go.SetActive(false);
        build(go);
        Resources.Register(path, go);
        go.SetActive(true);
    }

    /// <summary>What touches a trigger as the player.</summary>
    public static Collider2D PlayerBody()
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

    public static T Part<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }
}
