using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    static Dictionary<string, string> ui => LanguageManager.Instance.getUIArray();

    static StringWriter CaptureLog()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    static void Tilt(string axis, float value)
    {
        Input.SetAxis(axis, value);
        EngineLoop.Step();
        Input.SetAxis(axis, 0);
        EngineLoop.Run(20);
    }

    [Fact]
    public void FromTheTitleTheAxisMovesTheCursorAConfirmsAndBGoesBackOnePagePerPress()
    {
        MenuScenes.Boot();
        MenuScenes.Title();
        for (int visit = 0; visit < 2; visit++)
        {
            TestGame.Press(KeyCode.Z);   // Game Start
            EngineLoop.Run(2);
            Assert.True(MenuScenes.Page<TitleModeMenu>().running);
            Assert.Null(MenuScenes.Page<TitleStoryMenu>());
            TestGame.Press(KeyCode.X);
            EngineLoop.Run(2);
            Assert.Null(MenuScenes.Page<TitleModeMenu>());
        }
        Tilt("Vertical", -1);
        Tilt("Vertical", -1);
        TestGame.Press(KeyCode.Z);   // Options
        EngineLoop.Run(70);

        var top = MenuScenes.root.transform.GetComponentInChildren<OptionMenuTop>();
        Assert.Equal(top.transform.GetChild(0).position, MenuScenes.CursorPosition(top));
        Tilt("Vertical", -1);
        Assert.Equal(top.transform.GetChild(1).position, MenuScenes.CursorPosition(top));
        Assert.Equal("cursor", PlaySet.Se.cueName);
        Tilt("Vertical", 1);
        Tilt("Vertical", 1);
        Assert.Equal(5, top.getNowIndex());
        Assert.Equal(top.transform.GetChild(5).position, MenuScenes.CursorPosition(top));
        Tilt("Vertical", -1);
        for (int visit = 0; visit < 2; visit++)
        {
            TestGame.Press(KeyCode.Z);   // Sound
            EngineLoop.Run(2);
            var sound = MenuScenes.root.transform.GetComponentInChildren<MenuSound>();
            Assert.False(top.gameObject.activeSelf);
            TestGame.Press(KeyCode.X);
            EngineLoop.Run(70);
            Assert.False(sound.gameObject.activeSelf);
            Assert.True(top.gameObject.activeSelf && top.running);
            Assert.True(SceneManager.IsLoaded("OptionScene"));
        }
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ADialogShowsItsTextAndHandsTheAnswerToItsCaller()
    {
        MenuScenes.Boot();
        var answers = new List<int>();
        DialogManager.Instance.play("Delete?", true, answers.Add);
        EngineLoop.Run(2);
        DialogManagerInterface dialog = DialogManagerInterface.Instance;
        Assert.Equal(new[] { "Delete?", "Yes", "" }, MenuScenes.Shown(dialog));
        dialog.chooseChooser(1);
        EngineLoop.Run(2);
        Assert.Equal(new[] { 1 }, answers);

        DialogManager.Instance.unload();
        DialogManager.Instance.play("Deleted.", answers.Add);
        EngineLoop.Run(2);
        Assert.Equal(new[] { "Deleted.", "OK" }, MenuScenes.Shown(DialogManagerInterface.Instance));
        DialogManagerInterface.Instance.chooseChooser(0);
        EngineLoop.Run(2);
        Assert.Equal(new[] { 1, 0 }, answers);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void CreditsOpenALinkAndCloseWithEscape()
    {
        MenuScenes.Boot();
        var credits = MenuScenes.Open<CreditManager>("CreditScene");
        StringWriter log = CaptureLog();
        credits.openURL("https://example.com/artist");
        TestGame.Press(KeyCode.Escape);
        EngineLoop.Run(70);
        Assert.Contains("https://example.com/artist", log.ToString());
        Assert.Equal("cansel", PlaySet.Se.cueName);
        Assert.False(SceneManager.IsLoaded("CreditScene"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheArchiveNamesUnlockedTrophiesPagesAndCongratulatesOnAll()
    {
        MenuScenes.Boot();
        SaveDataManager.TrophyData trophies = SaveDataManager.Instance.getTrophyData();
        trophies.unlock(SaveDataManager.TrophyData.Trophy.CLEAR_100);
        Dictionary<string, string> lang = LanguageManager.Instance.getTrophyTextArray();
        var archive = MenuScenes.Open<ArchiveMenu>("ArchiveScene");
        Assert.Equal(new[] { "?????", lang["trophy_name_1"], "?????", lang["trophy_desc_0"] }, MenuScenes.Shown(archive));
        archive.pushBoxButton(1);
        archive.pushMenuButton(2);
        Assert.Equal(new[] { "?????", "?????", "?????", lang["trophy_desc_5"] }, MenuScenes.Shown(archive));
        archive.cansel();
        EngineLoop.Run(70);
        Assert.False(SceneManager.IsLoaded("ArchiveScene"));

        foreach (SaveDataManager.TrophyData.Trophy t in Enum.GetValues(typeof(SaveDataManager.TrophyData.Trophy))) trophies.unlock(t);
        MenuScenes.Open<ArchiveMenu>("ArchiveScene");
        Assert.Equal(lang["trophy_end"], MenuScenes.Shown(DialogManagerInterface.Instance)[0]);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ThePhoneArchiveListsEveryTrophyAndDescribesTheOneTouched()
    {
        MenuScenes.Boot();
        SceneManager.Register("ArchiveScene", MenuScenes.PhoneArchiveScene);
        SaveDataManager.Instance.getTrophyData().unlock(SaveDataManager.TrophyData.Trophy.CLEAR_100);
        Dictionary<string, string> lang = LanguageManager.Instance.getTrophyTextArray();
        var archive = MenuScenes.Open<ArchiveMenuPhone>("ArchiveScene");
        string[] shown = MenuScenes.Shown(archive);
        Assert.Equal(new[] { "?????", lang["trophy_name_1"], "?????" }, shown.Take(3));
        Assert.Equal((16, lang["trophy_desc_0"]), (shown.Length, shown[15]));
        archive.setIndex(1);
        Assert.Equal(lang["trophy_desc_1"], MenuScenes.Shown(archive)[15]);
        archive.cansel();
        EngineLoop.Run(70);
        Assert.False(SceneManager.IsLoaded("ArchiveScene"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void KeyConfigRebindsToTheNextPressKeepsAAndBApartAndResets()
    {
        MenuScenes.Boot();
        MenuScenes.Open<OptionMenuTop>("OptionScene").choosed(2);
        EngineLoop.Run(2);
        var keys = MenuScenes.root.transform.GetComponentInChildren<MenuKeyConfing>();
        Transform a = keys.transform.GetChild(0);
        TestGame.Press(KeyCode.Z);
        TestGame.Press(KeyCode.Q);
        EngineLoop.Run(2);
        TestGame.Press(KeyCode.Joystick1Button0);
        TestGame.Press(KeyCode.Joystick1Button3);
        EngineLoop.Run(2);
        Assert.Equal(new[] { "", "Q", "Joystick1Button3" }, MenuScenes.Shown(a));

        Tilt("Vertical", -1);
        TestGame.Press(KeyCode.Q);
        EngineLoop.Step();
        TestGame.Press(KeyCode.Q);
        EngineLoop.Run(2);
        Assert.Equal(LanguageManager.Instance.getConfigArray()["atten"].Replace("%%%", "Q"), DialogManagerInterface.Instance.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal("X", cInput.GetText("B", 1));
        DialogManagerInterface.Instance.chooseChooser(0);
        EngineLoop.Run(2);

        keys.choosed(5);
        Assert.Equal(new[] { "", "Z", "Joystick1Button0" }, MenuScenes.Shown(a));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void OptionsSaveAndApplyVolumeResolutionAndLanguageAndDeleteDataAfterTwoYeses()
    {
        MenuScenes.Boot();
        SaveDataManager.Instance.getTrophyData().unlock(SaveDataManager.TrophyData.Trophy.CLEAR_100);
        var top = MenuScenes.Open<OptionMenuTop>("OptionScene");
        Transform option = MenuScenes.root.transform;
        top.choosed(0);
        EngineLoop.Run(2);
        Tilt("Horizontal", 1);
        var sound = option.GetComponentInChildren<MenuSound>();
        Assert.Equal("71%", MenuScenes.Shown(sound)[4]);
        Assert.Equal(0.71f, PlaySet.Bgm.volume, 3);
        sound.choosed(3);

        top.choosed(1);
        EngineLoop.Run(2);
        var graphic = option.GetComponentInChildren<MenuGraphic>();
        graphic.setNowIndex(1);
        Tilt("Horizontal", -1);
        graphic.choosed(1);
        Assert.Equal("1440 x 810", MenuScenes.Shown(graphic)[4]);
        Assert.Equal(1440, Screen.currentResolution.width);
        graphic.choosed(2);

        top.choosed(3);
        EngineLoop.Run(2);
        option.GetComponentInChildren<MenuLanguage>().choosed(0);
        Assert.Equal("はい", LanguageManager.Instance.getUIArray()["yes"]);

        top.choosed(4);
        for (int i = 0; i < 3; i++)
        {
            EngineLoop.Run(2);
            DialogManagerInterface.Instance.chooseChooser(0);
        }
        EngineLoop.Run(2);
        Assert.True(top.running);
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        SaveDataManager.BaseData options = SaveDataManager.Instance.getBaseData();
        Assert.Equal((0.71f, MenuGraphic.ScreenResolution.SIZE_1440_810, "Japanese"), (options.opBgmVolume, options.opResolution, options.languageType));
        Assert.False(SaveDataManager.Instance.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.CLEAR_100));
    }

    [Fact]
    public void TheTitleAnnouncesUnlocksAsksForAReviewAndLeadsToEachItem()
    {
        MenuScenes.Boot();
        SaveDataManager.RecordData records = SaveDataManager.Instance.getRecordData();
        records.unlockedTimeAttack = true;
        SaveDataManager.Instance.getBaseData().isReview = true;
        StringWriter log = CaptureLog();
        MenuScenes.Title();
        Assert.Equal("ocean", PlaySet.Bgm.cueName);
        Assert.Equal(ui["mode_unlock1"], MenuScenes.Answer(0));
        Assert.Equal(ui["please_review2"], MenuScenes.Answer(0));
        Assert.Contains("OpenURL: https://play.google.com/", log.ToString());
        EngineLoop.Run(30);
        Assert.Equal(1f, TitleUpdate.Instance.canvasGroup.alpha);

        cInput.ChangeKey("A", "Q", "Joystick1Button0");
        foreach (KeyCode k in new[] { KeyCode.M, KeyCode.R, KeyCode.N }) Input.SetKey(k, true);
        EngineLoop.Step();
        foreach (KeyCode k in new[] { KeyCode.M, KeyCode.R, KeyCode.N }) Input.SetKey(k, false);
        Assert.Equal(ui["keyconfig_reset"], MenuScenes.Answer(0));
        Assert.Equal("Z", cInput.GetText("A", 1));

        var main = MenuScenes.Page<TitlePageMain>();
        main.choosed(1);
        Assert.Equal(ui["title_mode_aleat1"], MenuScenes.Answer(0));
        Debug.isDebugBuild = true;
        TestGame.Press(KeyCode.Y);
        MenuScenes.Answer(0);
        Assert.True(records.unlockedArchive && records.unlockedCoinRun && records.unlockedFullRun);

        main.choosed(4);
        main.choosed(5);
        Assert.Contains("OpenURL: https://shop.example/", log.ToString());
        Assert.Contains("Application.Quit", log.ToString());
        main.choosed(0);
        Assert.True(MenuScenes.Page<TitleModeMenu>().running);
        main.choosed(1);
        main.choosed(2);
        main.choosed(3);
        EngineLoop.Step();
        Assert.Equal(new[] { "ArchiveScene", "OptionScene", "CreditScene" }, SceneManager.loadedScenes.TakeLast(3));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheTitleMenuSkipsTheHiddenItemAndBGoesToExitThenQuits()
    {
        MenuScenes.Boot();
        MenuScenes.Title();
        StringWriter log = CaptureLog();
        var main = MenuScenes.Page<TitlePageMain>();
        TestGame.Press(KeyCode.X);
        EngineLoop.Step();
        Assert.Equal(5, main.getNowIndex());
        Tilt("Vertical", 1);
        Assert.Equal(3, main.getNowIndex());
        Tilt("Vertical", -1);
        Assert.Equal(5, main.getNowIndex());
        Assert.DoesNotContain("Application.Quit", log.ToString());
        TestGame.Press(KeyCode.X);
        Assert.Contains("Application.Quit", log.ToString());
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ModeSelectOffersStoryAlwaysAndTheOtherModesAsUnlocked()
    {
        MenuScenes.Boot();
        MenuScenes.Title();
        MenuScenes.Page<TitlePageMain>().choosed(0);
        EngineLoop.Run(2);
        var mode = MenuScenes.Page<TitleModeMenu>();
        Assert.Equal(new[] { ui["title_story_2"], "?????", "?????", "?????" }, MenuScenes.Shown(mode));
        mode.choosed(1);
        Assert.Equal(ui["title_mode_aleat2"], MenuScenes.Answer(0));
        mode.choosed(3);
        Assert.Equal(ui["title_mode_aleat3"], MenuScenes.Answer(0));
        SaveDataManager.Instance.getRecordData().unlockedTimeAttack = true;
        mode.choosed(2);
        Assert.Equal(ui["title_mode_aleat1"], MenuScenes.Answer(0));
        mode.choosed(0);
        Assert.NotNull(MenuScenes.Page<TitleStoryMenu>());

        SaveDataManager.RecordData records = SaveDataManager.Instance.getRecordData();
        records.unlockedTimeAttack = records.unlockedCoinRun = records.unlockedFullRun = true;
        TestGame.Press(KeyCode.X);
        Assert.Equal(new[] { ui["title_story_2"], ui["title_story_3"], ui["title_story_4"], ui["title_story_5"] }, MenuScenes.Shown(mode));
        mode.choosed(1);
        Assert.NotNull(MenuScenes.Page<TitleSpeedrunMenu>());
        TestGame.Press(KeyCode.X);
        mode.choosed(2);
        Assert.NotNull(MenuScenes.Page<TitleCoinMenu>());
        TestGame.Press(KeyCode.X);
        mode.choosed(3);
        Assert.NotNull(MenuScenes.Page<TitleFullRunMenu>());
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void StoryContinuesAtTheSavedWorldOrStartsAnewWithThePrologueAfterAYes()
    {
        MenuScenes.Boot();
        SaveDataManager.GameData game = SaveDataManager.Instance.getGameData();
        game.gameProgress = SaveDataManager.GameProgress.FIRST_FRIEND;
        game.lastWorld = "Red";
        game.deathCount = 5;
        var story = MenuScenes.ModePage<TitleStoryMenu>(WorldObject.World.Red, 0);
        Assert.Equal(new[] { ui["title_story_0"], ui["title_story_1"] }, MenuScenes.Shown(story));
        story.choosed(1);
        Assert.Equal(ui["title_init_game"], MenuScenes.Answer(1));
        story.choosed(0);
        Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoaded("TitleScene"), 300));
        Assert.True(EngineLoop.RunUntil(() => MainScStart.Instance.WorldObject != null, 300));
        Assert.Equal(WorldObject.World.Red, MainScStart.Instance.WorldObject.thisWorld);
        Assert.Equal(5, SaveDataManager.Instance.getGameData().deathCount);
        Assert.Empty(EngineLoop.errors);

        MenuScenes.Boot();
        SaveDataManager.Instance.getGameData().gameProgress = SaveDataManager.GameProgress.FIRST_FRIEND;
        story = MenuScenes.ModePage<TitleStoryMenu>(WorldObject.World.Red, 0);
        story.choosed(1);
        MenuScenes.Answer(0);
        Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoaded("TitleScene"), 300));
        Assert.True(SceneManager.IsLoaded("PrologueScene"));
        Assert.Equal(SaveDataManager.GameProgress.EDEN, SaveDataManager.Instance.getGameData().gameProgress);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void SpeedRunShowsEachWorldsRecordAndStartsTheChosenWorldWithItsTimer()
    {
        MenuScenes.Boot();
        SaveDataManager.RecordData.SpeedRunData record = SaveDataManager.Instance.getRecordData().getSpeedRun(WorldObject.World.Red);
        record.time = 6000;
        record.ranks = 0;
        var speed = MenuScenes.ModePage<TitleSpeedrunMenu>(WorldObject.World.Red, 1);
        speed.choosed(2);
        string[] shown = new[] { "stageName", "textRapTime", "textYourTime", "textRank" }.Select(f => BootScenes.Get<UnityEngine.UI.Text>(speed, f).text).ToArray();
        Assert.Equal(new[] { LanguageManager.Instance.getWorldNameArray()["Red"], "2:00", "1:40", "S" }, shown);
        speed.choosed(7);
        EngineLoop.Step();
        Assert.True(SceneManager.IsLoaded("RankingScene"));

        speed.choosed(2);
        Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoaded("TitleScene"), 600));
        Assert.Equal(InterfaceManager.GameMode.SpeedRun, InterfaceManager.Instance.gameMode);
        Assert.Equal(WorldObject.World.Red, MainScStart.Instance.WorldObject.thisWorld);
        Assert.True(SceneManager.IsLoaded("TimerScene"));
        Assert.Equal("2:00", MenuScenes.Shown(SpeedRunManager.Instance)[0]);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void CoinModeStartsTheChosenWorldWithItsCoins()
    {
        MenuScenes.Boot();
        var coin = MenuScenes.ModePage<TitleCoinMenu>(WorldObject.World.Red, 2);
        coin.choosed(2);
        Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoaded("TitleScene"), 600));
        Assert.Equal(InterfaceManager.GameMode.Coin, InterfaceManager.Instance.gameMode);
        Assert.Equal(WorldObject.World.Red, MainScStart.Instance.WorldObject.thisWorld);
        Assert.Equal(new[] { "x 3" }, MenuScenes.Shown(CoinManager.Instance));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void FullRunShowsTheRecordAndStartsInBlueWithTheReadyCount()
    {
        MenuScenes.Boot();
        SaveDataManager.Instance.getRecordData().fullRunRecord = 3600 * 12 + 60 * 5;
        var full = MenuScenes.ModePage<TitleFullRunMenu>(WorldObject.World.Blue, 3);
        Assert.Equal("12:05", BootScenes.Get<UnityEngine.UI.Text>(full, "recordTime").text);
        full.choosed(0);
        Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoaded("TitleScene"), 600));
        Assert.Equal(InterfaceManager.GameMode.FullRun, InterfaceManager.Instance.gameMode);
        Assert.Equal(WorldObject.World.Blue, MainScStart.Instance.WorldObject.thisWorld);
        Assert.True(SceneManager.IsLoaded("FullRunScene"));
        EngineLoop.Run(60);
        Assert.Equal("StageBox", BootScenes.Get<Animator>(TimerManager.Instance, "readyBackSprite").currentState);
        Assert.True(EngineLoop.RunUntil(() => TimerManager.Instance.getNowTime() > 0, 400));
        Assert.Empty(EngineLoop.errors);
    }
}
