using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineLoop;

/// <summary>The player in a Main scene built as the example builds it: two levels on ground, inventory icons.</summary>
public class PlayerTests : Scene
{
    const int Ground = 8;
    GameManagement gm;
    Progress progress;
    GameObject player;
    Rigidbody2D body;
    PlayerHealth health;
    Animator anim;
    GameObject[] icons;
    Level[] levels = new Level[2];
    Transform phase;

    /// <summary>Builds the scene with the items held; extra adds the test's objects in the same build.</summary>
    void World(Action extra = null, params int[] held)
    {
        LayerMask.SetLayerName(Ground, "Ground");
        LayerMask.SetLayerName(14, "NoCollide");
        Build(() =>
        {
            Make("Settings", null, typeof(Settings));
            progress = Make("Progress", null, typeof(Progress)).GetComponent<Progress>();
            progress.inventory = Enumerable.Range(0, 5).Select(i => new Item { index = i, active = held.Contains(i) }).ToArray();
            GameObject cam = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
            cam.GetComponent<Fader>().screenOverlay = Make("Overlay", null, typeof(Image)).GetComponent<Image>();
            gm = Make("GameManagement", null, typeof(GameManagement), typeof(SoundManager)).GetComponent<GameManagement>();
            gm.cameraObj = cam;
            gm.PauseMenu = Make("PauseMenu", null);
            Make("LevelControl", null, typeof(LevelControl)).GetComponent<LevelControl>().levels = levels;
            for (int i = 0; i < 2; i++)
            {
                GameObject level = Make("Level" + i, null), p = Make("Phase", level.transform);
                Make("Spawn", p.transform).transform.position = new Vector3(100 * i, 1.5f, 0);
                B("Ground", p.transform, 100 * i, -0.5f, 60, 1, false).layer = Ground;
                levels[i] = level.AddComponent<Level>();
                levels[i].phases = new[] { p };
                levels[i].camSettings = new[] { new CamSetting { camBoundry = new CamBoundry { xMin = -99, xMax = 199, yMax = 99 } } };
                levels[i].musicClips = new AudioClip[0];
            }
            phase = levels[0].phases[0].transform;
            gm.spawnPoint = phase.Find("Spawn");
            player = Make("Player", null, typeof(PlayerStatic), typeof(PlayerHealth), typeof(PlayerMovement), typeof(InputReader), typeof(IFrames),
                typeof(ItemDropper), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(SpriteFlipper), typeof(AnimationControl));
            player.tag = "Player";
            player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2.2f);
            player.AddComponent<CircleCollider2D>().offset = new Vector2(0, -1);
            player.GetComponent<DualGroundCheck>().whatIsGround = 1 << Ground;
            cam.GetComponent<CameraFollow>().followObject = player.transform;
            var inventory = Make("Inventory", null, typeof(InventoryControl)).GetComponent<InventoryControl>();
            icons = inventory.inventory = Enumerable.Range(0, 5).Select(i => Make("Icon" + i, inventory.transform, typeof(Image))).ToArray();
            foreach (GameObject icon in icons) icon.SetActive(false);
            extra?.Invoke();
        });
        body = player.GetComponent<Rigidbody2D>();
        health = player.GetComponent<PlayerHealth>();
        anim = player.GetComponent<Animator>();
        Frames(3);
    }

    static GameObject B(string name, Transform parent, float x, float y, float w, float h, bool trigger, params Type[] components)
    {
        GameObject go = Make(name, parent);
        go.transform.position = new Vector3(x, y, 0);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    GameObject Spikes(float x, float y = 0.5f, Transform parent = null) { return B("Spikes", parent ?? phase, x, y, 2, 1, true, typeof(DamageCollider)); }

    /// <summary>The clips of the sounds playing now (SoundManager's "TempAudio" objects).</summary>
    static List<AudioClip> Sounds()
    {
        var found = new List<GameObject>();
        for (GameObject g; (g = GameObject.Find("TempAudio")) != null; g.name = "heard") found.Add(g);
        found.ForEach(g => g.name = "TempAudio");
        return found.Select(g => g.GetComponent<AudioSource>().clip).ToList();
    }

    static void Press(string button) { Input.SetButton(button, true); Frame(); Input.SetButton(button, false); }

    /// <summary>Holds left (-1) or right (1) until done, then lets go.</summary>
    static void Walk(float dir, Func<bool> done)
    {
        Input.SetAxis("Horizontal", dir);
        for (int i = 0; i < 400 && !done(); i++) Frame();
        Input.SetAxis("Horizontal", 0);
        Assert.True(done());
    }

    float X { get { return player.transform.position.x; } }
    float Y { get { return player.transform.position.y; } }
    bool Grounded { get { return player.GetComponent<DualGroundCheck>().grounded; } }

    // J13 walk and jump

    [Fact]
    public void J13_WalkRampsUpFlipsStopsAndAJumpLandsBackOnTheGround()
    {
        var land = new AudioClip("land", 0.5f);
        World(() => { var g = player.GetComponent<DualGroundCheck>(); g.landSound1 = land; g.landSound2 = new AudioClip(); });
        Input.SetAxis("Horizontal", 1);
        Frames(3);
        float v = body.velocity.x;
        Frame();
        Assert.Equal(v + 0.5f, body.velocity.x, 3);
        Frames(20);
        Assert.Equal(8.5f, body.velocity.x, 3);
        Assert.True(X > 1);
        Assert.Equal(1, anim.GetFloat("Speed"));
        Input.SetAxis("Horizontal", -1);
        Frames(2);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.True(body.velocity.x < 0);
        Input.SetAxis("Horizontal", 0);
        Frames(2);
        Assert.Equal(0, body.velocity.x);

        Input.SetButton("Jump", true);
        Frames(10);
        Assert.True(Y > 2.5f && body.velocity.y > 0 && anim.GetFloat("VertSpeed") > 0);
        Assert.False(anim.GetBool("Ground"));
        for (int i = 0; i < 400 && !Grounded; i++) Frame();
        Frames(5);
        Assert.Equal(1.5f, Y, 2);
        Assert.True(anim.GetBool("Ground"));
        Assert.Single(Sounds(), land);
    }

    [Fact]
    public void LettingGoOfJumpWhileRisingCutsTheRiseAndJumpInTheAirDoesNothing()
    {
        World();
        Input.SetButton("Jump", true);
        Frames(5);
        Input.SetButton("Jump", false);
        Frame();
        Assert.Equal(0, body.velocity.y, 1);
        float y = Y;
        Press("Jump");
        Frames(3);
        Assert.True(Y < y && body.velocity.y < 0);
    }

    [Fact]
    public void GroundCheckMarksLandingOnTheAirToGroundChange()
    {
        GroundCheck check = null;
        World(() => { check = Make("Walker", null, typeof(GroundCheck)).GetComponent<GroundCheck>(); check.whatIsGround = 1 << Ground; });
        check.transform.position = new Vector3(-5, 6, 0);
        Frames(2);
        Assert.False(check.grounded || check.landed);
        check.transform.position = new Vector3(-5, 1.5f, 0);
        Frame();
        Assert.True(check.grounded && check.landed);
    }

    // J14 platforms

    /// <summary>A kinematic ground platform and its mover going from one point to another.</summary>
    static GameObject Platform(Type mover, float x, float y, float toX, float toY)
    {
        GameObject platform = B("Platform", null, x, y, 3, 1, false, typeof(Rigidbody2D));
        platform.layer = Ground;
        platform.GetComponent<Rigidbody2D>().isKinematic = true;
        dynamic m = Make(mover.Name, null, mover).GetComponent(mover);
        m.platform = platform;
        m.speed = 2;
        m.startPoint = Make("Start", null).transform;
        m.startPoint.position = new Vector3(x, y, 0);
        m.endPoint = Make("End", null).transform;
        m.endPoint.position = new Vector3(toX, toY, 0);
        return platform;
    }

    [Fact]
    public void J14_AGroundedPlayerRidesAMovingPlatform()
    {
        GameObject platform = null;
        World(() => platform = Platform(typeof(movingPlatform), -10, 5, -2, 5));
        player.transform.position = new Vector3(-10, 7, 0);
        Frames(5);
        float offset = X - platform.transform.position.x;
        Frames(100);
        Assert.True(platform.transform.position.x > -8 && Grounded);
        Assert.Equal(offset, X - platform.transform.position.x, 1);
    }

    [Fact]
    public void PlatformsGoBackAndForthSlowerNearTheEndsFlippingWhereSet()
    {
        GameObject a = null, b = null;
        World(() =>
        {
            a = Platform(typeof(movingPlatform), 0, 10, 4, 10);
            GameObject.Find("movingPlatform").GetComponent<movingPlatform>().flipOnTurn = true;
            b = Platform(typeof(MovingPlatform2), 0, 20, 4, 20);
        });
        var steps = new List<float>();
        float maxA = 0, maxB = 0;
        for (int i = 0; i < 260; i++)
        {
            float x = a.transform.position.x;
            Frame();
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

    [Fact]
    public void ElevatorObeysUpAndDownInItsAreaSnapsBackWhenLeftAndResetsOnEnable()
    {
        ElevatorController lift = null;
        GameObject platform = null, light = null;
        World(() =>
        {
            platform = Platform(typeof(ElevatorController), 20, 10, 20, 2);
            lift = GameObject.Find("ElevatorController").GetComponent<ElevatorController>();
            platform.transform.position = new Vector3(20, 6, 0);
            lift.playerDetect = B("Area", null, 4, 1.5f, 2, 3, true, typeof(areaIndicator)).GetComponent<areaIndicator>();
            lift.playerDetect.indicator = light = Make("Light", null);
        });
        float Py() => platform.transform.position.y;
        Input.SetAxis("Vertical", 1);
        Frames(10);
        Assert.Equal(6, Py());
        Assert.False(light.activeSelf);
        Input.SetAxis("Vertical", 0);
        Walk(1, () => X > 3.5f);
        Input.SetAxis("Vertical", 1);
        Frames(25);
        Assert.True(light.activeSelf);
        Assert.Equal(7, Py(), 1);
        Input.SetAxis("Vertical", -1);
        Frames(50);
        Assert.Equal(5, Py(), 1);
        lift.reverseCtrl = true;
        Frames(25);
        Assert.Equal(6, Py(), 1);

        lift.snapBack = lift.resetStartPos = true;
        Walk(1, () => X > 7);
        Frames(200);
        Assert.Equal(10, Py(), 1);
        lift.enabled = false;
        lift.enabled = true;
        Assert.Equal(6, Py());
    }

    [Fact]
    public void PlatformStickerCarriesThePlayerAsAChildAndLetsGoOnExit()
    {
        GameObject sticker = null;
        World(() => sticker = B("Sticker", null, 4, 1.5f, 2, 3, true, typeof(platformSticker)));
        Walk(1, () => player.transform.parent != null);
        Assert.Same(sticker.transform, player.transform.parent);
        Assert.True(body.isKinematic);
        Walk(1, () => player.transform.parent == null);
        Assert.False(body.isKinematic);
        Assert.True(X > 5);
    }

    // J15 jetpack

    Jetpack Pack()
    {
        Jetpack pack = null;
        World(() =>
        {
            GameObject go = Make("Jetpack", player.transform, typeof(Animator), typeof(Jetpack));
            pack = go.GetComponent<Jetpack>();
            pack.greenIndicator = Make("Green", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            pack.redIndicator = Make("Red", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            Spikes(-20, 10);
        });
        return pack;
    }

    [Fact]
    public void J15_OneJetpackBlastPerAirborneStretch()
    {
        Jetpack pack = Pack();
        Assert.True(pack.greenIndicator.enabled && !pack.redIndicator.enabled);
        Input.SetButton("Jump", true);
        Frames(10);
        Input.SetButton("Jump", false);
        Frames(2);
        Input.SetButton("Jump", true);
        Frames(2);
        Assert.True(body.velocity.y > 19);
        Assert.Single(pack.GetComponent<Animator>().triggers, "blast");
        Assert.True(!pack.greenIndicator.enabled && pack.redIndicator.enabled);
        Input.SetButton("Jump", false);
        Frame();
        Input.SetButton("Jump", true);
        Frames(2);
        Assert.True(body.velocity.y < 0);
        Assert.Single(pack.GetComponent<Animator>().triggers);
        for (int i = 0; i < 400 && !Grounded; i++) Frame();
        Assert.True(pack.greenIndicator.enabled && !pack.redIndicator.enabled);
    }

    [Fact]
    public void JetpackDoesNothingWhileDead()
    {
        Jetpack pack = Pack();
        player.transform.position = new Vector3(-20, 10, 0);
        Frame();
        Assert.True(health.dead);
        Input.SetButton("Jump", true);
        Frames(2);
        Assert.True(body.velocity.y < 1);
        Assert.Empty(pack.GetComponent<Animator>().triggers);
    }

    // J16 player gun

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
        Gun(() => wall = B("Wall", null, 5, 3, 1, 6, false));
        Press("Fire1");
        GameObject shot = GameObject.Find("Bullet(Clone)");
        Frame();
        Assert.Equal(20, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Same(levels[0].transform, shot.transform.parent);
        Assert.Contains("Shoot", anim.triggers);
        Frames(20);
        Assert.False(shot);
        GameObject impact = GameObject.Find("Impact(Clone)");
        Assert.Same(wall.transform, impact.transform.parent);
        Assert.Contains(Sounds(), c => c.name == "splat");
        Frames(50);
        Assert.InRange(impact.GetComponent<SpriteRenderer>().color.a, 0.5f, 0.9f);
        Frames(200);
        Assert.False(impact);
    }

    [Fact]
    public void APressDuringCooldownFiresWhenItEndsAndNothingFiresWhilePaused()
    {
        var shots = Gun(() => B("Shell", null, 5, 3, 1, 6, false).tag = "projectile").GetComponent<ParticleSystem>();
        Press("Fire1");
        Frames(10);
        Press("Fire1");
        Frames(10);
        Assert.Equal(1, shots.playCount);
        Frames(35);
        Assert.Equal(2, shots.playCount);
        Frames(60);
        gm.Paused = true;
        Press("Fire1");
        Frames(5);
        Assert.Equal(2, shots.playCount);
        Assert.Null(GameObject.Find("Impact(Clone)").transform.parent);
    }

    [Fact]
    public void AShotFacingLeftThatHitsNothingIsGoneAfterFiveSeconds()
    {
        Gun(() => B("Ledge", null, 0, 49.5f, 1, 1, false).layer = Ground);
        player.transform.position = new Vector3(0, 51.5f, 0);
        Input.SetAxis("Horizontal", -1);
        Frames(2);
        Input.SetAxis("Horizontal", 0);
        Press("Fire1");
        GameObject shot = GameObject.Find("Bullet(Clone)");
        Frame();
        Assert.Equal(-20, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1, shot.transform.localScale.x);
        Frames(244);
        Assert.True(shot && shot.transform.position.y < 40);
        Frames(10);
        Assert.False(shot);
    }

    // J17 health

    [Fact]
    public void J17_HazardsHurtDropIconsAndKillAndThePlayerRespawnsInTheSpawnLevel()
    {
        GameObject bonus = null;
        World(() =>
        {
            Spikes(-3);
            B("Flame", levels[1].phases[0].transform, 103, 1.5f, 2, 3, true, typeof(Flamethrower));
            bonus = Make("ItemHP", null, typeof(ItemHP));
        }, 2, 4);
        bonus.SetActive(false);
        bonus.SetActive(true);
        Assert.Equal(3, health.hp);
        Assert.True(icons[2].activeSelf && icons[4].activeSelf);
        Walk(-1, () => health.hurt);
        Assert.Equal(2, health.hp);
        Assert.Equal(new Vector2(0.6f, 0.2f), body.velocity);
        Assert.Equal(0.6f, player.GetComponent<SpriteRenderer>().color.a);
        Assert.False(icons[4].activeSelf);
        Frames(95);
        Assert.Equal(2, health.hp);
        Frames(10);
        Assert.Equal(1, health.hp);
        Assert.False(icons[2].activeSelf);
        // As a Doorway would: level 1 becomes the current level and the player goes to its flame.
        levels[1].gameObject.SetActive(true);
        levels[0].gameObject.SetActive(false);
        gm.currentLevel = levels[1].gameObject;
        player.transform.position = new Vector3(103, 1.5f, 0);
        Frames(100);
        Assert.True(health.dead && body.isKinematic && !player.GetComponent<InputReader>().enabled);
        Assert.False(player.GetComponent<SpriteRenderer>().enabled || player.GetComponent<BoxCollider2D>().enabled);
        Assert.DoesNotContain(icons, i => i.activeSelf);
        Frames(100);
        Assert.False(health.dead || body.isKinematic);
        Assert.Equal(1, health.hp);
        Assert.Equal(new Vector3(0, 1.5f, 0), player.transform.position);
        Assert.Same(levels[0].gameObject, gm.currentLevel);
        Assert.False(levels[1].gameObject.activeSelf);
        Assert.True(icons[2].activeSelf && icons[4].activeSelf);
        Assert.Equal(1, player.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void FireControlCyclesOnAndIdleAndHonoursAlwaysOnPauseFirstAndStop()
    {
        var fires = new FireControl[4];
        World(() =>
        {
            for (int i = 0; i < 4; i++) fires[i] = Make("Fire", null, typeof(Animator), typeof(FireControl)).GetComponent<FireControl>();
            fires[1].alwaysOn = fires[2].pauseFirst = fires[3].stop = true;
        });
        Frames(200);
        string[] seen = fires.Select(f => string.Join(" ", f.GetComponent<Animator>().triggers)).ToArray();
        Assert.Equal(new[] { "flameOn idleOn flameOn", "flameOn flameOn flameOn", "flameOn idleOn", "idleOn idleOn idleOn" }, seen);
    }

    [Fact]
    public void AnEnemyShotAndAWeaponHurtByTheSameRulesAndTheWeaponPushesByItsVelocity()
    {
        MobileCharacter goon = null;
        GameObject shot = null;
        World(() =>
        {
            GameObject shooter = Make("Hitman", null);
            shooter.transform.position = new Vector3(6, 2, 0);
            shooter.transform.localScale = new Vector3(-1, 1, 1);
            shot = Make("Shot", shooter.transform, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(EnemyProjectile));
            shot.transform.localPosition = Vector3.zero;
            shot.GetComponent<EnemyProjectile>().impact = Make("Impact", null, typeof(SpriteRenderer));
            shot.GetComponent<EnemyProjectile>().impact.KeepOutOfScene();
            Make("Sprite", shot.transform, typeof(SpriteRenderer));
            goon = Make("Goon", null, typeof(MobileCharacter)).GetComponent<MobileCharacter>();
            GameObject weapon = B("Weapon", null, 8, 1.5f, 1, 1, true, typeof(Rigidbody2D), typeof(WeaponCollider));
            weapon.GetComponent<WeaponCollider>().mobileChar = goon;
            weapon.GetComponent<Rigidbody2D>().isKinematic = true;
            weapon.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 0);
        }, 1);
        health.hp = 3;
        Assert.Equal(-20, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Same(levels[0].gameObject, shot.transform.parent.gameObject);
        for (int i = 0; i < 100 && shot; i++) Frame();
        Assert.Equal(2, health.hp);
        Assert.Same(player.transform, GameObject.Find("Impact(Clone)").transform.parent);
        for (int i = 0; i < 200 && health.hp == 2; i++) Frame();
        Assert.Equal(1, health.hp);
        Assert.Equal(new Vector2(-1.2f, 0.2f), body.velocity);
        Assert.False(goon.facingRight);
    }

    // J18 pickups and inventory

    [Fact]
    public void J18_TouchingAPickupMarksItsItemShowsItsIconAndHidesIt()
    {
        var ding = new AudioClip("ding");
        GameObject pickup = null;
        World(() => { pickup = B("Pickup", phase, 3, 1.5f, 1, 1, true, typeof(Pickup)); pickup.GetComponent<Pickup>().itemIndex = 1; pickup.GetComponent<Pickup>().pickupSound = ding; });
        Walk(1, () => !pickup.activeSelf);
        Assert.True(progress.inventory[1].active && icons[1].activeSelf);
        Assert.Contains(ding, Sounds());
    }

    [Fact]
    public void HeldItemsHidePickupsAndShowIconsAFallingCopyOnHideAndRefillLifeShowsThemAgain()
    {
        GameObject pickup = null;
        var shown = new GameObject[2];
        World(() =>
        {
            pickup = B("Pickup", phase, 8, 1.5f, 1, 1, true, typeof(Pickup));
            pickup.GetComponent<Pickup>().itemIndex = 4;
            B("Refill", phase, 4, 1.5f, 1, 3, true, typeof(RefillLife));
            for (int i = 0; i < 2; i++)
            {
                var d = Make("Toggle", null, typeof(DisableOnEnable)).GetComponent<DisableOnEnable>();
                d.iIndex = 3 + i;
                d.disableGO = shown[i] = Make("Shown", null);
            }
            icons[4].AddComponent<SpriteRenderer>().sprite = new Sprite("vest");
            icons[4].AddComponent<ItemFall>();
        }, 4);
        Assert.False(pickup.activeSelf);
        Assert.True(icons[4].activeSelf && shown[0].activeSelf && !shown[1].activeSelf);
        icons[4].SetActive(false); // as ItemDropper hides it on a hit
        GameObject copy = GameObject.Find("Icon4copy");
        Assert.Equal("vest", copy.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(copy.layer == 14 && copy.GetComponent<Rigidbody2D>().velocity.y > 0);
        Walk(1, () => icons[4].activeSelf);
        Frames(40);
        Assert.False(copy);
        Application.Quit();
        icons[4].SetActive(false);
        Assert.Null(GameObject.Find("Icon4copy"));
    }

    // J19 checkpoint

    [Fact]
    public void J19_FireAtTheMilkBotMakesItTheSpawnPointOncePerVisit()
    {
        AudioClip refill = new AudioClip("refill"), save = new AudioClip("save", 5);
        GameObject bot = null;
        World(() =>
        {
            bot = B("MilkBot", phase, 4, 1.5f, 2, 3, true, typeof(Animator), typeof(MilkBot));
            bot.GetComponent<MilkBot>().refillClip = refill;
            bot.GetComponent<MilkBot>().saveClip = save;
            Spikes(9);
        });
        Assert.NotNull(bot.GetComponent<RefillLife>());
        Walk(1, () => bot.GetComponent<Animator>().GetBool("player"));
        Assert.Contains(refill, Sounds());
        Press("Fire1");
        Press("Fire1");
        Assert.Same(bot.transform, gm.spawnPoint);
        Assert.Single(Sounds().Where(c => c == save));
        Walk(1, () => health.dead);
        Assert.False(bot.GetComponent<Animator>().GetBool("player"));
        Frames(100);
        Assert.Equal(new Vector3(4, 1.5f, 0), player.transform.position);
    }

    // J20 arrest

    StrawberryPunk Punk()
    {
        GameObject go = B("StrawberryPunk", phase, 4, 1, 1, 2, false, typeof(Rigidbody2D), typeof(StrawberryPunk));
        B("Arrest", go.transform, 4, 1, 1.4f, 2, true, typeof(Arrest));
        go.GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
        var punk = go.GetComponent<StrawberryPunk>();
        punk.arrestable = true;
        return punk;
    }

    [Fact]
    public void J20_WithTheCuffsTouchingAnEnemysArrestTriggerArrestsIt()
    {
        StrawberryPunk punk = null;
        World(() => punk = Punk(), 0);
        Walk(1, () => anim.triggers.Contains("Arrest"));
        Assert.True(!punk.arrestable && punk.arrested);
        Assert.Equal(Vector2.zero, punk.GetComponent<Rigidbody2D>().velocity);
        Frames(76);
        Assert.False(punk);
    }

    [Fact]
    public void NoArrestWithoutTheCuffsNorWhileHurt()
    {
        StrawberryPunk punk = null;
        World(() => { punk = Punk(); Spikes(3); });
        health.hp = 2;
        Walk(1, () => X > punk.transform.position.x - 1.15f);
        Frames(10);
        Assert.True(health.hurt && punk.arrestable);
        progress.SetInventory(0, true);
        Frames(20);
        Assert.True(punk.arrestable);
        Assert.DoesNotContain("Arrest", anim.triggers);
    }
}
