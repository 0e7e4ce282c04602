using UnityEngine;
using UnityEngine.SceneManagement;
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
        Assert.Equal("Red World", PlaySet.Field<UnityEngine.UI.Text>(StageBoxInterface.Instance, "areaNameObj").text);
        Assert.Equal(BackGroundManager.TYPE.Fire, BackGroundManager.Instance.nowBack);
        Assert.Equal("ocean", PlaySet.Bgm.cueName);
        MainScStart.Instance.backTitle();
        EngineLoop.Step();
        Assert.True(SceneManager.IsLoaded("TitleScene"));
        Assert.DoesNotContain(SceneManager.loadedScenes, s => s == "MainScene" || s == "PlayerControllerScene" || s == "PhonePauseButtonScene");
        TestGame.Restart();
        Assert.Equal("Red", SaveDataManager.Instance.getGameData().lastWorld);
    }
}
