using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : Scene
{
    static GameObject player, hero;
    static PlayerGun gun;
    static float X => player.transform.position.x;

    static T Add<T>(string name, Transform parent, params Type[] more) where T : Component { return Make(name, parent, more).AddComponent<T>(); }

    static T Box<T>(string name, Transform parent, float x, float y, float w, float h, bool trigger, params Type[] more) where T : Component
    {
        GameObject go = Spot(parent, x, y, name).gameObject;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        foreach (Type t in more) go.AddComponent(t);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static Transform Spot(Transform parent, float x, float y, string name = "Spot") { Transform t = Make(name, parent).transform; t.position = new Vector3(x, y, 0); return t; }
    static GameObject Prefab(string name, params Type[] types) { GameObject go = Make(name, null, types); go.KeepOutOfScene(); return go; }
    static void Wait(float s) { EngineLoop.Frames((int)Math.Round(s / 0.02f)); }
    static void Until(Func<bool> done) { for (int i = 0; i < 500 && !done(); i++) EngineLoop.Frame(); }
    static int Count(Animator a, string trigger) { return a.triggers.Count(t => t == trigger); }
    static bool Shown(Component c) { return c.gameObject.activeSelf; }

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
            GameObject camera = Add<Camera>("Main Camera", null, typeof(CameraFollow), typeof(Fader), typeof(AudioSource)).gameObject;
            camera.tag = "MainCamera";
            camera.GetComponent<Fader>().screenOverlay = Add<Image>("Overlay", null);
            var gm = Add<GameManagement>("GameManagement", null, typeof(SoundManager), typeof(AudioSource), typeof(Settings),
                typeof(Progress), typeof(LevelControl), typeof(InventoryControl));
            gm.cameraObj = camera;
            gm.GetComponent<Progress>().inventory = new Item[0];
            gm.GetComponent<Progress>().checkpoints = new[] { new CheckPoint(), new CheckPoint(), new CheckPoint() };
            gm.GetComponent<InventoryControl>().inventory = new GameObject[0];
            level = Add<Level>("Lair", null);
            level.phases = new[] { Make("Fight", level.transform), Make("After", level.transform) };
            gm.spawnPoint = Spot(level.phases[0].transform, 0, 1.6f);
            Box<Transform>("Ground", level.transform, 10, -0.5f, 60, 1, false).gameObject.layer = 8;
            level.camSettings = new[] { new CamSetting { camBoundry = new CamBoundry { xMin = -20, xMax = 40, yMax = 20 } } };
            level.musicClips = new AudioClip[0];
            gm.GetComponent<LevelControl>().levels = new[] { level };
            level.gameObject.AddComponent(custom);

            player = Make("Player", null, typeof(PlayerStatic), typeof(PlayerHealth), typeof(PlayerMovement), typeof(InputReader),
                typeof(IFrames), typeof(Rigidbody2D), typeof(Animator));
            player.tag = "Player";
            player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2.2f);
            player.AddComponent<CircleCollider2D>().offset = new Vector2(0, -1);
            player.GetComponent<DualGroundCheck>().whatIsGround = 1 << 8;
            camera.GetComponent<CameraFollow>().followObject = player.transform;
            gun = Add<PlayerGun>("Gun", player.transform, typeof(ParticleSystem));
            gun.transform.localPosition = new Vector3(0.8f, 0.2f, 0);
            gun.bullets = Bullet("Bullet");
            fill(level);
        });
        EngineLoop.Frame();
        return level;
    }

    static void Walk(int dir, Func<bool> done) { Input.SetAxis("Horizontal", dir); Until(done); Input.SetAxis("Horizontal", 0); EngineLoop.Frame(); }
    static void Fire() { Input.SetButton("Fire1", true); EngineLoop.Frame(); Input.SetButton("Fire1", false); }

    // ---- J25 Moldy ----
    static Moldy moldy;
    static MoldySwitch[] switches;
    static Animator lab, lightning, door;

    /// <summary>Moldy walks 6..14; switches 0-2 call the lightning, switch 3 the door; the player shoots them in that order.</summary>
    static void MoldyLair(Level level)
    {
        Transform fight = level.phases[0].transform;
        moldy = Box<Moldy>("Moldy", fight, 17, 3, 28, 10, true);
        moldy.moldyGO = Spot(moldy.transform, 8, 2, "Body").gameObject;
        moldy.moldyGO.AddComponent<Animator>(); moldy.moldyGO.AddComponent<AudioSource>();
        moldy.startSpot = Spot(fight, 6, 2); moldy.walkToSpot = Spot(fight, 14, 2); moldy.shockLength = 1;
        Box<moldyStomp>("Stomp", moldy.moldyGO.transform, 8, 2, 2, 4, true).moldy = moldy;
        lab = Add<Animator>("Lab", fight);
        var control = Add<MoldyLightningControl>("Lightning", fight, typeof(Animator));
        control.moldy = moldy; control.labAnim = lab; lightning = control.GetComponent<Animator>();
        door = Add<Animator>("Door", fight, typeof(TriggerObject));
        switches = Enumerable.Range(0, 4).Select(i => Box<MoldySwitch>("Switch" + i, fight, 7 + i, 1.7f, 0.5f, 1, false, typeof(SpriteRenderer))).ToArray();
        foreach (MoldySwitch s in switches)
        {
            s.hitArray = new[] { "projectile" };
            s.triggerObject = s == switches[3] ? door.gameObject : control.gameObject;
            s.onSprite = new Sprite("on"); s.offSprite = new Sprite("off");
        }
        fight.gameObject.AddComponent<MoldySetup>().switches = switches;
    }

    [Fact]
    public void J25_MoldyWalksTossesAtTheEndAndDiesAfterThreeSwitchShocks()
    {
        Level level = MainScene(typeof(MoldyBossLair), MoldyLair);
        Transform body = moldy.moldyGO.transform;
        var anim = body.GetComponent<Animator>();
        Wait(0.5f);
        Assert.Equal(8f, body.position.x);
        Walk(1, () => X > 4);
        Wait(0.5f);
        Assert.True(body.position.x > 8);
        Until(() => Count(anim, "Toss") > 0);
        float end = body.position.x;
        Assert.True(end >= 14);
        Wait(0.9f);
        Assert.Equal(end, body.position.x);
        Wait(0.2f);
        Assert.True(body.position.x < end);

        for (int i = 0; i < 4; i++) { Fire(); Wait(1.3f); }
        Assert.All(switches, s => Assert.True(s.on && !s.GetComponent<BoxCollider2D>().enabled));
        Assert.Equal(3, Count(lightning, "start"));
        Assert.Equal(1, Count(door, "start"));
        Assert.Equal(0, moldy.hp);
        Assert.Contains("die", anim.triggers);
        Assert.Contains("run", lab.triggers);
        Assert.True(Progress._Progress.checkpoints[1].completed);
        level.gameObject.SetActive(false);
        level.gameObject.SetActive(true);
        Assert.Equal(1, level.State);
        Assert.True(level.phases[1].activeSelf && !level.phases[0].activeSelf);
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
        Wait(1);
        Assert.Equal(at, body.position.x);
        Assert.Equal(0f, anim.GetFloat("Speed"));

        Walk(1, () => Count(anim, "Stomp") > 0);
        at = body.position.x;
        float t = Time.time;
        Wait(1);
        Assert.Equal(at, body.position.x);
        Until(() => Count(anim, "Stomp") > 1);
        Assert.InRange(Time.time - t, 2.55f, 2.7f);
    }

    [Fact]
    public void AShockDuringAShockIsIgnoredAndReenteringResetsSwitchesAndHp()
    {
        Level level = MainScene(typeof(MoldyBossLair), MoldyLair);
        moldy.shockLength = 3;
        switches[1].oneTimeUse = false;
        Walk(1, () => X > 4);
        Fire(); Wait(1.1f); Fire(); Wait(1.1f); Fire(); Wait(0.2f);
        Assert.False(switches[1].on);                 // a reusable switch toggles
        Assert.Equal(3, Count(lightning, "start"));
        Assert.Equal(2, moldy.hp);
        Wait(3);
        level.gameObject.SetActive(false);
        level.gameObject.SetActive(true);
        Assert.False(switches[0].on);
        Assert.True(switches[0].GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("off", switches[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(3, moldy.hp);
    }

    // ---- J26 Chimera ----
    static chimeraAI chimera;
    static ChimeraFight fight;
    static GameObject large;

    static void ChimeraLab(Level level)
    {
        Transform ph = level.phases[0].transform;
        fight = level.GetComponent<ChimeraFight>();
        large = Bullet("BananaBulletLarge");
        chimera = Box<chimeraAI>("Chimera", ph, 10, 1.5f, 2, 3, false, typeof(Rigidbody2D), typeof(Animator), typeof(DetectProjectile));
        chimera.GetComponent<Rigidbody2D>().isKinematic = true;
        chimera.GetComponent<DetectProjectile>().sendUpward = true;
        chimera.anim = chimera.GetComponent<Animator>();
        chimera.flySpots = new[] { Spot(ph, 10, 1.5f), Spot(ph, 13, 1.5f) };
        chimera.endSpot = Spot(ph, 25, 8);
        chimera.inRange = fight.playerInBossArea = Box<PlayerInTrigger>("BossArea", ph, 11.5f, 3, 17, 10, true);
        chimera.cFight = fight;
        chimera.mouthCannon = Make("Mouth", Make("Head", chimera.transform).transform);
        chimera.grapeSpawner = Make("Belly", chimera.transform);
        chimera.shotArray = new[] { Prefab("Shot", typeof(Rigidbody2D)) };
        chimera.grapeSpawn = Prefab("Grape", typeof(Rigidbody2D));
        chimera.squawk = chimera.grapeBurp = new[] { new AudioClip("Squawk") };
        chimera.flySpeed = 2; chimera.startWait = 0.5f; chimera.spawnWait = 1;
        fight.chimera = chimera;
        fight.doorAnim = Add<Animator>("Door", ph);
        fight.monitors = Enumerable.Range(0, 4).Select(i => Add<Animator>("Monitor" + i, ph)).ToArray();
        fight.camOnEnter = Box<ChangeCameraOnEnter>("BossCamera", ph, 40, 10, 1, 1, true);
        fight.camOnEnter.camSetting = new CamSetting { camBoundry = new CamBoundry() };
        fight.scientistWorking = Make("Working", ph); fight.scientistAttacked = Make("Attacked", ph);
        Box<DamageCollider>("Spikes", ph, -4, 0.5f, 2, 1, true);
    }

    static int Shots(Level level) { return level.GetComponentsInChildren<Rigidbody2D>().Count(r => r.name == "Shot(Clone)"); }

    [Fact]
    public void J26_TheChimeraFightsFromItsSpotsAndTheFourthLargeHitDefeatsIt()
    {
        Level level = MainScene(typeof(ChimeraFight), ChimeraLab);
        Animator anim = chimera.anim;
        Wait(1);
        Assert.DoesNotContain("StartBossFight", fight.doorAnim.triggers);
        Walk(1, () => X > 4);
        Assert.Contains("StartBossFight", fight.doorAnim.triggers);
        Wait(1);
        Assert.Contains("fly", anim.triggers);
        Assert.True(chimera.transform.position.x > 11);
        Wait(2);
        Assert.True(Shots(level) > 0);
        Assert.NotEmpty(chimera.grapeList);
        Assert.All(chimera.grapeList, g => Assert.Same(level.transform, g.transform.parent));

        Fire();                                       // an ordinary shot does nothing
        Wait(0.5f);
        Assert.DoesNotContain("hurt", anim.triggers);
        for (int i = 3; i >= 0; i--)
        {
            gun.Fire(large);                          // the boss turret's call: its script is not among the sources
            Wait(0.5f);
            Assert.Contains("off", fight.monitors[i].triggers);
            Wait(2.7f);
        }
        Assert.Contains("dive", anim.triggers);
        Assert.True(Progress._Progress.checkpoints[2].completed);
        Assert.Contains("EndBossFight", fight.doorAnim.triggers);
        Assert.True(!Shown(fight.scientistWorking.transform) && Shown(fight.scientistAttacked.transform));
        int shots = Shots(level);
        Wait(6);
        Assert.Equal(shots, Shots(level));
        Assert.True(chimera == null);
    }

    [Fact]
    public void HitsDuringTheHurtCooldownDoNothingAndThePlayersDeathResetsTheFight()
    {
        MainScene(typeof(ChimeraFight), ChimeraLab);
        Walk(1, () => X > 4);
        Wait(3);
        GameObject grape = chimera.grapeList[0];
        gun.Fire(large);
        Wait(0.5f);
        Assert.Equal(0.4f, chimera.spawnWait);
        gun.Fire(large);
        Wait(0.5f);
        Assert.Contains("off", fight.monitors[3].triggers);
        Assert.Empty(fight.monitors[2].triggers);

        Walk(-1, () => PlayerStatic.pStat.pHealth.dead);
        Assert.Equal("Reset", fight.doorAnim.triggers.Last());
        Assert.True(grape == null);
        Assert.All(fight.monitors, m => Assert.Equal("on", m.triggers.Last()));
        Assert.Same(fight.camOnEnter.camSetting.camBoundry, Camera.main.GetComponent<CameraFollow>().cameraBounds);
        Assert.Equal(1f, chimera.spawnWait);
        Wait(2.5f);
        Assert.Equal("Reset", fight.doorAnim.triggers.Last());
        Walk(1, () => X > 4);
        Assert.Equal("StartBossFight", fight.doorAnim.triggers.Last());
        gun.Fire(large);
        Wait(0.5f);
        Assert.Equal(2, Count(fight.monitors[3], "off"));    // hp is 4 again
        Assert.Equal(0, Count(fight.monitors[2], "off"));
    }

    // ---- J27 Old Moldy ----
    static modlyStrawberryAI old;
    static Switch[] posts;
    static float OldX => old.transform.position.x;

    /// <summary>The old lair: Moldy walks 0..2; three switches with hit boxes above them; the old hero stands at x -8.</summary>
    static Transform OldLair(bool cleared)
    {
        Transform lair = null;
        EngineLoop.Build(() =>
        {
            Make("Sound", null, typeof(Settings), typeof(SoundManager));
            if (cleared) Add<GameControl>("GameControl", null).moldyCleared = true;
            Make("Progress", null, typeof(progressStorage));
            lair = Make("levelMoldyLair", null).transform;
            old = Box<modlyStrawberryAI>("moldyStrawberry", lair, 0, 2, 2, 4, true, typeof(Animator), typeof(AudioSource));
            old.startSpot = Spot(lair, 0, 2); old.walkToSpot = Spot(lair, 2, 2); old.speed = 2;
            old.throwSpot = Spot(old.transform, 0, 3); old.throwAt = Spot(lair, -3, 5);
            old.strawberryThrow = Prefab("strawberry", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
            old.labScene = Make("Lab", lair, typeof(Animator));
            old.lightningTurrets = Add<lightningControl>("lightningTurrets", lair, typeof(Animator)).gameObject;
            old.lightningTurrets.GetComponent<lightningControl>().moldyStrawberry = old.gameObject;
            old.moldClips = Enumerable.Range(0, 5).Select(i => new AudioClip("mold" + i)).ToArray();
            Box<moldyStartRange>("StartRange", lair, 1, 2, 10, 4, true).goMoldy = old.gameObject;
            Box<moldyStompDamage>("StompHit", old.transform, -1.5f, 2, 1, 4, true);
            GameObject wall = Make("Wall", lair);
            posts = Enumerable.Range(0, 3).Select(i => Box<Switch>("Switch" + i, lair, 5 + 2 * i, 0.5f, 1, 1, false)).ToArray();
            foreach (Switch s in posts)
            {
                s.switchOff = Make("Off", s.transform).transform;
                s.switchOn = Make("On", s.transform).transform;
                s.switchOn.gameObject.SetActive(false);
                s.Tags = new[] { "projectile" }; s.disableList = new[] { wall };
                s.triggerObj = old.lightningTurrets; s.switchClips = new[] { new AudioClip("click") };
                Box<switchControl>("HitBox", s.transform, s.transform.position.x, 2, 1, 1, false);
            }
            // The hero's own frame scripts (J30, J32) need the old scene's camera tables; here it only stands and is hit.
            hero = Box<Rigidbody2D>("Hero", null, -8, 2, 1, 2, false, typeof(ParticleSystem), typeof(SpriteRenderer)).gameObject;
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
        var shot = Box<Rigidbody2D>("Shot", null, target.position.x - 1.2f, target.position.y, 0.4f, 0.4f, false);
        shot.tag = tag; shot.gravityScale = 0; shot.velocity = new Vector2(10, 0);
        EngineLoop.Frames(10);
    }

    [Fact]
    public void J27_OldMoldyWalksTossesAndDiesOfThreeSwitchShocks()
    {
        Transform lair = OldLair(false);
        var anim = old.GetComponent<Animator>();
        Animator turrets = old.lightningTurrets.GetComponent<Animator>();
        Wait(0.5f);
        Assert.Equal(0f, OldX);
        Step(-3);
        Until(() => Count(anim, "Toss") > 0);
        Assert.Equal(2f, OldX);
        Wait(1.9f);
        Assert.Equal(2f, OldX);
        Wait(0.3f);
        Assert.True(OldX < 2 && anim.GetFloat("Speed") < 0);
        old.SendMessage("ThrowBaddie");               // an animation event of the toss
        var berry = lair.Find("strawberry(Clone)").GetComponent<Rigidbody2D>();
        Assert.True(berry.velocity.x < 0 && berry.velocity.y > 0);

        Throw("Enemy", posts[0].transform);
        Throw("projectile", posts[0].transform.Find("HitBox"));
        Assert.False(Shown(posts[0].switchOn));
        Throw("projectile", posts[0].transform);
        Assert.True(Shown(posts[0].switchOn) && !Shown(posts[0].switchOff) && !Shown(lair.Find("Wall")));
        Assert.Contains("start", turrets.triggers);
        Assert.Equal(2, old.hp);
        float at = OldX;
        Wait(2.7f);
        Assert.Equal(at, OldX);
        Wait(0.3f);
        Assert.False(old.Shocked);
        Assert.Contains("stop", turrets.triggers);
        Throw("projectile", posts[1].transform);
        Wait(3);
        Transform box = posts[2].transform.Find("HitBox");
        Throw("bigProjectile", box);
        Assert.True(Shown(posts[2].switchOn) && !box.GetComponent<BoxCollider2D>().enabled);
        Wait(3);
        Assert.Equal(0, old.hp);
        Assert.Contains("die", anim.triggers);
        Assert.Contains("run", old.labScene.GetComponent<Animator>().triggers);
        at = OldX;
        Wait(2);
        Assert.Equal(at, OldX);
    }

    [Fact]
    public void OldMoldysStompHurtsOncePerGraceButAlwaysPushesAndLeavingStopsHim()
    {
        OldLair(false);
        var rb = hero.GetComponent<Rigidbody2D>();
        Wait(2);                                      // past the hero's first grace window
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
        Wait(1);
        Assert.Equal(at, OldX);
    }

    [Fact]
    public void AClearedOldMoldyStaysDead()
    {
        OldLair(true);
        Step(-3);
        Wait(1);
        Assert.Equal(0f, OldX);
        Assert.True(old.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("deadIdle"));
        Assert.True(old.labScene.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("labGone"));
    }
}
