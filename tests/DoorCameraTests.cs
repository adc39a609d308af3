using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DoorCameraTests : Scene
{
    GameObject cam, player; CameraFollow follow; Image overlay;
    readonly Level[] lv = new Level[2]; readonly Transform[] sp = new Transform[2];
    Sprite arrow = new Sprite("arrow"), lockSpr = new Sprite("lock");

    // The main scene as the example builds it: camera, GameManagement, two levels (spawn two below the level
    // root, bounds x ±20 and depth -10/-15 round each), then the player; old = the older hero and progressStorage.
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
            cam.GetComponent<cameraStorage>().camFollow = follow;
            var gm = Make("GM", null, typeof(GameManagement), typeof(SoundManager), typeof(LevelControl)).GetComponent<GameManagement>();
            gm.cameraObj = cam;
            gm.GetComponent<LevelControl>().levels = lv;
            string[] names = { "levelpoliceStationFront", "levelPoliceStation" };
            for (int i = 0; i < 2; i++)
            {
                GameObject l = Make(names[i], null), ph = Make("Phase", l.transform);
                sp[i] = Make("Spawn", ph.transform).transform;
                l.transform.position = new Vector3(100 * i, 0, 0);
                lv[i] = l.AddComponent<Level>();
                lv[i].phases = new[] { ph };
                lv[i].musicClips = new AudioClip[0];
                lv[i].camSettings = new[] { new CamSetting { depth = -10 - 5 * i, camBoundry = new CamBoundry { xMin = 100 * i - 20, xMax = 100 * i + 20, yMin = -5, yMax = 5 } } };
            }
            gm.spawnPoint = sp[0];
            if (old)
            {
                var ps = Make("Progress", null, typeof(progressStorage)).GetComponent<progressStorage>();
                ps.spawnPoint = sp[0];
                ps.currentLevel = lv[0].gameObject;
                player = Make("Hero", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(BananaControl), typeof(heroHealth));
                foreach (string n in new[] { "bananaGun", "accessories_1", "cuffs", "jetpackObj", "JetpackInc", "badge", "vest" }) Make(n, player.transform);
                var b = player.GetComponent<BananaControl>();
                b.JetpackInc = player.transform.Find("JetpackInc").gameObject;
                b.jetpackInicatorLight = player.GetComponent<SpriteRenderer>();
                b.stepLeft = b.stepRight = player.GetComponent<AudioSource>();
                b.groundCheck = b.groundCheck2 = player.transform;
                var h = player.GetComponent<heroHealth>();
                h.badge = player.transform.Find("badge");
                h.vest = player.transform.Find("vest").gameObject;
            }
            else player = Make("Player", null, typeof(PlayerStatic), typeof(Rigidbody2D), typeof(BoxCollider2D));
            player.tag = "Player";
            player.GetComponent<Rigidbody2D>().gravityScale = 0;
            follow.followObject = player.transform;
            more?.Invoke();
        });
        EngineLoop.Frame();
    }

    static T Box<T>(Transform parent, float x, float y = 0) where T : Component
    {
        var go = Make(typeof(T).Name, parent, typeof(BoxCollider2D), typeof(T));
        go.transform.position = new Vector3(x, y, 0);
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        return go.GetComponent<T>();
    }

    Transform Phase(int i) { return sp[i].parent; }
    Vector3 At { get { return player.transform.position; } set { player.transform.position = value; } }
    static void Up(bool held) { Input.SetAxis("Vertical", held ? 1 : 0); }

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
        EngineLoop.Frame();
        Assert.Equal(sp[1].position, At);
        Assert.True(lv[1].gameObject.activeSelf);
        Assert.False(lv[0].gameObject.activeSelf);
        Assert.Same(lv[1].gameObject, GameManagement.GM.currentLevel);
        Assert.Equal(new Vector2(100, 0), (Vector2)cam.transform.position);
        Assert.True(overlay.gameObject.activeSelf);
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        Assert.NotNull(GameObject.Find("TempAudio"));
        Assert.True(PlayerStatic.pStat.doorCD);
        EngineLoop.Frames(90);
        Assert.Equal(sp[1].position, At);
        EngineLoop.Frames(15);
        Assert.Equal(sp[0].position, At);
        Assert.Same(lv[0].gameObject, GameManagement.GM.currentLevel);
    }

    [Fact]
    public void LockedDoorDoesNothingAndASameLevelDoorOnlyMovesThePlayer()
    {
        Transform to = null; Doorway same = null;
        Build(false, () =>
        {
            var l = Box<Doorway>(Phase(0), 0); l.spawnPoint = sp[1]; l.locked = true;
            to = Make("To", Phase(0)).transform; to.position = new Vector3(15, 0, 0);
            same = Box<Doorway>(Phase(0), 8); same.spawnPoint = to; same.transferOnSameLevel = true;
        });
        Up(true);
        EngineLoop.Frames(3);
        Assert.Equal(sp[0].position, At);
        At = same.transform.position;
        EngineLoop.Frames(2);
        Assert.Equal(to.position, At);
        Assert.True(lv[0].gameObject.activeSelf);
        Assert.False(lv[1].gameObject.activeSelf);
        Assert.Same(lv[0].gameObject, GameManagement.GM.currentLevel);
    }

    [Fact]
    public void DoorIndicatorShowsArrowOrLockWhileInsideAndHidesOnLeavingOrEnable()
    {
        DoorIndicator d = null; SpriteRenderer ind = null;
        Build(false, () =>
        {
            d = Box<DoorIndicator>(Phase(0), 0); d.spawnPoint = sp[1]; d.indicatorSprite = arrow; d.lockSprite = lockSpr;
            ind = Make("Indicator", d.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            d.indicator = ind.gameObject;
            ind.gameObject.SetActive(false);
        });
        EngineLoop.Frame();
        Assert.True(ind.gameObject.activeSelf);
        Assert.Same(arrow, ind.sprite);
        d.locked = true;
        At = new Vector3(10, 0, 0);
        EngineLoop.Frame();
        Assert.False(ind.gameObject.activeSelf);
        At = Vector3.zero;
        EngineLoop.Frames(2);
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
            car.transform.position = new Vector3(-10, 0, 0);
        });
        car.transform.position = new Vector3(10, 0, 0);
        EngineLoop.Frame();
        Assert.Equal(sp[1].position, car.transform.position);
        Assert.True(lv[1].gameObject.activeSelf);
        Assert.False(lv[0].gameObject.activeSelf);
        Assert.Same(lv[1].gameObject, GameManagement.GM.currentLevel);
        At = edge.transform.position;
        EngineLoop.Frame();
        Assert.Equal(sp[0].position, At);
        Assert.True(lv[0].gameObject.activeSelf);
        Assert.False(lv[1].gameObject.activeSelf);
        Assert.Same(lv[0].gameObject, GameManagement.GM.currentLevel);
    }
}
