using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Xunit;

public class PlayTests
{
    [Fact]
    public void ChangeWorldPutsThePlayerAtTheCheckpointWithBannerBackgroundAndBgmAndBackTitleLeaves()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Red);
        EngineLoop.Run(2);
        Assert.Empty(EngineLoop.errors);
        Assert.Same(PlaySet.Live<PolygonTable>("Circle0"), player.getRideObj());
        Assert.Equal("Red World", BootScenes.Get<UnityEngine.UI.Text>(StageBoxInterface.Instance, "areaNameObj").text);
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
}
