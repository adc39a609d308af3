using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DoorCameraTests : Scene
{
    GameObject cam, player; CameraFollow follow; Image overlay;
    readonly Level[] lv = new Level[2]; readonly Transform[] sp = new Transform[2];
    readonly Sprite arrow = new Sprite("arrow"), lockSpr = new Sprite("lock");

    // The main scene as the example builds it: camera, GameManagement, two levels (spawn two below the root,
    // bounds x ±20 round it, depth -10 / -15), the player; old: progressStorage and the older hero instead.
    void Build(bool old, Action more)
    {
        EngineLoop.Build(() =>
        {
            Make("Settings", null, typeof(Settings));
            overlay = Make("Overlay", null, typeof(Image)).GetComponent<Image>();
            cam = Make("CameraMain", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource), typeof(cameraStorage));
            cam.tag = "MainCamera";
            cam.GetComponent<Fader>().screenOverlay = overlay;
            follow = cam.GetComponent<CameraFollow>();
            follow.dampTime = 0.1f;
            cam.GetComponent<cameraStorage>().camFollow = follow;
            var gm = Make("GM", null, typeof(GameManagement), typeof(SoundManager), typeof(LevelControl)).GetComponent<GameManagement>();
            gm.cameraObj = cam;
            gm.GetComponent<LevelControl>().levels = lv;
            string[] names = { "levelpoliceStationFront", "levelPoliceStation" };
            for (int i = 0; i < 2; i++)
            {
                GameObject l = Make(names[i], null), ph = Make("Phase", l.transform);
                sp[i] = Make("Spawn", ph.transform).transform;
                l.transform.position = V(100 * i);
                lv[i] = l.AddComponent<Level>();
                lv[i].phases = new[] { ph };
                lv[i].musicClips = new AudioClip[0];
                lv[i].camSettings = new[] { new CamSetting { depth = -10 - 5 * i, camBoundry = new CamBoundry { xMin = 100 * i - 20, xMax = 100 * i + 20, yMin = -5, yMax = 5 } } };
            }
            gm.spawnPoint = sp[0];
            player = Make("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
            if (old)
            {
                var ps = Make("Progress", null, typeof(progressStorage)).GetComponent<progressStorage>();
                ps.spawnPoint = sp[0];
                ps.currentLevel = lv[0].gameObject;
                foreach (string n in new[] { "bananaGun", "accessories_1", "cuffs", "jetpackObj", "JetpackInc", "badge", "vest" }) Make(n, player.transform);
                var b = (BananaControl)player.AddComponent(typeof(BananaControl));
                b.JetpackInc = player.transform.Find("JetpackInc").gameObject;
                b.jetpackInicatorLight = player.AddComponent<SpriteRenderer>();
                b.stepLeft = b.stepRight = player.AddComponent<AudioSource>();
                b.groundCheck = b.groundCheck2 = player.transform;
                player.AddComponent<Animator>();
                var h = player.AddComponent<heroHealth>();
                h.badge = player.transform.Find("badge");
                h.vest = player.transform.Find("vest").gameObject;
            }
            else player.AddComponent<PlayerStatic>();
            player.tag = "Player";
            player.GetComponent<Rigidbody2D>().gravityScale = 0;
            follow.followObject = player.transform;
            more?.Invoke();
        });
        F();
    }

    static T Box<T>(Transform parent, float x, float y = 0) where T : Component
    {
        var go = Make(typeof(T).Name, parent, typeof(BoxCollider2D), typeof(T));
        go.transform.position = V(x, y);
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        return go.GetComponent<T>();
    }

    enterArea OldDoor(float x, float y, int to)
    {
        var d = Box<enterArea>(Phase(1 - to), x, y);
        d.GetComponent<BoxCollider2D>().size = new Vector2(4, 2);
        d.indicator = Make("Ind", d.transform, typeof(SpriteRenderer));
        d.sprArrow = arrow; d.sprLock = lockSpr; d.doorClips = new AudioClip[0];
        d.heroNextSpawnPoint = sp[to]; d.nextLevelObject = lv[to].gameObject; d.currentLevelObject = lv[1 - to].gameObject;
        return d;
    }

    static Vector3 V(float x, float y = 0) { return new Vector3(x, y, 0); }
    static void F(int n = 1) { EngineLoop.Frames(n); }
    static void Up(bool held) { Input.SetAxis("Vertical", held ? 1 : 0); }
    Transform Phase(int i) { return sp[i].parent; }
    Vector3 At { get { return player.transform.position; } set { player.transform.position = value; } }

    void On(int i, GameObject current)
    {
        Assert.True(lv[i].gameObject.activeSelf);
        Assert.False(lv[1 - i].gameObject.activeSelf);
        Assert.Same(lv[i].gameObject, current);
    }

    [Fact]
    public void J11_UpInADoorTakesThePlayerToTheOtherLevelAndTheCooldownHoldsTheWayBack()
    {
        Build(false, () =>
        {
            var a = Box<Doorway>(Phase(0), 0); a.spawnPoint = sp[1]; a.doorSound = new AudioClip("Door");
            Box<Doorway>(Phase(1), 100).spawnPoint = sp[0];
        });
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0.5f, 0);
        Up(true);
        F();
        Assert.Equal(sp[1].position, At);
        On(1, GameManagement.GM.currentLevel);
        Assert.Equal(new Vector2(100, 0), (Vector2)cam.transform.position);
        Assert.True(overlay.gameObject.activeSelf);
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        Assert.NotNull(GameObject.Find("TempAudio"));
        F(90);
        Assert.Equal(sp[1].position, At);
        F(15);
        Assert.Equal(sp[0].position, At);
        On(0, GameManagement.GM.currentLevel);
    }

    [Fact]
    public void LockedDoorDoesNothingAndASameLevelDoorOnlyMovesThePlayer()
    {
        Transform to = null; Doorway same = null;
        Build(false, () =>
        {
            var l = Box<Doorway>(Phase(0), 0); l.spawnPoint = sp[1]; l.locked = true;
            to = Make("To", Phase(0)).transform; to.position = V(15);
            same = Box<Doorway>(Phase(0), 8); same.spawnPoint = to; same.transferOnSameLevel = true;
        });
        Up(true);
        F(3);
        Assert.Equal(sp[0].position, At);
        At = same.transform.position;
        F(2);
        Assert.Equal(to.position, At);
        On(0, GameManagement.GM.currentLevel);
    }

    [Fact]
    public void DoorIndicatorShowsArrowOrLockWhileInsideAndHidesOnLeavingOrEnable()
    {
        DoorIndicator d = null; SpriteRenderer ind = null;
        Build(false, () =>
        {
            d = Box<DoorIndicator>(Phase(0), 0); d.spawnPoint = sp[1]; d.indicatorSprite = arrow; d.lockSprite = lockSpr;
            ind = Make("Ind", d.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            d.indicator = ind.gameObject;
            ind.gameObject.SetActive(false);
        });
        F();
        Assert.True(ind.gameObject.activeSelf);
        Assert.Same(arrow, ind.sprite);
        d.locked = true;
        At = V(10);
        F();
        Assert.False(ind.gameObject.activeSelf);
        At = V(0);
        F(2);
        Assert.Same(lockSpr, ind.sprite);
        Assert.True(ind.gameObject.activeSelf);
        lv[0].gameObject.SetActive(false);
        lv[0].gameObject.SetActive(true);
        Assert.False(ind.gameObject.activeSelf);
    }

    [Fact]
    public void ZoneEndTakesTheCarAndTheOldEdgeThePlayerToTheOtherLevel()
    {
        GameObject car = null; nextLevel edge = null;
        Build(false, () =>
        {
            var z = Box<ZoneEnd>(Phase(0), 10);
            typeof(ZoneChange).GetField("nextSpawnPoint", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(z, sp[1]);
            edge = Box<nextLevel>(Phase(1), 110);
            edge.heroNextSpawnPoint = sp[0]; edge.nextLevelObject = lv[0].gameObject; edge.currentLevelObject = lv[1].gameObject;
            car = Make("Car", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
            car.tag = "Car";
            car.GetComponent<Rigidbody2D>().gravityScale = 0;
            car.transform.position = V(-10);
        });
        car.transform.position = V(10);
        F();
        Assert.Equal(sp[1].position, car.transform.position);
        On(1, GameManagement.GM.currentLevel);
        At = edge.transform.position;
        F();
        Assert.Equal(sp[0].position, At);
        On(0, GameManagement.GM.currentLevel);
    }

    [Fact]
    public void J11_OldDoorTakesTheHeroThroughOnceItsDoorWaitIsOver()
    {
        enterArea a = null; Transform to = null;
        Build(true, () =>
        {
            a = OldDoor(0, 1, 1); a.doorClips = new[] { new AudioClip("door") };
            to = Make("To", Phase(1)).transform; to.position = V(110);
            var b = OldDoor(100, 0, 0); b.heroNextSpawnPoint = to; b.nextLevelObject = null;
        });
        F();
        Assert.True(a.indicator.activeSelf);
        Assert.Same(arrow, a.indicator.GetComponent<SpriteRenderer>().sprite);
        Up(true);
        F(20);
        Assert.Equal(V(0, 1), At);
        F(90);
        Assert.Equal(sp[1].position, At);
        On(1, progressStorage.progress.currentLevel);
        Assert.True(player.GetComponent<BananaControl>().doorWait);
        Assert.True(player.GetComponent<heroHealth>().hurt);
        Assert.NotNull(GameObject.Find("One shot audio"));
        F(80);
        Assert.Equal(sp[1].position, At);
        F(20);
        Assert.Equal(to.position, At);
        On(1, progressStorage.progress.currentLevel);
    }

    [Fact]
    public void OldDoorIgnoresUpWhenLockedWhileTheHeroIsDeadOrACarIsInIt()
    {
        enterArea a = null; GameObject car = null;
        Build(true, () =>
        {
            a = OldDoor(0, 1, 1); a.locked = true;
            car = Make("Car", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
            car.tag = "Car";
            car.GetComponent<Rigidbody2D>().gravityScale = 0;
            car.transform.position = V(-10, 1);
        });
        F(110);
        Up(true);
        F(3);
        Assert.Same(lockSpr, a.indicator.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(V(0, 1), At);
        a.locked = false;
        var hh = player.GetComponent<heroHealth>();
        hh.hp = 0;
        Up(false);
        F();
        Up(true);
        F(3);
        Assert.True(hh.dead);
        Assert.False(a.indicator.activeSelf);
        Assert.Equal(V(0, 1), At);
        Up(false);
        F(250); // respawn after 2.5 s, then the door wait of the re-enabled control
        car.transform.position = V(1.8f, 1);
        F(2);
        Up(true);
        F(3);
        Assert.Equal(V(0, 1), At);
        car.transform.position = V(-10, 1);
        F(3);
        Assert.Equal(sp[1].position, At);
    }

    [Fact]
    public void TransferNeedsUpHeldOnEntryAndTheGraceTimeOver()
    {
        transferCharacter t = null;
        Build(true, () =>
        {
            t = Box<transferCharacter>(Phase(0), 5, 1);
            t.transferPoint = Make("To", Phase(0)).transform;
            t.transferPoint.position = V(9, 1);
        });
        F(60);
        At = V(5, 1);
        F();
        Up(true);
        F(2);
        Assert.Equal(V(5, 1), At);
        At = V(0, 1); F(); At = V(5, 1); F();
        Assert.Equal(V(9, 1), At);
        At = V(0, 1); F(); At = V(5, 1); F();
        Assert.Equal(V(5, 1), At);
    }
}
