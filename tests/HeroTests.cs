/*
 * Builds a small scene around the older hero (BananaControl, heroHealth, progressStorage) and the
 * older strawberry enemies. It then drives the scene frame by frame through EngineLoop and the
 * test Input, asserting movement, jetpack, shooting, damage, respawn, pickups and enemy behaviour.
 * Build creates every object inside one EngineLoop.Build call and takes an optional callback, so
 * each test can set progress flags or add hazards and enemies under the shared phase before the
 * first frame runs. The fields Build fills are used by every helper, so Build must come first in
 * each test. Most assertions count frames, which ties the frame numbers to the scripts' timers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.EngineLoop;
using Xunit;

/// <summary>The older hero and the old strawberries, joined as the old scenes join them.</summary>
public class HeroTests : Scene
{
	/// <summary>
	/// Berry and Hitman turn this into a mask, 1 &lt;&lt; 9 = 512, so an enemy's hero probes hit
	/// only the hero.
	/// </summary>
	const int HeroLayer = 9;
	/// <summary>
	/// lvl1 holds the phase where everything is placed; lvl2 lets the respawn test start in another
	/// level and watch the game switch away from it.
	/// </summary>
	GameObject hero, lvl1, lvl2, ground;
	Transform phase;
	/// <summary>
	/// These are filled by Build and stay null until it has run.
	/// </summary>
	BananaControl ctrl; heroHealth hh; Rigidbody2D rb; progressStorage ps; CameraFollow follow; guiManager gui;

	static T Get<T>(GameObject g) => g.GetComponent<T>();
	/// <summary>
	/// A new empty array on every read, for clip fields that must be set but never need a sound.
	/// </summary>
	static AudioClip[] None => new AudioClip[0];

	// Ground 8 wide under the spawn (0,0) of level "levelpoliceStationFront"; a second level "levelPoliceStation".
	void Build(Action more = null, bool moving = false)
	{
		EngineLoop.Build(() =>
		{
			ps = Add<progressStorage>("progress");
			var cam = Make("CameraMain", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
			Get<Fader>(cam).screenOverlay = Add<Image>("Overlay");
			// The camera's CameraFollow is stored in follow too, so tests can read its depth and
			// bounds and Build can point it at the hero afterwards.
			Add<cameraStorage>("camStor").camFollow = follow = Get<CameraFollow>(cam);
			var gm = Get<GameManagement>(Make("GM", null, typeof(GameManagement), typeof(SoundManager)));
			gm.cameraObj = cam;
			gm.enabled = false; // there for Level's camera lookup; its Start places the newer player
			gui = Add<guiManager>("gui");
			var lc = Add<LevelControl>("LevelControl");
			// Level i gets camera depth -10 - i: lvl1 gets -10 and lvl2 gets -11. The respawn test
			// expects -10 after the hero is moved into lvl1.
			lc.levels = new[] { "levelpoliceStationFront", "levelPoliceStation" }.Select((n, i) =>
			{
				var l = Add<Level>(n);
				l.phases = new GameObject[0]; l.musicClips = None;
				l.camSettings = new[] { new CamSetting { depth = -10 - i, camBoundry = new CamBoundry() } };
				return l;
			}).ToArray();
			lvl1 = lc.levels[0].gameObject; lvl2 = lc.levels[1].gameObject;
			// The spawn, the ground and every hazard or enemy a test adds are parented to this
			// phase, so they all live inside the first level.
			phase = Make("phase", lvl1.transform).transform;
			ps.spawnPoint = Make("spawn", phase).transform;
			// A height of 1 centred at y -0.5 puts the top at y 0, which is why AtSpawn expects
			// the 2-tall hero's centre at y 1.
			ground = Box("ground", phase, 0, -0.5f, 8, 1, false);
			ground.layer = GroundLayer;
			// With moving set, the ground slides right at 2 units per second; the platform test
			// expects the hero to be carried by the same amount.
			if (moving) { var b = ground.AddComponent<Rigidbody2D>(); b.isKinematic = true; b.velocity = new Vector2(2, 0); }
			// Both storage and manager start on lvl1; the respawn test changes ps.currentLevel to
			// lvl2 to check that spawning resets it.
			ps.currentLevel = gm.currentLevel = lvl1;

			// The tag and HeroLayer let the enemies' tag checks and layer masks find the hero.
			hero = Make("hero", null, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(ParticleSystem));
			hero.tag = "Player"; hero.layer = HeroLayer;
			hero.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
			Transform t = hero.transform;
			// Gear children are found by name through Part and On, and their active state shows
			// which gear the hero is showing.
			foreach (string n in new[] { "accessories_1", "cuffs", "jetpackObj", "vest" }) Make(n, t);
			var gun = Get<BananaGun>(Make("bananaGun", t, typeof(ParticleSystem), typeof(BananaGun)));
			// The muzzle is 0.8 to the hero's right, so shots start in front of the 1-wide hero
			// box.
			gun.transform.localPosition = new Vector3(0.8f, 0, 0);
			var ban = Make("banana", null, typeof(Rigidbody2D), typeof(bananaShot));
			// A trigger collider lets the banana pass through things and report hits instead of
			// bouncing off them.
			var round = ban.AddComponent<CircleCollider2D>(); round.radius = 0.2f; round.isTrigger = true;
			var shot = Get<bananaShot>(ban);
			shot.bananaSprite = Add<SpriteRenderer>("sprite", ban.transform);
			shot.splat = Make("splat", null, typeof(SpriteRenderer), typeof(bananaSplat));
			Get<bananaSplat>(shot.splat).splatClips = gun.shotClips = None;
			// The splat and banana are templates kept out of the scene; only the copies the gun
			// spawns are live, and Bananas counts only those copies.
			shot.splat.KeepOutOfScene();
			ban.KeepOutOfScene();
			gun.banana = Get<Rigidbody2D>(ban);

			ctrl = hero.AddComponent<BananaControl>();
			// Both probes are 1.1 below the centre, just under the bottom of the 2-tall box; the
			// second sits 0.45 right, inside the box's 0.5 half-width.
			ctrl.groundCheck = Child("groundCheck", hero, 0, -1.1f);
			ctrl.groundCheck2 = Child("groundCheck2", hero, 0.45f, -1.1f);
			ctrl.whatIsGround = 1 << GroundLayer;
			ctrl.jumpClips = new[] { new AudioClip("jump", 0.1f) };
			ctrl.stepLeft = Add<AudioSource>("stepL", t);
			ctrl.stepRight = Add<AudioSource>("stepR", t);
			ctrl.JetpackInc = Make("JetpackInc", t);
			ctrl.jetpackInicatorLight = Add<SpriteRenderer>("light", t);
			hh = hero.AddComponent<heroHealth>();
			// The badge Animator is where the hurt test looks for the "badgeFall" trigger, and
			// hh.badge is its transform, which Badge reads.
			hh.badge2 = Get<Animator>(Make("badge", t, typeof(SpriteRenderer), typeof(Animator)));
			hh.badge = hh.badge2.transform;
			hh.vest = Part("vest");
			hh.hurtClips = None;
			// The callback runs last in the build, so a test's flags and objects override the
			// defaults above.
			more?.Invoke();
		});
		// These are read after the build because the hero exists only once the build callback has
		// run.
		rb = Get<Rigidbody2D>(hero);
		follow.followObject = hero.transform;
	}

	/// <summary>
	/// Badge plus vest with a maximum of 3 hp; the hazard and strawberry tests expect a first hit
	/// to take hp from 3 to 2 and remove the vest but not the badge.
	/// </summary>
	void Armour() { ps.badge = ps.vest = true; ps.maxhp = 3; }
	GameObject Part(string n) => hero.transform.Find(n).gameObject;
	bool On(string n) => Part(n).activeSelf;
	bool Badge => hh.badge.gameObject.activeSelf;
	float X => hero.transform.position.x;
	static Animator Anim(Component c) => c.GetComponent<Animator>();
	static bool Trig(Component c, string t) => Anim(c).triggers.Contains(t);
	static float Vx(Component c) => c.GetComponent<Rigidbody2D>().velocity.x;
	static float Sx(Component c) => c.transform.localScale.x;
	/// <summary>
	/// Input is released after n frames, so velocities read right after a Hold are the last values
	/// the input produced.
	/// </summary>
	static void Hold(float x, int n) { Input.SetAxis("Horizontal", x); Frames(n); Input.SetAxis("Horizontal", 0); }
	/// <summary>
	/// Stops early once done is true and then asserts it, so a state that never arrives fails the
	/// test instead of hanging it.
	/// </summary>
	static void Until(Func<bool> done, int max = 60) { for (int i = 0; i < max && !done(); i++) Frame(); Assert.True(done()); }
	int Bananas() => lvl1.GetComponentsInChildren<bananaShot>().Length;
	/// <summary>
	/// The spawn is at (0,0), and the hero's centre must be within 0.05 of one unit above it.
	/// </summary>
	bool AtSpawn() => Vector3.Distance(new Vector3(0, 1, 0), hero.transform.position) < 0.05f;

	/// <summary>
	/// face becomes localScale.x, and the probes below sit on local -x, so a face of 1 looks left
	/// and a face of -1 looks right.
	/// </summary>
	AI_Strawberry Berry(float x, float face)
	{
		var b = Box("berry", phase, x, 1, 1, 2, false, typeof(Rigidbody2D), typeof(Animator), typeof(AI_Strawberry));
		b.tag = "BadStrawberry";
		b.transform.localScale = new Vector3(face, 1, 1);
		var ai = Get<AI_Strawberry>(b);
		ai.groundLayers = 1 << GroundLayer; ai.heroLayer = 1 << HeroLayer; ai.attackClips = None;
		// With scale 1, edgeCheck is below the front foot and heroCheck is 5 units ahead; a
		// negative scale mirrors both.
		Child("edgeCheck", b, -0.7f, -1.2f); Child("heroCheck", b, -5, 0); Child("groundCheck", b, 0, -1.1f);
		// The attack box is in front and the catch box behind, so a hero coming from behind
		// reaches backCatch instead of frontAttack.
		Side(b, "frontAttack", -0.7f, typeof(strawberryAttack));
		Side(b, "backCatch", 0.7f, typeof(arrestStrawberry));
		return ai;
	}

	// Head-high boxes, above a banana's flight line.
	static void Side(GameObject b, string n, float x, Type t)
	{
		var s = Make(n, b.transform, t);
		s.transform.localPosition = new Vector3(x, 0.7f, 0);
		s.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
		// Only arrestStrawberry has clip fields; the pattern match skips the strawberryAttack box.
		if (Get<arrestStrawberry>(s) is arrestStrawberry a) a.cuffClips = a.arrestClips = None;
	}

	[Fact]
	public void HeroTakesGearWalksJumpsCutsTheRiseAndJetpacksOnce()
	{
		// All three gear flags are set before the first frame, so the hero starts with them
		// already shown.
		Build(() => { ps.gun = ps.cuffs = ps.jetpack = true; });
		Frame();
		// The gun replaces accessories_1, and doorWait stays set until the first landing (the last
		// assert expects it cleared).
		Assert.True(ctrl.doorWait && ctrl.gunOut && On("bananaGun") && !On("accessories_1") && On("cuffs") && On("jetpackObj") && ctrl.JetpackInc.activeSelf);
		Hold(-1, 4);
		// Four frames of full left input are expected to give exactly -2 units per second.
		Assert.Equal(-2f, rb.velocity.x, 3);
		Assert.True(!ctrl.facingRight && Sx(rb) == -1);
		Input.SetButton("Jump", true);
		Frames(3);
		// Holding Jump for three frames is expected to give more than 15 units per second upward
		// and leave the hero off the ground.
		Assert.True(rb.velocity.y > 15 && !ctrl.grounded);
		Input.SetButton("Jump", false);
		Frame();
		// Releasing Jump while rising cuts the upward speed to about 0.
		Assert.Equal(0f, rb.velocity.y, 1);
		Press("Jump");
		Frame();
		// A second press in the air uses the jetpack: more than 19 upward, the indicator light on,
		// the ready object hidden, and a "Jetpack" trigger.
		Assert.True(ctrl.doubleJump && rb.velocity.y > 19 && ctrl.jetpackInicatorLight.enabled && !ctrl.JetpackInc.activeSelf && Trig(rb, "Jetpack"));
		float vy = rb.velocity.y;
		Press("Jump");
		Frame();
		// A third press gives no boost, so speed keeps falling below what it was.
		Assert.True(rb.velocity.y < vy);
		// The frame after landing gives the jetpack back and clears doorWait.
		Until(() => ctrl.grounded, 300);
		Frame();
		Assert.True(!ctrl.doubleJump && ctrl.JetpackInc.activeSelf && !ctrl.jetpackInicatorLight.enabled && !ctrl.doorWait);
	}

	[Fact]
	public void HeroRidesAMovingPlatform()
	{
		Build(null, true);
		Frames(5);
		// Starting points are taken after 5 settling frames. Over the next 50 frames the ground
		// moves more than 1.9, and the hero's x must change by the same amount within 0.1.
		float x = X, p = ground.transform.position.x;
		Frames(50);
		Assert.True(ground.transform.position.x - p > 1.9f && ctrl.grounded);
		Assert.Equal(ground.transform.position.x - p, X - x, 1);
	}

	[Fact]
	public void NoTransferWithinTheGraceTime()
	{
		// A trigger pad at x 2 sends the hero to dest at x -2, so X < 0 shows the transfer
		// happened.
		Build(() => Get<transferCharacter>(Box("pad", phase, 2, 1, 1, 2, true, typeof(transferCharacter))).transferPoint = Child("dest", lvl1, -2, 1));
		Frames(51);
		Input.SetAxis("Vertical", 1);
		Input.SetAxis("Horizontal", 1);
		Until(() => X < 0);
		// Right after a transfer, canTransfer is false. Walking right for 30 frames crosses the
		// pad again past x 3 with no second transfer, and standing still for 25 more frames makes
		// it true again.
		Assert.False(ctrl.canTransfer);
		Frames(30);
		Assert.True(X > 3 && !ctrl.canTransfer);
		Input.SetAxis("Horizontal", 0);
		Frames(25);
		Assert.True(ctrl.canTransfer);
	}

	[Fact]
	public void BananaPassesInvisibleWallsSplatsOnAToonItKillsAndHurtsTheHero()
	{
		GameObject invis = null, t = null;
		Build(() =>
		{
			ps.gun = true;
			(invis = Box("invis", phase, 2, 1, 0.5f, 2, true)).tag = "invisWall";
			(t = Box("toon", phase, 6, 1.5f, 1, 3, false, typeof(toon))).layer = 12;
		});
		Frame();
		Press("Fire1");
		var shot = lvl1.GetComponentInChildren<bananaShot>();
		// A shot facing right leaves at 20 units per second.
		Assert.Equal(20f, Vx(shot));
		Assert.True(Trig(rb, "Shoot") && Get<ParticleSystem>(Part("bananaGun")).playCount == 1);
		Frames(20);
		var splat = t.GetComponentInChildren<bananaSplat>();
		// Within 20 frames the banana is gone, the toon is dead, a splat is parented to the toon,
		// and nothing is attached to the invisible wall.
		Assert.True(!shot && Get<toon>(t).dead && splat && invis.transform.childCount == 0);
		Frames(50);
		// The splat fades over time and is destroyed within the following 160 frames.
		Assert.True(splat.GetComponent<SpriteRenderer>().color.a < 0.8f);
		Frames(160);
		Assert.False(splat);
		// a banana falling onto the hero
		UnityEngine.Object.Instantiate(Get<BananaGun>(Part("bananaGun")).banana, new Vector3(0, 3, 0), Quaternion.identity);
		Frames(40);
		Assert.True(hh.dead);
	}

	[Fact]
	public void GunHoldsFireOrPausedMirrorsLeftBuffersAPressAndShotsExpire()
	{
		Build(() => ps.gun = true);
		Frame();
		// holdFire, a paused gui and a put-away gun each block the press, so none of these three
		// presses may spawn a banana.
		ctrl.holdFire = true;
		Press("Fire1");
		ctrl.holdFire = false;
		gui.paused = true; // as guiManager.pauseGame leaves it
		Press("Fire1");
		gui.paused = ctrl.gunOut = false;
		Press("Fire1");
		Assert.Equal(0, Bananas());
		ctrl.gunOut = true;
		// One frame of left input turns the hero, so the next shot is mirrored: scale -1 and speed
		// -20.
		Hold(-1, 1);
		Press("Fire1");
		var shot = lvl1.GetComponentInChildren<bananaShot>();
		Assert.True(Sx(shot) == -1 && Vx(shot) == -20);
		Frames(25);
		// This press comes while the gun is cooling down. It is kept and fires later: still one
		// banana 20 frames later, two after 10 more.
		Press("Fire1");
		Frames(20);
		Assert.Equal(1, Bananas());
		Frames(10);
		Assert.Equal(2, Bananas());
		// After 250 frames both shots have expired, so none are left.
		Frames(250);
		Assert.Equal(0, Bananas());
	}

	[Fact]
	public void HeroSpawnsShedsArmourOnHitsDiesAndRespawns()
	{
		Build(() =>
		{
			ps.badge = ps.gun = ps.cuffs = true;
			ps.maxhp = 2;
			ps.currentLevel = lvl2;
			// Progress points at lvl2 and the hero is far from the spawn, so the first frame must
			// move the hero to the spawn and switch back to lvl1.
			hero.transform.position = new Vector3(50, 5, 0);
			// The spikes are a solid hurtOnCollide box at x 2.5, inside the 20 frames of walking
			// right.
			Box("spikes", phase, 2.5f, 1, 1, 2, false, typeof(hurtOnCollide));
		});
		Frame();
		Assert.True(AtSpawn() && !lvl2.activeSelf && ps.currentLevel == lvl1 && follow.GetDepth() == -10);
		Assert.Same(Get<Level>(lvl1).camSettings[0].camBoundry, follow.cameraBounds);
		// These 100 frames run past the start-up grace time; without them the first hit would not
		// count.
		Frames(100);
		Hold(1, 20);
		var sprite = Get<SpriteRenderer>(hero);
		// The first hit drops the badge instead of hp below 1: hp goes from 2 to 1, the
		// "badgeFall" trigger fires, and the hero is knocked upward faster than 4.
		Assert.True(hh.hp == 1 && hh.hurt && !Badge && Trig(hh.badge2, "badgeFall") && rb.velocity.y > 4);
		Hold(-1, 12);
		Hold(1, 20);
		// A second touch during the hurt window does no damage, and the sprite shows the window by
		// being translucent.
		Assert.True(hh.hp == 1 && sprite.color.a < 0.7f);
		Frames(100);
		Assert.Equal(1f, sprite.color.a);
		Hold(-1, 12);
		Hold(1, 20);
		// The third hit, once the window is over, kills: control, gun, cuffs, sprite and animator
		// are all turned off.
		Assert.True(hh.dead && !ctrl.enabled && !ctrl.gunOut && !On("cuffs") && !sprite.enabled && !Anim(rb).enabled);
		Frames(100);
		Assert.True(hh.dead);
		Frames(30);
		// Dead for more than 100 but under 130 frames. Respawn restores hp to maxhp 2, the gear,
		// doorWait and the spawn position.
		Assert.True(!hh.dead && hh.hp == 2 && ctrl.enabled && ctrl.doorWait && ctrl.gunOut && On("cuffs") && AtSpawn());
		Assert.True(Badge && sprite.enabled && Anim(rb).enabled);
	}

	[Fact]
	public void PickupsGiveGearAndHide()
	{
		var kinds = new[] { typeof(badgePickup), typeof(vestPickup), typeof(bananaGunPickup), typeof(cuffPickup), typeof(jetpackPickup) };
		GameObject[] items = null;
		// Five trigger pickups 0.6 apart, from x 1.2 to 3.6, all within 25 frames of walking
		// right.
		Build(() => items = kinds.Select((k, i) => Box(k.Name, phase, 1.2f + 0.6f * i, 1, 0.4f, 1, true, k)).ToArray());
		Frame();
		Assert.True(hh.hp == 1 && !hh.vest.activeSelf && !Badge);
		Assert.True(On("accessories_1") && !On("bananaGun") && !On("cuffs") && !On("jetpackObj"));
		Hold(1, 25);
		Assert.True(items.All(i => !i.activeSelf));
		// The badge and vest raise maxhp and hp from 1 to 3, both on the hero and in progress.
		Assert.True(hh.maxhp == 3 && hh.hp == 3 && ps.maxhp == 3 && ps.badge && ps.vest && hh.vest.activeSelf && Badge);
		Assert.True(ps.gun && ctrl.gunOut && On("bananaGun") && !On("accessories_1") && ps.cuffs && ctrl.cuffsOut && On("cuffs"));
		Assert.True(ps.jetpack && ctrl.hasJetpack && On("jetpackObj"));
	}

	[Fact]
	public void HurtOnCollideOnlyWhileOnFlamesHurtAndARemoverKills()
	{
		GameObject crate = null;
		Build(() =>
		{
			Armour();
			// Spikes with On false do no damage; the first walk right shows hp stays 3.
			Get<hurtOnCollide>(Box("spikes", phase, 2.5f, 1, 1, 2, false, typeof(hurtOnCollide))).On = false;
			Box("flame", phase, -2.2f, 1, 1, 2, true, typeof(flamethrower));
			// The Remover at x -4.3 is under the crate, so the crate falls into it, and the hero
			// walking left ends up there too.
			Box("remover", phase, -4.3f, 1.5f, 0.6f, 3, true, typeof(Remover));
			crate = Box("crate", phase, -4.3f, 4, 0.5f, 0.5f, false, typeof(Rigidbody2D));
		});
		Frames(101);
		Hold(1, 20);
		Assert.Equal(3, hh.hp);
		Hold(-1, 25);
		// The flame at x -2.2 hurts through the armour: the vest goes, the badge stays, hp goes
		// from 3 to 2.
		Assert.True(hh.hp == 2 && !hh.vest.activeSelf && Badge);
		Hold(-1, 10);
		Assert.True(hh.dead && hh.hp == 2 && !crate);
	}

	[Fact]
	public void StrawberryRunsAtTheHeroAttacksTurnsAndIsStunned()
	{
		AI_Strawberry ai = null;
		// The berry starts inactive and is turned on later, the way a phase turning on would do
		// it.
		Build(() => { Armour(); ps.gun = true; ai = Berry(3.5f, 1); ai.gameObject.SetActive(false); });
		Frames(101); // past graceTime from the game's start, then its phase turns on
		ai.gameObject.SetActive(true);
		Frames(2);
		// Facing the hero at x 0, it runs at 5 units per second.
		Assert.Equal(-5f, Vx(ai));
		Until(() => Trig(ai, "Attack"));
		Frame();
		// The attack costs one hp (3 to 2) and stops the berry.
		Assert.True(hh.hp == 2 && Vx(ai) == 0);
		Frames(39);
		// After the attack it turns away (scale -1) and walks off at 2.
		Assert.Equal(-1f, Sx(ai));
		Frame();
		Assert.Equal(2f, Vx(ai));
		Press("Fire1");
		// A shot from the hero, who faces right, stuns it within 10 frames.
		Until(() => Trig(ai, "stun"), 10);
		var front = ai.transform.Find("frontAttack").gameObject;
		Frames(141);
		// While stunned, the front attack box is off and the berry stays still; about 150 frames
		// later it is freed and moves again.
		Assert.True(!front.activeSelf && Vx(ai) == 0);
		Frames(10);
		Assert.True(front.activeSelf && Trig(ai, "free") && Vx(ai) != 0);
	}

	[Fact]
	public void StrawberryTurnsAtALedgeAndABarrier()
	{
		AI_Strawberry ai = null;
		// A solid barrier at x 1.5 between the berry and the hero; the berry starts facing right,
		// away from the hero.
		Build(() => { Box("barrier", phase, 1.5f, 1.5f, 0.2f, 3, false).tag = "barrier"; ai = Berry(2.8f, -1); });
		Frames(2);
		// Without sight of the hero it walks at 2 and turns at the ledge past x 3.2, since the
		// ground ends at x 4.
		Assert.Equal(2f, Vx(ai));
		Until(() => Sx(ai) == 1);
		Assert.True(ai.transform.position.x > 3.2f);
		Frame();
		// Facing left it sees the hero and runs at 5, then turns at the barrier before x 2.7.
		Assert.Equal(-5f, Vx(ai));
		Until(() => Sx(ai) == -1);
		Assert.True(ai.transform.position.x < 2.7f);
	}

	[Fact]
	public void CuffedHeroArrestsAStrawberry()
	{
		AI_Strawberry ai = null, other = null;
		var lc = Get<levelController>(Make("levelController", null, typeof(levelController)));
		// One enemy in total, so one arrest should set enemiesCleared.
		lc.totalEnemies = 1;
		// ai faces right, away from the hero walking in from x 0, so its mirrored backCatch at x
		// 1.5 is met first. other has no lControl and is used only for the re-enable check.
		Build(() => { ps.cuffs = true; ai = Berry(2.2f, -1); ai.lControl = lc; other = Berry(-3, 1); });
		other.Arrested(); // the "Arrested" animation's event
		Input.SetAxis("Horizontal", 1);
		Until(() => Trig(rb, "Arrest"), 40);
		Input.SetAxis("Horizontal", 0);
		Assert.True(Trig(ai, "Arrested"));
		ai.Arrested(); // the "Arrested" animation's event
		Frame();
		// After the arrest event the berry stops, and both its boxes turn off.
		Assert.Equal(0f, Vx(ai));
		Assert.False(ai.transform.Find("backCatch").gameObject.activeSelf || ai.transform.Find("frontAttack").gameObject.activeSelf);
		Frames(80);
		// It is destroyed between 80 and 100 frames after the event, and only then does the
		// levelController report the enemies cleared.
		Assert.True(ai && !lc.enemiesCleared);
		Frames(20);
		Assert.True(!ai && lc.enemiesCleared);
		other.gameObject.SetActive(false); // its phase turned off, then on
		other.gameObject.SetActive(true);
		Frame();
		// An arrested berry with no level controller is destroyed when it is enabled again.
		Assert.False(other);
	}

	[Fact]
	public void HitmanTurnsShootsTheHeroEitherWayIsStunnedAndArrested()
	{
		strawberryHitman man = null, idle = null;
		Build(() =>
		{
			ps.gun = true;
			Armour();
			(man = Hitman(-2.5f)).heroLayer = 1 << HeroLayer;
			idle = Hitman(2.5f); // sees nothing: it only shoots when told
		});
		Frame();
		// The hero at x 0 is behind man, at x -2.5 facing left, so the first frame triggers a
		// turn.
		Assert.True(Trig(man, "turn"));
		Frames(98);
		Assert.Equal(1f, Sx(man));
		Frames(3);
		// The turn finishes about 100 frames later: scale -1 faces it toward the hero, and exactly
		// one "shoot" trigger has fired.
		Assert.Equal(-1f, Sx(man));
		Assert.Single(Anim(man).triggers, "shoot");
		man.SendMessage("playFire"); // the shoot animation's event
		Frames(5);
		// The playFire event fires the gun, and the shot costs one armour hp, 3 to 2.
		Assert.Equal(2, hh.hp);
		Hold(-1, 1);
		Press("Fire1");
		Until(() => man.stunned, 10);
		var at = hero.transform.position;
		hero.transform.position = new Vector3(-4.5f, 1, 0); // behind the stunned hitman: no turn
		Frames(5);
		// While stunned it does not react to the hero behind it: there is still only one "turn"
		// trigger.
		Assert.Single(Anim(man).triggers, "turn");
		hero.transform.position = at;
		Frames(125);
		Assert.Single(Anim(man).triggers, "shoot");
		Frames(30);
		// Once free it shoots again; the stun lasted more than 130 but under 160 frames.
		Assert.True(!man.stunned && Trig(man, "free"));
		Assert.Equal(2, Anim(man).triggers.Count(t => t == "shoot"));
		man.Arrested(); // the "Arrested" animation's event
		Frames(99);
		// After the arrest event it lasts about 100 frames, with backCatch already off.
		Assert.True(man && !man.transform.Find("backCatch").gameObject.activeSelf);
		Frames(2);
		Assert.False(man);
		idle.SendMessage("playFire"); // facing left, at the hero
		Frames(5);
		Assert.Equal(1, hh.hp);
	}

	strawberryHitman Hitman(float x)
	{
		var h = Box("hitman", phase, x, 1, 1, 2, false, typeof(Rigidbody2D), typeof(Animator), typeof(strawberryHitman));
		h.tag = "StrawberryHitman";
		var man = Get<strawberryHitman>(h);
		man.facingRight = false; // its art faces left, where its shootHero point is
		Child("behindYou", h, 3, 0); Child("shootHero", h, -5, 0);
		// The hitman's gun fires the same banana template as the hero's gun, so its shots hurt the
		// hero the way the falling banana did.
		Child("Gun", h, -0.8f, 0).gameObject.AddComponent<strawGun>().shot = hero.GetComponentInChildren<BananaGun>().banana;
		Side(h, "backCatch", 0.7f, typeof(arrestStrawberry));
		return man;
	}
}
