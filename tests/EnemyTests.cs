using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies (J21-J24, J29) in a level built as the Main scene builds it, shot by the player's own gun.</summary>
public class EnemyTests : Scene
{
    const int Ground = 8, PlayerLayer = 9, EnemyLayer = 10;
    GameObject player, level, impact;
    static System.IO.StreamWriter Err = new System.IO.StreamWriter("/tmp/enemy-err.txt") { AutoFlush = true }; // DEBUG
    Transform phase;

    /// <summary>GameManagement, camera, one level (two phases, ground from x -30 to 30) with the player at its
    /// spawn point, and a gun that fires the player's Projectile. fill adds the enemies to phase 0.</summary>
    void World(Vector2 playerAt, Action fill, params Type[] levelScripts)
    {
        Console.SetError(Err); Err.WriteLine("== " + Environment.StackTrace.Split('\n')[2]); // DEBUG
        EngineLoop.Build(() =>
        {
            var gmObj = Make("GameManagement", null, typeof(GameManagement), typeof(SoundManager), typeof(Settings), typeof(Progress));
            var progress = gmObj.GetComponent<Progress>();
            progress.inventory = new[] { new Item { index = 0, item = "cuffs", active = true } };
            progress.checkpoints = new[] { new CheckPoint { checkpoint = "a" }, new CheckPoint { checkpoint = "b" } };
            var gm = gmObj.GetComponent<GameManagement>();
            gm.cameraObj = Make("Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
            gm.cameraObj.GetComponent<Fader>().screenOverlay = Make("Overlay", null, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
            level = Make("Level", null);
            phase = Make("Phase0", level.transform).transform;
            GameObject phase1 = Make("Phase1", level.transform);
            phase1.SetActive(false);
            gm.spawnPoint = Make("Spawn", phase).transform;
            gm.spawnPoint.position = playerAt;
            Box("Ground", phase, new Vector2(0, -0.5f), new Vector2(60, 1)).layer = Ground;
            var l = level.AddComponent<Level>();
            l.phases = new[] { phase.gameObject, phase1 };
            l.camSettings = new[] { new CamSetting { camBoundry = new CamBoundry() } };
            l.musicClips = new AudioClip[0];
            foreach (Type t in levelScripts) level.AddComponent(t);
            Make("LevelControl", null, typeof(LevelControl)).GetComponent<LevelControl>().levels = new[] { l };

            player = Box("Player", null, playerAt, new Vector2(1, 2), typeof(PlayerStatic), typeof(PlayerHealth), typeof(IFrames), typeof(Rigidbody2D), typeof(Animator));
            player.tag = "Player";
            player.layer = PlayerLayer;
            player.GetComponent<PlayerHealth>().hp = 3;
            gm.cameraObj.GetComponent<CameraFollow>().followObject = player.transform;
            GameObject gun = Make("Gun", player.transform, typeof(ParticleSystem), typeof(PlayerGun));
            gun.transform.localPosition = new Vector3(0.8f, 0.2f, 0);
            impact = Make("Impact", null, typeof(SpriteRenderer));
            impact.KeepOutOfScene();
            GameObject bullet = Box("Bullet", null, Vector2.zero, new Vector2(0.4f, 0.4f), typeof(Rigidbody2D), typeof(Projectile));
            bullet.tag = "projectile";
            bullet.GetComponent<Projectile>().impact = impact;
            Make("Sprite", bullet.transform, typeof(SpriteRenderer));
            bullet.KeepOutOfScene();
            gun.GetComponent<PlayerGun>().bullets = bullet;
            fill();
        });
    }

    static GameObject Box(string name, Transform parent, Vector2 at, Vector2 size, params Type[] components)
    {
        GameObject go = Make(name, parent);
        go.transform.position = at;
        go.AddComponent<BoxCollider2D>().size = size;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>The player presses fire, as in play.</summary>
    static void Fire()
    {
        Input.SetButton("Fire1", true);
        EngineLoop.Frame();
        Input.SetButton("Fire1", false);
    }

    /// <summary>A StrawberryPunk as the example builds one (GroundCheck first, see the report).</summary>
    StrawberryPunk Punk(float x, params Type[] extra)
    {
        GameObject go = Box("Punk", phase, new Vector2(x, 1), new Vector2(1, 2), typeof(Rigidbody2D), typeof(Animator), typeof(GroundCheck),
            typeof(StrawberryPunk), typeof(AIMover), typeof(DetectProjectile), typeof(EnemyAnimationControl), typeof(SoundControl));
        go.layer = EnemyLayer;
        foreach (Type t in extra) go.AddComponent(t);
        var punk = go.GetComponent<StrawberryPunk>();
        punk.stunnable = punk.arrestable = true;
        go.GetComponent<AIMover>().moveSpeed = 1;
        go.GetComponent<GroundCheck>().whatIsGround = 1 << Ground;
        go.GetComponent<GroundCheck>().xOffset = 0.6f;
        go.GetComponent<SoundControl>().stunSound1 = new AudioClip("Stun", 1);
        return punk;
    }

    static int Count(Component c, string trigger) { return c.GetComponent<Animator>().triggers.Count(t => t == trigger); }

    [Fact]
    public void J21_AShotStunsTheEnemyAndItIsFreedAfterStunLength()
    {
        StrawberryPunk punk = null;
        World(new Vector2(0, 1), () => punk = Punk(4));
        EngineLoop.Frames(3);
        Assert.Equal(1, punk.GetComponent<Rigidbody2D>().velocity.x, 3);
        Fire();
        for (int i = 0; i < 30 && !punk.IsStunned; i++) EngineLoop.Frame();
        Assert.True(punk.IsStunned);
        EngineLoop.Frame();
        Assert.Equal(0, punk.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(1, Count(punk, "Stun"));
        Assert.Equal("Stun", GameObject.Find("TempAudio").GetComponent<AudioSource>().clip.name);
        EngineLoop.Frames(50);
        Assert.False(punk.IsStunned);
        Assert.Equal(1, Count(punk, "Free"));
        EngineLoop.Frame();
        Assert.Equal(1, punk.GetComponent<Rigidbody2D>().velocity.x, 3);
    }

    [Fact]
    public void SecondShotExtendsTheStunAndAnArrestedEnemyIsNotStunned()
    {
        StrawberryPunk punk = null, held = null;
        World(new Vector2(0, 1), () => { punk = Punk(4); punk.stunLength = 2; held = Punk(-6); held.facingRight = false; });
        EngineLoop.Frames(3);
        Fire();
        EngineLoop.Frames(60);
        Assert.True(punk.IsStunned);
        Fire();
        EngineLoop.Frames(90);
        Assert.True(punk.IsStunned);
        EngineLoop.Frames(20);
        Assert.False(punk.IsStunned);
        Assert.Equal(1, Count(punk, "Free"));

        held.SendMessage("Arrest"); // as Arrest (J20) sends it
        player.transform.localScale = new Vector3(-1, 1, 1);
        Fire();
        EngineLoop.Frames(30);
        Assert.True(held.arrested);
        Assert.False(held.IsStunned);
        Assert.Equal(0, Count(held, "Stun"));
    }

    [Fact]
    public void DetectPlayerSignalsOnceEachWayAndAIMoverChargesUnlessStunned()
    {
        StrawberryPunk punk = null;
        World(new Vector2(-20, 1), () =>
        {
            punk = Punk(0, typeof(DetectPlayer));
            punk.GetComponent<DetectPlayer>().whatIsPlayer = 1 << PlayerLayer;
            punk.GetComponent<AIMover>().moveSpeed = 0;
        });
        EngineLoop.Frames(3);
        Assert.Equal(0, Count(punk, "Detected"));
        player.transform.position = new Vector3(6, 1, 0);
        EngineLoop.Frames(3);
        Assert.Equal(1, Count(punk, "Detected"));
        Assert.Equal(8, punk.GetComponent<Rigidbody2D>().velocity.x, 3);
        player.transform.position = new Vector3(-6, 1, 0);
        EngineLoop.Frames(3);
        Assert.Equal(1, Count(punk, "Undetected"));
        Assert.Equal(0, punk.GetComponent<Rigidbody2D>().velocity.x, 3);

        // Seen again, then stunned: the charge stops and resumes once freed.
        player.transform.position = new Vector3(punk.transform.position.x + 6, 1, 0);
        EngineLoop.Frames(2);
        punk.SendMessage("HitByProjectile"); // as DetectProjectile sends it
        EngineLoop.Frames(2);
        Assert.Equal(0, punk.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(2, Count(punk, "Detected"));
        EngineLoop.Frames(55);
        Assert.False(punk.IsStunned);
        Assert.Equal(3, Count(punk, "Detected"));
        Assert.Equal(8, punk.GetComponent<Rigidbody2D>().velocity.x, 3);
    }

    [Fact]
    public void MobileCharacterFacesByFacingRightAndDetectWallTurnsIt()
    {
        StrawberryPunk punk = null;
        World(new Vector2(-20, 1), () =>
        {
            punk = Punk(0, typeof(DetectWall));
            punk.facingRight = false;
            punk.GetComponent<DetectWall>().whatIsWall = 1 << Ground;
            Box("Wall", phase, new Vector2(-4, 2), new Vector2(1, 4)).layer = Ground;
        });
        EngineLoop.Frames(2);
        Assert.Equal(-1, punk.direction);
        Assert.Equal(-1, punk.transform.localScale.x);
        EngineLoop.Frames(150);
        Assert.Equal(1, punk.direction);
        Assert.Equal(1, punk.transform.localScale.x);
        Assert.True(punk.transform.position.x > -2.6f);
    }

    [Fact]
    public void J22_PunkTurnsAtTheLedgeAndOnArrestLeavesTheConstructionSiteList()
    {
        StrawberryPunk punk = null;
        World(new Vector2(-20, 1), () =>
        {
            punk = Punk(28.5f);
            Box("Arrest", punk.transform, new Vector2(28.5f, 1), new Vector2(1.4f, 2), typeof(Arrest)).GetComponent<Collider2D>().isTrigger = true;
        }, typeof(ConstructionSite));
        var site = level.GetComponent<ConstructionSite>();
        site.phaseOneEnemies.Add(punk.gameObject);
        EngineLoop.Frames(30);
        Assert.Equal(1, punk.direction);
        EngineLoop.Frames(60);
        Assert.Equal(-1, punk.direction);
        Assert.True(punk.transform.position.x < 30);
        float x = punk.transform.position.x;
        EngineLoop.Frames(10);
        Assert.True(punk.transform.position.x < x);
        Assert.Single(site.phaseOneEnemies);

        // The player walks up to it holding the cuffs.
        player.transform.position = punk.transform.position + new Vector3(-1, 0, 0);
        EngineLoop.Frames(2);
        Assert.True(punk.arrested);
        Assert.Equal(1, Count(player.GetComponent<Animator>(), "Arrest"));
        Assert.Equal(Vector2.zero, punk.GetComponent<Rigidbody2D>().velocity);
        Assert.Null(punk.GetComponent<AIMover>());
        EngineLoop.Frames(70);
        Assert.True(punk);
        Assert.Single(site.phaseOneEnemies);
        EngineLoop.Frames(8);
        Assert.False(punk);
        Assert.Empty(site.phaseOneEnemies);
        Assert.True(Progress._Progress.checkpoints[0].completed);
        Assert.Equal(1, level.GetComponent<Level>().State);
    }

    /// <summary>A StrawberryHitman with its gun spot and EnemyProjectile prefab; it adds its own detectors and gun.</summary>
    StrawberryHitman Hitman(float x, bool facingRight, bool stunnable = true)
    {
        GameObject go = Box("Hitman", phase, new Vector2(x, 1), new Vector2(1, 2), typeof(Rigidbody2D), typeof(Animator), typeof(StrawberryHitman));
        go.layer = EnemyLayer;
        var h = go.GetComponent<StrawberryHitman>();
        h.facingRight = facingRight;
        h.stunnable = stunnable;
        h.arrestable = true;
        h.whatIsPlayer = 1 << PlayerLayer;
        h.gunLoction = Make("GunSpot", go.transform).transform;
        h.gunLoction.localPosition = new Vector3(0.8f, 0.3f, 0);
        h.projectile = Box("Shot", null, Vector2.zero, new Vector2(0.4f, 0.4f), typeof(Rigidbody2D), typeof(EnemyProjectile));
        h.projectile.GetComponent<EnemyProjectile>().impact = impact;
        Make("Sprite", h.projectile.transform, typeof(SpriteRenderer));
        h.projectile.KeepOutOfScene();
        return h;
    }

    [Fact]
    public void J23_HitmanShootsEveryTwoSecondsAndItsShotArcsIntoThePlayer()
    {
        StrawberryHitman h = null;
        World(new Vector2(0, 1), () => h = Hitman(8, false));
        EngineLoop.Frames(3);
        Assert.Equal(1, Count(h, "shoot"));

        h.FireGun(); // animation event of the shoot animation
        EnemyProjectile shot = h.GetComponentInChildren<EnemyProjectile>();
        EngineLoop.Frame();
        Assert.Same(level.transform, shot.transform.parent);
        Rigidbody2D rb = shot.GetComponent<Rigidbody2D>();
        Assert.Equal(-20, rb.velocity.x, 3);
        Assert.True(rb.velocity.y > 0);
        float lowest = rb.velocity.y;
        for (int i = 0; i < 30 && shot; i++) { lowest = Math.Min(lowest, rb.velocity.y); EngineLoop.Frame(); }
        Assert.True(lowest < 0);
        Assert.False(shot);
        Assert.Equal(2, player.GetComponent<PlayerHealth>().hp);
        Assert.NotNull(player.transform.Find("Impact(Clone)"));

        h.FireGun(); // the player is still hurt
        EngineLoop.Frames(30);
        Assert.Equal(2, player.GetComponent<PlayerHealth>().hp);
        EngineLoop.Frames(70);
        Assert.Equal(2, Count(h, "shoot"));
    }

    [Fact]
    public void HitmanTurnsToAPlayerBehindAfterTwoSecondsUnlessHit()
    {
        StrawberryHitman hit = null, free = null;
        World(new Vector2(-8, 1), () => { hit = Hitman(0, true, false); free = Hitman(6, true, false); });
        EngineLoop.Frames(3);
        Assert.True(hit.turning && free.turning);
        Assert.Equal(1, Count(free, "turn"));
        Fire();
        EngineLoop.Frames(100);
        Assert.Equal(1, hit.transform.localScale.x);
        Assert.False(hit.turning);
        Assert.Equal(-1, free.transform.localScale.x);
        Assert.Equal(1, Count(free, "shoot"));
    }

    [Fact]
    public void StunnedHitmanStopsShootingUntilFreedAndArrestRemovesIt()
    {
        StrawberryHitman h = null;
        World(new Vector2(0, 1), () => h = Hitman(6, false));
        EngineLoop.Frames(3);
        Assert.True(h.shooting);
        Fire();
        for (int i = 0; i < 30 && !h.IsStunned; i++) EngineLoop.Frame();
        Assert.True(h.IsStunned);
        Assert.False(h.shooting);
        EngineLoop.Frames(45);
        Assert.Equal(1, Count(h, "shoot"));
        EngineLoop.Frames(10);
        Assert.Equal(2, Count(h, "shoot"));

        h.SendMessage("Arrest"); // as Arrest (J20) sends it
        EngineLoop.Frames(74);
        Assert.True(h);
        EngineLoop.Frames(2);
        Assert.False(h);
    }

    /// <summary>A tosser whose throw point is inside its own box, with an AimedToss prefab that hits the player.</summary>
    Tosser MakeTosser(float x, float speed)
    {
        GameObject go = Box("Tosser", phase, new Vector2(x, 1), new Vector2(1, 2), typeof(Rigidbody2D), typeof(Tosser));
        go.layer = EnemyLayer;
        var t = go.GetComponent<Tosser>();
        t.ignoreCollider = go.GetComponent<Collider2D>();
        t.throwFrom = Make("Hand", go.transform).transform;
        t.throwFrom.localPosition = new Vector3(0, 0.5f, 0);
        t.projectile = Box("Toss", null, Vector2.zero, new Vector2(0.5f, 0.5f), typeof(Rigidbody2D), typeof(AimedToss));
        t.projectile.GetComponent<Rigidbody2D>().gravityScale = 0;
        var toss = t.projectile.GetComponent<AimedToss>();
        toss.impact = impact;
        toss.hitArray = new[] { "Player" };
        toss.moveSpeed = speed;
        t.projectile.KeepOutOfScene();
        return t;
    }

    [Fact]
    public void J24_TossFliesStraightAtThePlayerPastItsThrowerAndLeavesAnImpact()
    {
        Tosser t = null;
        World(new Vector2(0, 1), () => t = MakeTosser(8, 7));
        EngineLoop.Frames(2);
        t.TossProjectile(); // animation event of the toss animation
        GameObject toss = GameObject.Find("Toss(Clone)");
        Assert.Equal(new Vector3(8, 1.5f, 0), toss.transform.position);
        EngineLoop.Frame();
        Assert.Same(level.transform, toss.transform.parent);
        Vector2 aimed = toss.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(7, aimed.magnitude, 3);
        Assert.True(aimed.x < 0 && aimed.y < 0);
        EngineLoop.Frames(10);
        Assert.Equal(aimed, toss.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(8 + aimed.x * 0.22f, toss.transform.position.x, 3);
        EngineLoop.Frames(60);
        Assert.False(toss);
        Assert.NotNull(player.transform.Find("Impact(Clone)"));
    }

    [Fact]
    public void TossFallsWhenShotAndIsGoneAfterThreeSeconds()
    {
        Tosser t = null;
        World(new Vector2(-10, 1), () => t = MakeTosser(10, 7));
        EngineLoop.Frames(2);
        t.TossProjectile(); // animation event
        GameObject toss = GameObject.Find("Toss(Clone)");
        EngineLoop.Frames(30);
        // The player steps in, shoots it and steps away.
        player.transform.position = new Vector3(3, 1, 0);
        Fire();
        for (int i = 0; i < 20 && toss.GetComponent<Rigidbody2D>().gravityScale == 0; i++) EngineLoop.Frame();
        Assert.Equal(1, toss.GetComponent<Rigidbody2D>().gravityScale);
        player.transform.position = new Vector3(-25, 1, 0);
        float y = toss.transform.position.y;
        EngineLoop.Frames(10);
        Assert.True(toss.transform.position.y < y - 0.1f);
        while (EngineLoop.frameCount < 2 + 149) EngineLoop.Frame();
        Assert.True(toss);
        EngineLoop.Frames(2);
        Assert.False(toss);
        Assert.Null(player.transform.Find("Impact(Clone)"));
    }
}
