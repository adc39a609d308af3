using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The older hero (BananaControl, heroHealth, BananaGun) and the old strawberries, in a level as the old scenes join them.</summary>
public class HeroTests : Scene
{
    const int G = 8, H = 9;
    GameObject hero, lvl1, lvl2, ground;
    Transform phase;
    BananaControl ctrl; heroHealth hh; Rigidbody2D rb; progressStorage ps; CameraFollow follow; guiManager gui;
    readonly AudioClip clip = new AudioClip("c", 0.1f);

    static GameObject Box(string n, Transform p, float x, float y, float w, float h, bool trig, params Type[] t)
    {
        var go = Make(n, p, t);
        go.transform.position = new Vector3(x, y, 0);
        var c = go.AddComponent<BoxCollider2D>(); c.size = new Vector2(w, h); c.isTrigger = trig;
        return go;
    }

    static Transform Pt(GameObject p, string n, float x, float y)
    {
        var t = Make(n, p.transform).transform; t.localPosition = new Vector3(x, y, 0); return t;
    }

    // Ground 8 wide under a spawn at (0,0) in level "levelpoliceStationFront"; a second level "levelPoliceStation".
    void Build(Action more = null, bool moving = false)
    {
        EngineLoop.Build(() =>
        {
            ps = Make("progress", null, typeof(progressStorage)).GetComponent<progressStorage>();
            var cam = Make("CameraMain", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
            cam.GetComponent<Fader>().screenOverlay = Make("Overlay", null, typeof(Image)).GetComponent<Image>();
            follow = cam.GetComponent<CameraFollow>();
            Make("camStor", null, typeof(cameraStorage)).GetComponent<cameraStorage>().camFollow = follow;
            var gm = Make("GM", null, typeof(GameManagement), typeof(SoundManager)).GetComponent<GameManagement>();
            gm.cameraObj = cam;
            gm.enabled = false; // only there for Level's camera lookup; its Start places the newer player
            gui = Make("gui", null, typeof(guiManager)).GetComponent<guiManager>();
            var lc = Make("LevelControl", null, typeof(LevelControl)).GetComponent<LevelControl>();
            lc.levels = new[] { "levelpoliceStationFront", "levelPoliceStation" }.Select((n, i) =>
            {
                var l = Make(n, null, typeof(Level)).GetComponent<Level>();
                l.transform.position = new Vector3(100 * i, 0, 0);
                l.phases = new GameObject[0]; l.musicClips = new AudioClip[0];
                l.camSettings = new[] { new CamSetting { depth = -10 - i, camBoundry = new CamBoundry() } };
                return l;
            }).ToArray();
            lvl1 = lc.levels[0].gameObject; lvl2 = lc.levels[1].gameObject;
            phase = Make("phase", lvl1.transform).transform;
            ps.spawnPoint = Make("spawn", phase).transform;
            ground = Box("ground", phase, 0, -0.5f, 8, 1, false);
            ground.layer = G;
            if (moving) { var b = ground.AddComponent<Rigidbody2D>(); b.isKinematic = true; b.velocity = new Vector2(2, 0); }
            ps.currentLevel = gm.currentLevel = lvl1;

            hero = Make("hero", null, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(ParticleSystem));
            hero.tag = "Player"; hero.layer = H;
            hero.transform.position = new Vector3(0, 1, 0);
            hero.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
            foreach (string n in new[] { "accessories_1", "cuffs", "jetpackObj", "vest" }) Make(n, hero.transform);
            var gun = Make("bananaGun", hero.transform, typeof(ParticleSystem), typeof(BananaGun));
            gun.transform.localPosition = new Vector3(0.8f, 0, 0);
            var ban = Make("banana", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(bananaShot));
            ban.GetComponent<CircleCollider2D>().radius = 0.2f;
            ban.GetComponent<CircleCollider2D>().isTrigger = true;
            var shot = ban.GetComponent<bananaShot>();
            shot.bananaSprite = Make("sprite", ban.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            shot.splat = Make("splat", null, typeof(SpriteRenderer), typeof(bananaSplat));
            shot.splat.GetComponent<bananaSplat>().splatClips = new AudioClip[0];
            shot.splat.KeepOutOfScene();
            ban.KeepOutOfScene();
            gun.GetComponent<BananaGun>().banana = ban.GetComponent<Rigidbody2D>();
            gun.GetComponent<BananaGun>().shotClips = new AudioClip[0];

            ctrl = hero.AddComponent<BananaControl>();
            ctrl.groundCheck = Pt(hero, "groundCheck", 0, -1.1f);
            ctrl.groundCheck2 = Pt(hero, "groundCheck2", 0.45f, -1.1f);
            ctrl.whatIsGround = 1 << G;
            ctrl.jumpClips = new[] { clip };
            ctrl.stepLeft = Make("stepL", hero.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            ctrl.stepRight = Make("stepR", hero.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            ctrl.JetpackInc = Make("JetpackInc", hero.transform);
            ctrl.jetpackInicatorLight = Make("light", hero.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            hh = hero.AddComponent<heroHealth>();
            hh.badge = Make("badge", hero.transform, typeof(SpriteRenderer), typeof(Animator)).transform;
            hh.badge2 = hh.badge.GetComponent<Animator>();
            hh.vest = hero.transform.Find("vest").gameObject;
            hh.hurtClips = new AudioClip[0];
            more?.Invoke();
        });
        rb = hero.GetComponent<Rigidbody2D>();
        follow.followObject = hero.transform;
    }

    void Armour() { ps.badge = ps.vest = true; ps.maxhp = 3; }
    GameObject Part(string n) { return hero.transform.Find(n).gameObject; }
    static Animator Anim(Component c) { return c.GetComponent<Animator>(); }
    static void Press(string b) { Input.SetButton(b, true); EngineLoop.Frame(); Input.SetButton(b, false); }
    static void Hold(float x, int n) { Input.SetAxis("Horizontal", x); EngineLoop.Frames(n); Input.SetAxis("Horizontal", 0); }
    static void Until(Func<bool> done, int max = 60) { for (int i = 0; i < max && !done(); i++) EngineLoop.Frame(); Assert.True(done()); }
    int Bananas() { return lvl1.GetComponentsInChildren<bananaShot>().Length; }

    AI_Strawberry Berry(float x, float face)
    {
        var b = Box("berry", phase, x, 1, 1, 2, false, typeof(Rigidbody2D), typeof(Animator), typeof(AI_Strawberry));
        b.tag = "BadStrawberry";
        b.transform.localScale = new Vector3(face, 1, 1);
        var ai = b.GetComponent<AI_Strawberry>();
        ai.groundLayers = 1 << G; ai.heroLayer = 1 << H; ai.attackClips = new AudioClip[0]; ai.scream = clip;
        Pt(b, "edgeCheck", -0.7f, -1.2f); Pt(b, "heroCheck", -5, 0); Pt(b, "groundCheck", 0, -1.1f);
        Side(b, "frontAttack", -0.7f, typeof(strawberryAttack));
        Side(b, "backCatch", 0.7f, typeof(arrestStrawberry));
        return ai;
    }

    // Head-high boxes at the front and back, above a banana's flight line.
    static void Side(GameObject b, string n, float x, Type t)
    {
        var s = Make(n, b.transform, t);
        s.transform.localPosition = new Vector3(x, 0.7f, 0);
        s.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        if (s.GetComponent<arrestStrawberry>() is arrestStrawberry a) a.cuffClips = a.arrestClips = new AudioClip[0];
    }

    strawberryHitman Hitman(float x)
    {
        var h = Box("hitman", phase, x, 1, 1, 2, false, typeof(Rigidbody2D), typeof(Animator), typeof(strawberryHitman));
        h.tag = "StrawberryHitman";
        h.GetComponent<strawberryHitman>().heroLayer = 1 << H;
        Pt(h, "behindYou", 3, 0); Pt(h, "shootHero", -5, 0);
        var shot = Make("shot", null, typeof(Rigidbody2D), typeof(EnemyProjectile));
        shot.KeepOutOfScene();
        Pt(h, "Gun", -0.6f, 0).gameObject.AddComponent<EnemyGun>().projectile = shot;
        Side(h, "backCatch", 0.7f, typeof(arrestStrawberry));
        return h.GetComponent<strawberryHitman>();
    }

    [Fact]
    public void J30_HeroTakesGearWalksFlipsJumpsCutsTheRiseAndJetpacksOnce()
    {
        Build(() => { ps.gun = ps.cuffs = ps.jetpack = true; });
        EngineLoop.Frame();
        Assert.True(ctrl.doorWait);
        Assert.True(ctrl.gunOut && Part("bananaGun").activeSelf && !Part("accessories_1").activeSelf);
        Assert.True(Part("cuffs").activeSelf && Part("jetpackObj").activeSelf && ctrl.JetpackInc.activeSelf);
        Hold(-1, 4);
        Assert.Equal(-2f, rb.velocity.x, 3);
        Assert.True(!ctrl.facingRight && hero.transform.localScale.x == -1);
        Input.SetButton("Jump", true);
        EngineLoop.Frames(3);
        Assert.True(rb.velocity.y > 15 && !ctrl.grounded);
        Input.SetButton("Jump", false);
        EngineLoop.Frame();
        Assert.Equal(0f, rb.velocity.y, 1);
        Press("Jump");
        EngineLoop.Frame();
        Assert.True(ctrl.doubleJump && rb.velocity.y > 19 && ctrl.jetpackInicatorLight.enabled);
        Assert.Contains("Jetpack", Anim(rb).triggers);
        Assert.False(ctrl.JetpackInc.activeSelf);
        float vy = rb.velocity.y;
        Press("Jump");
        EngineLoop.Frame();
        Assert.True(rb.velocity.y < vy);
        Until(() => ctrl.grounded, 300);
        EngineLoop.Frame();
        Assert.True(!ctrl.doubleJump && ctrl.JetpackInc.activeSelf && !ctrl.jetpackInicatorLight.enabled);
        Assert.False(ctrl.doorWait);
    }

    [Fact]
    public void HeroRidesAMovingPlatform()
    {
        Build(null, true);
        EngineLoop.Frames(5);
        float x = hero.transform.position.x, p = ground.transform.position.x;
        EngineLoop.Frames(50);
        Assert.True(ground.transform.position.x - p > 1.9f && ctrl.grounded);
        Assert.Equal(ground.transform.position.x - p, hero.transform.position.x - x, 1);
    }

    [Fact]
    public void AfterATransferTheHeroCannotTransferForTheGraceTime()
    {
        Build(() => Box("pad", phase, 2, 1, 1, 2, true, typeof(transferCharacter)).GetComponent<transferCharacter>().transferPoint = Pt(lvl1, "dest", -2, 1));
        EngineLoop.Frames(51);
        Assert.True(ctrl.canTransfer);
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", 1);
        Until(() => hero.transform.position.x < 0);
        Assert.False(ctrl.canTransfer);
        EngineLoop.Frames(30);
        Assert.True(hero.transform.position.x > 3);
        Input.SetAxis("Horizontal", 0);
        Assert.False(ctrl.canTransfer);
        EngineLoop.Frames(25);
        Assert.True(ctrl.canTransfer);
    }

    [Fact]
    public void J31_BananaFliesFromTheGunIntoTheLevelAndSplatsOnAWallThatFades()
    {
        GameObject wall = null;
        Build(() => { ps.gun = true; wall = Box("wall", phase, 6, 1.5f, 1, 3, false); });
        EngineLoop.Frame();
        Press("Fire1");
        var shot = lvl1.GetComponentInChildren<bananaShot>();
        Assert.Equal(20f, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Contains("Shoot", Anim(rb).triggers);
        Assert.Equal(1, Part("bananaGun").GetComponent<ParticleSystem>().playCount);
        EngineLoop.Frames(20);
        Assert.False(shot);
        var splat = wall.GetComponentInChildren<bananaSplat>();
        EngineLoop.Frames(50);
        Assert.True(splat.GetComponent<SpriteRenderer>().color.a < 0.8f);
        EngineLoop.Frames(160);
        Assert.False(splat);
    }

    [Fact]
    public void BananaGunHoldsFireWhenToldOrPausedMirrorsLeftShotsBuffersAPressAndShotsExpire()
    {
        Build(() => ps.gun = true);
        EngineLoop.Frame();
        ctrl.holdFire = true;
        Press("Fire1");
        ctrl.holdFire = false;
        gui.paused = true;
        Press("Fire1");
        Assert.Equal(0, Bananas());
        gui.paused = false;
        Hold(-1, 1);
        Press("Fire1");
        var shot = lvl1.GetComponentInChildren<bananaShot>().transform;
        Assert.Equal(-1f, shot.localScale.x);
        Assert.Equal(-20f, shot.GetComponent<Rigidbody2D>().velocity.x);
        EngineLoop.Frames(25);
        Press("Fire1");
        EngineLoop.Frames(20);
        Assert.Equal(1, Bananas());
        EngineLoop.Frames(10);
        Assert.Equal(2, Bananas());
        EngineLoop.Frames(250);
        Assert.Equal(0, Bananas());
    }

    [Fact]
    public void BananaPassesInvisibleWallsKillsAToonAndHurtsTheHero()
    {
        GameObject invis = null, t = null;
        Build(() =>
        {
            ps.gun = true;
            invis = Box("invis", phase, 2, 1, 0.5f, 2, true);
            invis.tag = "invisWall";
            t = Box("toon", phase, 3.5f, 1, 1, 2, false, typeof(toon));
            t.layer = 12;
        });
        EngineLoop.Frame();
        Press("Fire1");
        EngineLoop.Frames(15);
        Assert.True(t.GetComponent<toon>().dead);
        Assert.NotNull(t.GetComponentInChildren<bananaSplat>());
        Assert.Null(invis.GetComponentInChildren<bananaSplat>());
        EngineLoop.Frames(100); // no hit lands in the first graceTime of the game
        UnityEngine.Object.Instantiate(Part("bananaGun").GetComponent<BananaGun>().banana, new Vector3(0, 3, 0), Quaternion.identity);
        EngineLoop.Frames(40);
        Assert.True(hh.dead);
    }

    [Fact]
    public void J32_HeroSpawnsWithTheLevelCameraShedsArmourOnHitsDiesAndRespawnsWithItsGear()
    {
        Build(() =>
        {
            Armour(); ps.gun = ps.cuffs = true;
            ps.currentLevel = lvl2;
            hero.transform.position = new Vector3(50, 5, 0);
            Box("spikes", phase, 2.5f, 1, 1, 2, false, typeof(hurtOnCollide));
        });
        EngineLoop.Frame();
        Assert.True(Vector3.Distance(new Vector3(0, 1, 0), hero.transform.position) < 0.05f);
        Assert.Same(lvl1.GetComponent<Level>().camSettings[0].camBoundry, follow.cameraBounds);
        Assert.Equal(-10f, follow.GetDepth());
        Assert.True(!lvl2.activeSelf && ps.currentLevel == lvl1);
        EngineLoop.Frames(100);
        Hold(1, 20);
        Assert.True(hh.hp == 2 && hh.hurt && !hh.vest.activeSelf && hh.badge.gameObject.activeSelf);
        Assert.True(rb.velocity.y > 4);
        Assert.Equal(0.6f, hero.GetComponent<SpriteRenderer>().color.a, 3);
        EngineLoop.Frames(100);
        Assert.Equal(1f, hero.GetComponent<SpriteRenderer>().color.a);
        Hold(-1, 12);
        Hold(1, 20);
        Assert.True(hh.hp == 1 && !hh.badge.gameObject.activeSelf);
        Assert.Contains("badgeFall", hh.badge2.triggers);
        EngineLoop.Frames(100);
        Hold(-1, 12);
        Hold(1, 20);
        Assert.True(hh.dead && !ctrl.enabled && !ctrl.gunOut && !Part("cuffs").activeSelf);
        Assert.False(hero.GetComponent<SpriteRenderer>().enabled || Anim(rb).enabled);
        EngineLoop.Frames(100);
        Assert.True(hh.dead);
        EngineLoop.Frames(30);
        Assert.True(!hh.dead && hh.hp == 3 && ctrl.enabled && ctrl.doorWait && ctrl.gunOut && Part("cuffs").activeSelf);
        Assert.True(hh.vest.activeSelf && hh.badge.gameObject.activeSelf && hero.GetComponent<SpriteRenderer>().enabled && Anim(rb).enabled);
        Assert.True(Vector3.Distance(new Vector3(0, 1, 0), hero.transform.position) < 0.05f);
    }

    [Fact]
    public void PickupsGiveTheirGearRaiseMaxHpAndHide()
    {
        var kinds = new[] { typeof(badgePickup), typeof(vestPickup), typeof(bananaGunPickup), typeof(cuffPickup), typeof(jetpackPickup) };
        GameObject[] items = null;
        Build(() => items = kinds.Select((k, i) => Box(k.Name, phase, 1.2f + 0.6f * i, 1, 0.4f, 1, true, k)).ToArray());
        EngineLoop.Frame();
        Assert.True(hh.hp == 1 && !hh.vest.activeSelf && !hh.badge.gameObject.activeSelf);
        Assert.True(Part("accessories_1").activeSelf && !Part("bananaGun").activeSelf && !Part("cuffs").activeSelf && !Part("jetpackObj").activeSelf);
        Hold(1, 25);
        Assert.True(items.All(i => !i.activeSelf));
        Assert.True(hh.maxhp == 3 && hh.hp == 3 && ps.maxhp == 3 && ps.badge && ps.vest && hh.vest.activeSelf && hh.badge.gameObject.activeSelf);
        Assert.True(ps.gun && ctrl.gunOut && Part("bananaGun").activeSelf && !Part("accessories_1").activeSelf);
        Assert.True(ps.cuffs && ctrl.cuffsOut && Part("cuffs").activeSelf && ps.jetpack && ctrl.hasJetpack && Part("jetpackObj").activeSelf);
    }

    [Fact]
    public void HurtOnCollideOnlyWhileOnAndAFlameHurtsOnEnteringOutsideTheGrace()
    {
        hurtOnCollide spikes = null;
        Build(() =>
        {
            Armour();
            spikes = Box("spikes", phase, 2.5f, 1, 1, 2, false, typeof(hurtOnCollide)).GetComponent<hurtOnCollide>();
            spikes.On = false;
            Box("flame", phase, -2.2f, 1, 1, 2, true, typeof(flamethrower));
        });
        EngineLoop.Frames(101);
        Hold(1, 20);
        Assert.Equal(3, hh.hp);
        spikes.On = true;
        Hold(-1, 12);
        Hold(1, 20);
        Assert.Equal(2, hh.hp);
        Hold(-1, 25);
        Assert.Equal(2, hh.hp);
        EngineLoop.Frames(100); // standing in the flame
        Assert.True(!hh.hurt && hh.hp == 2);
        Hold(1, 20);
        Hold(-1, 12);
        Assert.Equal(1, hh.hp);
    }

    [Fact]
    public void RemoverKillsTheHeroAndDestroysAnythingElse()
    {
        GameObject crate = null;
        Build(() =>
        {
            Box("remover", phase, 2.5f, 1.5f, 1, 3, true, typeof(Remover));
            crate = Box("crate", phase, 2.5f, 4, 0.5f, 0.5f, false, typeof(Rigidbody2D));
        });
        Hold(1, 20);
        Assert.True(hh.dead && hh.hp == 1 && !ctrl.enabled);
        Assert.False(crate);
    }

    [Fact]
    public void J28_StrawberryRunsAtTheHeroAttacksAndTurnsAway()
    {
        AI_Strawberry ai = null;
        Build(() => { Armour(); ai = Berry(3.5f, 1); ai.gameObject.SetActive(false); });
        EngineLoop.Frames(101); // past the game's first graceTime
        ai.gameObject.SetActive(true);
        EngineLoop.Frames(2);
        var body = ai.GetComponent<Rigidbody2D>();
        Assert.Equal(-5f, body.velocity.x);
        Until(() => Anim(ai).triggers.Contains("Attack"));
        Assert.Equal(2, hh.hp);
        EngineLoop.Frame();
        Assert.Equal(0f, body.velocity.x);
        EngineLoop.Frames(39);
        Assert.Equal(-1f, ai.transform.localScale.x);
        EngineLoop.Frame();
        Assert.Equal(2f, body.velocity.x);
    }

    [Fact]
    public void StrawberryWalksAtInitSpeedAndTurnsAtALedgeAndABarrier()
    {
        AI_Strawberry ai = null;
        Build(() => { Box("barrier", phase, 1.5f, 1.5f, 0.2f, 3, false).tag = "barrier"; ai = Berry(2.8f, -1); });
        EngineLoop.Frames(2);
        var body = ai.GetComponent<Rigidbody2D>();
        Assert.Equal(2f, body.velocity.x);
        Until(() => ai.transform.localScale.x == 1);
        Assert.True(ai.transform.position.x > 3.2f);
        EngineLoop.Frame();
        Assert.Equal(-5f, body.velocity.x);
        Until(() => ai.transform.localScale.x == -1);
        Assert.True(ai.transform.position.x < 2.7f);
    }

    [Fact]
    public void BananaStunsAStrawberryForItsStunLength()
    {
        AI_Strawberry ai = null;
        Build(() => { ps.gun = true; ai = Berry(3, 1); });
        EngineLoop.Frame();
        Press("Fire1");
        Until(() => Anim(ai).triggers.Contains("stun"), 10);
        var front = ai.transform.Find("frontAttack").gameObject;
        EngineLoop.Frame();
        Assert.True(!front.activeSelf && ai.GetComponent<Rigidbody2D>().velocity.x == 0);
        EngineLoop.Frames(140);
        Assert.True(!front.activeSelf && ai.GetComponent<Rigidbody2D>().velocity.x == 0);
        EngineLoop.Frames(10);
        Assert.True(front.activeSelf && Anim(ai).triggers.Contains("free"));
        Assert.Equal(-5f, ai.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void CuffedHeroArrestsAStrawberryThatIsThenRemoved()
    {
        AI_Strawberry ai = null, other = null;
        var lc = Make("levelController", null, typeof(levelController)).GetComponent<levelController>();
        lc.totalEnemies = 1;
        Build(() => { ps.cuffs = true; ai = Berry(2.2f, -1); ai.lControl = lc; other = Berry(-3, 1); });
        other.Arrested();
        Input.SetAxis("Horizontal", 1);
        Until(() => Anim(rb).triggers.Contains("Arrest"), 40);
        Input.SetAxis("Horizontal", 0);
        Assert.Contains("Arrested", Anim(ai).triggers);
        ai.Arrested(); // the "Arrested" animation's event
        EngineLoop.Frame();
        Assert.Equal(0f, ai.GetComponent<Rigidbody2D>().velocity.x);
        Assert.False(ai.transform.Find("backCatch").gameObject.activeSelf || ai.transform.Find("frontAttack").gameObject.activeSelf);
        EngineLoop.Frames(80);
        Assert.True(ai && !lc.enemiesCleared);
        EngineLoop.Frames(20);
        Assert.True(!ai && lc.enemiesCleared);
        other.gameObject.SetActive(false); // its level or phase turned off, then on
        other.gameObject.SetActive(true);
        EngineLoop.Frame();
        Assert.False(other);
    }

    [Fact]
    public void HitmanTurnsToAHeroBehindAndShootsOneAhead()
    {
        strawberryHitman man = null;
        Build(() => { man = Hitman(-2.5f); });
        EngineLoop.Frame();
        Assert.Contains("turn", Anim(man).triggers);
        EngineLoop.Frames(98);
        Assert.Equal(1f, man.transform.localScale.x);
        EngineLoop.Frames(2);
        Assert.Equal(-1f, man.transform.localScale.x);
        EngineLoop.Frame();
        Assert.Single(Anim(man).triggers, "shoot");
        man.SendMessage("playFire"); // the shoot animation's event
        EngineLoop.Frame();
        Assert.Single(lvl1.GetComponentsInChildren<EnemyProjectile>());
        EngineLoop.Frames(125);
        Assert.Equal(2, Anim(man).triggers.Count(t => t == "shoot"));
    }

    [Fact]
    public void BananaStunsAHitmanWhichStopsShootingAndArrestRemovesIt()
    {
        strawberryHitman man = null;
        Build(() => { ps.gun = true; man = Hitman(3); });
        EngineLoop.Frame();
        Press("Fire1");
        Until(() => man.stunned, 10);
        EngineLoop.Frames(130);
        Assert.Single(Anim(man).triggers, "shoot");
        EngineLoop.Frames(30);
        Assert.True(!man.stunned && Anim(man).triggers.Contains("free"));
        Assert.Equal(2, Anim(man).triggers.Count(t => t == "shoot"));
        man.Arrested(); // the "Arrested" animation's event
        EngineLoop.Frames(99);
        Assert.True(man && !man.transform.Find("backCatch").gameObject.activeSelf);
        EngineLoop.Frames(2);
        Assert.False(man);
    }
}
