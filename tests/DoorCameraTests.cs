/*
 * Tests level transitions and camera behaviour in a scene built in code. Build runs Setup, plus an
 * optional extra step, inside EngineLoop.Build, then advances one frame so the scene has started
 * before a test acts. Setup creates the main camera with CameraFollow and Fader, a GameManagement
 * object holding two levels 100 units apart, and a player at the origin. Each level has one phase,
 * a spawn point and one camera setting. With old set, Setup also adds progressStorage and the
 * older hero components along with the child objects they look up. Each test then places trigger
 * boxes in a level's phase, moves the player by setting At or holding Up, steps frames, and
 * asserts positions, the active level and camera values.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.EngineLoop;
using Xunit;

public class DoorCameraTests : Scene
{
    /// <summary>
    /// Setup assigns these for each test. cam, follow and overlay are the camera object, its
    /// CameraFollow and the Fader's overlay image, which the tests assert on.
    /// </summary>
    GameObject cam, player; CameraFollow follow; Image overlay;
    /// <summary>
    /// Index 0 is the first level and index 1 the second. spawns[i] is the spawn inside level i's
    /// single phase, so Phase(i) is spawns[i].parent.
    /// </summary>
    Level[] levels = new Level[2]; Transform[] spawns = new Transform[2];
    /// <summary>
    /// The two sprites are distinct instances, so Shows can tell by reference which one an
    /// indicator displays.
    /// </summary>
    Sprite arrow = new Sprite(), lockSpr = new Sprite();

    // The example's main scene; old: with the older hero.
    void Build(bool old, Action more) { EngineLoop.Build(() => { Setup(old); more?.Invoke(); }); Frame(); }

    void Setup(bool old)
    {
        cam = Make("CameraMain", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource), typeof(cameraStorage));
        cam.tag = "MainCamera";
        cam.GetComponent<Fader>().screenOverlay = overlay = Make("Overlay", null, typeof(Image)).GetComponent<Image>();
        follow = cam.GetComponent<CameraFollow>(); follow.dampTime = 0.1f;
        cam.GetComponent<cameraStorage>().camFollow = follow;
        var gm = Make("GM", null, typeof(GameManagement), typeof(SoundManager), typeof(LevelControl)).GetComponent<GameManagement>();
        gm.cameraObj = cam; gm.GetComponent<LevelControl>().levels = levels;
        for (int i = 0; i < 2; i++)
        {
            GameObject levelObject = Make(i == 0 ? "levelpoliceStationFront" : "levelPoliceStation", null), phase = Make("Phase", levelObject.transform);
            spawns[i] = Make("Spawn", phase.transform).transform;
            // Level 0 sits at x 0 and level 1 at x 100. Each spawn moves with its level, so
            // spawns[1] ends up at (100, 0).
            levelObject.transform.position = V(100 * i);
            Level level = levels[i] = levelObject.AddComponent<Level>();
            level.phases = new[] { phase }; level.musicClips = new AudioClip[0];
            // Bounds span 20 units either side of each level. Level 0 gets x -20..20 and depth
            // -10; level 1 gets x 80..120 and depth -15. The tests read these values back after
            // transfers.
            level.camSettings = new[] { new CamSetting { depth = -10 - 5 * i, camBoundry = new CamBoundry { xMin = 100 * i - 20, xMax = 100 * i + 20, yMin = -5, yMax = 5 } } };
        }
        gm.spawnPoint = spawns[0];
        // Body turns gravity off, so the player moves only when a test sets At or a transfer moves
        // him.
        player = Body("Player", 0, 0, typeof(PlayerStatic), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource));
        follow.followObject = player.transform;
        if (old)
        {
            var ps = gm.gameObject.AddComponent<progressStorage>();
            ps.spawnPoint = spawns[0]; ps.currentLevel = levels[0].gameObject;
            Transform t = player.transform;
            // BananaControl and heroHealth are given children found by name, so every listed child
            // must exist before those components are wired.
            foreach (string n in new[] { "bananaGun", "accessories_1", "cuffs", "jetpackObj", "JetpackInc", "badge", "vest" }) Make(n, t);
            var b = player.AddComponent<BananaControl>(); b.JetpackInc = t.Find("JetpackInc").gameObject;
            b.stepLeft = b.stepRight = player.GetComponent<AudioSource>();
            b.groundCheck = b.groundCheck2 = t;
            var h = player.AddComponent<heroHealth>();
            h.badge = t.Find("badge"); h.vest = t.Find("vest").gameObject;
        }
    }

    /// <summary>
    /// Creates a root object with a 2D body and box collider plus any extra components, tagged with
    /// its name. Zero gravity keeps it exactly where the test puts it.
    /// </summary>
    static GameObject Body(string tag, float x, float y, params Type[] more)
    {
        var go = Make(tag, null, typeof(Rigidbody2D), typeof(BoxCollider2D));
        foreach (Type t in more) go.AddComponent(t);
        go.tag = tag; go.transform.position = V(x, y);
        go.GetComponent<Rigidbody2D>().gravityScale = 0;
        return go;
    }

    /// <summary>
    /// Creates a trigger box with T inside level i's phase, so it is active only while that level
    /// is. A negative i puts it at the scene root instead, outside both levels.
    /// </summary>
    T Box<T>(int i, float x, float y = 0) where T : Component
    {
        var go = Make("Box", i < 0 ? null : Phase(i), typeof(BoxCollider2D), typeof(T));
        go.transform.position = V(x, y);
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        return go.GetComponent<T>();
    }

    static Vector3 V(float x, float y = 0) => new Vector3(x, y, 0);
    static void Up(bool held) => Input.SetAxis("Vertical", held ? 1 : 0);
    static void Eq(object e, object a) => Assert.Equal(e, a);
    Transform Phase(int i) => spawns[i].parent;
    /// <summary>
    /// Creates a target transform inside level i's phase, used for transfers that stay within one
    /// level.
    /// </summary>
    Transform Pt(int i, float x, float y = 0) { Transform t = Make("To", Phase(i)).transform; t.position = V(x, y); return t; }
    Vector3 At { get => player.transform.position; set => player.transform.position = value; }

    static void Shows(GameObject ind, Sprite s) { Assert.True(ind.activeSelf); Assert.Same(s, ind.GetComponent<SpriteRenderer>().sprite); }

    /// <summary>
    /// Checks that level i is active and the other level is not. It also checks that the given
    /// current-level object, or GameManagement.GM.currentLevel when none is passed, is level i.
    /// </summary>
    void On(int i, GameObject current = null)
    {
        Assert.True(levels[i].gameObject.activeSelf && !levels[1 - i].gameObject.activeSelf);
        Assert.Same(levels[i].gameObject, current ?? GameManagement.GM.currentLevel);
    }

    [Fact]
    public void DoorsAndEdgesTakeThePlayerOrCarAcross()
    {
        Build(false, () =>
        {
            Box<Doorway>(0, 0).spawnPoint = spawns[1];
            Box<Doorway>(1, 100).spawnPoint = spawns[0];
            // ZoneEnd's target is a private field nextSpawnPoint declared on ZoneChange, so it is
            // set by reflection; renaming that field breaks this test only at run time.
            typeof(ZoneChange).GetField("nextSpawnPoint", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Box<ZoneEnd>(0, 10), spawns[1]);
            var e = Box<nextLevel>(1, 110);
            e.heroNextSpawnPoint = spawns[0]; e.nextLevelObject = levels[0].gameObject; e.currentLevelObject = levels[1].gameObject;
        });
        // The nonzero velocity lets the test check that a transfer zeroes it.
        var rb = player.GetComponent<Rigidbody2D>(); rb.velocity = Vector2.one;
        // The player starts inside the level-0 door. One frame with Up held moves him to
        // spawns[1], switches to level 1 and snaps the camera to (100, 0).
        Up(true); Frame();
        Eq(spawns[1].position, At); On(1);
        Eq(new Vector2(100, 0), (Vector2)cam.transform.position); Eq(Vector2.zero, rb.velocity);
        // He now stands in level 1's door with Up still held but stays put for 90 frames. Within
        // 15 more frames he is back at spawns[0].
        Frames(90); Eq(spawns[1].position, At); // the door cooldown
        Frames(15); Eq(spawns[0].position, At); On(0);
        var car = Body("Car", 10, 0); // zone edge
        // The Car body starts inside the level-0 ZoneEnd at x 10. One frame later it is at
        // spawns[1] and level 1 is active.
        Frame(); Eq(spawns[1].position, car.transform.position); On(1);
        // The nextLevel box at x 110 in level 1 sends the player back to spawns[0] and reactivates
        // level 0.
        At = V(110); Frame(); // old edge
        Eq(spawns[0].position, At); On(0);
    }

    [Fact]
    public void DoorIndicatorLockedAndSameLevelDoors()
    {
        DoorIndicator d = null; Transform to = null;
        Build(false, () =>
        {
            // While locked, this door shows the lock sprite with Up held and does not move the
            // player.
            d = Box<DoorIndicator>(0, 0); d.spawnPoint = spawns[1]; d.locked = true;
            d.indicatorSprite = arrow; d.lockSprite = lockSpr;
            d.indicator = Make("Ind", d.transform, typeof(SpriteRenderer));
            // transferOnSameLevel lets this door move the player to a point in level 0 without
            // switching levels.
            var same = Box<Doorway>(0, 8); same.spawnPoint = to = Pt(0, 15); same.transferOnSameLevel = true;
        });
        GameObject indicator = d.indicator;
        Up(true); Frames(3);
        Shows(indicator, lockSpr); Eq(spawns[0].position, At);
        At = V(8); Frames(2);
        // Leaving the locked door's box hides its indicator.
        Assert.False(indicator.activeSelf); Eq(to.position, At); On(0);
        // Once unlocked, standing in the door with Up released shows the arrow.
        Up(false); d.locked = false; At = V(0); Frames(2);
        Shows(indicator, arrow);
        // Turning level 0 off and on again hides the indicator, even though the player still
        // stands in the door.
        levels[0].gameObject.SetActive(false); levels[0].gameObject.SetActive(true);
        Assert.False(indicator.activeSelf);
    }

    // An old door from level 1 - to to level to.
    enterArea OldDoor(float x, float y, int to)
    {
        var d = Box<enterArea>(1 - to, x, y);
        // The indicator is a child with a SpriteRenderer, so Shows can read the sprite it
        // displays.
        d.indicator = Make("Ind", d.transform, typeof(SpriteRenderer));
        d.sprArrow = arrow; d.sprLock = lockSpr; d.doorClips = new AudioClip[0];
        d.heroNextSpawnPoint = spawns[to]; d.nextLevelObject = levels[to].gameObject; d.currentLevelObject = levels[1 - to].gameObject;
        return d;
    }

    [Fact]
    public void OldDoorAndTransferMoveTheHeroOnlyWhenAllowed()
    {
        enterArea a = null; Transform to = null;
        Build(true, () =>
        {
            // The transfer box at x 5 moves the hero to (9, 1) within level 0.
            Box<transferCharacter>(0, 5, 1).transferPoint = Pt(0, 9, 1);
            a = OldDoor(0.6f, 1, 1); a.locked = true;
            // Door b stands in level 1 at the hero's arrival spot. Its target is redirected to x
            // 110 and nextLevelObject cleared, and the test then expects level 1 to stay active.
            var b = OldDoor(100, 0, 0); b.heroNextSpawnPoint = to = Pt(1, 110); b.nextLevelObject = null; b.indicator = null; // no indicator
        });
        // The car starts far from door a. Later it is moved into a's box to show that the door
        // refuses to act while a car is there.
        var car = Body("Car", -10, 1);
        var hh = player.GetComponent<heroHealth>();
        // Enter steps out to x 0 for a frame before stepping in, so each call is a fresh entry
        // into the box at x.
        void Enter(float x) { At = V(0, 1); Frame(); At = V(x, 1); Frame(); }
        // transfer: up held on entering, grace time over
        Frames(60); Enter(5); Up(true); Frames(2);
        // Pressing Up only after entering leaves the hero at x 5. The third entry, right after a
        // transfer, also leaves him there.
        Eq(V(5, 1), At);
        Enter(5); Eq(V(9, 1), At);
        Enter(5); Eq(V(5, 1), At);
        // old door: locked, dead, car, door wait
        At = V(0, 1); Frames(50);
        // The hero at (0, 1) overlaps door a at x 0.6. Locked, the door shows the lock sprite and
        // keeps him in place.
        Shows(a.indicator, lockSpr); Eq(V(0, 1), At);
        a.locked = false; hh.hp = 0;
        Up(false); Frame(); Up(true); Frames(3);
        // With the door unlocked but hp at 0, pressing Up marks the hero dead and hides the
        // indicator, with no transfer.
        Assert.True(hh.dead); Assert.False(a.indicator.activeSelf); Eq(V(0, 1), At);
        Up(false); Frames(250); // respawn (2.5 s), then its door wait
        Shows(a.indicator, arrow);
        // A car inside the door box blocks the transfer. Once it is moved away, the held Up takes
        // the hero to spawns[1] in level 1 and leaves him hurt.
        car.transform.position = V(1.2f, 1);
        Frames(2); Up(true); Frames(3);
        Eq(V(0, 1), At);
        car.transform.position = V(-10, 1); Frames(3);
        Eq(spawns[1].position, At); On(1, progressStorage.progress.currentLevel); Assert.True(hh.hurt);
        // Door b sits at his arrival spot. It waits more than 80 frames, then moves him to x 110.
        Frames(80); Eq(spawns[1].position, At);
        Frames(20); Eq(to.position, At); On(1, progressStorage.progress.currentLevel);
    }

    [Fact]
    public void ZoomZonesSetAndRestoreTheCameraNotMidChange()
    {
        // zb is the bounds that zone 0 applies. The ChangeCameraOnEnter box at x -10 applies set.
        var zb = new CamBoundry { xMax = 10, yMin = -1, yMax = 1 };
        var set = new CamSetting { depth = -50, camBoundry = new CamBoundry() };
        Build(false, () =>
        {
            Box<ChangeCameraOnEnter>(0, -10).camSetting = set;
            var d = Box<Doorway>(-1, -20); d.spawnPoint = spawns[1];
            // The third zoom zone rides on the root-level door, so it stays active whichever level
            // is active.
            var zones = new[] { Box<ZoomOnEnter>(0, 5), Box<ZoomOnEnter>(0, 15), d.gameObject.AddComponent<ZoomOnEnter>() };
            foreach (var z in zones) { z.camFollow = follow; z.level = levels[0]; z.depth = -40; z.camBoundry = new CamBoundry(); }
            zones[0].camBoundry = zb; zones[0].depth = -30;
        });
        // Cam moves the player to x, waits three frames, then checks CameraFollow's depth and
        // compares its bounds by reference.
        void Cam(float x, float depth, CamBoundry b) { At = V(x); Frames(3); Eq(depth, follow.GetDepth()); Assert.Same(b, follow.cameraBounds); }
        var lb = levels[0].camSettings[0].camBoundry;
        // At x 5 the camera gets depth -30 and zb. At x 30 nothing overlaps, so level 0's own
        // depth -10 and bounds return. At x 15 the second zone changes only the depth, to -40.
        Cam(-10, -50, set.camBoundry);
        Cam(5, -30, zb);
        Cam(30, -10, lb);
        Cam(15, -40, lb);
        // the door is outside the levels: its zone hears the player leave
        Up(true);
        // At the door the zone acts and the held Up transfers the player. The camera ends with
        // level 1's depth -15 and its bounds object.
        Cam(-20, -15, levels[1].camSettings[0].camBoundry);
    }

    [Fact]
    public void CameraControlTracksAndLevelSettings()
    {
        AudioClip a = new AudioClip(), b = new AudioClip(); CameraControl cc = null;
        // CameraControl is built on its own with a two-clip playlist; Setup does not run here.
        EngineLoop.Build(() => (cc = Make("Cam", null, typeof(Camera), typeof(AudioSource), typeof(cameraStorage), typeof(CameraControl)).GetComponent<CameraControl>()).playlist = new[] { a, b });
        var src = cc.GetComponent<AudioSource>(); var c = cc.GetComponent<Camera>();
        // The first frame starts clip a. Setting newTrack switches to that index on the next
        // frame.
        Frame(); Assert.True(src.isPlaying && src.clip == a);
        cc.newTrack = 1; Frame();
        Assert.True(src.isPlaying && src.clip == b);
        src.enabled = false; // as guiManager.toggleMusic(false) does
        // With the source disabled, a track change still assigns the clip, but it does not play.
        cc.newTrack = 0; Frame();
        Assert.True(!src.isPlaying && src.clip == a);
        // setupCameraPosition keeps x and y and forces z to -10. It takes bounds and size from the
        // level name; an unknown name gets the values checked next.
        cc.setupCameraPosition(new Vector3(5, 6, 7), "levelHospitalLobby", 0);
        Eq(new Vector3(5, 6, -10), cc.transform.position);
        Eq(new Vector2(-104, 41), cc.minXAndY); Eq(8f, c.orthographicSize);
        cc.setupCameraPosition(Vector3.zero, "nowhere", 0);
        Eq(new Vector2(8, 1.25f), cc.maxXAndY); Eq(12f, c.orthographicSize);
        // adjustCameraSettings copies xMin and yMin into minXAndY. It leaves orthographic size
        // unchanged unless a size is passed.
        cc.adjustCameraSettings(new Boundry { xMin = 1, yMin = 3 });
        Eq(new Vector2(1, 3), cc.minXAndY); Eq(12f, c.orthographicSize);
        cc.adjustCameraSettings(new Boundry(), 3); Eq(3f, c.orthographicSize);
    }

    [Fact]
    public void CameraFollowsFaderFadesCursorFollowsMouse()
    {
        // FadeInOnEnable is added inactive in level 0 and waits there until the test enables it.
        GameObject fadeIn = null, cursor = null;
        // The cursor starts visible so the test can observe MouseCursor hiding it.
        Cursor.visible = true;
        Build(false, () =>
        {
            (fadeIn = Make("FadeIn", Phase(0), typeof(FadeInOnEnable))).SetActive(false);
            cursor = Make("Cursor", null, typeof(MouseCursor));
        });
        // With offset x 3 and the player facing left, the camera settles at x -3. After one frame
        // it is only partway there because dampTime smooths the move.
        follow.offset = new Vector3(3, 1, -10);
        player.transform.localScale = new Vector3(-1, 1, 1);
        Frame(); Assert.InRange(cam.transform.position.x, -2.9f, -0.1f);
        Frames(100); Eq(new Vector3(-3, 1, -10), cam.transform.position);
        // level 0's OnEnable blackened it, the Fader's Start faded it
        Assert.False(overlay.gameObject.activeSelf); Eq(Color.clear, overlay.color);
        // At x 50 the camera stops at x 20, the xMax of level 0's bounds.
        At = V(50); Frames(100);
        Eq(new Vector3(20, 1, -10), cam.transform.position);
        // SetupFade blackens the overlay within 10 frames. Enabling the FadeInOnEnable object
        // clears it again within 80 frames.
        cam.GetComponent<Fader>().SetupFade(); Frames(10);
        Assert.True(overlay.gameObject.activeSelf); Eq(Color.black, overlay.color);
        fadeIn.SetActive(true); Frames(80);
        Assert.False(overlay.gameObject.activeSelf);
        // Moving the mouse hides the system cursor, and MouseCursor moves its object to the
        // mouse's world point.
        Input.mousePosition = V(1920, 1080); Frame();
        Assert.False(Cursor.visible);
        Eq((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), (Vector2)cursor.transform.position);
    }
}
