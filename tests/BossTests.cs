using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : Scene
{
    static GameObject player;
    static float X => player.transform.position.x;

    static GameObject Box(string name, Transform parent, float x, float y, float w, float h, bool trigger, params Type[] types)
    {
        GameObject go = Make(name, parent);
        go.transform.position = new Vector3(x, y, 0);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    static Transform Spot(Transform parent, float x, float y) { Transform t = Make("Spot", parent).transform; t.position = new Vector3(x, y, 0); return t; }
    static GameObject Prefab(string name, params Type[] types) { GameObject go = Make(name, null, types); go.KeepOutOfScene(); return go; }
    static void Seconds(float s) { EngineLoop.Frames((int)Math.Round(s / 0.02f)); }
    static int Count(Animator a, string trigger) { return a.triggers.Count(t => t == trigger); }

    static GameObject Bullet(string name)
    {
        GameObject b = Prefab(name, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Projectile));
        b.tag = "projectile";
        b.GetComponent<CircleCollider2D>().radius = 0.2f;
        b.GetComponent<Projectile>().impact = Prefab("Impact", typeof(DestroyInSeconds));
        return b;
    }

    /// <summary>The Main scene as the example builds it, with one level (phases Fight and After, spawn at x 0) that fill stocks.</summary>
    static Level MainScene(Type custom, Action<Level> fill)
    {
        Level level = null;
        EngineLoop.Build(() =>
        {
            LayerMask.SetLayerName(8, "Ground");
            GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
            camera.tag = "MainCamera";
            camera.GetComponent<Fader>().screenOverlay = Make("Overlay", null, typeof(Image)).GetComponent<Image>();
            GameObject management = Make("GameManagement", null, typeof(GameManagement), typeof(SoundManager), typeof(AudioSource),
                typeof(Settings), typeof(Progress), typeof(LevelControl), typeof(InventoryControl));
            var progress = management.GetComponent<Progress>();
            progress.inventory = new Item[0];
            progress.checkpoints = new[] { new CheckPoint(), new CheckPoint(), new CheckPoint() };
            management.GetComponent<InventoryControl>().inventory = new GameObject[0];
            var gm = management.GetComponent<GameManagement>();
            gm.cameraObj = camera;

            GameObject root = Make("Lair", null);
            GameObject fight = Make("Fight", root.transform), after = Make("After", root.transform);
            gm.spawnPoint = Spot(fight.transform, 0, 1.6f);
            Box("Ground", root.transform, 10, -0.5f, 60, 1, false).layer = 8;
            level = root.AddComponent<Level>();
            level.phases = new[] { fight, after };
            level.camSettings = new[] { new CamSetting { depth = -10, camBoundry = new CamBoundry { xMin = -20, xMax = 40, yMax = 20 } } };
            level.musicClips = new AudioClip[0];
            management.GetComponent<LevelControl>().levels = new[] { level };
            root.AddComponent(custom);

            player = Make("Player", null, typeof(PlayerStatic), typeof(PlayerHealth), typeof(PlayerMovement), typeof(InputReader),
                typeof(IFrames), typeof(Rigidbody2D), typeof(Animator));
            player.tag = "Player";
            player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2.2f);
            player.AddComponent<CircleCollider2D>().offset = new Vector2(0, -1);
            player.GetComponent<DualGroundCheck>().whatIsGround = 1 << 8;
            camera.GetComponent<CameraFollow>().followObject = player.transform;
            GameObject gun = Make("Gun", player.transform, typeof(ParticleSystem), typeof(PlayerGun));
            gun.transform.localPosition = new Vector3(0.8f, 0.2f, 0);
            gun.GetComponent<PlayerGun>().bullets = Bullet("Bullet");
            fill(level);
        });
        EngineLoop.Frame();
        return level;
    }

    /// <summary>Holds the walk axis until done (at most 10 s), then lets go.</summary>
    static void Walk(int dir, Func<bool> done)
    {
        Input.SetAxis("Horizontal", dir);
        for (int i = 0; i < 500 && !done(); i++) EngineLoop.Frame();
        Input.SetAxis("Horizontal", 0);
        EngineLoop.Frame();
    }

    static void Fire() { Input.SetButton("Fire1", true); EngineLoop.Frame(); Input.SetButton("Fire1", false); }

    // ---- J25 Moldy ----
    static Moldy moldy;
    static MoldySwitch[] switches;
    static Animator lab, lightning;

    static void MoldyLair(Level level)
    {
        Transform fight = level.phases[0].transform;
        moldy = Box("Moldy", fight, 17, 3, 28, 10, true, typeof(Moldy)).GetComponent<Moldy>();
        moldy.moldyGO = Make("Body", moldy.transform, typeof(Animator), typeof(AudioSource));
        moldy.moldyGO.transform.position = new Vector3(8, 2, 0);
        moldy.startSpot = Spot(fight, 6, 2);
        moldy.walkToSpot = Spot(fight, 14, 2);
        moldy.shockLength = 1;
        Box("Stomp", moldy.moldyGO.transform, 8, 2, 2, 4, true, typeof(moldyStomp)).GetComponent<moldyStomp>().moldy = moldy;
        lab = Make("Lab", fight, typeof(Animator)).GetComponent<Animator>();
        var control = Make("Lightning", fight, typeof(Animator), typeof(MoldyLightningControl)).GetComponent<MoldyLightningControl>();
        control.moldy = moldy;
        control.labAnim = lab;
        lightning = control.GetComponent<Animator>();
        switches = new MoldySwitch[3];
        for (int i = 0; i < 3; i++)
        {
            switches[i] = Box("Switch" + i, fight, 7 + i, 1.7f, 0.5f, 1, false, typeof(SpriteRenderer), typeof(MoldySwitch)).GetComponent<MoldySwitch>();
            switches[i].hitArray = new[] { "projectile" };
            switches[i].triggerObject = control.gameObject;
            switches[i].onSprite = new Sprite("on");
            switches[i].offSprite = new Sprite("off");
        }
        fight.gameObject.AddComponent<MoldySetup>().switches = switches;
    }

    [Fact]
    public void J25_MoldyWalksTossesAtTheEndAndDiesAfterThreeSwitchShocks()
    {
        Level level = MainScene(typeof(MoldyBossLair), MoldyLair);
        Transform body = moldy.moldyGO.transform;
        var anim = body.GetComponent<Animator>();
        Seconds(0.5f);
        Assert.Equal(8f, body.position.x);
        Walk(1, () => X > 4);
        Seconds(0.5f);
        Assert.True(body.position.x > 8);
        for (int i = 0; i < 300 && Count(anim, "Toss") == 0; i++) EngineLoop.Frame();
        float end = body.position.x;
        Assert.True(end >= 14);
        Seconds(0.9f);
        Assert.Equal(end, body.position.x);
        Seconds(0.2f);
        Assert.True(body.position.x < end);

        // Each shot turns the first switch still on its stand; each switch sends one shock.
        for (int i = 0; i < 3; i++) { Fire(); Seconds(1.3f); }
        Assert.All(switches, s => Assert.True(s.on));
        Assert.Equal(3, Count(lightning, "start"));
        Assert.Equal(0, moldy.hp);
        Assert.Contains("die", anim.triggers);
        Assert.Contains("run", lab.triggers);
        Assert.True(Progress._Progress.checkpoints[1].completed);

        level.gameObject.SetActive(false);
        level.gameObject.SetActive(true);
        Assert.Equal(1, level.State);
        Assert.True(level.phases[1].activeSelf);
        Assert.False(level.phases[0].activeSelf);
    }

    [Fact]
    public void MoldyStopsWhenThePlayerLeavesAndStompsWithACooldownFromTheStompsEnd()
    {
        MainScene(typeof(MoldyBossLair), MoldyLair);
        Transform body = moldy.moldyGO.transform;
        var anim = body.GetComponent<Animator>();
        body.GetComponentInChildren<BoxCollider2D>().size = new Vector2(20, 4);
        Walk(1, () => X > 4);
        Walk(-1, () => X < 2);
        float at = body.position.x;
        Seconds(1);
        Assert.Equal(at, body.position.x);
        Assert.Equal(0f, anim.GetFloat("Speed"));

        Walk(1, () => Count(anim, "Stomp") > 0);
        at = body.position.x;
        float t = Time.time;
        Seconds(1);
        Assert.Equal(at, body.position.x);
        for (int i = 0; i < 200 && Count(anim, "Stomp") == 1; i++) EngineLoop.Frame();
        Assert.InRange(Time.time - t, 2.55f, 2.7f);
    }

    [Fact]
    public void AShockDuringAShockIsIgnoredAndReenteringResetsSwitchesAndHp()
    {
        Level level = MainScene(typeof(MoldyBossLair), MoldyLair);
        moldy.shockLength = 3;
        Walk(1, () => X > 4);
        Fire(); Seconds(1.1f); Fire(); Seconds(0.2f);
        Assert.True(switches[1].on);
        Assert.False(switches[0].GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(2, Count(lightning, "start"));
        Assert.Equal(2, moldy.hp);
        Seconds(3);

        level.gameObject.SetActive(false);
        level.gameObject.SetActive(true);
        Assert.False(switches[0].on);
        Assert.True(switches[0].GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("off", switches[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(3, moldy.hp);
    }

    [Fact]
    public void AReusableSwitchTogglesAndStartsItsTriggerObject()
    {
        Animator door = null;
        MainScene(typeof(MoldyBossLair), level =>
        {
            MoldyLair(level);
            door = Make("Door", level.phases[0].transform, typeof(Animator), typeof(TriggerObject)).GetComponent<Animator>();
            switches[0].triggerObject = door.gameObject;
            switches[0].oneTimeUse = false;
        });
        Fire(); Seconds(1.1f);
        Assert.True(switches[0].on);
        Fire(); Seconds(0.4f);
        Assert.False(switches[0].on);
        Assert.True(switches[0].GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(2, Count(door, "start"));
        Assert.Equal(3, moldy.hp);
    }

    // ---- J26 Chimera ----
    static chimeraAI chimera;
    static ChimeraFight fight;
    static PlayerGun gun;
    static GameObject large;

    static void ChimeraLab(Level level)
    {
        Transform ph = level.phases[0].transform;
        fight = level.GetComponent<ChimeraFight>();
        gun = player.GetComponentInChildren<PlayerGun>();
        large = Bullet("BananaBulletLarge");
        var area = Box("BossArea", ph, 11.5f, 3, 17, 10, true, typeof(PlayerInTrigger)).GetComponent<PlayerInTrigger>();
        GameObject c = Box("Chimera", ph, 10, 1.5f, 2, 3, false, typeof(Rigidbody2D), typeof(Animator), typeof(DetectProjectile), typeof(chimeraAI));
        c.GetComponent<Rigidbody2D>().isKinematic = true;
        c.GetComponent<DetectProjectile>().sendUpward = true;
        chimera = c.GetComponent<chimeraAI>();
        chimera.anim = c.GetComponent<Animator>();
        chimera.flySpots = new[] { Spot(ph, 10, 1.5f), Spot(ph, 13, 1.5f) };
        chimera.endSpot = Spot(ph, 25, 8);
        chimera.inRange = area;
        chimera.cFight = fight;
        chimera.mouthCannon = Make("Mouth", Make("Head", c.transform).transform);
        chimera.grapeSpawner = Make("Belly", c.transform);
        chimera.shotArray = new[] { Prefab("Shot", typeof(Rigidbody2D)) };
        chimera.grapeSpawn = Prefab("Grape", typeof(Rigidbody2D));
        chimera.squawk = chimera.grapeBurp = new[] { new AudioClip("Squawk") };
        chimera.flySpeed = 2;
        chimera.startWait = 0.5f;
        chimera.spawnWait = 1;
        fight.chimera = chimera;
        fight.playerInBossArea = area;
        fight.doorAnim = Make("Door", ph, typeof(Animator)).GetComponent<Animator>();
        fight.monitors = Enumerable.Range(0, 4).Select(i => Make("Monitor" + i, ph, typeof(Animator)).GetComponent<Animator>()).ToArray();
        fight.camOnEnter = Box("BossCamera", ph, 40, 10, 1, 1, true, typeof(ChangeCameraOnEnter)).GetComponent<ChangeCameraOnEnter>();
        fight.camOnEnter.camSetting = new CamSetting { depth = -5, camBoundry = new CamBoundry { xMin = 5, xMax = 15 } };
        fight.scientistWorking = Make("Working", ph);
        fight.scientistAttacked = Make("Attacked", ph);
        Box("Spikes", ph, -4, 0.5f, 2, 1, true, typeof(DamageCollider));
    }

    static int Shots(Level level) { return level.GetComponentsInChildren<Rigidbody2D>().Count(r => r.name == "Shot(Clone)"); }

    [Fact]
    public void J26_TheChimeraFightsFromItsSpotsAndTheFourthLargeHitDefeatsIt()
    {
        Level level = MainScene(typeof(ChimeraFight), ChimeraLab);
        Animator door = fight.doorAnim, anim = chimera.anim;
        Seconds(1);
        Assert.Empty(chimera.grapeList);
        Assert.DoesNotContain("StartBossFight", door.triggers);
        Walk(1, () => X > 4);
        Assert.Contains("StartBossFight", door.triggers);
        Assert.Equal(ChimeraFight.BossState.during, fight.bState);
        Seconds(1);
        Assert.Contains("fly", anim.triggers);
        Assert.True(chimera.transform.position.x > 11);
        Seconds(2);
        Assert.True(Shots(level) > 0);
        Assert.NotEmpty(chimera.grapeList);
        Assert.All(chimera.grapeList, g => Assert.Same(level.transform, g.transform.parent));

        Fire();                                   // an ordinary shot does nothing
        Seconds(0.5f);
        Assert.DoesNotContain("hurt", anim.triggers);
        for (int i = 3; i >= 0; i--)
        {
            gun.Fire(large);                      // the boss turret's call: its script is not among the sources
            Seconds(0.5f);
            Assert.Contains("off", fight.monitors[i].triggers);
            Seconds(2.7f);
        }
        Assert.True(chimera.defeated);
        Assert.Contains("dive", anim.triggers);
        Assert.True(Progress._Progress.checkpoints[2].completed);
        Assert.Contains("EndBossFight", door.triggers);
        Assert.False(fight.scientistWorking.activeSelf);
        Assert.True(fight.scientistAttacked.activeSelf);
        int shots = Shots(level);
        Seconds(6);
        Assert.Equal(shots, Shots(level));
        Assert.True(chimera == null);
    }

    [Fact]
    public void HitsDuringTheHurtCooldownDoNothingAndThePlayersDeathResetsTheFight()
    {
        Level level = MainScene(typeof(ChimeraFight), ChimeraLab);
        Walk(1, () => X > 4);
        Seconds(3);
        GameObject grape = chimera.grapeList[0];
        gun.Fire(large);
        Seconds(0.5f);
        Assert.Equal(0.4f, chimera.spawnWait);
        gun.Fire(large);
        Seconds(0.5f);
        Assert.Contains("off", fight.monitors[3].triggers);
        Assert.Empty(fight.monitors[2].triggers);

        Walk(-1, () => PlayerStatic.pStat.pHealth.dead);
        Assert.Equal("Reset", fight.doorAnim.triggers.Last());
        Assert.True(grape == null);
        Assert.Empty(chimera.grapeList);
        Assert.All(fight.monitors, m => Assert.Equal("on", m.triggers.Last()));
        Assert.Same(fight.camOnEnter.camSetting.camBoundry, Camera.main.GetComponent<CameraFollow>().cameraBounds);
        Assert.Equal(ChimeraFight.BossState.before, fight.bState);
        Assert.Equal(1f, chimera.spawnWait);

        Seconds(2.5f);
        Assert.False(PlayerStatic.pStat.pHealth.dead);
        Assert.Equal("Reset", fight.doorAnim.triggers.Last());
        Walk(1, () => X > 4);
        Assert.Equal("StartBossFight", fight.doorAnim.triggers.Last());
        gun.Fire(large);
        Seconds(0.5f);
        Assert.Equal(2, Count(fight.monitors[3], "off"));
        Assert.Equal(0, Count(fight.monitors[2], "off"));
    }

    // ---- J27 Old Moldy ----
    static modlyStrawberryAI old;
    static GameObject hero;
    static Switch[] posts;
    static float OldX => old.transform.position.x;

    static Transform OldLair(bool cleared)
    {
        Transform lair = null;
        EngineLoop.Build(() =>
        {
            Make("Sound", null, typeof(Settings), typeof(SoundManager));
            if (cleared) Make("GameControl", null, typeof(GameControl)).GetComponent<GameControl>().moldyCleared = true;
            Make("Progress", null, typeof(progressStorage));
            lair = Make("levelMoldyLair", null).transform;
            GameObject m = Box("moldyStrawberry", lair, 0, 2, 2, 4, true, typeof(Animator), typeof(AudioSource), typeof(modlyStrawberryAI));
            old = m.GetComponent<modlyStrawberryAI>();
            old.startSpot = Spot(lair, 0, 2);
            old.walkToSpot = Spot(lair, 2, 2);
            old.speed = 2;
            old.throwSpot = Spot(m.transform, 0, 3);
            old.throwAt = Spot(lair, -3, 5);
            old.strawberryThrow = Prefab("strawberry", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
            old.labScene = Make("Lab", lair, typeof(Animator));
            old.lightningTurrets = Make("lightningTurrets", lair, typeof(Animator), typeof(lightningControl));
            old.lightningTurrets.GetComponent<lightningControl>().moldyStrawberry = m;
            old.moldClips = Enumerable.Range(0, 5).Select(i => new AudioClip("mold" + i)).ToArray();
            Box("StartRange", lair, 1, 2, 10, 4, true, typeof(moldyStartRange)).GetComponent<moldyStartRange>().goMoldy = m;
            Box("StompHit", m.transform, -1.5f, 2, 1, 4, true, typeof(moldyStompDamage));
            GameObject wall = Make("Wall", lair);
            posts = new Switch[3];
            for (int i = 0; i < 3; i++)
            {
                posts[i] = Box("Switch" + i, lair, 5 + 2 * i, 0.5f, 1, 1, false, typeof(Switch)).GetComponent<Switch>();
                posts[i].switchOff = Make("Off", posts[i].transform).transform;
                posts[i].switchOn = Make("On", posts[i].transform).transform;
                posts[i].switchOn.gameObject.SetActive(false);
                posts[i].Tags = new[] { "projectile" };
                posts[i].disableList = new[] { wall };
                posts[i].triggerObj = old.lightningTurrets;
                posts[i].switchClips = new[] { new AudioClip("click") };
                Box("HitBox", posts[i].transform, 5 + 2 * i, 2, 1, 1, false, typeof(switchControl));
            }
            // The hero's own frame scripts (J30, J32) need the old scene's camera tables; here it only stands and is hit.
            hero = Box("Hero", null, -8, 2, 1, 2, false, typeof(Rigidbody2D), typeof(ParticleSystem), typeof(SpriteRenderer));
            hero.tag = "Player";
            hero.GetComponent<Rigidbody2D>().gravityScale = 0;
            foreach (string n in new[] { "bananaGun", "accessories_1", "cuffs", "jetpackObj", "vest", "badge" }) Make(n, hero.transform);
            var health = hero.AddComponent<heroHealth>();
            health.badge = hero.transform.Find("badge");
            health.vest = hero.transform.Find("vest").gameObject;
            health.hurtClips = new AudioClip[0];
            var control = hero.AddComponent<BananaControl>();
            control.JetpackInc = Make("JetpackInc", hero.transform);
            health.enabled = control.enabled = false;
        });
        EngineLoop.Frame();
        return lair;
    }

    static void Step(float x) { hero.transform.position = new Vector3(x, 2, 0); EngineLoop.Frame(); }

    /// <summary>A body tagged tag flies right into target.</summary>
    static void Throw(string tag, Transform target)
    {
        GameObject shot = Box("Shot", null, target.position.x - 1.2f, target.position.y, 0.4f, 0.4f, false, typeof(Rigidbody2D));
        shot.tag = tag;
        shot.GetComponent<Rigidbody2D>().gravityScale = 0;
        shot.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
        EngineLoop.Frames(10);
    }

    [Fact]
    public void J27_OldMoldyWalksTossesAndDiesOfThreeSwitchShocks()
    {
        Transform lair = OldLair(false);
        var anim = old.GetComponent<Animator>();
        Animator lab = old.labScene.GetComponent<Animator>(), turrets = old.lightningTurrets.GetComponent<Animator>();
        Seconds(0.5f);
        Assert.Equal(0f, OldX);
        Step(-3);
        for (int i = 0; i < 150 && Count(anim, "Toss") == 0; i++) EngineLoop.Frame();
        Assert.Equal(2f, OldX);
        Seconds(1.9f);
        Assert.Equal(2f, OldX);
        Seconds(0.3f);
        Assert.True(OldX < 2);
        Assert.True(anim.GetFloat("Speed") < 0);
        old.SendMessage("ThrowBaddie");               // an animation event of the toss
        var berry = lair.Find("strawberry(Clone)").GetComponent<Rigidbody2D>();
        Assert.True(berry.velocity.x < 0 && berry.velocity.y > 0);

        Throw("projectile", posts[0].transform);
        Assert.True(posts[0].switchOn.gameObject.activeSelf);
        Assert.False(posts[0].switchOff.gameObject.activeSelf);
        Assert.False(lair.Find("Wall").gameObject.activeSelf);
        Assert.Contains("start", turrets.triggers);
        Assert.Equal(2, old.hp);
        Assert.True(old.Shocked);
        float at = OldX;
        Seconds(2.7f);
        Assert.Equal(at, OldX);
        Seconds(0.2f);
        Assert.False(old.Shocked);
        Assert.Contains("stop", turrets.triggers);
        Throw("projectile", posts[1].transform);
        Seconds(3);
        Throw("projectile", posts[2].transform);
        Seconds(3);
        Assert.Equal(0, old.hp);
        Assert.Contains("die", anim.triggers);
        Assert.Contains("run", lab.triggers);
        at = OldX;
        Seconds(2);
        Assert.Equal(at, OldX);
    }

    [Fact]
    public void OldMoldyStompsHisStompHurtsOncePerGraceButAlwaysPushesAndLeavingStopsHim()
    {
        OldLair(false);
        var rb = hero.GetComponent<Rigidbody2D>();
        Seconds(2);                                   // past the hero's first grace window
        Step(-3);
        old.inStompRange = true;                      // nothing in the sources sets it for this boss: moldyStomp feeds the newer Moldy
        EngineLoop.Frame();
        Assert.Contains("Stomp", old.GetComponent<Animator>().triggers);
        Assert.False(old.inStompRange);

        Transform hit = old.transform.Find("StompHit");
        Step(hit.position.x + 0.5f);
        Assert.Equal(2, hero.GetComponent<heroHealth>().hp);
        Assert.Equal(2.6f, rb.velocity.x, 3);
        rb.velocity = Vector2.zero;
        Step(-3);
        Step(hit.position.x + 0.5f);
        Assert.Equal(2, hero.GetComponent<heroHealth>().hp);
        Assert.Equal(2f, rb.velocity.x, 3);

        rb.velocity = Vector2.zero;
        Step(-8);
        float at = OldX;
        Seconds(1);
        Assert.Equal(at, OldX);
    }

    [Fact]
    public void OnlyItsTagsTurnASwitchOnAndAClearedMoldyStaysDead()
    {
        OldLair(false);
        Throw("Enemy", posts[0].transform);
        Throw("projectile", posts[0].transform.Find("HitBox"));
        Assert.False(posts[0].switchOn.gameObject.activeSelf);
        Throw("bigProjectile", posts[0].transform.Find("HitBox"));
        Assert.True(posts[0].switchOn.gameObject.activeSelf);
        Assert.False(posts[0].transform.Find("HitBox").GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(2, old.hp);

        EngineLoop.Reset();
        OldLair(true);
        Step(-3);
        Seconds(1);
        Assert.Equal(0f, OldX);
        Assert.True(old.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("deadIdle"));
        Assert.True(old.labScene.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("labGone"));
    }
}
