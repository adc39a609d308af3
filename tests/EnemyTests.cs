/*
 * Tests enemy behaviour in a one-level scene built in code. World creates the managers and a
 * camera, plus one level whose ground spans x -30..30. It also creates a player carrying a
 * PlayerGun that fires a Projectile prefab, then runs fill to add enemies. Box and Prefab are the
 * building blocks: anything placed in the level defaults to the enemy layer, and prefabs are kept
 * out of the scene so only their clones act. Tests fire with Fire, move the player with Move, step
 * frames, and count Animator triggers to see which states an enemy passed through.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.EngineLoop;
using Xunit;

/// <summary>Enemies, shot with the player's own gun.</summary>
public class EnemyTests : Scene
{
    /// <summary>
    /// These layer numbers become masks as 1 &lt;&lt; PlayerLayer for enemy detection.
    /// </summary>
    const int PlayerLayer = 9, EnemyLayer = 10;
    /// <summary>
    /// impact is the shared hit-effect object that every prefab's impact field points to. Hits show
    /// up as an Impact(Clone) under the player.
    /// </summary>
    GameObject player, level, impact;
    Transform phase;

    // As the Main scene: a level (ground x -30..30), the player at its spawn, his gun; fill adds enemies.
    void World(float playerX, Action fill, params Type[] levelScripts)
    {
        EngineLoop.Build(() =>
        {
            var gm = Make("GM", null, typeof(GameManagement), typeof(SoundManager), typeof(Settings), typeof(Progress)).GetComponent<GameManagement>();
            gm.GetComponent<Progress>().inventory = new[] { new Item { active = true } };
            // The construction-site test expects checkpoints[0] to be completed after its arrest.
            gm.GetComponent<Progress>().checkpoints = new[] { new CheckPoint(), new CheckPoint() };
            gm.cameraObj = Make("Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
            gm.cameraObj.GetComponent<Fader>().screenOverlay = Make("Overlay", null, typeof(Image)).GetComponent<Image>();
            level = Make("Level", null);
            phase = Make("Phase0", level.transform).transform;
            gm.spawnPoint = Child("Spawn", phase.gameObject, playerX, 1);
            // The ground is centred at y -0.5 with height 1, so its top is y 0, and it spans x
            // -30..30.
            Box("Ground", phase, V(0, -0.5f), V(60, 1)).layer = GroundLayer;
            var l = level.AddComponent<Level>();
            l.phases = new[] { phase.gameObject };
            l.camSettings = new[] { new CamSetting { camBoundry = new CamBoundry() } };
            l.musicClips = new AudioClip[0];
            foreach (Type t in levelScripts) level.AddComponent(t);
            Make("LevelControl", null, typeof(LevelControl)).GetComponent<LevelControl>().levels = new[] { l };

            // Box gives a root-level object layer 0, so the player's layer is set afterwards.
            player = Box("Player", null, V(playerX, 1), V(1, 2), typeof(PlayerStatic), typeof(PlayerHealth), typeof(IFrames), typeof(Rigidbody2D), typeof(Animator));
            player.tag = "Player";
            player.layer = PlayerLayer;
            player.GetComponent<PlayerHealth>().hp = 3;
            gm.cameraObj.GetComponent<CameraFollow>().followObject = player.transform;
            Transform gun = Child("Gun", player, 0.8f, 0.2f);
            gun.gameObject.AddComponent<ParticleSystem>();
            (impact = Make("Impact", null, typeof(SpriteRenderer))).KeepOutOfScene();
            // impact must already exist here, because Prefab copies it into the script's field.
            gun.gameObject.AddComponent<PlayerGun>().bullets = Prefab("Bullet", typeof(Projectile));
            fill();
        });
    }

    static Vector2 V(float x, float y) => new Vector2(x, y);
    static float Vx(Component c) => c.GetComponent<Rigidbody2D>().velocity.x;
    static float X(Component c) => c.transform.position.x;
    /// <summary>
    /// Counts how many times the named trigger appears in the Animator's triggers, so repeated
    /// triggers show up as larger counts.
    /// </summary>
    static int Count(Component c, string trigger) => c.GetComponent<Animator>().triggers.Count(t => t == trigger);

    static GameObject Box(string name, Transform parent, Vector2 at, Vector2 size, params Type[] components)
    {
        GameObject go = Make(name, parent);
        go.layer = parent == null ? 0 : EnemyLayer; // in the level: an enemy unless set
        go.transform.position = at;
        go.AddComponent<BoxCollider2D>().size = size;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Builds a prefab with a body, a small box collider, the given script and a sprite child. It
    /// sets the script's public field impact by reflection, so every script passed in must declare
    /// one. Only Projectile prefabs get the projectile tag.
    /// </summary>
    GameObject Prefab(string name, Type script)
    {
        GameObject go = Box(name, null, V(0, 0), V(0.4f, 0.4f), typeof(Rigidbody2D), script);
        go.tag = script == typeof(Projectile) ? "projectile" : "Untagged";
        script.GetField("impact").SetValue(go.GetComponent(script), impact);
        Make("Sprite", go.transform, typeof(SpriteRenderer));
        go.KeepOutOfScene();
        return go;
    }

    void Move(float x) => player.transform.position = V(x, 1);
    static void Fire() { Press("Fire1"); }

    // As the example builds one, but GroundCheck first.
    StrawberryPunk Punk(float x, params Type[] extra)
    {
        // GroundCheck is added before StrawberryPunk and the other scripts, and any extra types
        // come after them. The punk then gets speed 1, the ground mask, a 0.6 probe offset and a
        // stun clip named Stun that one test reads back.
        GameObject go = Box("Punk", phase, V(x, 1), V(1, 2), typeof(Rigidbody2D), typeof(Animator), typeof(GroundCheck),
            typeof(StrawberryPunk), typeof(AIMover), typeof(DetectProjectile), typeof(EnemyAnimationControl), typeof(SoundControl));
        foreach (Type t in extra) go.AddComponent(t);
        go.GetComponent<AIMover>().moveSpeed = 1;
        go.GetComponent<GroundCheck>().whatIsGround = 1 << GroundLayer;
        go.GetComponent<GroundCheck>().xOffset = 0.6f;
        go.GetComponent<SoundControl>().stunSound1 = new AudioClip("Stun", 1);
        var punk = go.GetComponent<StrawberryPunk>();
        punk.stunnable = punk.arrestable = true;
        return punk;
    }

    [Fact]
    public void DetectionSpeedsTheEnemyUpAndAShotStunsItForStunLength()
    {
        StrawberryPunk punk = null;
        Enemy walker = null;
        World(0, () =>
        {
            // Facing left, the punk at x 12 faces the player at x 0.
            punk = Punk(12, typeof(DetectPlayer)); punk.facingRight = false;
            walker = Box("Walker", phase, V(-20, 1), V(1, 2), typeof(Rigidbody2D), typeof(Enemy), typeof(AIMover)).GetComponent<Enemy>();
            walker.arrestable = true;
            walker.GetComponent<AIMover>().moveSpeed = 1;
            Box("Arrest", walker.transform, V(-20, 1), V(1.4f, 2), typeof(Arrest)).GetComponent<Collider2D>().isTrigger = true;
        });
        // DetectPlayer gets the player mask only once the scene is built.
        punk.GetComponent<DetectPlayer>().whatIsPlayer = 1 << PlayerLayer;
        Frames(3);
        // With the player at x 3 the punk runs at -8 rather than its moveSpeed of 1. When the
        // player goes back to x 0 it slows to -1, having fired Detected and Undetected once each.
        Move(3);
        Frames(3);
        Assert.Equal(-8, Vx(punk), 3);
        Move(0);
        Frames(3);
        Assert.Equal(-1, Vx(punk), 3);
        Assert.True(Count(punk, "Detected") == 1 && Count(punk, "Undetected") == 1);

        Move(3);
        // The shot from x 3 reaches the punk within 30 frames. One frame later the punk is
        // stopped, Stun has fired, and a TempAudio object plays the Stun clip.
        Fire();
        for (int i = 0; i < 30 && !punk.IsStunned; i++) Frame();
        Frame();
        Assert.True(Vx(punk) == 0 && Count(punk, "Stun") == 1);
        Assert.Equal("Stun", GameObject.Find("TempAudio").GetComponent<AudioSource>().clip.name);
        // Forty-five frames into the stun, Detected has fired again. Seven frames later Free has
        // fired and the punk runs at -8 once more.
        Frames(45);
        Assert.Equal(2, Count(punk, "Detected"));
        Frames(7);
        Assert.True(Count(punk, "Free") == 1 && Count(punk, "Detected") == 3);
        Assert.Equal(-8, Vx(punk), 3);

        // Standing 1.1 units left of the walker puts the player inside its wider Arrest trigger,
        // after which its x stays fixed.
        Move(X(walker) - 1.1f); // arrested through its trigger, a walking enemy stops
        Frames(2);
        float x = X(walker);
        Frames(10);
        Assert.True(walker.arrested && X(walker) == x);
    }

    [Fact]
    public void StunExtendsOnASecondShotNotWhenArrestedAndWallsTurnWalkers()
    {
        StrawberryPunk punk = null, held = null;
        World(0, () =>
        {
            punk = Punk(4);
            punk.stunLength = 2;
            // held faces left toward a wall at x -10 that sits on the ground layer DetectWall
            // watches.
            held = Punk(-6, typeof(DetectWall));
            held.facingRight = false;
            held.GetComponent<DetectWall>().whatIsWall = 1 << GroundLayer;
            Box("Wall", phase, V(-10, 2), V(1, 4)).layer = GroundLayer;
        });
        Frames(3);
        Assert.True(held.direction == -1 && held.transform.localScale.x == -1);
        // With stunLength 2, a second shot 60 frames after the first keeps the punk stunned 150
        // frames on. Free has fired once 20 frames after that.
        Fire();
        Frames(60);
        Fire();
        Frames(90);
        Assert.True(punk.IsStunned);
        Frames(20);
        Assert.Equal(1, Count(punk, "Free"));

        // By then held has reached the wall and turned to face right.
        Assert.True(held.direction == 1 && held.transform.localScale.x == 1);
        held.SendMessage("Arrest"); // as Arrest sends it
        // Turning the player left aims the shot at held. Once arrested, it neither stuns nor fires
        // Stun.
        player.transform.localScale = new Vector3(-1, 1, 1);
        Fire();
        Frames(30);
        Assert.True(!held.IsStunned && Count(held, "Stun") == 0);
    }

    [Fact]
    public void PunkTurnsAtTheLedgeAndOnArrestLeavesTheConstructionSiteList()
    {
        StrawberryPunk punk = null;
        World(-20, () =>
        {
            // The punk starts at 28.5, near the ground's right edge at 30, far from the player at
            // -20.
            punk = Punk(28.5f);
            Box("Arrest", punk.transform, V(28.5f, 1), V(1.4f, 2), typeof(Arrest)).GetComponent<Collider2D>().isTrigger = true;
        }, typeof(ConstructionSite));
        var site = level.GetComponent<ConstructionSite>();
        // The punk is registered in phaseOneEnemies after the scene is built.
        site.phaseOneEnemies.Add(punk.gameObject);
        Frames(30);
        Assert.Equal(1, punk.direction);
        // It walks right, turns before passing x 30 and heads back left, and it stays in the list
        // while free.
        Frames(60);
        float x = X(punk);
        Frames(10);
        Assert.True(punk.direction == -1 && X(punk) < x && x < 30);
        Assert.Single(site.phaseOneEnemies);

        // The player walks up to it holding the cuffs.
        player.transform.position = punk.transform.position + new Vector3(-1, 0, 0);
        // Inside the punk's Arrest trigger the player fires Arrest once. The punk stops and loses
        // its AIMover.
        Frames(2);
        Assert.True(Count(player.transform, "Arrest") == 1 && Vx(punk) == 0 && punk.GetComponent<AIMover>() == null);
        // The arrested punk still exists 70 frames later and is gone 8 frames after that. This
        // empties the list and completes checkpoint 0.
        Frames(70);
        Assert.True(punk);
        Frames(8);
        Assert.False(punk);
        Assert.Empty(site.phaseOneEnemies);
        Assert.True(Progress._Progress.checkpoints[0].completed);
    }

    StrawberryHitman Hitman(float x, bool facingRight, bool stunnable = true)
    {
        GameObject go = Box("Hitman", phase, V(x, 1), V(1, 2), typeof(Rigidbody2D), typeof(Animator), typeof(StrawberryHitman));
        var h = go.GetComponent<StrawberryHitman>();
        h.facingRight = facingRight;
        h.stunnable = stunnable;
        h.arrestable = true;
        h.whatIsPlayer = 1 << PlayerLayer;
        // The gun point is a child 0.8 ahead and 0.3 up, and the shot is an EnemyProjectile
        // prefab.
        h.gunLoction = Child("GunSpot", go, 0.8f, 0.3f);
        h.projectile = Prefab("Shot", typeof(EnemyProjectile));
        return h;
    }

    [Fact]
    public void HitmanShootsEveryTwoSecondsAndItsShotArcsIntoThePlayer()
    {
        StrawberryHitman h = null;
        World(0, () => h = Hitman(8, false));
        // At x 8, facing the player at x 0, the hitman triggers shoot within three frames.
        Frames(3);
        Assert.Equal(1, Count(h, "shoot"));

        h.FireGun(); // animation event of the shoot animation
        // The shot starts as the hitman's child; after one frame it is under the level, moving at
        // -20.
        EnemyProjectile shot = h.GetComponentInChildren<EnemyProjectile>();
        Frame();
        Assert.Same(level.transform, shot.transform.parent);
        Rigidbody2D rb = shot.GetComponent<Rigidbody2D>();
        Assert.Equal(-20, rb.velocity.x, 3);
        // Tracking the lowest y velocity shows the shot dips downward before it hits the player.
        // The hit costs one hp and leaves an impact clone on him.
        float lowest = rb.velocity.y;
        for (int i = 0; i < 30 && shot; i++) { lowest = Math.Min(lowest, rb.velocity.y); Frame(); }
        Assert.True(lowest < 0);
        Assert.False(shot);
        Assert.Equal(2, player.GetComponent<PlayerHealth>().hp);
        Assert.NotNull(player.transform.Find("Impact(Clone)"));

        h.FireGun(); // the player is still hurt
        // hp stays at 2 through the second shot, and shoot has fired a second time by 100 frames
        // later.
        Frames(30);
        Assert.Equal(2, player.GetComponent<PlayerHealth>().hp);
        Frames(70);
        Assert.Equal(2, Count(h, "shoot"));
    }

    [Fact]
    public void HitmanTurnsUnlessHitHoldsFireWhileStunnedAndIsArrested()
    {
        StrawberryHitman front = null, hit = null, turner = null;
        // front faces the player and shoots. hit and turner stand behind him facing away and
        // cannot be stunned, so both begin turning.
        World(0, () => { front = Hitman(6, false); hit = Hitman(-6, false, false); turner = Hitman(-12, false, false); });
        Frames(3);
        Assert.True(front.shooting && hit.turning && turner.turning);
        Assert.Equal(1, Count(turner, "turn"));
        // Stunning front cancels its shooting, and it does not shoot again during the stun.
        Fire();
        for (int i = 0; i < 30 && !front.IsStunned; i++) Frame();
        Assert.False(front.shooting);
        Frames(45);
        Assert.Equal(1, Count(front, "shoot"));
        // With the player turned left, the shot ends hit's turn so it keeps facing left. turner
        // finishes turning right and then shoots once, and front shoots again after its stun.
        player.transform.localScale = new Vector3(-1, 1, 1);
        Fire();
        for (int i = 0; i < 30 && hit.turning; i++) Frame();
        Assert.Equal(2, Count(front, "shoot"));
        Frames(50);
        Assert.True(hit.transform.localScale.x == -1 && !hit.turning && turner.transform.localScale.x == 1);
        Assert.Equal(1, Count(turner, "shoot"));

        front.SendMessage("Arrest"); // as Arrest sends it
        // An arrested hitman lasts 74 frames and is destroyed within 2 more.
        Frames(74);
        Assert.True(front);
        Frames(2);
        Assert.False(front);
    }

    // Its hand is inside its own box.
    Tosser MakeTosser(float x)
    {
        GameObject go = Box("Tosser", phase, V(x, 1), V(1, 2), typeof(Rigidbody2D), typeof(Tosser));
        var t = go.GetComponent<Tosser>();
        // The thrower's own collider is ignored, so a toss from the hand inside its box does not
        // hit it.
        t.ignoreCollider = go.GetComponent<Collider2D>();
        t.throwFrom = Child("Hand", go, 0, 0.5f);
        t.projectile = Prefab("Toss", typeof(AimedToss));
        // With gravity off the toss flies straight, and its hitArray lists only Player.
        t.projectile.GetComponent<Rigidbody2D>().gravityScale = 0;
        t.projectile.GetComponent<AimedToss>().hitArray = new[] { "Player" };
        return t;
    }

    [Fact]
    public void TossFliesStraightPastItsThrowerFallsWhenShotLastsThreeSeconds()
    {
        Tosser t = null;
        World(0, () => t = MakeTosser(8));
        Frames(2);
        t.TossProjectile(); // animation event of the toss animation
        Rigidbody2D toss = GameObject.Find("Toss(Clone)").GetComponent<Rigidbody2D>();
        // The toss appears at the hand, (8, 1.5).
        Assert.Equal(new Vector3(8, 1.5f, 0), toss.transform.position);
        Frame();
        Assert.Same(level.transform, toss.transform.parent);
        Vector2 aimed = toss.velocity;
        // The toss is aimed at the player at (0, 1): the offset (-8, -0.5), normalised and scaled
        // to speed 7, is about (-6.99, -0.44).
        Assert.Equal(V(-8, -0.5f).normalized * 7, aimed);
        Frames(10);
        Assert.Equal(aimed, toss.velocity);
        // The velocity stays constant, and x is 8 + aimed.x * 0.22 to three decimals.
        Assert.Equal(8 + aimed.x * 0.22f, X(toss), 3);
        Frames(60);
        Assert.False(toss);
        Assert.NotNull(player.transform.Find("Impact(Clone)"));

        // The next one the player shoots, then steps away from.
        t.TossProjectile();
        int thrown = EngineLoop.frameCount;
        toss = GameObject.Find("Toss(Clone)").GetComponent<Rigidbody2D>();
        Frames(20);
        Fire();
        for (int i = 0; i < 20 && toss.gravityScale == 0; i++) Frame();
        Assert.Equal(1, toss.gravityScale);
        Move(-25);
        Frames(10);
        Assert.True(toss.velocity.y < -1);
        while (EngineLoop.frameCount < thrown + 149) Frame();
        Assert.True(toss);
        Frames(2);
        Assert.False(toss);
    }

    mutantJumper Jumper(float x)
    {
        GameObject go = Make("Jumper", phase, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator), typeof(WeaponCollider), typeof(mutantJumper));
        // A circle of radius 0.75 at y 0.75 rests on the ground top at y 0. Feet sit 0.95 below
        // the centre, Nose 0.8 ahead and Reach 1.3 ahead.
        go.transform.position = V(x, 0.75f);
        go.GetComponent<CircleCollider2D>().radius = 0.75f;
        var m = go.GetComponent<mutantJumper>();
        m.groundCheck = Child("Feet", go, 0, -0.95f);
        m.startWallCheck = Child("Nose", go, 0.8f, 0);
        m.wallCheck = Child("Reach", go, 1.3f, 0);
        m.whatIsGround = m.whatIsWall = 1 << GroundLayer;
        m.jumpPauseTime = 1;
        m.jumpForce = 300;
        m.forwardForce = 100;
        return m;
    }

    [Fact]
    public void JumperHopsTurnsDiesOnShotOrForceFieldAndIsBlastedByABigShot()
    {
        mutantJumper m = null, fenced = null, blasted = null;
        GameObject big = null;
        World(-3, () =>
        {
            // m starts at x 0 with the player at -3, and a ground-layer wall at x 6 turns it.
            m = Jumper(0);
            Box("Wall", phase, V(6, 2), V(1, 4)).layer = GroundLayer;
            fenced = Jumper(-20);
            // fenced starts at -20 next to the ForceField box on layer 13, and it is gone along
            // with m later.
            Box("ForceField", phase, V(-17.5f, 1), V(1, 2)).layer = 13;
            (blasted = Jumper(20)).jumpPauseTime = 100;
            // blasted's pause of 100 keeps it at x 20. big is a second Projectile prefab named
            // BananaBulletLarge.
            big = Prefab("BananaBulletLarge", typeof(Projectile));
        });
        // m waits out its pause before hopping: still at x 0 after 45 frames, then in the air
        // moving right by 60.
        Frames(45);
        Assert.Equal(0, X(m), 3);
        Frames(15);
        Assert.True(m.transform.position.y > 1 && Vx(m) > 0);
        Frames(60);
        float landed = X(m);
        Frames(40);
        // After landing past x 2 it holds still for 40 frames.
        Assert.True(landed > 2 && X(m) == landed);
        Frames(120);
        // After meeting the wall it faces left and later hops back past its landing point.
        Assert.Equal(-1, m.transform.localScale.x);
        for (int i = 0; i < 300 && !(m.grounded && m.jumping && X(m) < landed); i++) Frame();
        Assert.True(X(m) < landed);

        // One shot kills m and fires die once. It is still present 48 frames later and gone 2
        // frames after that.
        Fire();
        for (int i = 0; i < 20 && !m.dead; i++) Frame();
        Frame();
        Assert.Equal(1, Count(m, "die"));
        Frames(48);
        Assert.True(m);
        Frames(2);
        Assert.False(m || fenced);

        // From x 17, the large bullet makes blasted take the projectile tag and a name containing
        // BananaBulletLarge. It then flies off at over 50 and is gone within 100 frames.
        Move(17);
        player.GetComponentInChildren<PlayerGun>().Fire(big); // a custom-bullet shot, as its caller fires it
        for (int i = 0; i < 20 && !blasted.dead; i++) Frame();
        Assert.True(blasted.tag == "projectile" && blasted.name.Contains("BananaBulletLarge"));
        Frame();
        Assert.True(Vx(blasted) > 50);
        Frames(100);
        Assert.False(blasted);
    }

    [Fact]
    public void FlyerRidesItsPlatformAndWhenShotStopsFallsAndIsGone()
    {
        movingPlatform path = null;
        World(-1, () =>
        {
            // The flyer is the platform of a movingPlatform running from x 2 to 8 at height 1.5.
            // Its body is kinematic, so only the path moves it.
            path = Make("FlyerPath", phase, typeof(movingPlatform)).GetComponent<movingPlatform>();
            path.startPoint = Child("Start", path.gameObject, 2, 1.5f);
            path.endPoint = Child("End", path.gameObject, 8, 1.5f);
            path.platform = Box("Flyer", path.transform, V(2, 1.5f), V(1, 1), typeof(Rigidbody2D), typeof(Animator), typeof(WeaponCollider), typeof(mutantFlyer));
            path.platform.GetComponent<Rigidbody2D>().isKinematic = true;
            path.speed = 2;
        });
        var f = path.platform.GetComponent<mutantFlyer>();
        Frames(10);
        // After 10 frames the path has carried it past x 2.05.
        Assert.True(X(f) > 2.05f);
        // The shot disables the path, removes WeaponCollider and fires die. Its x then stays fixed
        // while it drops below 1.4, and it is gone within 80 more frames.
        Fire();
        for (int i = 0; i < 20 && !f.dead; i++) Frame();
        Frame();
        Assert.True(!path.enabled && f.GetComponent<WeaponCollider>() == null && Count(f, "die") == 1);
        float x = X(f);
        Frames(20);
        Assert.Equal(x, X(f), 3);
        Assert.True(f.transform.position.y < 1.4f);
        Frames(80);
        Assert.False(f);
    }
}
