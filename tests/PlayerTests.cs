using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player in a Main scene built as the example builds it: two levels, ground, inventory icons.</summary>
public class PlayerTests : Scene
{
    const int GroundLayer = 8;
    GameManagement gm;
    Progress progress;
    GameObject player;
    Rigidbody2D body;
    PlayerHealth health;
    Animator anim;
    GameObject[] icons;
    Level[] levels = new Level[2];
    Transform phase;

    /// <summary>Builds the scene; extra adds the test's objects (in level 0's phase) inside the same build.</summary>
    void World(Action extra = null, Action<Progress> held = null)
    {
        LayerMask.SetLayerName(GroundLayer, "Ground");
        LayerMask.SetLayerName(14, "NoCollide");
        EngineLoop.Build(() =>
        {
            Make("Settings", null, typeof(Settings));
            progress = Make("Progress", null, typeof(Progress)).GetComponent<Progress>();
            progress.inventory = Enumerable.Range(0, 5).Select(i => new Item { index = i, item = "item" + i }).ToArray();
            held?.Invoke(progress);
            GameObject cam = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
            cam.GetComponent<Fader>().screenOverlay = Make("Overlay", null, typeof(Image)).GetComponent<Image>();
            gm = Make("GameManagement", null, typeof(GameManagement), typeof(SoundManager)).GetComponent<GameManagement>();
            gm.cameraObj = cam;
            gm.PauseMenu = Make("PauseMenu", null);
            var control = Make("LevelControl", null, typeof(LevelControl)).GetComponent<LevelControl>();
            control.levels = levels;
            for (int i = 0; i < 2; i++)
            {
                GameObject level = Make("Level" + i, null), p = Make("Phase", level.transform);
                Make("Spawn", p.transform).transform.position = new Vector3(100 * i, 1.5f, 0);
                Box("Ground", p.transform, new Vector2(100 * i, -0.5f), new Vector2(60, 1), false).layer = GroundLayer;
                levels[i] = level.AddComponent<Level>();
                levels[i].phases = new[] { p };
                levels[i].camSettings = new[] { new CamSetting { camBoundry = new CamBoundry { xMin = -100, xMax = 200, yMax = 100 } } };
                levels[i].musicClips = new AudioClip[0];
            }
            phase = levels[0].phases[0].transform;
            gm.spawnPoint = phase.Find("Spawn");
            player = Make("Player", null, typeof(PlayerStatic), typeof(PlayerHealth), typeof(PlayerMovement), typeof(InputReader), typeof(IFrames),
                typeof(ItemDropper), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(SpriteFlipper), typeof(AnimationControl));
            player.tag = "Player";
            player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2.2f);
            player.AddComponent<CircleCollider2D>().offset = new Vector2(0, -1);
            player.GetComponent<DualGroundCheck>().whatIsGround = 1 << GroundLayer;
            cam.GetComponent<CameraFollow>().followObject = player.transform;
            var inventory = Make("Inventory", null, typeof(InventoryControl)).GetComponent<InventoryControl>();
            icons = inventory.inventory = Enumerable.Range(0, 5).Select(i => Make("Icon" + i, inventory.transform, typeof(Image))).ToArray();
            foreach (GameObject icon in icons) icon.SetActive(false);
            extra?.Invoke();
        });
        body = player.GetComponent<Rigidbody2D>();
        health = player.GetComponent<PlayerHealth>();
        anim = player.GetComponent<Animator>();
        EngineLoop.Frames(3);
    }

    static GameObject Box(string name, Transform parent, Vector2 position, Vector2 size, bool trigger, params Type[] components)
    {
        GameObject go = Make(name, parent);
        go.transform.position = position;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>The clips of the sounds playing now (SoundManager's "TempAudio" objects).</summary>
    static List<AudioClip> Sounds()
    {
        var found = new List<GameObject>();
        for (GameObject g; (g = GameObject.Find("TempAudio")) != null; g.name = "heard") found.Add(g);
        found.ForEach(g => g.name = "TempAudio");
        return found.Select(g => g.GetComponent<AudioSource>().clip).ToList();
    }

    static void Press(string button) { Input.SetButton(button, true); EngineLoop.Frame(); Input.SetButton(button, false); }

    void WalkUntil(float dir, Func<bool> done, int max = 300)
    {
        Input.SetAxis("Horizontal", dir);
        for (int i = 0; i < max && !done(); i++) EngineLoop.Frame();
        Input.SetAxis("Horizontal", 0);
        Assert.True(done());
    }

    float X { get { return player.transform.position.x; } }
    float Y { get { return player.transform.position.y; } }

    // ---- J13 walk and jump ----

    [Fact]
    public void J13_WalkRampsUpFlipsStopsAndAJumpLandsBackOnTheGround()
    {
        var land = new AudioClip("land", 0.5f);
        World(() => { var g = player.GetComponent<DualGroundCheck>(); g.landSound1 = land; g.landSound2 = new AudioClip("land2"); });
        Input.SetAxis("Horizontal", 1);
        EngineLoop.Frames(3);
        float v = body.velocity.x, x = X;
        EngineLoop.Frame();
        Assert.Equal(v + 0.5f, body.velocity.x, 3);
        EngineLoop.Frames(20);
        Assert.Equal(8.5f, body.velocity.x, 3);
        Assert.True(X > x + 1);
        Assert.Equal(1, anim.GetFloat("Speed"));
        Input.SetAxis("Horizontal", -1);
        EngineLoop.Frames(2);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.True(body.velocity.x < 0);
        Input.SetAxis("Horizontal", 0);
        EngineLoop.Frames(2);
        Assert.Equal(0, body.velocity.x);

        Input.SetButton("Jump", true);
        EngineLoop.Frames(10);
        Assert.True(Y > 2.5f && body.velocity.y > 0);
        Assert.False(anim.GetBool("Ground"));
        Assert.True(anim.GetFloat("VertSpeed") > 0);
        int frames = 0;
        while (!player.GetComponent<DualGroundCheck>().grounded && frames++ < 400) EngineLoop.Frame();
        EngineLoop.Frames(5);
        Assert.Equal(1.5f, Y, 2);
        Assert.True(anim.GetBool("Ground"));
        Assert.Single(Sounds(), land);
    }

    [Fact]
    public void JumpInTheAirDoesNothingAndLettingGoWhileRisingCutsTheRise()
    {
        World();
        Input.SetButton("Jump", true);
        EngineLoop.Frames(5);
        Input.SetButton("Jump", false);
        EngineLoop.Frame();
        Assert.Equal(0, body.velocity.y, 1);
        float y = Y;
        Press("Jump");
        EngineLoop.Frames(3);
        Assert.True(Y < y && body.velocity.y < 0);
    }

    [Fact]
    public void GroundCheckMarksLandingOnTheAirToGroundChange()
    {
        GroundCheck check = null;
        World(() => { check = Make("Walker", null, typeof(GroundCheck)).GetComponent<GroundCheck>(); check.whatIsGround = 1 << GroundLayer; });
        check.transform.position = new Vector3(-5, 6, 0);
        EngineLoop.Frames(2);
        Assert.False(check.grounded || check.landed);
        check.transform.position = new Vector3(-5, 1.5f, 0);
        EngineLoop.Frame();
        Assert.True(check.grounded && check.landed);
    }

    // ---- J14 platforms ----

    /// <summary>A kinematic ground-layer platform driven between two points by the given mover.</summary>
    static GameObject Platform(Type mover, Vector2 from, Vector2 to, float speed)
    {
        GameObject platform = Box("Platform", null, from, new Vector2(3, 1), false, typeof(Rigidbody2D));
        platform.layer = GroundLayer;
        platform.GetComponent<Rigidbody2D>().isKinematic = true;
        dynamic m = Make(mover.Name, null, mover).GetComponent(mover);
        m.platform = platform;
        m.speed = speed;
        m.startPoint = Make("Start", null).transform;
        m.startPoint.position = from;
        m.endPoint = Make("End", null).transform;
        m.endPoint.position = to;
        return platform;
    }

    [Fact]
    public void J14_AGroundedPlayerRidesAMovingPlatform()
    {
        GameObject platform = null;
        World(() => platform = Platform(typeof(movingPlatform), new Vector2(-10, 5), new Vector2(-2, 5), 2));
        player.transform.position = new Vector3(-10, 7, 0);
        EngineLoop.Frames(5);
        float offset = X - platform.transform.position.x;
        EngineLoop.Frames(100);
        Assert.True(platform.transform.position.x > -8);
        Assert.Equal(offset, X - platform.transform.position.x, 1);
        Assert.True(player.GetComponent<DualGroundCheck>().grounded);
    }

    [Fact]
    public void PlatformsGoBackAndForthSlowerNearTheEndsFlippingWhereSet()
    {
        GameObject a = null, b = null;
        World(() =>
        {
            a = Platform(typeof(movingPlatform), new Vector2(0, 10), new Vector2(4, 10), 2);
            GameObject.Find("movingPlatform").GetComponent<movingPlatform>().flipOnTurn = true;
            b = Platform(typeof(MovingPlatform2), new Vector2(0, 20), new Vector2(4, 20), 2);
        });
        var steps = new List<float>();
        float maxA = 0, maxB = 0;
        for (int i = 0; i < 260; i++)
        {
            float x = a.transform.position.x;
            EngineLoop.Frame();
            steps.Add(Math.Abs(a.transform.position.x - x));
            maxA = Math.Max(maxA, a.transform.position.x);
            maxB = Math.Max(maxB, b.transform.position.x);
        }
        Assert.Equal(0.04f, steps.Max(), 3);
        Assert.Contains(steps, s => s > 0 && s < 0.014f);
        Assert.True(maxA > 3.95f && maxB > 3.95f);
        Assert.True(a.transform.position.x < maxA - 0.5f && b.transform.position.x < maxB - 0.5f);
        Assert.Equal(-1, a.transform.localScale.x);
        Assert.Equal(1, b.transform.localScale.x);
    }

    (ElevatorController, GameObject, GameObject) Elevator()
    {
        ElevatorController lift = null;
        GameObject platform = null, light = null;
        World(() =>
        {
            platform = Platform(typeof(ElevatorController), new Vector2(20, 10), new Vector2(20, 2), 2);
            lift = GameObject.Find("ElevatorController").GetComponent<ElevatorController>();
            platform.transform.position = new Vector3(20, 6, 0);
            lift.playerDetect = Box("Area", null, new Vector2(4, 1.5f), new Vector2(2, 3), true, typeof(areaIndicator)).GetComponent<areaIndicator>();
            lift.playerDetect.indicator = light = Make("Light", null);
        });
        return (lift, platform, light);
    }

    [Fact]
    public void ElevatorMovesWithUpOrDownOnlyWhileThePlayerIsInItsArea()
    {
        var (lift, platform, light) = Elevator();
        float Py() => platform.transform.position.y;
        Input.SetAxis("Vertical", 1);
        EngineLoop.Frames(10);
        Assert.Equal(6, Py(), 3);
        Assert.False(light.activeSelf);
        Input.SetAxis("Vertical", 0);
        WalkUntil(1, () => X > 3.5f);
        Input.SetAxis("Vertical", 1);
        EngineLoop.Frames(25);
        Assert.True(light.activeSelf);
        Assert.Equal(7, Py(), 1);
        Input.SetAxis("Vertical", -1);
        EngineLoop.Frames(50);
        Assert.Equal(5, Py(), 1);
        lift.reverseCtrl = true;
        EngineLoop.Frames(25);
        Assert.Equal(6, Py(), 1);
    }

    [Fact]
    public void ElevatorSnapsBackWhenThePlayerLeavesAndReturnsToItsFirstPositionOnEnable()
    {
        var (lift, platform, _) = Elevator();
        WalkUntil(1, () => X > 3.5f);
        Input.SetAxis("Vertical", -1);
        EngineLoop.Frames(50);
        lift.snapBack = true;
        WalkUntil(1, () => X > 7);
        EngineLoop.Frames(200);
        Assert.Equal(new Vector3(20, 10, 0), platform.transform.position);
        lift.resetStartPos = true;
        lift.enabled = false;
        lift.enabled = true;
        Assert.Equal(new Vector3(20, 6, 0), platform.transform.position);
    }

    [Fact]
    public void PlatformStickerCarriesThePlayerAsAChildAndLetsGoOnExit()
    {
        GameObject sticker = null;
        World(() => sticker = Box("Sticker", null, new Vector2(4, 1.5f), new Vector2(2, 3), true, typeof(platformSticker)));
        WalkUntil(1, () => player.transform.parent != null);
        Assert.Same(sticker.transform, player.transform.parent);
        Assert.True(body.isKinematic);
        WalkUntil(1, () => player.transform.parent == null);
        Assert.False(body.isKinematic);
        Assert.True(X > 5);
    }

    // ---- J15 jetpack ----

    Jetpack Pack()
    {
        Jetpack pack = null;
        World(() =>
        {
            GameObject go = Make("Jetpack", player.transform, typeof(Animator), typeof(Jetpack));
            pack = go.GetComponent<Jetpack>();
            pack.greenIndicator = Make("Green", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            pack.redIndicator = Make("Red", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            Box("Spikes", null, new Vector2(-20, 10), new Vector2(2, 2), true, typeof(DamageCollider));
        });
        return pack;
    }

    [Fact]
    public void J15_OneJetpackBlastPerAirborneStretch()
    {
        Jetpack pack = Pack();
        Assert.True(pack.greenIndicator.enabled && !pack.redIndicator.enabled);
        Input.SetButton("Jump", true);
        EngineLoop.Frames(10);
        Input.SetButton("Jump", false);
        EngineLoop.Frames(2);
        Input.SetButton("Jump", true);
        EngineLoop.Frames(2);
        Assert.True(body.velocity.y > 19);
        Assert.Contains("blast", pack.GetComponent<Animator>().triggers);
        Assert.True(!pack.greenIndicator.enabled && pack.redIndicator.enabled);
        Input.SetButton("Jump", false);
        EngineLoop.Frame();
        Input.SetButton("Jump", true);
        EngineLoop.Frames(2);
        Assert.True(body.velocity.y < 0);
        Assert.Single(pack.GetComponent<Animator>().triggers);
        while (!player.GetComponent<DualGroundCheck>().grounded) EngineLoop.Frame();
        Assert.True(pack.greenIndicator.enabled && !pack.redIndicator.enabled);
    }

    [Fact]
    public void JetpackDoesNothingWhileDead()
    {
        Jetpack pack = Pack();
        player.transform.position = new Vector3(-20, 10, 0);
        EngineLoop.Frame();
        Assert.True(health.dead);
        Input.SetButton("Jump", true);
        EngineLoop.Frames(2);
        Assert.True(body.velocity.y < 1);
        Assert.Empty(pack.GetComponent<Animator>().triggers);
    }

    // ---- J16 player gun ----

    PlayerGun Gun(Action extra = null)
    {
        PlayerGun gun = null;
        World(() =>
        {
            gun = Make("Gun", player.transform, typeof(ParticleSystem), typeof(PlayerGun)).GetComponent<PlayerGun>();
            gun.transform.localPosition = new Vector3(0.8f, 0.2f, 0);
            GameObject impact = Make("Impact", null, typeof(SpriteRenderer), typeof(Impact));
            impact.GetComponent<Impact>().impactClips = new[] { new AudioClip("splat") };
            impact.KeepOutOfScene();
            GameObject bullet = Make("Bullet", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Projectile));
            bullet.tag = "projectile";
            bullet.GetComponent<CircleCollider2D>().radius = 0.2f;
            bullet.GetComponent<Projectile>().impact = impact;
            Make("Sprite", bullet.transform, typeof(SpriteRenderer));
            bullet.KeepOutOfScene();
            gun.bullets = bullet;
            extra?.Invoke();
        });
        return gun;
    }

    [Fact]
    public void J16_FireShootsTheWayThePlayerFacesAndTheShotLeavesAFadingImpact()
    {
        GameObject wall = null;
        Gun(() => wall = Box("Wall", null, new Vector2(5, 3), new Vector2(1, 6), false));
        Press("Fire1");
        GameObject shot = GameObject.Find("Bullet(Clone)");
        EngineLoop.Frame();
        Assert.Equal(20, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Same(levels[0].transform, shot.transform.parent);
        Assert.Contains("Shoot", anim.triggers);
        EngineLoop.Frames(20);
        Assert.False(shot);
        GameObject impact = GameObject.Find("Impact(Clone)");
        Assert.Same(wall.transform, impact.transform.parent);
        Assert.Contains(Sounds(), c => c.name == "splat");
        EngineLoop.Frames(50);
        Assert.InRange(impact.GetComponent<SpriteRenderer>().color.a, 0.5f, 0.9f);
        EngineLoop.Frames(200);
        Assert.False(impact);
    }

    [Fact]
    public void ShotFacingLeftGoesLeftAndItsImpactOnAProjectileStaysUnparented()
    {
        Gun(() => Box("Shell", null, new Vector2(-5, 3), new Vector2(1, 6), false).tag = "projectile");
        Input.SetAxis("Horizontal", -1);
        EngineLoop.Frames(2);
        Input.SetAxis("Horizontal", 0);
        Press("Fire1");
        GameObject shot = GameObject.Find("Bullet(Clone)");
        EngineLoop.Frame();
        Assert.Equal(-20, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1, shot.transform.localScale.x);
        EngineLoop.Frames(20);
        Assert.Null(GameObject.Find("Impact(Clone)").transform.parent);
    }

    [Fact]
    public void APressDuringCooldownFiresWhenItEndsAndNothingFiresWhilePaused()
    {
        var shots = Gun().GetComponent<ParticleSystem>();
        Press("Fire1");
        EngineLoop.Frames(10);
        Press("Fire1");
        EngineLoop.Frames(10);
        Assert.Equal(1, shots.playCount);
        EngineLoop.Frames(35);
        Assert.Equal(2, shots.playCount);
        EngineLoop.Frames(60);
        gm.Paused = true;
        Press("Fire1");
        EngineLoop.Frames(5);
        Assert.Equal(2, shots.playCount);
    }

    [Fact]
    public void AShotThatHitsNothingIsGoneAfterFiveSeconds()
    {
        Gun(() => Box("Ledge", null, new Vector2(0, 49.5f), new Vector2(1, 1), false).layer = GroundLayer);
        player.transform.position = new Vector3(0, 51.5f, 0);
        EngineLoop.Frames(3);
        Press("Fire1");
        GameObject shot = GameObject.Find("Bullet(Clone)");
        EngineLoop.Frames(245);
        Assert.True(shot);
        Assert.True(shot.transform.position.y < 40);
        EngineLoop.Frames(10);
        Assert.False(shot);
    }
}
