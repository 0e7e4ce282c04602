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
        SceneManager.LoadScene("StageClearScene", LoadSceneMode.Additive);
        EngineLoop.Step();
        bool goesOn = false;
        ClearSceneManager.Instance.run(() => goesOn = true);
        var texts = ClearSceneManager.Instance.GetComponentsInChildren<UnityEngine.UI.Text>();
        Assert.Equal("Yellow", texts[0].text);
        Assert.Equal("3 friends are still waiting.", texts[1].text);
        Assert.Equal("stage_clear", StorySet.Bgm());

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
        StorySet.Boot();
        InterfaceManager.Instance.nowWorld = WorldObject.World.Blue;
        SaveDataManager.Instance.getWorld(WorldObject.World.Blue).getPiece(1);
        new GameObject("Pause").AddComponent<PauseManager>();
        var world = new GameObject("World");
        world.SetActive(false);
        var table = new Transform[3];
        for (int i = 0; i < 3; i++) table[i] = StorySet.Part<RectTransform>(world, "Place" + i);
        world.AddComponent<RainbowPieceManager>().Set("pieceTable", table);
        world.SetActive(true);
        EngineLoop.Step();
        Assert.Equal(new[] { 1, 0, 1 }, System.Array.ConvertAll(table, t => t.childCount));

        EngineLoop.Send(table[2].GetChild(0).gameObject, "OnTriggerEnter2D", StorySet.PlayerBody());
        EngineLoop.Run(2);
        Assert.True(PauseManager.Instance.getNowPause());
        Assert.Equal("13 more pieces to find.", RainbowGetLayer.Instance.GetComponentsInChildren<UnityEngine.UI.Text>()[0].text);
        Assert.Equal("jingle_piece_get", StorySet.Se());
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
        StorySet.Boot();
        SceneManager.LoadScene("TutorialScene", LoadSceneMode.Additive);
        EngineLoop.Step();
        var triggers = new GameObject("Triggers");
        triggers.SetActive(false);
        foreach (var index in new[] { TutorialManager.Index.Run, TutorialManager.Index.Jump, TutorialManager.Index.Exit })
            StorySet.Part<TutorialObject>(triggers, index.ToString()).Set("index", index);
        triggers.SetActive(true);
        EngineLoop.Step();
        var player = StorySet.PlayerBody();
        var panel = TutorialManager.Instance.GetComponentInChildren<TutorialAnimeDush>();
        var box = panel.transform.GetChild(0).gameObject;

        EngineLoop.Send(triggers.transform.GetChild(0).gameObject, "OnTriggerEnter2D", player);
        Assert.True(box.activeSelf);
        Input.SetAxis("Vertical", 1);
        TestGame.Press(KeyCode.Z);
        var hints = panel.GetComponentsInChildren<UnityEngine.UI.Text>();
        Assert.Equal(new[] { Color.yellow, Color.white, Color.yellow, Color.yellow }, System.Array.ConvertAll(hints, t => t.color));

        EngineLoop.Send(triggers.transform.GetChild(1).gameObject, "OnTriggerEnter2D", player);
        Assert.False(box.activeSelf);
        EngineLoop.Send(triggers.transform.GetChild(2).gameObject, "OnTriggerEnter2D", player);
        var anime = TutorialManager.Instance.GetComponentInChildren<Animator>();
        Assert.Equal(new[] { "open", "resume", "close" }, anime.triggers);
        EngineLoop.Run(62);
        Assert.False(SceneManager.IsLoaded("TutorialScene"));
        Assert.Empty(EngineLoop.errors);
    }
}
