using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StoryTests
{
    [Fact]
    public void ATalkShowsItsPagesInTwoBubblesTurnByTurnThenCallsBackAndCloses()
    {
        StorySet.Boot();
        string[] pages = StorySet.Pages(LanguageManager.Instance.getTalkingArray()["Eden"]);
        Assert.Equal(3, pages.Length);
        bool done = false;
        TalkingManager.Instance.play(pages, Color.black, () => done = true);
        EngineLoop.Run(25);
        Assert.Equal(new[] { "", pages[0] }, StorySet.Bubbles());

        TestGame.Press(KeyCode.C);   // X
        EngineLoop.Run(15);
        Assert.Equal(new[] { pages[1], pages[0] }, StorySet.Bubbles());
        TalkingManagerInterface.Instance.okuriPage();
        EngineLoop.Run(15);
        Assert.Equal(new[] { pages[1], pages[2] }, StorySet.Bubbles());
        Assert.False(done);

        TestGame.Press(KeyCode.Z);   // A
        Assert.True(EngineLoop.RunUntil(() => done, 30));
        EngineLoop.Step();
        Assert.False(SceneManager.IsLoaded("TalkScene"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void StageClearShowsTheFriendAndTheWorldsLeftThenAClosesIt()
    {
        StorySet.Boot();
        SaveDataManager.Instance.getWorld(WorldObject.World.Blue).worldCleared = true;
        SaveDataManager.Instance.getWorld(WorldObject.World.Yellow).worldCleared = true;
        InterfaceManager.Instance.nowWorld = WorldObject.World.Yellow;
        StorySet.StageClear();
        bool goesOn = false;
        ClearSceneManager.Instance.run(() => goesOn = true);
        var texts = ClearSceneManager.Instance.GetComponentsInChildren<UnityEngine.UI.Text>();
        Assert.Equal("Yellow", texts[0].text);
        Assert.Equal("3 friends are still waiting.", texts[1].text);
        Assert.Equal("stage_clear", PlaySet.Bgm.cueName);

        EngineLoop.Run(200);
        TestGame.Press(KeyCode.Z);
        Assert.True(EngineLoop.RunUntil(() => goesOn, 60));
        EngineLoop.Step();
        Assert.False(SceneManager.IsLoaded("StageClearScene"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void AnUntakenPieceAppearsAndTakingItSavesItAndShowsThePiecesLeftUntilA()
    {
        var table = StorySet.PieceWorld(1);
        Assert.Equal(new[] { 1, 0, 1 }, System.Array.ConvertAll(table, t => t.childCount));

        Assert.Equal("13 more pieces to find.", StorySet.Take(table[2]));
        Assert.True(PauseManager.Instance.getNowPause());
        Assert.Equal("jingle_piece_get", PlaySet.Se.cueName);
        EngineLoop.Run(180);
        TestGame.Press(KeyCode.Z);
        EngineLoop.Run(20);
        Assert.False(SceneManager.IsLoaded("PieceTakenScene"));
        Assert.False(PauseManager.Instance.getNowPause());
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        Assert.Equal(new[] { false, true, true }, RainbowPieceMaster.getWorldPiece(WorldObject.World.Blue));
    }

    [Fact]
    public void ATutorialTriggerOpensItsPanelWhoseHintsFollowTheKeysAndExitClosesIt()
    {
        var player = StorySet.Play(WorldObject.World.Blue, world =>
        {
            foreach (var index in new[] { TutorialManager.Index.Run, TutorialManager.Index.ColorChange, TutorialManager.Index.Exit })
                StorySet.Part<TutorialObject>(world.gameObject, index.ToString()).Set("index", index);
        });
        var panel = TutorialManager.Instance.GetComponentInChildren<TutorialAnimeDush>();
        var box = panel.transform.GetChild(0).gameObject;

        PlaySet.Touched(PlaySet.Live<TutorialObject>("Run"));
        Assert.True(box.activeSelf);
        Input.SetAxis("Vertical", 1);
        TestGame.Press(KeyCode.Z);
        var hints = panel.GetComponentsInChildren<UnityEngine.UI.Text>();
        Assert.Equal(new[] { Color.yellow, Color.white, Color.yellow, Color.yellow }, hints.TakeLast(4).Select(t => t.color));

        PlaySet.Touched(PlaySet.Live<TutorialObject>("ColorChange"));
        Assert.False(box.activeSelf);
        var colour = TutorialManager.Instance.GetComponentInChildren<TutorialAnimeColor>().GetComponentInChildren<UnityEngine.UI.Text>();
        string blue = colour.text;
        Assert.StartsWith("Now you are <color=#", blue);
        player.GetComponent<PlayerController>().colorChangeActive = true;
        TestGame.Press(KeyCode.X);   // L: swap
        EngineLoop.Step();
        Assert.StartsWith("Now you are <color=#ff", colour.text);   // red
        Assert.NotEqual(blue, colour.text);
        PlaySet.Touched(PlaySet.Live<TutorialObject>("Exit"));
        var anime = TutorialManager.Instance.GetComponentInChildren<Animator>();
        Assert.Equal(new[] { "open", "resume", "close" }, anime.triggers);
        EngineLoop.Run(62);
        Assert.False(SceneManager.IsLoaded("TutorialScene"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void AnNpcShowsTheXPromptAndXPlaysItsNextTalkHoldingThePlayerAndAForcedTalkStartsAtOnce()
    {
        var player = StorySet.Play(WorldObject.World.Blue, world =>
        {
            StorySet.Npc("Dreal", false, "Dreal1", "Dreal2");
            StorySet.Npc("Stone", true, "History1");
            StorySet.Part<SighBoardEnd>(world.gameObject, "LastWords");
        });
        Assert.False(MainScStart.Instance.WorldObject.transform.Cast<Transform>().Single(t => t.name == "LastWords").gameObject.activeSelf);
        var prompt = XButtonManager.Instance.GetComponentInChildren<UnityEngine.UI.Text>();
        var talking = LanguageManager.Instance.getTalkingArray();
        var dreal = PlaySet.Live<SignBoardCall>("Dreal").GetComponentInChildren<TalkingLauncher>();
        PlaySet.Touched(dreal);
        Assert.Equal("Talk", prompt.text);

        foreach (string handle in new[] { "Dreal1", "Dreal2" })
        {
            TestGame.Press(KeyCode.C);
            Assert.Equal(PlayerUpdate.STATE.STOP, player.State);
            Assert.Equal(StorySet.Pages(talking[handle]), StorySet.ReadTalk());
            Assert.Equal(PlayerUpdate.STATE.NORMAL, player.State);
            Assert.False(PauseManager.Instance.getNowPause());
        }
        EngineLoop.Send(dreal.gameObject, "OnTriggerExit2D", player.GetComponent<Collider2D>());
        Assert.Equal("close_x", XButtonManager.Instance.GetComponent<Animator>().currentState);

        PlaySet.Touched(PlaySet.Live<SignBoardCall>("Stone").GetComponentInChildren<TalkingLauncher>());
        Assert.Equal(StorySet.Pages(talking["History1"]), StorySet.ReadTalk());
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void RidingTheFirstFriendsCircleWakesItAndItJoinsWithColourChangeSaved()
    {
        var player = StorySet.Play(WorldObject.World.Blue, world =>
            PlaySet.Circle("Friend", new Vector2(0, 300)).gameObject.AddComponent<TutoCharaGet>().Set("tutoMode", true));
        var friend = PlaySet.Live<TutoCharaGet>("Friend");
        Assert.False(player.GetComponent<PlayerController>().colorChangeActive);
        friend.GetComponent<PolygonTable>().RideOn = true;
        EngineLoop.Step();
        Assert.Equal(PlayerUpdate.STATE.STOP, player.State);
        var eyes = friend.GetComponentInChildren<PlayerTink>();
        Assert.True(EngineLoop.RunUntil(() => !eyes.gameObject.activeInHierarchy, 600));   // it flies to the player and joins

        EngineLoop.Run(25);
        Assert.Equal(new[] { "", LanguageManager.Instance.getTalkingArray()["friend_get"] }, StorySet.Bubbles());
        Assert.Equal("water_drop", PlaySet.Se.cueName);
        Assert.True(player.GetComponent<PlayerController>().colorChangeActive);
        TestGame.Press(KeyCode.Z);
        EngineLoop.Run(20);
        Assert.Equal(PlayerUpdate.STATE.NORMAL, player.State);
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        Assert.Equal(SaveDataManager.GameProgress.FIRST_FRIEND, SaveDataManager.Instance.getGameData().gameProgress);
        Assert.Equal(PlayerUpdate.UNIT_COLOR.RED, SaveDataManager.Instance.getGameData().getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_B));
    }

    [Fact]
    public void TheProloguePlaysItsTalkThenHandsOverToMainSceneInTheBlueWorld()
    {
        StorySet.Play(WorldObject.World.Blue, world => { });
        MainScStart.Instance.backTitle();   // to the title, then Game start, Story, New game
        for (int i = 0; i < 20 && !SceneManager.IsLoaded("PrologueScene"); i++) { TestGame.Press(KeyCode.Z); EngineLoop.Run(30); }
        Assert.Equal(StorySet.Pages(LanguageManager.Instance.getTalkingArray()["Eden"]), StorySet.ReadTalk());
        Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoaded("PrologueScene"), 600));
        Assert.True(SceneManager.IsLoaded("MainScene") && !SceneManager.IsLoaded("TitleScene"));
        Assert.Equal(WorldObject.World.Blue, InterfaceManager.Instance.nowWorld);
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        Assert.Equal(SaveDataManager.GameProgress.PROLOGUE, SaveDataManager.Instance.getGameData().gameProgress);
        Assert.Equal("Blue", SaveDataManager.Instance.getGameData().lastWorld);
    }

    [Fact]
    public void WithAllPiecesTheEndIsTheTrueEndingSavedAsGameClearThenTheResultsAndTheTitle()
    {
        StorySet.Play(WorldObject.World.RoadToEnd, world => StorySet.Part<ClearSceneLauncher>(world.gameObject, "Goal"));
        var save = SaveDataManager.Instance;
        StorySet.TakeAllPieces();
        save.getGameData().deathCount = 42;
        PlaySet.Touched(PlaySet.Live<ClearSceneLauncher>("Goal"));
        var ending = LanguageManager.Instance.getEndingArray();
        Assert.Equal(StorySet.Pages(ending["last_comment"]), StorySet.ReadTalk());
        Assert.Equal("ending_portal", PlaySet.Se.cueName);
        Assert.True(EndingManager.Instance.GetComponentsInChildren<UnityEngine.UI.Image>()[1].enabled);   // the true one
        Assert.Equal(StorySet.Pages(ending["ending_true"]), StorySet.ReadTalk());
        Assert.False(SceneManager.IsLoaded("MainScene"));
        Assert.Equal("ending", PlaySet.Bgm.cueName);

        var touch = EndingManager.Instance.GetComponentsInChildren<UnityEngine.UI.Image>().Last();
        Assert.True(EngineLoop.RunUntil(() => touch.enabled, 1000));
        TestGame.Press(KeyCode.Z);
        Assert.True(EngineLoop.RunUntil(() => LastResultManager.Instance != null, 1000));
        var texts = LastResultManager.Instance.GetComponentsInChildren<UnityEngine.UI.Text>();
        Assert.True(EngineLoop.RunUntil(() => texts[4].enabled && texts[3].text != "", 2000));
        Assert.Equal(new[] { "RESULT\n", "Rainbow Pieces\n15/15", "Deaths\n42" }, new[] { texts[0].text, texts[1].text, texts[3].text });
        Assert.StartsWith("Play Time\n0:", texts[2].text);
        EngineLoop.Run(100);
        TestGame.Press(KeyCode.Z);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.IsLoaded("TitleScene") && !SceneManager.IsLoaded("LastResultScene"), 200));
        Assert.Empty(EngineLoop.errors);

        TestGame.Restart();
        save = SaveDataManager.Instance;
        Assert.Equal(SaveDataManager.GameProgress.GAME_CLEAR, save.getGameData().gameProgress);
        Assert.True(save.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.CLEAR_100));
        Assert.True(save.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.CLEAR_MISS_50));
        Assert.False(save.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.CLEAR_MISS_10));
        Assert.True(save.getRecordData().unlockedArchive && save.getRecordData().unlockedTimeAttack && save.getRecordData().unlockedFullRun);
        Assert.True(save.getBaseData().isReview);
    }

    [Fact]
    public void StartPausesIntoTheMenuWithTheBgmLoweredItsStatusShowsTheCrewAndResumeGoesOn()
    {
        StorySet.Play(WorldObject.World.Blue, world => { });
        var save = SaveDataManager.Instance;
        save.getWorld(WorldObject.World.Blue).worldCleared = true;
        save.getWorld(WorldObject.World.Blue).getPiece(0);
        save.getGameData().deathCount = 7;
        var bgm = PlaySet.Bgm;
        TestGame.Press(KeyCode.Escape);
        EngineLoop.Run(70);
        Assert.True(PauseManager.Instance.getNowPause());
        Assert.Equal("pausing", PlaySet.Se.cueName);
        Assert.Equal(0.35f, bgm.volume, 3);
        Assert.Equal(4, PauseMenuManagerPC.Instance.GetComponentsInChildren<MenuManagerNode>().Length);   // no replay (story), no debug menu (release build)

        StorySet.Choose(PauseMenuManagerPC.Instance, 1);   // Status
        var status = StorySet.Scene.transform.GetComponentInChildren<GameStatusMenu>();
        string[] crew = MenuScenes.Shown(StorySet.Scene.transform);
        Assert.Equal(new[] { "Yellow", "Sleeping...", "Blue", "Rescued!", "Red", "Sleeping..." }, crew.Take(6));
        StorySet.Choose(status, 1);   // its play page
        Assert.Equal(new[] { "7", "1 / 15" }, MenuScenes.Shown(StorySet.Scene.transform).Skip(1).Take(2));
        TestGame.Press(KeyCode.X);   // B
        EngineLoop.Run(2);
        Assert.False(SceneManager.IsLoaded("StatusScene"));
        Assert.True(SceneManager.IsLoaded("MainPauseScene"));

        StorySet.Choose(PauseMenuManagerPC.Instance, 0);   // Resume
        EngineLoop.Run(60);
        Assert.False(SceneManager.IsLoaded("MainPauseScene"));
        Assert.False(PauseManager.Instance.getNowPause());
        Assert.Equal(0.7f, bgm.volume, 3);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ThePauseMenuReturnsHomeAfterAskingThePhoneMapJumpsToAWorldAndTheMenuGoesBackToTheTitle()
    {
        var player = StorySet.Play(WorldObject.World.Blue, world => { });
        Resources.Register("stages/Center", Resources.Load("stages/Blue"));
        SaveDataManager.Instance.getWorld(WorldObject.World.Blue).worldCleared = true;
        TestGame.Press(KeyCode.Escape);
        EngineLoop.Run(70);
        StorySet.Choose(PauseMenuManagerPC.Instance, 2);
        Assert.Equal("Warp back to the Center World?", MenuScenes.Answer(0));
        Assert.True(EngineLoop.RunUntil(() => InterfaceManager.Instance.nowWorld == WorldObject.World.Center && player.State == PlayerUpdate.STATE.NORMAL, 600));
        Assert.False(SceneManager.IsLoaded("MainPauseScene"));

        var phone = new GameObject("PhonePause");   // the phone's overlay and its world map
        phone.SetActive(false);
        var menus = StorySet.Part<CanvasGroup>(phone, "Menus");
        var overlay = phone.AddComponent<PauseMenuManagerPhone>().Set("menus", menus.gameObject).Set("fadeCanvases", new[] { menus });
        var map = phone.AddComponent<WorldMapManager>();
        map.Set("worldNodes", new[] { StorySet.Part<WorldMapNode>(phone, "Blue").Set("worldColor", WorldObject.World.Blue).Set("manager", map) });
        phone.SetActive(true);
        overlay.pauseOnOff();
        EngineLoop.Run(20);
        Assert.True(menus.gameObject.activeSelf && PauseManager.Instance.getNowPause());
        Assert.Equal(0.5f, menus.alpha);
        map.GetComponentInChildren<WorldMapNode>().pushButton();
        Assert.True(EngineLoop.RunUntil(() => InterfaceManager.Instance.nowWorld == WorldObject.World.Blue && !PauseManager.Instance.getNowPause(), 600));
        Assert.False(menus.gameObject.activeSelf);

        TestGame.Press(KeyCode.Escape);
        EngineLoop.Run(70);
        StorySet.Choose(PauseMenuManagerPC.Instance, 4);
        Assert.Equal("Return to the title screen?", MenuScenes.Answer(0));
        Assert.True(EngineLoop.RunUntil(() => SceneManager.IsLoaded("TitleScene"), 200));
        EngineLoop.Step();
        Assert.False(SceneManager.IsLoaded("MainScene") || SceneManager.IsLoaded("MainPauseScene"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void InASpeedRunThePauseMenuRestartsTheRunFromItsStart()
    {
        ModeTests.Run.Start(InterfaceManager.GameMode.SpeedRun, WorldObject.World.Blue, w => ModeTests.Run.Pieces(w, 1));
        SpeedRunManager.Instance.inputData(WorldObject.World.Blue);
        EngineLoop.RunUntil(() => TimerManager.Instance.getNowTime() > 0, 400);
        ModeTests.Run.TakePieces();
        EngineLoop.Run(60);
        Assert.Equal("1/1", ModeTests.Run.ui["piece"].text);
        TestGame.Press(KeyCode.Escape);
        EngineLoop.Run(70);
        StorySet.Choose(PauseMenuManagerPC.Instance, 3);   // Restart Run: status, home and debug are hidden in a run
        Assert.Equal(LanguageManager.Instance.getPauseMenuArray()["to_replay"], MenuScenes.Answer(0));
        var first = TimerManager.Instance;
        Assert.True(EngineLoop.RunUntil(() => TimerManager.Instance != first && TimerManager.Instance.getNowTime() > 0, 900));
        Assert.Equal(new[] { "0/1", "0:00" }, new[] { ModeTests.Run.ui["piece"].text, ModeTests.Run.ui["timer"].text });
        Assert.False(SceneManager.IsLoaded("MainPauseScene") || PauseManager.Instance.getNowPause());
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheDebugMenuTogglesAClearFlagPlaysTheSoundTestJumpsToAWorldAndTheTalkViewerPlaysEachTalk()
    {
        var player = StorySet.Play(WorldObject.World.Blue, world => { });
        Resources.Register("stages/Purple", Resources.Load("stages/Blue"));
        Debug.isDebugBuild = true;
        TestGame.Press(KeyCode.Escape);
        EngineLoop.Run(70);
        StorySet.Choose(PauseMenuManagerPC.Instance, 5);   // Debug
        var menu = StorySet.Scene.transform.GetComponentInChildren<DebugMenu>();
        string Shown(Component c, string name) => c.GetComponentsInChildren<UnityEngine.UI.Text>().First(t => t.name == name).text;
        Assert.Equal(new[] { "0", "Blue" }, new[] { Shown(menu, "checkText"), Shown(menu, "worldText") });

        StorySet.Choose(menu, 2, 1);   // the clear flag of the next world
        Assert.Equal("Red", Shown(menu, "clearText"));
        StorySet.Choose(menu, 4);   // the sound test
        var sound = StorySet.Scene.transform.GetComponentInChildren<DebugSoundTest>();
        StorySet.Choose(sound, 0, 1);
        Assert.Equal(("ocean", "ocean"), (Shown(sound, "BGM"), PlaySet.Bgm.cueName));
        StorySet.Choose(sound, 1, -1);   // the SEs wrap round to the last
        string last = System.Enum.GetNames(typeof(SoundLibrary.SE)).Last();
        Assert.Equal((last, last), (Shown(sound, "SE"), PlaySet.Se.cueName));
        StorySet.Choose(sound, 2);   // back
        Assert.Equal(("60", "0"), (StorySet.Scene.transform.GetComponentInChildren<FPSChecker>().getFPS(), Shown(StorySet.Scene.transform, "Speed")));   // the fps label, the player's speed
        StorySet.Choose(menu, 1, 1);   // to the next world
        Assert.True(EngineLoop.RunUntil(() => InterfaceManager.Instance.nowWorld == WorldObject.World.Purple && player.State == PlayerUpdate.STATE.NORMAL, 600));
        Assert.False(SceneManager.IsLoaded("DebugScene") || SceneManager.IsLoaded("MainPauseScene") || PauseManager.Instance.getNowPause());

        var tool = new GameObject("TalkViewer");   // the talk viewer: each talk of the category typed in, in turn
        var handle = StorySet.Part<UnityEngine.UI.Text>(tool, "Handle");
        var viewer = tool.AddComponent<DebugTalkManager>().Set("field", StorySet.Part<UnityEngine.UI.InputField>(tool, "Field")).Set("handleText", handle);
        EngineLoop.Step();
        viewer.pushButton();
        var talks = LanguageManager.Instance.getTalkingArray().ToArray();
        Assert.Equal(talks.SelectMany(t => StorySet.Pages(t.Value)).Distinct(), StorySet.ReadTalk());
        Assert.Equal(talks.Last().Key, handle.text);
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        Assert.True(SaveDataManager.Instance.getWorld(WorldObject.World.Red).worldCleared);
    }

    [Fact]
    public void AfterThreeDeathsAtACheckpointTheTutorialHintShows()
    {
        var player = StorySet.Play(WorldObject.World.Blue, world =>
        {
            PlaySet.Circle("Red", new Vector2(0, 300), color: PlayerUpdate.UNIT_COLOR.RED);
            var over = StorySet.Part<OverTutorial>(world.gameObject, "Over");
            over.Set("checkPoint", world.Cast<Transform>().First().GetChild(0).GetComponent<GimicCheckPoint>()).Set("canvasGroup", StorySet.Part<CanvasGroup>(over.gameObject, "Hint"));
        });
        var hint = PlaySet.Live<OverTutorial>("Over").transform.GetChild(0).GetComponent<CanvasGroup>();
        for (int i = 0; i < 3; i++)
        {
            Assert.False(hint.gameObject.activeSelf);
            PlaySet.Touch(PlaySet.Live<PolygonTable>("Red"));
            Assert.True(EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 1200));
            EngineLoop.Step();
        }
        EngineLoop.Run(25);
        Assert.True(hint.gameObject.activeSelf);
        Assert.Equal(1f, hint.alpha);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void WithPiecesMissingAndManyDeathsTheEndIsTheNormalEndingWithoutTheRewards()
    {
        StorySet.Play(WorldObject.World.RoadToEnd, world => StorySet.Part<ClearSceneLauncher>(world.gameObject, "Goal"));
        SaveDataManager.Instance.getGameData().deathCount = 120;
        SaveDataManager.Instance.getWorld(WorldObject.World.Blue).getPiece(0);
        PlaySet.Touched(PlaySet.Live<ClearSceneLauncher>("Goal"));
        StorySet.ReadTalk();
        var pictures = EndingManager.Instance.GetComponentsInChildren<UnityEngine.UI.Image>();
        Assert.True(pictures[0].enabled && !pictures[1].enabled);
        Assert.Equal(StorySet.Pages(LanguageManager.Instance.getEndingArray()["ending_normal"]), StorySet.ReadTalk());
        Assert.Empty(EngineLoop.errors);

        TestGame.Restart();
        var save = SaveDataManager.Instance;
        Assert.Equal(SaveDataManager.GameProgress.GAME_CLEAR, save.getGameData().gameProgress);
        Assert.True(save.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.CLEAR_NORMAL) && save.getRecordData().unlockedArchive);
        Assert.False(save.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.CLEAR_100) || save.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.CLEAR_MISS_100));
        Assert.False(save.getRecordData().unlockedTimeAttack || save.getRecordData().unlockedFullRun);
    }

    [Fact]
    public void TheFirstPieceAddsTheHintTalkAndTheLastSaysAllAreFound()
    {
        var table = StorySet.PieceWorld();
        Assert.Equal("14 more pieces to find.", StorySet.Take(table[0]));
        EngineLoop.Run(180);
        TestGame.Press(KeyCode.Z);
        Assert.Equal(StorySet.Pages(LanguageManager.Instance.getHintArray()["hint_5"]), StorySet.ReadTalk());
        EngineLoop.Step();
        Assert.False(SceneManager.IsLoaded("PieceTakenScene") || PauseManager.Instance.getNowPause());

        StorySet.TakeAllPieces();
        SaveDataManager.Instance.getWorld(WorldObject.World.Blue).pieceTaken.Remove(2);
        Assert.Equal("You found all 15 pieces!", StorySet.Take(table[2]));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ClearingTheRedWorldShowsAndSavesARainbowPieceInsteadOfAFriend()
    {
        StorySet.Boot();
        InterfaceManager.Instance.nowWorld = WorldObject.World.Red;
        StorySet.StageClear();
        ClearSceneManager.Instance.run(null);
        var texts = ClearSceneManager.Instance.GetComponentsInChildren<UnityEngine.UI.Text>();
        Assert.Equal(new[] { "You found a Rainbow Piece!" }, System.Array.ConvertAll(texts, t => t.text));
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        Assert.True(SaveDataManager.Instance.getWorld(WorldObject.World.Red).pieceTakenCheck(1));
    }

    [Fact]
    public void OnAPhoneTheTutorialPlatesLightWithTheTouchesAndTheBarFollowsTheSlide()
    {
        StorySet.Play(WorldObject.World.Blue, world =>
        {
            Application.isMobilePlatform = true;
            StorySet.Part<TutorialObject>(world.gameObject, "Run");
        });
        PlaySet.Touched(PlaySet.Live<TutorialObject>("Run"));
        var hints = TutorialManager.Instance.GetComponentInChildren<TutorialAnimePhone1>();
        var plates = hints.GetComponentsInChildren<UnityEngine.UI.Image>();
        var touch = ControllerTouchManager.Instance;
        touch.movePanel.OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
        touch.movePanel.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(0, 25) });
        touch.jumpPanel.OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
        EngineLoop.Step();
        Assert.True(plates[0].enabled && plates[1].enabled);
        Assert.Equal(touch.speedBar.getValue(), plates[2].transform.localPosition.y);
        Assert.Equal(new[] { Color.yellow, Color.yellow, Color.white }, System.Array.ConvertAll(hints.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.color));
        touch.movePanel.OnPointerUp(new UnityEngine.EventSystems.PointerEventData());
        EngineLoop.Step();
        Assert.False(plates[0].enabled);
        Assert.Empty(EngineLoop.errors);
    }
}
