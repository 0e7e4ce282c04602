using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vectrosity;
using Xunit;

public class PlayTests
{
    static void CheckPoint1OnCircle1(Transform world) =>
        PlaySet.CheckPoint(world.Cast<Transform>().First(t => t.name == "Circle1").GetComponent<PolygonTable>(), 1);

    [Fact]
    public void ChangeWorldPutsThePlayerAtTheCheckpointWithBannerBackgroundAndBgmAndBackTitleLeaves()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Red);
        EngineLoop.Run(2);
        Assert.Empty(EngineLoop.errors);
        Assert.Same(PlaySet.Live<PolygonTable>("Circle0"), player.getRideObj());
        Assert.Equal("Red World", BootScenes.Get<Text>(StageBoxInterface.Instance, "areaNameObj").text);
        Assert.Equal(BackGroundManager.TYPE.Fire, BackGroundManager.Instance.nowBack);
        Assert.Equal("ocean", PlaySet.Bgm.cueName);
        MainScStart.Instance.backTitle();
        EngineLoop.Step();
        Assert.True(SceneManager.IsLoaded("TitleScene"));
        Assert.DoesNotContain(SceneManager.loadedScenes, s => s == "MainScene" || s == "PlayerControllerScene" || s == "PhonePauseButtonScene");
        TestGame.Restart();
        Assert.Equal("Red", SaveDataManager.Instance.getGameData().lastWorld);
    }

    [Fact]
    public void KeysRideJumpTwiceCutTheJumpBoostSwapColourAndLandOnAnotherCircle()
    {
        TestGame.Fresh();
        SaveDataManager.Instance.getGameData().gameProgress = SaveDataManager.GameProgress.FIRST_FRIEND;
        var player = PlaySet.Start();
        Input.SetAxis("Vertical", 1);
        float x = player.circlePos.x;
        EngineLoop.Run(10);
        Assert.True(player.circlePos.x > x);

        Input.SetKey(KeyCode.Z, true);
        EngineLoop.Run(6);
        Assert.Equal("jumpCircle", PlaySet.Se.cueName);
        float up = player.V.y;
        Input.SetKey(KeyCode.Z, false);
        EngineLoop.Step();
        Assert.Equal(up / 2 - 0.8f, player.V.y, 3);
        TestGame.Press(KeyCode.Z);
        Assert.Equal("jumpBody", PlaySet.Se.cueName);
        EngineLoop.Step();
        TestGame.Press(KeyCode.Z);
        Assert.Equal(2, player.JumpCnt);

        PlaySet.Touch(PlaySet.Live<PolygonTable>("Circle1"));
        Assert.Same(PlaySet.Live<PolygonTable>("Circle1"), player.getRideObj());
        Assert.Equal(0, player.JumpCnt);

        Input.SetKey(KeyCode.X, true);
        EngineLoop.Run(60);
        Assert.Equal(PlayerUpdate.UNIT_COLOR.COLOR_B, player.unitColor);
        Assert.True(player.V.x > 0.9f);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ACircleOfTheWrongColourKillsAndThePlayerComesBackAtTheCheckpointWithGimmicksReset()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(build: w => PlaySet.Circle("Red", new Vector2(0, 300), color: PlayerUpdate.UNIT_COLOR.RED));
        int resets = 0;
        GimicResetManager.Instance.add(() => resets++);
        PlaySet.Touch(PlaySet.Live<PolygonTable>("Red"));
        Assert.Equal(PlayerUpdate.STATE.DEATH, player.State);
        Assert.Equal("miss", PlaySet.Se.cueName);
        Assert.Equal(1, SaveDataManager.Instance.getGameData().deathCount);
        PauseManager.Instance.changePause(true);
        PauseManager.Instance.changePause(false);
        Assert.Equal(PlayerUpdate.STATE.DEATH, player.State);   // a pause leaves the respawn running

        Assert.True(EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 1200));
        Assert.Same(PlaySet.Live<PolygonTable>("Circle0"), player.getRideObj());
        Assert.Equal(Vector3.one, player.transform.localScale);
        Assert.Equal(1, resets);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void OnAPhoneTheTouchPanelsSetTheSpeedJumpAndSwapColour()
    {
        TestGame.Fresh();
        Application.isMobilePlatform = true;
        Debug.isDebugBuild = true;
        var player = PlaySet.Start();
        var touch = ControllerTouchManager.Instance;
        touch.movePanel.OnPointerDown(new PointerEventData { position = new Vector2(0, 0) });
        touch.movePanel.OnDrag(new PointerEventData { position = new Vector2(0, 25) });
        Assert.Equal(1f, player.speedMax);
        Assert.True(touch.speedBar.gameObject.activeSelf);
        EngineLoop.Run(30);
        Assert.True(player.V.x > 0.3f);

        touch.jumpPanel.OnPointerDown(new PointerEventData());
        Assert.Equal(1, player.JumpCnt);
        touch.changeColorPanel.OnPointerDown(new PointerEventData());
        Assert.Equal(PlayerUpdate.UNIT_COLOR.COLOR_B, player.unitColor);
        touch.movePanel.OnPointerUp(new PointerEventData { position = new Vector2(0, 25) });
        Assert.Equal(0f, player.speedMax);
        Assert.False(touch.speedBar.gameObject.activeSelf);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheCameraChasesFixesOrFramesAPanoramaFromTheRiddenCircleZoomsAndQuakes()
    {
        TestGame.Fresh();
        Screen.SetResolution(1024, 768, true);   // 4:3, an iPad: iOSPadCamera sets its circle's camera
        var player = PlaySet.Start(build: w =>
        {
            var fix = PlaySet.Circle("Fix", new Vector2(0, 300));
            fix.cameraMode = LineEarthBase.CameraMode.FIX;
            fix.gameObject.AddComponent<iOSPadCamera>().Set("cameraPos", new Vector2(100, 0)).Set("v", 2f);
            var pano = PlaySet.Circle("Pano", new Vector2(0, -300));
            pano.cameraMode = LineEarthBase.CameraMode.PANORAMA;
            var a = PlaySet.Child(w, "A").GetComponent<RectTransform>();
            var b = PlaySet.Child(w, "B").GetComponent<RectTransform>();
            b.localPosition = new Vector3(200, 200, 0);
            pano.gameObject.AddComponent<CameraPanoramaPack>().Set("obj", new[] { a, b });
            PlaySet.Child(w, "Scroller").AddComponent<CameraScroller>();
        });
        var camera = GameCamera.Instance;
        Input.SetAxis("Vertical", 1);
        EngineLoop.Run(40);
        Input.SetAxis("Vertical", 0);
        EngineLoop.Run(300);
        Assert.True(Vector2.Distance(player.transform.position, camera.transform.position) < 0.01f);

        PlaySet.Touch(PlaySet.Live<PolygonTable>("Fix"));
        EngineLoop.Run(300);
        Assert.True(Vector2.Distance(new Vector2(1, 3), camera.transform.position) < 0.05f);
        Assert.Equal(3 / 2f * 2.5f, camera.thisCamera.orthographicSize, 1);
        Assert.Equal(2f, PlaySet.Live<CameraScroller>("Scroller").transform.localScale.x, 1);

        PlaySet.Touch(PlaySet.Live<PolygonTable>("Pano"));
        EngineLoop.Step();
        Assert.Equal(new Vector2(1, 1), camera.getCameraStaticPosition());

        camera.cameraQuake(0.2f, 0.1f);
        EngineLoop.Step();
        Assert.Equal(0.2f, Vector2.Distance(camera.transform.position, camera.getCameraPosition()), 3);
        EngineLoop.Run(20);
        Assert.Equal(0f, Vector2.Distance(camera.transform.position, camera.getCameraPosition()), 3);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void RidingACheckpointSavesItAndTheWorldMovesTheHeartAndPlaysItsEffect()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Green, build: CheckPoint1OnCircle1);
        PlaySet.Touch(PlaySet.Live<PolygonTable>("Circle1"));
        EngineLoop.Step();
        var check = PlaySet.Live<GimicCheckPoint>("CheckPoint1");
        Assert.Same(check, player.CheckPoint);
        Assert.Same(check.transform, CheckPointHeart.Instance.transform.parent);
        Assert.Equal("water_drop", PlaySet.Se.cueName);
        Assert.Contains(ParticleManager.Instance.transform.Cast<Transform>(), t => t.name == "Check_Hit(Clone)" && t.position.Equals(check.transform.position));
        TestGame.Restart();
        Assert.Equal(1, SaveDataManager.Instance.getGameData().checkPointID);
        Assert.Equal("Green", SaveDataManager.Instance.getGameData().lastWorld);
    }

    [Fact]
    public void TheBackgroundChangesByWorldAndByTypeAndTheOldOneFadesOutAndGoes()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Green, build: w =>
            PlaySet.Child(w, "ToSnow").AddComponent<ChangeBack>().Set("bgType", BackGroundManager.TYPE.Snow));
        var holder = BootScenes.Get<Transform>(BackGroundManager.Instance, "backHolder");
        Assert.Equal(new[] { "Forest(Clone)" }, holder.Cast<Transform>().Select(t => t.name));
        var snow = (GameObject)Resources.Load("back_ground/Snow");
        snow.AddComponent<ParticleSystem>();
        snow.AddComponent<BackGroundSnow>().speed = 0.5f;
        PlaySet.Child(snow.transform, "Moon").AddComponent<BackObject>();

        EngineLoop.Send(PlaySet.Live<ChangeBack>("ToSnow").gameObject, "OnTriggerEnter2D", player.GetComponent<Collider2D>());
        EngineLoop.Run(120);
        Assert.Equal(BackGroundManager.TYPE.Snow, BackGroundManager.Instance.nowBack);
        Assert.Equal(new[] { "Snow(Clone)" }, holder.Cast<Transform>().Select(t => t.name));
        Assert.True(holder.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal((Vector2)GameCamera.Instance.transform.position / -10, (Vector2)holder.GetChild(0).GetChild(0).position);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void PausingStopsEverySubscriberUntilResumeAndWorldSubscribersGoWithTheWorld()
    {
        TestGame.Fresh();
        var player = PlaySet.Start();
        EngineLoop.Run(2);
        int worldCalls = 0;
        PauseManager.Instance.add(p => worldCalls++);
        TestGame.Press(KeyCode.Escape);
        EngineLoop.Step();
        Assert.Equal(PlayerUpdate.STATE.STOP, player.State);
        Assert.Equal("pausing", PlaySet.Se.cueName);
        Assert.True(SceneManager.IsLoaded("MainPauseScene"));
        Assert.False(BootScenes.Get<Button>(PauseButtonManager.Instance, "pauseButton").interactable);
        PauseManager.Instance.changePause(false);
        Assert.Equal(PlayerUpdate.STATE.NORMAL, player.State);
        Assert.Equal(2, worldCalls);

        TouchBlockManager.blockOn(true);
        MainScStart.Instance.changeWorld(WorldObject.World.Blue, 0);
        EngineLoop.Run(200);
        Assert.Equal(PlayerUpdate.STATE.NORMAL, player.State);
        Assert.Equal(2, worldCalls);
        Assert.False(TouchBlockManager.Instance.getImage().enabled);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void SoundPlaysCuesAtTheSavedVolumesFadesToTheNextBgmAndPausesWithTheApplication()
    {
        TestGame.Fresh();
        SaveDataManager.Instance.getBaseData().opBgmVolume = 0.5f;
        SaveDataManager.Instance.getBaseData().opSEVolume = 0.8f;
        var player = PlaySet.Start();
        Assert.Equal(("ocean", 0.5f), (PlaySet.Bgm.cueName, PlaySet.Bgm.volume));
        TestGame.Press(KeyCode.Z);
        Assert.Equal(("jumpCircle", 0.8f), (PlaySet.Se.cueName, PlaySet.Se.volume));

        SoundManager.Instance.play(SoundLibrary.BGM.forest, 1);
        EngineLoop.Run(30);
        Assert.Equal("ocean", PlaySet.Bgm.cueName);
        Assert.InRange(PlaySet.Bgm.volume, 0.2f, 0.3f);
        EngineLoop.Run(31);
        Assert.Equal(("forest", 0.5f), (PlaySet.Bgm.cueName, PlaySet.Bgm.volume));

        EngineLoop.Send(SoundManager.Instance.gameObject, "OnApplicationPause", true);
        Assert.True(PlaySet.Bgm.IsPaused());
        Assert.Equal(CriAtomSource.Status.Stop, PlaySet.Se.status);
        EngineLoop.Send(SoundManager.Instance.gameObject, "OnApplicationPause", false);
        Assert.False(PlaySet.Bgm.IsPaused());
        SoundManager.Instance.stop(0.5f);
        EngineLoop.Run(31);
        Assert.Equal(CriAtomSource.Status.Stop, PlaySet.Bgm.status);
    }

    [Fact]
    public void TheScreenFadesToAColourThroughFadeSceneAndBackWhenTheNextWorldIsInPlace()
    {
        TestGame.Fresh();
        PlaySet.Start();
        bool dark = false, back = false;
        ScreenFadeManager.Instance.startFade(Color.black, 0.5f, null);
        Assert.True(ScreenFadeManager.Instance.endFade(0.1f, () => back = true));   // while FadeScene still loads
        Assert.True(EngineLoop.RunUntil(() => back && !SceneManager.IsLoaded("FadeScene"), 60));
        back = false;
        ScreenFadeManager.Instance.startFade(Color.white, 0.5f, () => dark = true);
        Assert.True(EngineLoop.RunUntil(() => dark, 60));
        var image = ScreenFadeInterface.Instance.mainImage;
        Assert.True(image.enabled);
        Assert.Equal(Color.white, image.color);

        BootScenes.Get<Text>(StageBoxInterface.Instance, "areaNameObj").text = "";
        MainScStart.Instance.changeWorld(WorldObject.World.Blue, 0, () => back = true);
        Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoaded("FadeScene"), 120));
        Assert.False(image.enabled);
        Assert.Equal(0f, image.color.a, 2);
        EngineLoop.Run(2);
        Assert.Equal("Blue World", BootScenes.Get<Text>(StageBoxInterface.Instance, "areaNameObj").text);
        Assert.True(EngineLoop.RunUntil(() => back, 200));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void EffectsArePlacedAndGoAfterTheirTimeTrailsFollowAndTheBodyShowsColourAndAnimation()
    {
        TestGame.Fresh();
        var player = PlaySet.Start();
        var fx = new GameObject("Effects");
        fx.SetActive(false);
        fx.AddComponent<PlayerLive>();
        var eye = fx.AddComponent<Image>();
        fx.AddComponent<PlayerTink>().Set("sprites", new[] { new Sprite(), new Sprite() });
        var riding = PlaySet.Child(fx.transform, "Riding").AddComponent<PlayerRidingEffect>();
        riding.Set("vectorObject", riding.gameObject.AddComponent<VectorObject2D>());
        var ring = PlaySet.Child(fx.transform, "RideOn").AddComponent<PolygonTable>();
        ring.Set("vectorObject", ring.gameObject.AddComponent<VectorObject2D>()).gameObject.AddComponent<PlayerRideOnParticle>().Set("table", ring);
        fx.SetActive(true);
        EngineLoop.Step();
        var circle = PlaySet.Live<PolygonTable>("Circle0");
        Assert.Equal(player.transform.position, fx.transform.position);
        Assert.Same(circle.transform, riding.transform.parent);
        Assert.True(ring.enabled);
        Assert.Equal(circle.transform.position, ring.transform.position);

        var body = BootScenes.Get<Image>(player.playerBody, "mainImage");
        Assert.Equal(PlayerBody.getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_A), body.color);
        TestGame.Press(KeyCode.Z);
        var bubble = ParticleManager.Instance.transform.GetChild(ParticleManager.Instance.transform.childCount - 1);
        Assert.Equal("Player_Jump_2(Clone)", bubble.name);
        Assert.Equal(body.color, bubble.GetChild(0).GetComponent<Image>().color);
        EngineLoop.Step();
        TestGame.Press(KeyCode.Z);
        Assert.Equal(36f, body.transform.localEulerAngles.z, 2);   // the second jump spins the body
        Assert.Same(player.transform, player.Zank.holdTarget);
        Assert.Equal(player.transform.position, BootScenes.Get<RectTransform>(player.Zank, "dummy").position);

        EngineLoop.Run(60);
        Assert.True(bubble == null);
        Input.SetAxis("Vertical", -1);
        EngineLoop.Step();
        Assert.Same(player.playerBody.sprite[1], body.sprite);
        Assert.True(EngineLoop.RunUntil(() => eye.sprite != null, 320));   // the eyes blink
        Assert.Empty(EngineLoop.errors);
    }

    [Theory]
    [InlineData(PlayerUpdate.UNIT_COLOR.COLOR_A, PlayerUpdate.UNIT_COLOR.BLACK, false)]
    [InlineData(PlayerUpdate.UNIT_COLOR.BLACK, PlayerUpdate.UNIT_COLOR.BLACK, false)]
    [InlineData(PlayerUpdate.UNIT_COLOR.COLOR_B, PlayerUpdate.UNIT_COLOR.WHITE, true)]
    [InlineData(PlayerUpdate.UNIT_COLOR.COLOR_B, PlayerUpdate.UNIT_COLOR.COLOR_B, true)]
    [InlineData(PlayerUpdate.UNIT_COLOR.COLOR_A, PlayerUpdate.UNIT_COLOR.COLOR_B, false)]
    public void BlackAlwaysKillsWhiteNeverAndOtherwiseOnlyTheSameColourIsSafe(PlayerUpdate.UNIT_COLOR player, PlayerUpdate.UNIT_COLOR other, bool safe)
    {
        Assert.Equal(safe, PlayerUpdate.unitColorHitCheck(player, other));
    }

    [Fact]
    public void AWorldStartsAtTheGivenCheckpointOrTheSavedOneAndAnUnknownIdFallsBackToTheFirst()
    {
        TestGame.Fresh();
        SaveDataManager.Instance.getGameData().checkPointID = 7;
        var player = PlaySet.Start(build: CheckPoint1OnCircle1);
        Assert.Same(PlaySet.Live<PolygonTable>("Circle0"), player.getRideObj());
        MainScStart.Instance.changeWorld(WorldObject.World.Blue, 1);
        EngineLoop.Run(200);
        Assert.Same(PlaySet.Live<PolygonTable>("Circle1"), player.getRideObj());
        Assert.Equal(1, SaveDataManager.Instance.getGameData().checkPointID);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void PlayTimeCountsFramesWhileWatchedAndReadsAsHoursMinutesSeconds()
    {
        TestGame.Fresh();
        PlaySet.Start();
        int start = SaveDataManager.Instance.getGameData().playTime;
        EngineLoop.Run(60);
        PlayTimeManager.Instance.watchEnable = false;
        EngineLoop.Run(60);
        Assert.Equal(start + 60, SaveDataManager.Instance.getGameData().playTime);
        Assert.Equal("1:02:03", PlayTimeManager.getTimeWithString(216000 + 2 * 3600 + 3 * 60));
    }

    [Fact]
    public void ASceneNodeLoadsTheScenesItUsesAndUnloadsOrHidesTheOthers()
    {
        TestGame.Fresh();
        BootScenes.Register();
        new GameObject("MySceneManager").AddComponent<MySceneManager>();
        EngineLoop.Run(2);
        SceneNode Node(string name, SceneNode.SceneCache cache, params string[] use)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var node = go.AddComponent<SceneNode>().Set("switchObject", PlaySet.Child(go.transform, "Switch"))
                .Set("thisSceneName", name).Set("useScene", use).Set("sceneCache", cache);
            go.SetActive(true);
            return node;
        }
        foreach (var (name, cache) in new[] { ("Kept", SceneNode.SceneCache.Save), ("Dropped", SceneNode.SceneCache.Unload), ("Used", SceneNode.SceneCache.Unload) })
            SceneManager.Register(name, () => Node(name, cache));
        SceneManager.Register("Menu", () => Node("Menu", SceneNode.SceneCache.Unload, "Used"));
        foreach (var name in new[] { "Kept", "Dropped", "Menu" }) SceneManager.LoadScene(name, LoadSceneMode.Additive);
        EngineLoop.Step();
        var list = MySceneManager.Instance.loadedSceneList;
        list["Menu"].init();
        EngineLoop.Run(3);
        Assert.False(SceneManager.IsLoaded("Dropped"));
        Assert.True(SceneManager.IsLoaded("Kept"));
        Assert.False(list["Kept"].nowActive());
        Assert.True(list["Used"].nowActive());
        Assert.True(list["Menu"].nowActive());
        list["Used"].init();   // it uses no other scene
        EngineLoop.Run(3);
        Assert.True(SceneManager.IsLoaded("Used") && list["Used"].nowActive());
    }
}
