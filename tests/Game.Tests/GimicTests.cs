using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Xunit;
using static GimicSet;
using static PlaySet;

public class MissionTests
{
    [Fact]
    public void TimeAttackClearsAtTheGoalAndKillsWhenTimeRunsOut_EveryCoinClears()
    {
        TestGame.Fresh();
        Prefab("MissionParts", p =>
        {
            Child(p.transform, "Bar"); Add<Text>(p.transform, "Effect");
            Add<Image>(Child(p.transform, "Clock").transform, "Hand"); Add<Text>(p.transform, "Time");
        });
        var player = PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            var attack = Add<MissonTimeAttack>(w, "TimeAttack").Set("missionTime", 2f).Set("parts", Resources.Load("MissionParts"));
            attack.Set("cameraTarget", Add<MissionTimeNode>(w, "Goal").transform);
            var box = Child(w, "Coins");
            for (int i = 0; i < 3; i++) Add<Mission8coinsNode>(box.transform, "Coin" + i);
            Add<Mission8coins>(w, "Coins8").Set("coinBox", box).Set("parts", Resources.Load("MissionParts")).Set("cameraTarget", box.transform);
        });
        player.gameObject.tag = "Player";
        var root = Child(null, "MissionBoard");
        var name = Add<Text>(root.transform, "Name");
        var board = root.AddComponent<MissionBoard>().Set("allBox", Child(root.transform, "All").GetComponent<RectTransform>())
            .Set("freeBox", Add<CanvasGroup>(root.transform, "Free")).Set("nameTextBox", Child(root.transform, "NameBox").GetComponent<RectTransform>())
            .Set("missionNameText", name).Set("canvasGroup", root.AddComponent<CanvasGroup>());
        EngineLoop.Step();

        Touched(Live<MissonTimeAttack>("TimeAttack"));
        Assert.Equal(PlayerUpdate.STATE.STOP, player.State);
        EngineLoop.Step();
        Assert.Equal("2秒以内にゴールまでたどり着け", name.text);
        EngineLoop.Run(300);
        Assert.Equal(PlayerUpdate.STATE.STOP, player.State);   // 5 s on the goal first
        Assert.True(EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 600));
        Assert.True(EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.DEATH, 200));   // time ran out
        Assert.Equal(MissionBoard.State.NOT_RUN, board.state);
        EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 600);

        Touched(Live<MissonTimeAttack>("TimeAttack"));
        EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 600);
        EngineLoop.Run(30);
        Touched(Live<MissionTimeNode>("Goal"));
        Assert.Equal("ミッション　クリア！", name.text);
        TestGame.Press(KeyCode.Escape);
        PauseManager.Instance.changePause(false);
        Assert.False(EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.DEATH, 300));   // the cleared timer stays stopped
        Assert.Equal(PlayerUpdate.STATE.NORMAL, player.State);

        for (int round = 0; round < 2; round++)   // the coins count again in a second round
        {
            Touched(Live<Mission8coins>("Coins8"));
            EngineLoop.Step();
            Assert.Equal("3枚コイン集めろ", name.text);
            EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 600);
            foreach (var coin in Live<Transform>("Coins").GetComponentsInChildren<Mission8coinsNode>()) Touched(coin);
            Assert.Equal("ミッション　クリア！", name.text);
            EngineLoop.Run(300);
        }
        Assert.Empty(EngineLoop.errors);
    }
}

public class BossTests
{
    [Fact]
    public void LauncherStartsTheRouletteWhosePartsKillOtherColoursAndTwoStarHitsBeatIt()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            var boss = Child(w, "Boss").AddComponent<BossRoulette>();
            var star = Child(w, "Star");
            star.SetActive(false);
            star.AddComponent<BossStar>().Set("zank", Trail(star.transform)).Set("image", star.AddComponent<Image>()).Set("coll", star.AddComponent<CircleCollider2D>());
            var roulettes = Enumerable.Range(0, 3).Select(i =>
            {
                var node = Child(boss.transform, "Roulette" + i);
                var parts = Enumerable.Range(0, 16).Select(x =>
                {
                    var part = Enemy<RouletteParts>(node.transform, "Part" + x);
                    return part.Set("partImage", part.gameObject.AddComponent<Image>());
                }).ToArray();
                return node.AddComponent<BossRouletteNode>().Set("parts", parts).Set("canvasGroup", node.AddComponent<CanvasGroup>());
            }).ToArray();
            boss.Set("mainObject", Child(boss.transform, "BossBody")).Set("starMasterObj", star.GetComponent<BossStar>())
                .Set("mainSprite", boss.gameObject.AddComponent<CanvasGroup>()).Set("dummy", Child(boss.transform, "Dummy"))
                .Set("table", Circle("Arena", new Vector2(0, -400), 300)).Set("roulettes", roulettes);
            var launcher = Child(w, "Launcher");
            launcher.AddComponent<BossLauncher>().Set("bossObject", boss).Set("launcherColl", launcher.AddComponent<BoxCollider2D>());
        });
        var main = Live<Transform>("BossBody").gameObject;
        Touched(Live<BossLauncher>("Launcher"));
        Assert.True(main.activeSelf);
        EngineLoop.Run(60);
        var parts = Live<Transform>("Boss").GetComponentsInChildren<RouletteParts>();
        Assert.Contains(parts, p => p.getUnitColor() == PlayerUpdate.UNIT_COLOR.COLOR_A);
        var other = parts.First(p => p.getUnitColor() == PlayerUpdate.UNIT_COLOR.COLOR_B);

        var star = BootScenes.Get<BossStar[]>(Live<BossRoulette>("Boss"), "starObj")[0];   // the star that the boss puts
        for (int hit = 0; hit < 2; hit++)
        {
            Assert.True(star.GetComponent<Collider2D>().enabled);
            Touched(star);
            EngineLoop.Run(110);
            if (hit > 0) continue;
            EngineLoop.Run(160);   // the hit restarts the attack: the old one shoots no part while the new one turns
            Assert.All(Live<BossRouletteNode>("Roulette2").getParts(), p => Assert.Equal(0f, p.R));
        }
        Assert.False(main.activeSelf);   // beaten

        Touch(parts.First(p => p.getUnitColor() == PlayerUpdate.UNIT_COLOR.COLOR_A));
        Assert.Equal(PlayerUpdate.STATE.NORMAL, player.State);
        Touch(other);
        Assert.Equal(PlayerUpdate.STATE.DEATH, player.State);
        Assert.Empty(EngineLoop.errors);
    }
}

public class EnemyTests
{
    [Fact]
    public void EnemyCallSpawnsEachTypeInItsColour_EnemiesMove_AHitDefeatsOne()
    {
        TestGame.Fresh();
        PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            foreach (EnemyCall.Type t in System.Enum.GetValues(typeof(EnemyCall.Type)))
                Prefab("prefabs/Enemy/" + t, go =>
                {
                    go.layer = LayerMask.NameToLayer("Enemy");
                    go.AddComponent<CircleCollider2D>();
                    var image = go.AddComponent<Image>();
                    var enemy = t == EnemyCall.Type.Urchine1 ? go.AddComponent<EnemyUrchine1>()
                        : t == EnemyCall.Type.Urchine2 ? go.AddComponent<EnemyUrchine2>().Set("anime", go.AddComponent<Animator>())
                        : t == EnemyCall.Type.Flower ? go.AddComponent<EnemyFlower>().Set("enemyParts", new EnemyBase[0])
                            .Set("leftArm", Child(go.transform, "L").transform).Set("rightArm", Child(go.transform, "R").transform)
                        : t == EnemyCall.Type.Painter ? go.AddComponent<EnemyPainter>().Set("lineRunner", Add<LineRunner>(go.transform, "Brush"))
                        : go.AddComponent<EnemyBase>();
                    enemy.Set("baseImage", new[] { image });
                });
            var i = 0;
            foreach (EnemyCall.Type t in System.Enum.GetValues(typeof(EnemyCall.Type)))
                Add<EnemyCall>(w, "Call" + t).Set("type", t).Set("unitColor", (PlayerUpdate.UNIT_COLOR)(i++ % 3))
                    .Set("baseCircle", Circle("Floor" + t, new Vector2(400 * i, 400), 100, PlayerUpdate.UNIT_COLOR.WHITE, 6));
            Enemy<EnemyCircle>(w, "EnemyCircle").Set("circleColor", PlayerUpdate.UNIT_COLOR.COLOR_B).Set("thisCircle", Circle("Ring", new Vector2(0, 800)));
            var track = Circle("Track", new Vector2(0, -800));
            Add<EnemyLeray>(w, "Leray").Set("table", track).Set("enemyA", Add<LineRunner>(w, "RunnerA")).Set("enemyB", Add<LineRunner>(w, "RunnerB"));
        });
        EngineLoop.Run(2);
        foreach (var call in MainScStart.Instance.WorldObject.GetComponentsInChildren<EnemyCall>())
        {
            var enemy = call.GetComponentInChildren<EnemyBase>();
            Assert.Equal(BootScenes.Get<PlayerUpdate.UNIT_COLOR>(call, "unitColor"), enemy.getUnitColor());
            Assert.Equal(PlayerBody.getUnitColor(enemy.getUnitColor()), enemy.GetComponent<Image>().color);
        }
        Assert.Equal((Color32)PlayerBody.getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_B), Live<PolygonTable>("Ring").vectorLine.GetColor(0));

        var arm = Live<RectTransform>("R");
        var floor = Live<PolygonTable>("FloorPainter");
        var runner = Live<Transform>("RunnerA");
        var urchin = Live<EnemyCall>("CallUrchine2");
        var (armSize, painted, runnerAt) = (arm.sizeDelta, floor.IntervalMax, runner.position);
        urchin.transform.position += new Vector3(1, 0, 0);
        EngineLoop.Step();
        Assert.Equal("close", urchin.GetComponentInChildren<Animator>().currentState);
        EngineLoop.Run(2);
        Assert.NotEqual(armSize, arm.sizeDelta);
        Assert.True(floor.IntervalMax > painted);
        Assert.NotEqual(runnerAt, runner.position);

        var fox = Live<EnemyCall>("CallFox").GetComponentInChildren<EnemyBase>();
        fox.hit();
        EngineLoop.Run(10);
        Assert.False(fox.GetComponent<Collider2D>().enabled);
        Assert.Equal(Vector3.zero, fox.transform.localScale);
        Assert.Empty(EngineLoop.errors);
    }
}

public class AreaTests
{
    [Fact]
    public void AreasAwayFromTheCameraSleepWithTheirCirclesAndTheActivatorsGimmicksAndEnemies()
    {
        TestGame.Fresh();
        PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            var area = Add<AreaObject>(w, "Area");
            area.transform.localPosition = new Vector2(5000, 0);
            area.Set("forcusObj", area.GetComponent<RectTransform>());
            var ring = Circle("FarRing", Vector2.zero);
            ring.transform.SetParent(area.transform, false);
            w.GetComponent<WorldObject>().Set("areaObjects", new[] { area });
            Add<ObjectActivator>(w, "Activator").Set("switchCircle", new[] { ring })
                .Set("gimics", new[] { Add<GimicBase>(w, "FarGimic") }).Set("enemyes", new[] { Add<EnemyBase>(w, "FarEnemy") });
        });
        var area = MainScStart.Instance.WorldObject.getAreaObjects()[0];
        var activator = Live<ObjectActivator>("Activator");
        var (ring, gimic, enemy) = (area.circles[0], BootScenes.Get<GimicBase[]>(activator, "gimics")[0], BootScenes.Get<EnemyBase[]>(activator, "enemyes")[0]);
        EngineLoop.Run(3);
        Assert.False(area.gameObject.activeSelf);
        Assert.False(ring.coll.enabled);
        foreach (var near in new[] { true, false, true })
        {
            var at = near ? ring.transform.position : Vector3.zero;
            GameCamera.Instance.setFixCamera(at);
            GameCamera.Instance.forceSetPosition(at);
            EngineLoop.Run(3);
            Assert.Equal(near, area.gameObject.activeSelf);
            Assert.Equal(near, ring.coll.enabled);
            Assert.Equal(near, gimic.gameObject.activeSelf);
            Assert.Equal(near, enemy.gameObject.activeSelf);
        }
        Assert.Empty(EngineLoop.errors);
    }
}

public class ShotTests
{
    [Fact]
    public void CanonFiresAShellWithXThatRidesTheCircleItHits()
    {
        TestGame.Fresh();
        PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            Prefab("prefabs/Gimic/CanonCell", go => go.AddComponent<PlayerCells>().Set("mainImage", go.AddComponent<Image>()).Set("coll", go.AddComponent<CircleCollider2D>()));
            On<GimicCanon>(Circle("Canon", new Vector2(0, 300)));
            Circle("Target", new Vector2(0, 600));
        });
        Touch(Live<PolygonTable>("Canon"));
        EngineLoop.Step();
        TestGame.Press(KeyCode.C);
        var shell = Live<PlayerCells>("CanonCell(Clone)");
        EngineLoop.Step();
        EngineLoop.Send(shell.gameObject, "OnTriggerEnter2D", Live<PolygonTable>("Target").coll);
        Assert.Same(Live<PolygonTable>("Target"), shell.getRideObj());
        var at = shell.circlePos.x;
        EngineLoop.Run(3);
        Assert.NotEqual(at, shell.circlePos.x);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ChargedShotHomesOnAnEnemyInRangeAndHitsIt_Cells3FallsBackToTheLine()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            var cell = Child(w, "Cell");
            cell.SetActive(false);
            cell.AddComponent<Image>();
            cell.AddComponent<CircleCollider2D>();
            var scorp = Add<PlayerCell2Scorp>(cell.transform, "Scorp");
            cell.AddComponent<PlayerCells2>().Set("zank", Trail(cell.transform)).Set("hitParticle", cell.AddComponent<ParticleSystem>())
                .Set("cellScorp", scorp.Set("coll", scorp.gameObject.AddComponent<CircleCollider2D>()));
            var cell3 = Add<PlayerCells3>(w, "Cell3");
            cell3.gameObject.AddComponent<Image>();
            Add<ShootManager>(w, "Shoot").Set("cellBox", Child(w, "Cells").transform).Set("cellBase2", cell.GetComponent<PlayerCells2>())
                .Set("cell3", cell3.Set("zank", Trail(cell3.transform)));
            Enemy<EnemyBase>(w, "Enemy").transform.localPosition = new Vector2(100, 300);
        });
        EngineLoop.Step();
        var (shoot, enemy) = (Live<ShootManager>("Shoot"), Live<EnemyBase>("Enemy"));
        shoot.charge();
        EngineLoop.Run(3);
        shoot.fire();
        var shot = player.getRideObj().GetComponentInChildren<PlayerCells2>();   // the shot leaves the box for the circle
        EngineLoop.Send(shot.GetComponentInChildren<PlayerCell2Scorp>().gameObject, "OnTriggerStay2D", enemy.GetComponent<Collider2D>());
        PauseManager.Instance.changePause(true);
        var at = shot.transform.position;
        EngineLoop.Run(3);
        Assert.Equal(at, shot.transform.position);   // a pause holds the shot
        PauseManager.Instance.changePause(false);
        var far = Vector2.Distance(shot.transform.position, enemy.transform.position);
        EngineLoop.Run(3);
        Assert.True(Vector2.Distance(shot.transform.position, enemy.transform.position) < far);
        EngineLoop.Send(shot.gameObject, "OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
        EngineLoop.Run(10);
        Assert.False(enemy.GetComponent<Collider2D>().enabled);
        Assert.Equal(Vector3.zero, enemy.transform.localScale);
        for (int i = 0; i < 6; i++) { shoot.charge(); shoot.fire(); }   // the same cell shoots again
        Assert.Null(shot.rockOnObj);

        var cell3 = Live<PlayerCells3>("Cell3");
        player.jump(16.7f);
        EngineLoop.Run(10);
        cell3.run();
        Assert.True(cell3.GetComponent<Image>().enabled);
        EngineLoop.Run(10);
        Assert.False(cell3.GetComponent<Image>().enabled);
        Assert.Equal((Vector3)player.getRideObj().getLineRect(cell3.circlePos.x), cell3.transform.localPosition);
        Assert.Empty(EngineLoop.errors);
    }
}

public class WarpFanArrowTests
{
    [Fact]
    public void WarpSendsToThePairedCircle_FanSetsGravityAndSpeed_ArrowTurnsThePlayer_SpinSwitchTurnsByColour()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            Prefab("prefabs/Gimic/Propera", go => Child(go.transform, "Blade"));
            Prefab("prefabs/Gimic/Reverse", go =>
            {
                go.AddComponent<Image>();
                var spinner = Circle("Spinner", Vector2.zero);
                spinner.transform.SetParent(go.transform, false);
            });
            Prefab("prefabs/Gimic/Reverse2", go => go.AddComponent<Image>());
            On<GimicPropera>(Circle("Fan", new Vector2(0, 300))).Set("power", 1f);
            On<GimicReverce>(Circle("Arrow", new Vector2(0, 600))).Set("walkRect", 1);
            On<GimicSpinSwitch>(Circle("Spin", new Vector2(0, 900))).Set("spinSpeed", 2f);
            var warps = new[] { "WarpA", "WarpB" }.Select((n, i) =>
            {
                var warp = Child(w, n);
                warp.layer = LayerMask.NameToLayer("Gimic");
                warp.AddComponent<CircleCollider2D>();
                return warp.AddComponent<GimicWarp>().Set("circle", Circle("Dest" + i, new Vector2(600 * i, -600)));
            }).ToArray();
            warps[0].Set("destinationObj", warps[1]);
            warps[1].Set("destinationObj", warps[0]);
        });
        Touch(Live<PolygonTable>("Fan"));
        EngineLoop.Run(3);
        Assert.Equal(1.2f, player.walkSpeed, 3);
        Assert.Equal(0.3f, player.getRideObj().Gravity, 3);

        Touch(Live<PolygonTable>("Arrow"));
        EngineLoop.Step();
        Assert.Equal(PlayerUpdate.MUKI.LEFT, player.Muki);

        var spin = Live<GimicSpinSwitch>("Spin").transform;
        var z = spin.eulerAngles.z;
        EngineLoop.Run(5);
        Assert.Equal(z + 10, spin.eulerAngles.z, 3);

        Touch(Live<GimicWarp>("WarpA"));
        Assert.Same(Live<PolygonTable>("Dest1"), player.getRideObj());
        Assert.True(EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 600));
        Assert.Empty(EngineLoop.errors);
    }
}

public class CoasterTests
{
    [Fact]
    public void CoasterTakesTheRiderFromItsStartWithNoJumpingOffAndItsEndKills()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            var go = Child(w, "Coaster");
            go.transform.localPosition = new Vector2(0, 300);
            var line = go.AddComponent<VectorObject2D>();
            line.vectorLine.points2.AddRange(new[] { Vector2.zero, new Vector2(100, 0), new Vector2(100, 100), new Vector2(0, 100), new Vector2(0, 200) });
            go.AddComponent<CoasterJabara>().Set("vectorObject", line).Set("startTable", Circle("CoastStart", new Vector2(0, 300))).verTexMax = 4;   // segments
        });
        Touch(Live<PolygonTable>("CoastStart"));
        EngineLoop.Step();
        Assert.Same(Live<CoasterJabara>("Coaster"), player.getRideObj());
        Input.SetAxis("Vertical", 1);
        TestGame.Press(KeyCode.Z);
        Assert.Equal(0, player.JumpCnt);
        Assert.True(EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.DEATH, 300));
        Assert.True(player.circlePos.x >= 3);
        Assert.Empty(EngineLoop.errors);
    }
}

public class HazardTests
{
    [Fact]
    public void HexagonRunsTheStepsOfHexaJson_LaserAndShadowRunnerKillOtherColours()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            Prefab("prefabs/Gimic/Laser", go =>
            {
                go.layer = LayerMask.NameToLayer("Enemy");
                go.AddComponent<BoxCollider2D>(); go.AddComponent<EnemyBase>(); go.AddComponent<Animator>(); go.AddComponent<RawImage>();
                for (int i = 0; i < 3; i++) Child(go.transform, "Part" + i);
            });
            Prefab("prefabs/Gimic/Dopple", go => go.AddComponent<GimicDoppleInter>().Set("image", go.AddComponent<Image>()).Set("coll", go.AddComponent<CircleCollider2D>()));
            Add<GimicLaser>(w, "Laser").Set("unitColor", PlayerUpdate.UNIT_COLOR.COLOR_B);
            On<GimicDopple>(Circle("Shadow", new Vector2(0, 300), 30)).Set("playerRideCircle", Circle("DoppleRide", new Vector2(0, 300)));
            On<GimicDopple>(Circle("Mirror", new Vector2(0, 900), 60)).Set("playerRideCircle", Circle("MirrorRide", new Vector2(0, 900), 80)).Set("reverce", true);
            Enemy<EnemyBase>(w, "Thorn");
            var hexa = Add<GimicHexagon>(w, "Hexa").Set("baseTable", Circle("HexaBase", new Vector2(0, -600))).Set("remainText", Add<Text>(w, "Remain"))
                .Set("before", Child(w, "Before")).Set("after", Child(w, "After"));
            for (int i = 0; i < 4; i++)
            {
                var wall = Circle("Wall" + i, Vector2.zero, 50, PlayerUpdate.UNIT_COLOR.WHITE, 6);
                wall.transform.SetParent(hexa.transform, false);
                wall.gameObject.AddComponent<EnemyBase>();
            }
        });
        Touch(Live<PolygonTable>("HexaBase"));
        EngineLoop.Step();
        Assert.Equal("7", Live<Text>("Remain").text);
        Assert.Equal("electronic_sky", PlaySet.Bgm.cueName);
        EngineLoop.Run(121);
        var wall1 = Live<PolygonTable>("Wall1");
        Assert.Equal(PlayerUpdate.UNIT_COLOR.COLOR_A, wall1.GetComponent<EnemyBase>().getUnitColor());
        Assert.InRange(wall1.BaseR, 2900, 3000);
        Touch(Live<EnemyBase>("Thorn"));
        Assert.True(EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 600));
        var after = BootScenes.Get<GameObject>(Live<GimicHexagon>("Hexa"), "after");
        Assert.True(EngineLoop.RunUntil(() => after.activeSelf, 1800));
        Assert.Equal("0", Live<Text>("Remain").text);

        Touch(Live<PolygonTable>("DoppleRide"));
        EngineLoop.Step();
        var shadow = Live<GimicDoppleInter>("Dopple(Clone)");
        Assert.True(shadow.mainImage.enabled);
        EngineLoop.Send(shadow.gameObject, "OnTriggerEnter2D", Live<EnemyBase>("Thorn").GetComponent<Collider2D>());
        Assert.Equal(PlayerUpdate.STATE.DEATH, player.State);
        Assert.True(EngineLoop.RunUntil(() => player.State == PlayerUpdate.STATE.NORMAL, 600));

        Touch(Live<PolygonTable>("MirrorRide"));
        EngineLoop.Run(3);
        Assert.True(Live<PolygonTable>("Mirror").GetComponentInChildren<GimicDoppleInter>().mainColl.enabled);   // it set off opposite the player

        Touch(Live<EnemyBase>("Laser(Clone)"));
        Assert.Equal(PlayerUpdate.STATE.DEATH, player.State);
        Assert.Empty(EngineLoop.errors);
    }
}

public class BlackPortalTests
{
    [Fact]
    public void FiveClearedWorldsOpenTheBlackPortalOnceAndSaveIt()
    {
        TestGame.Fresh();
        PlaySet.Start(WorldObject.World.Center, -1, w =>
        {
            foreach (var cleared in new[] { WorldObject.World.Blue, WorldObject.World.Green, WorldObject.World.Sky, WorldObject.World.Purple, WorldObject.World.Yellow })
                SaveDataManager.Instance.getWorld(cleared).worldCleared = true;
            Prefab("particles/Warp_Hall", go =>
            {
                Child(go.transform, "Hall").AddComponent<ParticleSystem>().gameObject.AddComponent<Renderer>();
                Child(go.transform, "Glow").AddComponent<Renderer>();
            });
            var portal = On<GimicWorldChange>(Circle("Portal", new Vector2(0, 300))).Set("worldColor", WorldObject.World.Black);
            var unlock = Child(w, "Unlock");
            unlock.SetActive(false);
            Add<CenterCircle>(w, "Center").Set("blackEvent", unlock.AddComponent<BlackUnlockEvent>().Set("gimicWorld", portal));
        });
        var portal = Live<GimicWorldChange>("Portal");
        Assert.False(portal.enabled);
        Touched(Live<BlackUnlockEvent>("Unlock"));
        Assert.True(EngineLoop.RunUntil(() => SaveDataManager.Instance.getGameData().blackPortalOpened, 3000));
        Assert.True(portal.enabled);
        Assert.Equal("home", PlaySet.Bgm.cueName);
        Assert.False(PauseManager.Instance.getNowPause());
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        Assert.True(SaveDataManager.Instance.getGameData().blackPortalOpened);
    }
}

public class FriendTests
{
    [Fact]
    public void RescuedFriendSwapsColoursWithThePlayerAndTheSwapIsSaved()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            SaveDataManager.Instance.getWorld(WorldObject.World.Green).worldCleared = true;
            Prefab("prefabs/Gimic/FoundChara", go =>
            {
                go.AddComponent<Animator>();
                Add<Image>(go.transform, "Chara");
            });
            On<GimicFoundChara>(Circle("Friend", new Vector2(0, 300))).Set("unitColor", PlayerUpdate.UNIT_COLOR.GREEN);
        });
        var colorA = SaveDataManager.Instance.getGameData().getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_A);
        Touch(Live<PolygonTable>("Friend"));
        EngineLoop.Step();
        Assert.Equal("talk", Live<Animator>("FoundChara(Clone)").currentState);
        TestGame.Press(KeyCode.C);
        EngineLoop.Run(60);
        Assert.Equal(PlayerUpdate.UNIT_COLOR.GREEN, SaveDataManager.Instance.getGameData().getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_A));
        Assert.Equal(PlayerBody.getUnitColor(PlayerUpdate.UNIT_COLOR.GREEN), Live<Image>("Main").color);
        Assert.Equal(PlayerBody.getUnitColor(colorA), Live<Image>("Chara").color);
        Assert.Empty(EngineLoop.errors);
        TestGame.Restart();
        Assert.Equal(PlayerUpdate.UNIT_COLOR.GREEN, SaveDataManager.Instance.getGameData().getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_A));
    }
}

public class MovingCircleTests
{
    [Fact]
    public void CirclesSlideSpinGrowShrinkStepAndDrawAsTheGameDrivesThem()
    {
        TestGame.Fresh();
        var player = PlaySet.Start(WorldObject.World.Blue, -1, w =>
        {
            SaveDataManager.Instance.getGameData().gameProgress = SaveDataManager.GameProgress.FIRST_FRIEND;   // colour change on
            Prefab("prefabs/Gimic/MultiLine", go => go.AddComponent<VectorObject2D>());
            Prefab("prefabs/Gimic/SwitchSpin", go => { for (int i = 0; i < 4; i++) Add<Image>(go.transform, "Hang" + i); });
            On<MoveCircle>(Circle("Slider", new Vector2(0, 300))).Set("goalPosition", new Vector2(300, 0));
            On<CircleScaleA>(Circle("Grower", new Vector2(0, 600))).Set("startSize", 50).Set("endSize", 100);
            Add<GimicTrip>(w, "Trip").Set("poses", new[] { Vector3.zero, new Vector3(100, 0, 0) }).Set("speed", 10);
            Add<GimicTripSpin>(w, "TripSpin").Set("poses", new[] { Vector3.zero, new Vector3(0, 0, 90) }).Set("speed", 10)
                .transform.localPosition = new Vector3(300, -300, 0);   // away from the origin: it turns in the screen's plane only
            On<GimicTripSize>(Circle("Pulse", new Vector2(0, 900))).Set("minSize", 50).Set("maxSize", 110);
            Add<GimicSpin>(w, "Spin").Set("speed", 3f);
            On<GimicExpro>(Circle("Bloom", new Vector2(300, 600))).Set("rideTable", Circle("BloomSwitch", new Vector2(300, 300)));
            var runLine = Circle("RunLine", new Vector2(600, 300)).Set("interMax", 0f);
            On<GimicRunLine>(runLine).Set("defaultFlag", false).Set("table", new[] { runLine });
            var toggles = new[] { 0, 1, 2 }.Select(i => Circle("Toggle" + i, new Vector2(900, 300 * i))).ToArray();
            Add<GimicToggles>(w, "Toggles").Set("tables", toggles).Set("poses", Enumerable.Range(0, 5).Select(i => new Vector2(900, 300 * i)).ToArray());
            var tape = On<GimicRideTape>(Circle("Tape", new Vector2(1200, 300)).Set("interMax", 6f));
            Add<GimicRideTapeSwitch>(w, "TapeSwitch").Set("rideCircles", new[] { tape })
                .Set("goCircle", Circle("TapeGo", new Vector2(1200, 0))).Set("backCircle", Circle("TapeBack", new Vector2(1200, 600)));
            On<GimicAnt>(Circle("Egg", new Vector2(1500, 0), 200));
            var seat = Add<GimicSwitchSpinNode>(w, "Seat").Set("spinIndex", new[] { 0f, 90f });
            On<GimicSwitchSpin>(Circle("Wheel", new Vector2(1500, 600))).Set("spinObjs", new[] { seat });
        });
        var slider = Live<PolygonTable>("Slider").transform;
        var goal = slider.localPosition.x;
        var moving = new Transform[] { Live<Transform>("Trip"), Live<Transform>("TripSpin"), Live<Transform>("Spin") };
        var before = moving.Select(t => t.localPosition + t.localEulerAngles).ToArray();
        var pulse = Live<PolygonTable>("Pulse").BaseR;
        TestGame.Press(KeyCode.X);   // colour B: the slider slides back a step a frame
        EngineLoop.Step();
        Assert.InRange(goal - slider.localPosition.x, 10f, 20f);
        Assert.All(moving.Zip(before), m => Assert.NotEqual(m.Second, m.First.localPosition + m.First.localEulerAngles));
        Assert.Equal((0f, 0f), (moving[1].eulerAngles.x, moving[1].eulerAngles.y));
        Assert.NotEqual(pulse, Live<PolygonTable>("Pulse").BaseR);

        foreach (var ride in new[] { "Grower", "BloomSwitch", "RunLine", "Toggle2", "TapeGo", "Tape" })
        {
            Touch(Live<PolygonTable>(ride));
            EngineLoop.Run(40);
        }
        Assert.Equal(100f, Live<PolygonTable>("Grower").BaseR);
        Assert.Equal(50f, Live<PolygonTable>("Bloom").BaseR);
        Assert.Equal(12f, Live<PolygonTable>("RunLine").IntervalMax, 1);
        Assert.Equal(new Vector3(900, 900, 0), Live<PolygonTable>("Toggle0").transform.localPosition);
        Assert.Equal("spin", PlaySet.Se.cueName);
        Assert.NotEqual(0f, Live<GimicRideTape>("Tape").transform.localEulerAngles.z);
        Assert.Equal(12f, Live<PolygonTable>("Tape").IntervalMax, 1);

        var egg = Live<PolygonTable>("Egg");
        Touch(egg);
        EngineLoop.Step();
        TestGame.Press(KeyCode.Z);
        EngineLoop.Run(5);
        Assert.True(egg.BaseR < 200);

        Touch(Live<PolygonTable>("Wheel"));
        EngineLoop.Step();
        TestGame.Press(KeyCode.X);
        EngineLoop.Run(45);
        Assert.Equal(90f, Live<Transform>("Seat").localEulerAngles.z, 1);
        Assert.Empty(EngineLoop.errors);
    }
}
