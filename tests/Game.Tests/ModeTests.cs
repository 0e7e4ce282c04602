using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using World = WorldObject.World;

/// <summary>Timer, speed run, full run, coin mode, portals and online ranking.</summary>
public class ModeTests
{
    [Fact]
    public void TimerLoadsTheModeSceneCountsReadyDownAndCountsWhileStarted()
    {
        TestGame.Fresh();
        Text ready = Make<Text>(), main = Make<Text>();
        ready.enabled = false;
        var timer = Build<TimerManager>("readyBackSprite", Make<Animator>(), "readyText", ready, "mainTime", main);
        timer.setMode(InterfaceManager.GameMode.Coin);
        var seen = new List<string>();
        bool go = false;
        timer.readyCall(() => { go = true; timer.timerStart(); });
        EngineLoop.RunUntil(() => { if (ready.enabled && !seen.Contains(ready.text)) seen.Add(ready.text); return go; }, 400);
        Assert.True(SceneManager.IsLoaded("CoinScene"));
        Assert.Equal(new[] { "READY\n3", "READY\n2", "READY\n1" }, seen);
        EngineLoop.Run(61);
        timer.timerStop();
        EngineLoop.Run(60);
        Assert.Equal("0:01", main.text);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void SpeedRunCountsPiecesThenRanksSSavesTheBestTimeUnlocksTheTrophyAndAsksForAReplay()
    {
        Run.Start(InterfaceManager.GameMode.SpeedRun, World.Blue, w => { Run.Pieces(w, 2); Portal(World.Center, goal: true); });
        SpeedRunManager.Instance.inputData(World.Blue);
        Assert.Equal(new[] { "2:10", "0/2" }, new[] { Shown("time"), Shown("piece") });
        EngineLoop.RunUntil(() => TimerManager.Instance.getNowTime() > 0, 400);
        Run.TakePieces();
        Assert.Equal("2/2", Shown("piece"));
        EngineLoop.Run(59);
        PlaySet.Touch(PlaySet.Live<PolygonTable>("Portal"));   // riding the goal ends the run
        Assert.True(EngineLoop.RunUntil(() => Run.ui["ranker"].gameObject.activeSelf, 600));
        Assert.Equal(new[] { "S", "2:10", "0", "2/2" }, new[] { Shown("rank"), Shown("value0"), Shown("value1"), Shown("value2") });
        Assert.All(Run.checks, c => Assert.True(c.activeSelf));
        Assert.Equal("s_doremi", PlaySet.Se.cueName);
        TestGame.Press(KeyCode.Z);
        EngineLoop.Run(3);
        var speed = LanguageManager.Instance.getSpeedRunArray();
        Assert.Equal(speed["play_back2"] + "\n" + speed["play_back1"], MenuScenes.Shown(MenuScenes.root.transform)[0]);
        for (int replay = 0; replay < 4; replay++)
        {
            var first = TimerManager.Instance;
            DialogManagerInterface.Instance.chooseChooser(0);   // yes: once more
            Assert.True(EngineLoop.RunUntil(() => TimerManager.Instance != first && TimerManager.Instance.getNowTime() > 0, 900));
            Assert.Equal(new[] { "0/2", "0:00" }, new[] { Shown("piece"), Shown("timer") });
            PlaySet.Touch(PlaySet.Live<PolygonTable>("Portal"));
            Assert.True(EngineLoop.RunUntil(() => Run.ui["ranker"].gameObject.activeSelf, 600));
            TestGame.Press(KeyCode.Z);
            EngineLoop.Run(3);
        }
        DialogManagerInterface.Instance.chooseChooser(1);   // no: back to the title
        Assert.True(EngineLoop.RunUntil(() => SceneManager.IsLoaded("TitleScene"), 200));
        Assert.Empty(EngineLoop.errors);

        TestGame.Restart();
        var saved = SaveDataManager.Instance.getRecordData().getSpeedRun(World.Blue);
        Assert.Equal((0, 60), (saved.ranks, saved.time));
        Assert.True(SaveDataManager.Instance.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.SPEED_BLUE));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ALateSpeedRunWithADeathAndAPieceMissingRanksCKeepsNoTimeAndGoesBackToTheTitle()
    {
        Run.Start(InterfaceManager.GameMode.SpeedRun, World.Red, w => Run.Pieces(w, 1));
        SpeedRunManager.Instance.inputData(World.Red);
        EngineLoop.RunUntil(() => TimerManager.Instance.getNowTime() > 7200, 8000);
        PlayerUpdate.Instance.inDeath();
        Assert.Equal(new[] { new Color(1, 0, 0), new Color(1, 0, 0) }, new[] { Run.ui["time"].color, Run.ui["death"].color });
        SpeedRunManager.Instance.goal();
        Assert.True(EngineLoop.RunUntil(() => Run.ui["ranker"].gameObject.activeSelf, 600));
        Assert.Equal(new[] { "C", "1", "0/1" }, new[] { Shown("rank"), Shown("value1"), Shown("value2") });
        Assert.True(Run.ui["chui"].enabled);
        TestGame.Press(KeyCode.Z);
        EngineLoop.Run(3);
        DialogManagerInterface.Instance.chooseChooser(1);   // no: back to the title
        Assert.True(EngineLoop.RunUntil(() => SceneManager.IsLoaded("TitleScene"), 200));
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        var saved = SaveDataManager.Instance.getRecordData().getSpeedRun(World.Red);
        Assert.Equal((3, 50000000), (saved.ranks, saved.time));
        Assert.False(SaveDataManager.Instance.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.SPEED_RED));
    }

    [Fact]
    public void FullRunPortalsLeadToTheLastWorldWhichEndsTheRunSavesTheTimeUnlocksTrophiesAndGoesBackToTheTitle()
    {
        Run.Start(InterfaceManager.GameMode.FullRun, World.Purple, w => Portal(World.Center, goal: true));
        Resources.Register("stages/Black", Resources.Load("stages/Purple"));   // the last world, of the same shape
        FullRunManager.Instance.run();
        EngineLoop.RunUntil(() => TimerManager.Instance.getNowTime() > 0, 400);
        PlaySet.Touch(PlaySet.Live<PolygonTable>("Portal"));
        Assert.True(EngineLoop.RunUntil(() => InterfaceManager.Instance.nowWorld == World.Black && PlayerUpdate.Instance.State == PlayerUpdate.STATE.NORMAL, 600));
        int before = TimerManager.Instance.getNowTime();
        EngineLoop.Run(10);
        Assert.Equal(before + 10, TimerManager.Instance.getNowTime());
        PlaySet.Touch(PlaySet.Live<PolygonTable>("Portal"));
        Assert.True(EngineLoop.RunUntil(() => Run.result.currentState == "speedrun", 600));
        int time = TimerManager.Instance.getNowTime();
        Assert.Equal(new[] { string.Format("0:{0:D2}", time / 60), "0" }, new[] { Shown("time"), Shown("deaths") });
        Assert.Equal("stage_clear", PlaySet.Bgm.cueName);
        Run.allow.SetActive(true);   // as the result clip does
        EngineLoop.Step();
        TestGame.Press(KeyCode.Z);
        EngineLoop.Run(3);
        Assert.Equal(LanguageManager.Instance.getFullRunArray()["clear_message2"], MenuScenes.Shown(MenuScenes.root.transform)[0]);
        DialogManagerInterface.Instance.chooseChooser(1);   // no: back to the title
        Assert.True(EngineLoop.RunUntil(() => SceneManager.IsLoaded("TitleScene"), 100));
        Assert.Empty(EngineLoop.errors);

        TestGame.Restart();
        Assert.Equal(time, SaveDataManager.Instance.getRecordData().fullRunRecord);
        var trophies = SaveDataManager.Instance.getTrophyData();
        Assert.All(new[] { SaveDataManager.TrophyData.Trophy.FULLRUN_CLEAR, SaveDataManager.TrophyData.Trophy.FULLRUN_10_DEATH, SaveDataManager.TrophyData.Trophy.FULLRUN_ALL },
            t => Assert.True(trophies.isActivated(t)));
    }

    [Fact]
    public void AFullRunWithTenDeathsEarnsTwoOfTheThreeTrophiesAndAReplayStartsAgainFromBlue()
    {
        var player = Run.Start(InterfaceManager.GameMode.FullRun, World.Black);
        FullRunManager.Instance.run();
        EngineLoop.RunUntil(() => TimerManager.Instance.getNowTime() > 0, 400);
        for (int i = 0; i < 10; i++)
        {
            player.inDeath();
            EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 300);
        }
        Assert.Equal("10", Shown("death"));
        FullRunManager.Instance.goal();
        Assert.True(EngineLoop.RunUntil(() => Run.result.currentState == "speedrun", 600));
        Resources.Register("stages/Blue", Resources.Load("stages/Black"));
        Run.allow.SetActive(true);
        EngineLoop.Step();
        TestGame.Press(KeyCode.Z);
        EngineLoop.Run(3);
        var first = TimerManager.Instance;
        DialogManagerInterface.Instance.chooseChooser(0);   // yes: the full run once more, from Blue
        Assert.True(EngineLoop.RunUntil(() => TimerManager.Instance != first && TimerManager.Instance.getNowTime() > 0, 900));
        Assert.Equal(World.Blue, InterfaceManager.Instance.nowWorld);
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        var trophies = SaveDataManager.Instance.getTrophyData();
        Assert.Equal(new[] { true, true, false }, new[] { SaveDataManager.TrophyData.Trophy.FULLRUN_CLEAR, SaveDataManager.TrophyData.Trophy.FULLRUN_10_DEATH,
            SaveDataManager.TrophyData.Trophy.FULLRUN_ALL }.Select(trophies.isActivated));
    }

    [Fact]
    public void CoinModePlacesTheWorldsCoinsCountsThemDownAndTheLastEndsTheRunWithAReplay()
    {
        Run.Start(InterfaceManager.GameMode.Coin, World.Green, Run.Area);
        Run.Coins(World.Green, 3);
        CoinManager.Instance.run(World.Green);
        Assert.Equal("x 3", Shown("remain"));
        EngineLoop.RunUntil(() => TimerManager.Instance.getNowTime() > 0, 400);
        var coins = MainScStart.Instance.WorldObject.GetComponentsInChildren<CoinmodeNode>();
        Assert.Equal(3, coins.Length);
        foreach (var coin in coins.Skip(1)) EngineLoop.Send(coin.gameObject, "OnTriggerEnter2D", PlayerUpdate.Instance.GetComponent<Collider2D>());
        EngineLoop.Step();
        Assert.Equal(("x 1", 1, "ok"), (Shown("remain"), MainScStart.Instance.WorldObject.GetComponentsInChildren<CoinmodeNode>().Length, PlaySet.Se.cueName));
        EngineLoop.Send(coins[0].gameObject, "OnTriggerEnter2D", PlayerUpdate.Instance.GetComponent<Collider2D>());
        int time = TimerManager.Instance.getNowTime();
        EngineLoop.Run(3);
        Assert.Equal(time, TimerManager.Instance.getNowTime());
        Assert.Equal(LanguageManager.Instance.getSpeedRunArray()["play_back1"], MenuScenes.Shown(MenuScenes.root.transform)[0]);
        var first = TimerManager.Instance;
        DialogManagerInterface.Instance.chooseChooser(0);   // yes: once more
        Assert.True(EngineLoop.RunUntil(() => TimerManager.Instance != first && TimerManager.Instance.getNowTime() > 0, 900));
        Assert.Equal("x 3", Shown("remain"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void StoryPortalTakesThePlayerOnWithXAndAFirstClearSavesAndOpensTheStageClear()
    {
        TestGame.Fresh();
        StorySet.Register();
        var player = PlaySet.Start(World.Blue, -1, w => Portal(World.Center, goal: true));
        PlaySet.Touch(PlaySet.Live<PolygonTable>("Portal"));
        EngineLoop.Step();
        Assert.Equal(LanguageManager.Instance.getXkeyTextArray()["move"], BootScenes.Get<Text>(XButtonManager.Instance, "baseText").text);
        TestGame.Press(KeyCode.C);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.IsLoaded("StageClearScene"), 300));
        Assert.Equal(PlayerUpdate.STATE.STOP, player.State);
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        Assert.True(SaveDataManager.Instance.getWorld(World.Blue).worldCleared);
    }

    // ---- online ranking ----

    [Fact]
    public void RankingSendsTheFullRunRecordListsTheBoardByScoreInPagesAndRenames()
    {
        Ranking r = Ranking.Open();
        for (int i = 0; i < 12; i++) Ranking.Seed("RoadToEnd", "P" + i, 40000 + i * 1000);
        Ranking.Seed("Center", "Cheat", 1);
        SaveDataManager.Instance.getRecordData().fullRunRecord = 45500;
        r.top.choosed(7);   // Full Run
        EngineLoop.Run(2);
        Assert.Equal(LanguageManager.Instance.getUIArray()["title_story_5"], r.title.text);
        Assert.Equal(new[] { "P0", "P1", "P2", "P3", "P4", "P5", "No Name", "P6", "P7", "P8" }, r.Names(0, 10));
        Assert.Equal(Color.green, r.Row(6)[1].color);
        Assert.Equal(Color.white, r.Row(5)[1].color);
        Assert.Equal(new[] { "7", "No Name", "12:38 (45500F)" }, r.Row(10).Select(t => t.text));
        Input.SetAxis("Horizontal", 1); EngineLoop.Step(); Input.SetAxis("Horizontal", 0);
        Assert.Equal(new[] { "P9", "P10", "P11", "-" }, r.Names(0, 4));
        Assert.Equal("14", r.Row(3)[0].text);

        r.viewer.choosed(0);
        r.nameField.text = "Ann";
        r.nameInput.end();
        EngineLoop.Run(2);
        Assert.Equal("Ann", r.Names(6, 1)[0]);
        TestGame.Restart();
        Assert.Equal("Ann", SaveDataManager.Instance.getBaseData().playerName);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ARecordIsCreatedOnceAndUpdatedOnlyWhenBetterOrRenamed()
    {
        TestGame.Fresh();
        var ranking = Make<RankingManager>();
        var save = SaveDataManager.Instance;
        var rec = save.getRecordData().getSpeedRun(World.Red);
        string Board()
        {
            string s = null;
            ranking.getRankingData(World.Red, list => s = string.Join(",", list.Select(o => o["PlayerName"] + "=" + o["Score"])));
            return s;
        }
        foreach (var (time, name, expect) in new[] { (5000, "A", "A=5000"), (6000, "A", "A=5000"), (4000, "A", "A=4000"), (4500, "B", "B=4500") })
        {
            rec.time = time;
            save.getBaseData().playerName = name;
            bool ok = false;
            ranking.sendData(World.Red, s => ok = s);
            Assert.True(ok);
            Assert.Equal(expect, Board());
        }
        File.Delete(Path.Combine(Application.persistentDataPath, "ncmb.json"));   // the record is gone from the server
        for (int i = 0; i < 2; i++) ranking.sendData(World.Red, s => { });
        Assert.Equal("B=4500", Board());
    }

    [Fact]
    public void OnAPhoneTheBoardListsTheFirstHundredRowsWithThePlayersRank()
    {
        Ranking r = Ranking.Open(phone: true);
        for (int i = 0; i < 105; i++) Ranking.Seed("Blue", "P" + i, 1000 + i);
        SaveDataManager.Instance.getRecordData().getSpeedRun(World.Blue).time = 1010;
        r.top.choosed(0);   // Blue
        EngineLoop.Run(2);
        Assert.Equal(new[] { "P97", "P98" }, r.Names(98, 2));   // ranks 99 and 100: P104 and the rest are cut
        Assert.Equal(new[] { "11", "No Name" }, new[] { r.Row(10)[0].text, r.Row(10)[1].text });
        Assert.Equal(Color.green, r.Row(10)[1].color);
        Assert.Equal("11", r.own.GetComponentsInChildren<Text>()[0].text);
    }

    [Fact]
    public void AStoreErrorShowsTheErrorText()
    {
        Ranking r = Ranking.Open();
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "ncmb.json"), "{ not json");
        SaveDataManager.Instance.getRecordData().getSpeedRun(World.Sky).time = 3000;
        r.top.choosed(5);   // Sky
        EngineLoop.Run(2);
        Assert.Equal(LanguageManager.Instance.getUIArray()["ranking_screen_error"], r.system.text);
        Assert.False(r.menusObject.activeSelf);
    }

    // ---- set-up ----

    static T Make<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>The component on a new object, its serialized fields set before Awake (name, value, ...).</summary>
    static T Build<T>(params object[] fields) where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) c.Set((string)fields[i], fields[i + 1]);
        go.SetActive(true);
        return c;
    }

    static MenuManagerNode[] Nodes(int n) => Enumerable.Range(0, n).Select(_ => Make<MenuManagerNode>()).ToArray();

    /// <summary>A portal circle to world to (in the world being built), with its warp particle.</summary>
    static GimicWorldChange Portal(World to, bool goal)
    {
        var warp = new GameObject("Warp_Hall");
        warp.SetActive(false);
        foreach (string part in new[] { "Hall", "Ring" }) StorySet.Part<Renderer>(warp, part);
        warp.transform.GetChild(0).gameObject.AddComponent<ParticleSystem>();
        Resources.Register("particles/Warp_Hall", warp);
        warp.SetActive(true);
        return PlaySet.Circle("Portal", new Vector2(400, 0)).gameObject.AddComponent<GimicWorldChange>().Set("worldColor", to).Set("goalPoint", goal);
    }

    static string Shown(string name) => Run.ui[name].text;

    /// <summary>A mode in play as the title starts it: the managers, the world's pieces, TimerScene and the mode's scene.</summary>
    internal static class Run
    {
        /// <summary>The texts of the mode's scene by name (time, death, piece, rank, value0-2, chui, ranker...).</summary>
        public static readonly Dictionary<string, Text> ui = new Dictionary<string, Text>();
        public static GameObject[] checks;
        /// <summary>The full run's result animator and the arrow that its clip opens.</summary>
        public static Animator result;
        public static GameObject allow;

        /// <summary>The world w in play (PlaySet) in the mode as the title starts it: TimerScene, then the mode's scene.</summary>
        public static PlayerUpdate Start(InterfaceManager.GameMode mode, World w, System.Action<Transform> build = null)
        {
            MenuScenes.Boot();
            ui.Clear();
            // (in story mode: a run's world waits paused for READY); the story scenes and the piece over the boot's art
            var player = PlaySet.Start(w, -1, world => { StorySet.Register(); build?.Invoke(world); });
            InterfaceManager.Instance.gameMode = mode;
            SceneManager.Register("TimerScene", () => Build<TimerManager>("readyBackSprite", Make<Animator>(), "readyText", Label("ready"), "mainTime", Label("timer")));
            SceneManager.Register("SpeedrunScene", SpeedrunScene);
            SceneManager.Register("FullRunScene", FullRunScene);
            SceneManager.Register("CoinScene", () => new GameObject("Coin").AddComponent<CoinManager>().Set("remainText", Label("remain")));
            SceneManager.LoadScene("TimerScene", LoadSceneMode.Additive);
            EngineLoop.Step();
            TimerManager.Instance.setMode(mode);
            EngineLoop.Step();
            return player;
        }

        /// <summary>The world's rainbow pieces (RainbowPieceManager places them in a speed run).</summary>
        public static void Pieces(Transform world, int n) =>
            world.gameObject.AddComponent<RainbowPieceManager>().Set("pieceTable", Enumerable.Range(0, n).Select(i => StorySet.Part<RectTransform>(world.gameObject, "Piece" + i).transform).ToArray());

        /// <summary>The player touches the pieces placed in the world in play.</summary>
        public static void TakePieces()
        {
            foreach (var piece in MainScStart.Instance.WorldObject.GetComponentsInChildren<RainbowPiece>())
                PlaySet.Touched(piece);
        }

        /// <summary>The world's area that coin sets are put in.</summary>
        public static void Area(Transform world) =>
            world.GetComponent<WorldObject>().Set("areaObjects", new[] { StorySet.Part<AreaObject>(world.gameObject, "Area").Set("forcusObj", world.GetComponent<RectTransform>()) });

        /// <summary>The coin-mode prefab "Coin/&lt;w&gt;_coin": one set of n coins for the world's first area.</summary>
        public static void Coins(World w, int n)
        {
            PlaySet.Prefab("Coin/" + w + "_coin", prefab =>
            {
                var set = StorySet.Part<RectTransform>(prefab, "Set0").gameObject;
                set.SetActive(false);
                for (int i = 0; i < n; i++) StorySet.Part<CoinmodeNode>(set, "Coin" + i);
                prefab.AddComponent<CoinMapManager>().Set("sets", new[] { set }).Set("coinMax", n);
            });
        }

        static void FullRunScene()
        {
            var root = new GameObject("FullRun");
            allow = new GameObject("Allow");
            allow.SetActive(false);
            root.AddComponent<FullRunManager>().Set("deathText", Label("death")).Set("timeText", Label("time")).Set("deathResultText", Label("deaths"))
                .Set("resultObj", result = root.AddComponent<Animator>()).Set("allowObj", allow.AddComponent<Animator>());
        }

        static Text Label(string name) => ui[name] = new GameObject(name).AddComponent<Text>();

        static GameObject[] Hidden(string name) => Enumerable.Range(0, 3).Select(i => { var g = new GameObject(name + i); g.SetActive(false); return g; }).ToArray();

        static SpeedrunParam Param(string name) => new GameObject(name).AddComponent<SpeedrunParam>().Set("textTitle", Label(name + "Title")).Set("textValue", Label(name));

        static void SpeedrunScene()
        {
            var root = new GameObject("Speedrun");
            Label("ranker").gameObject.SetActive(false);
            var result = root.AddComponent<SpeedrunResult>().Set("titleText", Label("title")).Set("paramaters", Hidden("param"))
                .Set("textValues", new[] { Label("value0"), Label("value1"), Label("value2") }).Set("checkObjects", checks = Hidden("check"))
                .Set("lineImage", new GameObject("line")).Set("ranker", ui["ranker"].gameObject).Set("rankText", Label("rank"))
                .Set("c", root.AddComponent<Canvas>()).Set("chuiText", Label("chui")).Set("nextAllow", new GameObject("next").transform);
            root.AddComponent<SpeedRunManager>().Set("rapTime", Param("time")).Set("textDeath", Param("death")).Set("textPiece", Param("piece"))
                .Set("speedrunResultManager", result);
        }
    }

    /// <summary>RankingScene (PC, or phone: one scrolled list): the top menu over the worlds, the board with its rows and the name input.</summary>
    class Ranking
    {
        public MenuRankingTop top;
        public MenuRankingViewer viewer;
        public MenuRankingViewNode own;
        public MenuRankingNameInput nameInput;
        public InputField nameField;
        public Text title, system;
        public GameObject menusObject;
        Transform rows;

        public static Ranking Open(bool phone = false)
        {
            TestGame.Fresh();
            InitializeManager.Init();
            var r = new Ranking { title = Make<Text>(), system = Make<Text>(), menusObject = new GameObject("menus"), nameField = Make<InputField>() };
            Make<MenuManager>();
            Make<RankingManager>();
            var setsuna = Make<InputSetsuna>();
            var row = new GameObject("row");
            row.SetActive(false);
            row.transform.SetParent((r.rows = new GameObject("rows").transform), false);
            row.AddComponent<MenuRankingViewNode>().Set("rankText", StorySet.Part<Text>(row, "rank"))
                .Set("nameText", StorySet.Part<Text>(row, "name")).Set("timeText", StorySet.Part<Text>(row, "time"));
            r.nameInput = Make<MenuRankingNameInput>().Set("mainObject", new GameObject("nameInput")).Set("inputField", r.nameField);
            var own = Object.Instantiate(row);
            own.SetActive(true);
            var page = new GameObject("viewer");
            page.SetActive(false);
            MenuManagerBase board = phone ? page.AddComponent<MenuRankingViewPhone>().Set("scorollBar", Make<Scrollbar>())
                .Set("playerData", r.own = own.GetComponent<MenuRankingViewNode>()) : (r.viewer = page.AddComponent<MenuRankingViewer>().Set("setsuna", setsuna));
            board.Set("menus", Nodes(2)).Set("menusObject", r.menusObject).Set("worldTitleText", r.title).Set("systemText", r.system)
                .Set("rankBaseObj", row).Set("inputNameObj", r.nameInput);
            r.top = Build<MenuRankingTop>("menus", Nodes(9), "anime", Make<Animator>(), phone ? "nextMenuPhone" : "nextMenu", board);
            return r;
        }

        public static void Seed(string stage, string name, int score)
        {
            var o = new NCMB.NCMBObject("SpeedRunBoard_P");
            o["StageName"] = stage; o["PlayerName"] = name; o["Score"] = score;
            o.SaveAsync(e => Assert.Null(e));
        }

        /// <summary>Rank, name and time of a shown row (the 11th is the player's own).</summary>
        public Text[] Row(int i) => rows.GetChild(i + 1).GetComponentsInChildren<Text>();
        public string[] Names(int from, int n) => Enumerable.Range(from, n).Select(i => Row(i)[1].text).ToArray();
    }
}
