using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vectrosity;

/// <summary>
/// The game in play: what MainScene and the boot scenes hold for play, wired with only the serialized fields that the
/// code uses (blank objects for art), and a test world registered as Resources "stages/&lt;World&gt;".
/// Use: TestGame.Fresh(); var player = PlaySet.Start(WorldObject.World.Red, -1, world => { PlaySet.Circle(...); });
/// The world holds "Circle0" (checkpoint 0, where the player starts) and "Circle1" (200 to the right), both white.
/// </summary>
public static class PlaySet
{
    /// <summary>The root of the world prefab being built (inside Start's build callback).</summary>
    public static Transform World { get; private set; }

    /// <summary>Builds the scenes and the world w (build adds to it), loads MainScene, calls
    /// MainScStart.changeWorld(w, startPointID) as the title does and runs until the player is in play.</summary>
    public static PlayerUpdate Start(WorldObject.World w = WorldObject.World.Blue, int startPointID = -1, Action<Transform> build = null)
    {
        InitializeManager.Init();
        ((IDictionary)typeof(ParticleManager).GetField("particleList", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        RegisterArt();
        Prefab("stages/" + w, go =>
        {
            World = go.transform;
            var table = Child(go.transform, "CheckPoints").transform;
            var world = go.AddComponent<WorldObject>().Set("checkPointsTable", table).Set("areaObjects", new AreaObject[0]);
            CheckPoint(Circle("Circle0", Vector2.zero), 0);
            Circle("Circle1", new Vector2(200, 0));
            build?.Invoke(go.transform);
            world.Set("startDefault", table.GetComponentsInChildren<GimicCheckPoint>());
        });
        SceneManager.Register("BackGroundScene", BackGroundScene);
        SceneManager.Register("XButtonScene", XButtonScene);
        SceneManager.Register("MainScene", MainScene);
        SceneManager.Register("PlayerControllerScene", PlayerControllerScene);
        SceneManager.Register("PhonePauseButtonScene", () => Root("PauseButton", r => r.AddComponent<PauseButtonManager>().Set("pauseButton", r.AddComponent<Button>())));
        SceneManager.Register("FadeScene", () => Root("Fade", r => r.AddComponent<ScreenFadeInterface>().Set("image", r.AddComponent<Image>())));
        SceneManager.Register("StageBoxScene", () => Root("StageBox", r => r.AddComponent<StageBoxInterface>()
            .Set("anime", r.AddComponent<Animator>()).Set("areaNameObj", Child(r.transform, "AreaName").AddComponent<Text>())));
        foreach (var scene in new[] { "BackGroundScene", "XButtonScene", "MainScene" }) SceneManager.LoadScene(scene, LoadSceneMode.Additive);
        EngineLoop.Step();
        MainScStart.Instance.changeWorld(w, startPointID);
        var player = PlayerUpdate.Instance;
        if (!EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 600))
            throw new Exception("the world did not start: " + string.Join("\n", EngineLoop.errors));
        return player;
    }

    /// <summary>Adds a circle (PolygonTable with its line and EdgeCollider2D, layer Earth) to the world being built.</summary>
    public static PolygonTable Circle(string name, Vector2 pos, float r = 50, PlayerUpdate.UNIT_COLOR color = PlayerUpdate.UNIT_COLOR.WHITE, int vertices = 12)
    {
        var go = Child(World, name);
        go.layer = LayerMask.NameToLayer("Earth");
        go.transform.localPosition = pos;
        var line = go.AddComponent<VectorObject2D>();
        line.vectorLine.Resize(vertices + 1);
        go.AddComponent<EdgeCollider2D>();
        var circle = go.AddComponent<PolygonTable>();
        circle.verTexMax = vertices;
        circle.unitColor = color;
        return circle.Set("vectorObject", line).Set("baseR", r).Set("interMax", (float)vertices);
    }

    /// <summary>Adds checkpoint id on circle (at vertex pos) to the world being built.</summary>
    public static GimicCheckPoint CheckPoint(LineEarthBase circle, int id, float pos = 0.5f) =>
        Child(World.Cast<Transform>().First(t => t.name == "CheckPoints"), "CheckPoint" + id).AddComponent<GimicCheckPoint>().Set("ID", id).Set("circle", circle).Set("pos", new Vector2(pos, 0));

    /// <summary>The live (cloned) object of the world in play named name, e.g. Live&lt;PolygonTable&gt;("Circle1").</summary>
    public static T Live<T>(string name) =>
        MainScStart.Instance.WorldObject.GetComponentsInChildren<T>().First(c => (c as Component).name == name);

    /// <summary>Delivers OnTriggerEnter2D(collider of other) to the player, as touching it would.</summary>
    public static void Touch(Component other) =>
        EngineLoop.Send(PlayerUpdate.Instance.gameObject, "OnTriggerEnter2D", other.GetComponent<Collider2D>());

    /// <summary>The BGM and SE sources of the SoundManager (their cueName is what plays).</summary>
    public static CriAtomSource Bgm => Field<CriAtomSource>(SoundManager.Instance, "criBGM");
    public static CriAtomSource Se => Field<CriAtomSource>(SoundManager.Instance, "criSE");

    public static T Field<T>(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    // ---- scenes ----

    static void BackGroundScene()
    {
        Root("Managers", r =>
        {
            var sound = Child(r.transform, "SoundManager");
            sound.AddComponent<SoundManager>().Set("criBGM", Child(sound.transform, "BGM").AddComponent<CriAtomSource>())
                .Set("criSE", Child(sound.transform, "SE").AddComponent<CriAtomSource>());
            Child(r.transform, "PrefabCacheManager").AddComponent<PrefabCacheManager>();
            Child(r.transform, "ParticleManager").AddComponent<ParticleManager>();
            Child(r.transform, "ScreenFadeManager").AddComponent<ScreenFadeManager>();
        });
        Root("BackGround", r =>
        {
            var line = Child(r.transform, "CenterLine").AddComponent<VectorObject2D>();
            line.vectorLine.Resize(5);
            r.AddComponent<BackGroundManager>().Set("backHolder", Child(r.transform, "BackHolder").transform)
                .Set("fadeMaterial", new Material()).Set("centerLine", line);
        });
    }

    static void XButtonScene() => Root("XButton", r => r.AddComponent<XButtonManager>()
        .Set("baseText", Child(r.transform, "Text").AddComponent<Text>()).Set("anime", r.AddComponent<Animator>())
        .Set("plate", r.GetComponent<RectTransform>()));

    static void MainScene() => Root("MainCanvas", r =>
    {
        var camera = Child(r.transform, "GameCamera");
        camera.AddComponent<GameCamera>().Set("mainCamera", Child(camera.transform, "Camera").AddComponent<Camera>());
        r.AddComponent<PauseManager>();
        r.AddComponent<GimicResetManager>();
        r.AddComponent<EnemyActiveManager>();
        r.AddComponent<PlayTimeManager>();
        r.AddComponent<StageBox>();
        r.AddComponent<UIHolder>();
        var trail = Child(r.transform, "Trajectory");
        trail.SetActive(false);
        trail.AddComponent<VectorObject2D>();
        var zank = trail.AddComponent<PlayerTrajectory>().Set("dummy", Child(trail.transform, "Dummy").GetComponent<RectTransform>());
        r.AddComponent<LineParticleManager>().Set("baseObj", trail);
        var heart = Child(r.transform, "CheckHeart");
        heart.AddComponent<CheckPointHeart>().Set("image", heart.AddComponent<Image>());

        var player = Child(r.transform, "Player");
        player.layer = LayerMask.NameToLayer("Player");
        player.AddComponent<CircleCollider2D>();
        var body = Child(player.transform, "Body").AddComponent<PlayerBody>();
        body.sprite = new[] { new Sprite(), new Sprite() };
        body.Set("mainImage", Child(body.transform, "Main").AddComponent<Image>()).Set("anime", body.gameObject.AddComponent<Animator>())
            .Set("shadowObj", Child(body.transform, "Shadow").transform).Set("fukidashi", Child(body.transform, "Fukidashi").AddComponent<Image>())
            .Set("charaImage", Child(body.transform, "Chara").AddComponent<Image>());
        var update = player.AddComponent<PlayerUpdate>().Set("m_playerBody", body).Set("zank", zank);
        player.AddComponent<PlayerController>().Set("playerBody", body);

        r.AddComponent<CanvasGroup>();
        r.AddComponent<MainScStart>().Set("worldHolder", Child(r.transform, "WorldHolder").transform)
            .Set("checkHeart", heart.transform).Set("canvasGroup", r.GetComponent<CanvasGroup>()).player = update;
    });

    static void PlayerControllerScene() => Root("PlayerController", r =>
    {
        var bar = Child(r.transform, "SpeedBar").AddComponent<SpeedBarUI>().Set("ball", Child(r.transform, "Ball").transform);
        var touch = r.AddComponent<ControllerTouchManager>();
        touch.movePanel = Child(r.transform, "Move").AddComponent<TouchPanel>();
        touch.changeColorPanel = Child(r.transform, "Color").AddComponent<TouchPanel>();
        touch.jumpPanel = Child(r.transform, "Jump").AddComponent<TouchPanel>();
        touch.speedBar = bar;
    });

    // ---- art ----

    /// <summary>Blank particles (an Image child, as the code colours it), the checkpoint image and the backgrounds.</summary>
    static void RegisterArt()
    {
        foreach (ParticleManager.ParticleType p in Enum.GetValues(typeof(ParticleManager.ParticleType)))
            Prefab("particles/" + p, go =>
            {
                go.AddComponent<ParticleSystem>();
                Child(go.transform, "Image").AddComponent<Image>();
                if (p != ParticleManager.ParticleType.Colorful_Ring2) return;
                var ring = go.AddComponent<PolygonTable>().Set("vectorObject", go.AddComponent<VectorObject2D>());
                go.AddComponent<ColorfulRingParticle>().Set("table", ring);
            });
        Prefab("prefabs/Gimic/CheckPoint", go => go.AddComponent<Image>());
        foreach (BackGroundManager.TYPE t in Enum.GetValues(typeof(BackGroundManager.TYPE)))
            Prefab("back_ground/" + t, go =>
            {
                go.AddComponent<Image>();
                go.AddComponent<Mask>();
                go.AddComponent<BackGroundNode>().Set("canvas", go.AddComponent<Canvas>()).Set("backImage", go.GetComponent<Image>())
                    .Set("canvasGroup", go.AddComponent<CanvasGroup>());
            });
    }

    static void Root(string name, Action<GameObject> build)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        build(go);
        go.SetActive(true);
    }

    static void Prefab(string path, Action<GameObject> build)
    {
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        go.SetActive(false);
        build(go);
        Resources.Register(path, go);
        go.SetActive(true);
    }

    static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }
}
