using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vectrosity;

/// <summary>
/// The game in play: what MainScene and the boot scenes hold for play, wired with only the serialized fields that the
/// code uses (blank objects for art), and a test world registered as Resources "stages/&lt;World&gt;".
/// Use (once a test): TestGame.Fresh(); var player = PlaySet.Start(WorldObject.World.Red, -1, world => { PlaySet.Circle(...); });
/// The world holds "Circle0" (checkpoint 0, where the player starts) and "Circle1" (200 to the right), both white.
/// </summary>
public static class PlaySet
{
    /// <summary>The root of the world prefab being built (inside Start's build callback).</summary>
    public static Transform World { get; private set; }

    /// <summary>Builds the scenes and the world w (build adds to it), loads MainScene, calls
    /// MainScStart.changeWorld(w, startPointID) as the title does and runs until the player is in play.</summary>
    public static PlayerUpdate Start(WorldObject.World w = WorldObject.World.Blue, int startPointID = -1, Action<Transform> build = null, bool play = true)
    {
        InitializeManager.Init();
        BootScenes.Register();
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
        SceneManager.Register("MainScene", MainScene);
        SceneManager.Register("PlayerControllerScene", PlayerControllerScene);
        SceneManager.Register("PhonePauseButtonScene", () => Root("PauseButton", r => r.AddComponent<PauseButtonManager>().Set("pauseButton", r.AddComponent<Button>())));
        SceneManager.Register("FadeScene", () => Root("Fade", r => r.AddComponent<ScreenFadeInterface>().Set("image", r.AddComponent<Image>())));
        SceneManager.Register("StageBoxScene", () => Root("StageBox", r => r.AddComponent<StageBoxInterface>()
            .Set("anime", r.AddComponent<Animator>()).Set("areaNameObj", Child(r.transform, "AreaName").AddComponent<Text>())));
        if (!play) return null;   // registered only: the title loads MainScene
        foreach (var scene in new[] { "BackGroundScene", "XButtonScene", "TouchBlockScene", "MainScene" }) SceneManager.LoadScene(scene, LoadSceneMode.Additive);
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

    /// <summary>Delivers OnTriggerEnter2D(the player's collider) to target, as the player touching it would.</summary>
    public static void Touched(Component target) =>
        EngineLoop.Send(target.gameObject, "OnTriggerEnter2D", PlayerUpdate.Instance.GetComponent<Collider2D>());

    /// <summary>The BGM and SE sources of the SoundManager (their cueName is what plays).</summary>
    public static CriAtomSource Bgm => BootScenes.Get<CriAtomSource>(SoundManager.Instance, "criBGM");
    public static CriAtomSource Se => BootScenes.Get<CriAtomSource>(SoundManager.Instance, "criSE");

    // ---- scenes ----

    /// <summary>The game camera (world units) and the world-space canvas of play (scaled 0.01: a circle of radius 50 is 0.5 wide).</summary>
    static void MainScene()
    {
        Root("GameCamera", r => r.AddComponent<GameCamera>().Set("mainCamera", Child(r.transform, "Camera").AddComponent<Camera>()));
        Root("MainCanvas", MainCanvas);
    }

    static void MainCanvas(GameObject r)
    {
        r.transform.localScale = new Vector3(0.01f, 0.01f, 1);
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
    }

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

    /// <summary>Over BootScenes' blank art: particles with an Image child (as the code colours it), the checkpoint image.</summary>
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
    }

    static void Root(string name, Action<GameObject> build)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        build(go);
        go.SetActive(true);
    }

    /// <summary>Registers a prefab at a Resources path (e.g. "prefabs/Gimic/Laser"), built inactive so that no message runs.</summary>
    public static void Prefab(string path, Action<GameObject> build) => BootScenes.Prefab(path, build);

    /// <summary>A new object under parent (e.g. PlaySet.World inside Start's build callback).</summary>
    public static GameObject Child(Transform parent, string name) => BootScenes.Child(parent, name);
}
