/*
 * Integration tests that build boss scenes in code, run them frame by frame under scripted input,
 * and check positions, hit points, animator triggers and checkpoint progress. Each test first
 * builds a scene through MainScene (the Moldy and Chimera fights on the full game setup) or
 * OldLair (the older Moldy scripts with a bare hero), and the builders store what they make in
 * static fields that the test bodies then read. Spot, Box and Prefab place objects at world
 * coordinates, Wait turns seconds into fixed frames, and Until and Walk run frames until a
 * condition holds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : Scene
{
	static GameObject player, hero;
	static PlayerGun gun;
	static Level level;
	static float X => player.transform.position.x;

	/// <summary>
	/// The world position is set after parenting, so x and y are scene coordinates wherever the
	/// parent sits; the transform stub turns them into local ones.
	/// </summary>
	static Transform Spot(Transform parent, float x, float y, string name = "Spot") { var t = Make(name, parent).transform; t.position = new Vector3(x, y, 0); return t; }
	static GameObject Prefab(string name, params Type[] types) { var go = Make(name, null, types); go.KeepOutOfScene(); return go; }
	/// <summary>
	/// Rounds to whole fixed steps; with a fixedDeltaTime of 0.02, Wait(0.5f) runs 25 frames and
	/// Wait(1.3f) runs 65.
	/// </summary>
	static void Wait(float s) { EngineLoop.Frames((int)Math.Round(s / Time.fixedDeltaTime)); }
	/// <summary>
	/// Stops after 500 frames without failing, so a condition that never holds shows up in the
	/// caller's next assertion rather than as a hang.
	/// </summary>
	static void Until(Func<bool> done) { for (int i = 0; i < 500 && !done(); i++) EngineLoop.Frame(); }
	/// <summary>
	/// The axis is released before the extra frame, so the caller goes on with the player no longer
	/// pushed.
	/// </summary>
	static void Walk(int dir, Func<bool> done) { Input.SetAxis("Horizontal", dir); Until(done); Input.SetAxis("Horizontal", 0); EngineLoop.Frame(); }
	static void Fire() { Press("Fire1"); }
	/// <summary>
	/// Counts every time the trigger was set, so repeats such as three lightning starts can be
	/// checked.
	/// </summary>
	static int Count(Animator a, string trigger) => a.triggers.Count(t => t == trigger);
	static bool Shown(Component c) => c.gameObject.activeSelf;

	/// <summary>
	/// Returns the T already on the object, as for Box&lt;Transform&gt;, BoxCollider2D or a type
	/// passed in more, so none is added twice; the collider is w by h centred on (x, y), spanning x
	/// - w/2 to x + w/2.
	/// </summary>
	static T Box<T>(string name, Transform parent, float x, float y, float w, float h, bool trigger, params Type[] more) where T : Component
	{
		var go = Spot(parent, x, y, name).gameObject;
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		foreach (Type t in more) go.AddComponent(t);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>
	/// The projectile tag is what the switches' hit lists name, and a 0.4 wide shot cannot touch
	/// two of the Moldy switches, which stand half a unit apart.
	/// </summary>
	static GameObject Bullet(string name)
	{
		var b = Prefab(name, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(Projectile));
		b.tag = "projectile";
		b.GetComponent<CircleCollider2D>().radius = 0.2f;
		b.GetComponent<Projectile>().impact = Prefab("Impact");
		return b;
	}

	// The Main scene as the example builds it; fill stocks the level's first phase (spawn at x 0).
	static void MainScene(Type custom, Action<Transform> fill) { EngineLoop.Build(() => BuildMain(custom, fill)); EngineLoop.Frame(); }

	static void BuildMain(Type custom, Action<Transform> fill)
	{
		var camera = Add<Camera>("Main Camera", null, typeof(CameraFollow), typeof(Fader), typeof(AudioSource)).gameObject;
		camera.tag = "MainCamera";
		camera.GetComponent<Fader>().screenOverlay = Add<Image>("Overlay", null);
		var gm = Add<GameManagement>("GameManagement", null, typeof(SoundManager), typeof(Settings),
			typeof(Progress), typeof(LevelControl), typeof(InventoryControl));
		gm.cameraObj = camera;
		gm.GetComponent<Progress>().inventory = new Item[0];
		// Three checkpoints, because the Moldy test reads checkpoints[1] and the Chimera test
		// checkpoints[2].
		gm.GetComponent<Progress>().checkpoints = new[] { new CheckPoint(), new CheckPoint(), new CheckPoint() };
		level = Add<Level>("Lair", null);
		level.phases = new[] { Make("Fight", level.transform), Make("After", level.transform) };
		gm.spawnPoint = Spot(level.phases[0].transform, 0, 1.6f);
		// The ground spans x -20 to 40 with its top at y 0, under every spot the fights use, the
		// spikes at x -4 included.
		Box<Transform>("Ground", level.transform, 10, -0.5f, 60, 1, false);
		level.camSettings = new[] { new CamSetting { camBoundry = new CamBoundry() } };
		level.musicClips = new AudioClip[0];
		gm.GetComponent<LevelControl>().levels = new[] { level };
		// The fight component is added only after the level's phases, camera settings, music and
		// level list are set.
		level.gameObject.AddComponent(custom);

		player = Make("Player", null, typeof(PlayerStatic), typeof(PlayerHealth), typeof(PlayerMovement), typeof(InputReader),
			typeof(IFrames), typeof(Rigidbody2D), typeof(Animator));
		player.tag = "Player";
		player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2.2f);
		player.AddComponent<CircleCollider2D>().offset = new Vector2(0, -1);
		camera.GetComponent<CameraFollow>().followObject = player.transform;
		gun = Add<PlayerGun>("Gun", player.transform, typeof(ParticleSystem));
		// The gun sits 0.8 ahead and 0.2 up, so from a spawn at y 1.6 shots leave at about y 1.8,
		// inside the Moldy switches' band of y 1.2 to 2.2.
		gun.transform.localPosition = new Vector3(0.8f, 0.2f, 0);
		gun.bullets = Bullet("Bullet");
		fill(level.phases[0].transform);
	}

	static Moldy moldy;
	static MoldySwitch[] switches;
	static Animator lightning, door, anim;
	static float MoldyX => moldy.moldyGO.transform.position.x;

	// Moldy walks 6..14; shots meet switches 0-2 (lightning), then 3 (a door).
	static void MoldyLair(Transform fight)
	{
		// Moldy's trigger covers x 3 to 31 and y -2 to 8; the player's one-unit box reaches it
		// once X passes 2.5, which Walk(1, () => X > 4) makes sure of.
		moldy = Box<Moldy>("Moldy", fight, 17, 3, 28, 10, true);
		// The body is placed at world x 8, the value the first test reads before Moldy moves.
		moldy.moldyGO = Spot(moldy.transform, 8, 2, "Body").gameObject;
		anim = moldy.moldyGO.AddComponent<Animator>(); moldy.moldyGO.AddComponent<AudioSource>();
		moldy.startSpot = Spot(fight, 6, 2); moldy.walkToSpot = Spot(fight, 14, 2); moldy.shockLength = 1;
		// The stomp box sits at the body's place, 2 by 4, so it reaches x 7 to 9 unless a test
		// widens it.
		Box<moldyStomp>("Stomp", moldy.moldyGO.transform, 8, 2, 2, 4, true).moldy = moldy;
		var control = Add<MoldyLightningControl>("Lightning", fight, typeof(Animator));
		control.moldy = moldy; control.labAnim = Add<Animator>("Lab", fight); lightning = control.GetComponent<Animator>();
		door = Add<Animator>("Door", fight, typeof(TriggerObject));
		// Switches stand at x 7, 8, 9 and 10 at the gun's height; a used switch turns its collider
		// off, so each shot goes on to the next one along.
		switches = Enumerable.Range(0, 4).Select(i => Box<MoldySwitch>("Switch" + i, fight, 7 + i, 1.7f, 0.5f, 1, false, typeof(SpriteRenderer))).ToArray();
		// The first three switches drive the lightning control and the last one the door, which is
		// why four shots give three lightning starts and one door start.
		foreach (MoldySwitch s in switches) { s.hitArray = new[] { "projectile" }; s.triggerObject = s == switches[3] ? door.gameObject : control.gameObject; }
		fight.gameObject.AddComponent<MoldySetup>().switches = switches;
	}

	/// <summary>
	/// Turning the level off and on again is how the tests check what a re-entry restores.
	/// </summary>
	static void Reenter() { level.gameObject.SetActive(false); level.gameObject.SetActive(true); }

	[Fact]
	public void MoldyWalksTossesAndDiesOfThreeSwitchShocks()
	{
		MainScene(typeof(MoldyBossLair), MoldyLair);
		Wait(0.5f);
		Assert.Equal(8f, MoldyX);
		Walk(1, () => X > 4);
		Until(() => Count(anim, "Toss") > 0);
		float end = MoldyX;
		Assert.True(end >= 14);
		// Moldy holds his end spot for about a second after the toss: still after 0.9 s, walking
		// back by 1.1 s.
		Wait(0.9f);
		Assert.Equal(end, MoldyX);
		Wait(0.2f);
		Assert.True(MoldyX < end);

		// With shockLength 1, each 1.3 s wait lets one shock end before the next shot lands.
		for (int i = 0; i < 4; i++) { Fire(); Wait(1.3f); }
		Assert.All(switches, s => Assert.True(s.on && !s.GetComponent<BoxCollider2D>().enabled));
		Assert.Equal(3, Count(lightning, "start"));
		Assert.Equal(1, Count(door, "start"));
		Assert.Equal(0, moldy.hp);
		Assert.Contains("die", anim.triggers);
		Assert.True(Progress._Progress.checkpoints[1].completed);
		// After the defeat a re-entry leaves the level in state 1 instead of restarting the fight.
		Reenter();
		Assert.Equal(1, level.State);
	}

	[Fact]
	public void MoldyStopsWhenLeftAndStompsWithACooldownFromTheStompsEnd()
	{
		MainScene(typeof(MoldyBossLair), MoldyLair);
		// This finds the stomp's box, the body's only collider below it; at 20 wide (x -2 to 18)
		// it puts the player in stomp range as soon as he is in the lair.
		moldy.moldyGO.GetComponentInChildren<BoxCollider2D>().size = new Vector2(20, 4);
		Walk(1, () => X > 4);
		// Below X 2 the player's box ends before x 3, outside Moldy's trigger, so Moldy must
		// stand.
		Walk(-1, () => X < 2);
		float at = MoldyX;
		Wait(1);
		Assert.Equal(at, MoldyX);

		Walk(1, () => Count(anim, "Stomp") > 0);
		at = MoldyX;
		float t = Time.time;
		Wait(1);
		Assert.Equal(at, MoldyX);
		Until(() => Count(anim, "Stomp") > 1);
		// The window checks a cooldown counted from the stomp's end rather than its start.
		Assert.InRange(Time.time - t, 2.55f, 2.7f);
	}

	[Fact]
	public void AShockDuringAShockIsIgnoredAndReenteringMidShockResetsSwitchesHpAndTheShock()
	{
		MainScene(typeof(MoldyBossLair), MoldyLair);
		// A three-second shock makes the second shot, 1.1 s after the first, land while the first
		// shock still runs, so only one hit point is lost.
		moldy.shockLength = 3;
		Walk(1, () => X > 4);
		Fire(); Wait(1.1f); Fire(); Wait(0.2f);
		Assert.Equal(2, Count(lightning, "start"));
		Assert.Equal(2, moldy.hp);
		Reenter(); // mid-shock
		Assert.False(switches[0].on);
		Assert.True(switches[0].GetComponent<BoxCollider2D>().enabled);
		// After a mid-shock re-entry, switch 0 takes the next shot again and costs a hit point.
		Assert.Equal(3, moldy.hp);
		Fire(); Wait(1.3f);
		Assert.Equal(2, moldy.hp);
	}

	static chimeraAI boss;
	static ChimeraFight fight;
	static GameObject large;

	/// <summary>
	/// The boss at x 10 flies between spots at x 10 and 13, and its area trigger covers x 3 to 20,
	/// so Walk(1, () =&gt; X &gt; 4) starts the fight.
	/// </summary>
	static void ChimeraLab(Transform phase)
	{
		fight = level.GetComponent<ChimeraFight>();
		large = Bullet("BananaBulletLarge");
		boss = Box<chimeraAI>("Chimera", phase, 10, 1.5f, 2, 3, false, typeof(Rigidbody2D), typeof(Animator), typeof(DetectProjectile));
		boss.GetComponent<Rigidbody2D>().isKinematic = true;
		boss.GetComponent<DetectProjectile>().sendUpward = true;
		boss.anim = boss.GetComponent<Animator>();
		boss.flySpots = new[] { Spot(phase, 10, 1.5f), Spot(phase, 13, 1.5f) };
		boss.endSpot = Spot(phase, 25, 8);
		boss.inRange = fight.playerInBossArea = Box<PlayerInTrigger>("BossArea", phase, 11.5f, 3, 17, 10, true);
		boss.cFight = fight;
		boss.mouthCannon = boss.grapeSpawner = Make("Mouth", Make("Head", boss.transform).transform);
		boss.shotArray = new[] { Prefab("Shot", typeof(Rigidbody2D)) };
		boss.grapeSpawn = Prefab("Grape", typeof(Rigidbody2D));
		boss.squawk = boss.grapeBurp = new AudioClip[1];
		boss.flySpeed = 2; boss.startWait = 0.5f; boss.spawnWait = 1;
		fight.chimera = boss;
		fight.doorAnim = Add<Animator>("Door", phase);
		fight.monitors = Enumerable.Range(0, 4).Select(i => Add<Animator>("Monitor" + i, phase)).ToArray();
		// The camera trigger sits at (40, 10), where the player never goes; its setting is read
		// back after a death.
		fight.camOnEnter = Box<ChangeCameraOnEnter>("BossCamera", phase, 40, 10, 1, 1, true);
		fight.camOnEnter.camSetting = new CamSetting { camBoundry = new CamBoundry() };
		fight.scientistWorking = Make("Working", phase); fight.scientistAttacked = Make("Attacked", phase);
		// The spikes at x -4 are what the reset test walks the player onto.
		Box<DamageCollider>("Spikes", phase, -4, 0.5f, 2, 1, true);
	}

	/// <summary>
	/// Fired shots are found among the level's children by the clone name Instantiate gives them.
	/// </summary>
	static int Shots() => level.GetComponentsInChildren<Rigidbody2D>().Count(r => r.name == "Shot(Clone)");
	static string Door() => fight.doorAnim.triggers.Last();

	[Fact]
	public void TheChimeraFightsAndTheFourthLargeHitDefeatsIt()
	{
		MainScene(typeof(ChimeraFight), ChimeraLab);
		Walk(1, () => X > 4);
		Assert.Equal("StartBossFight", Door());
		Wait(1);
		// After one second at flySpeed 2 the boss has left x 10 toward the spot at x 13.
		Assert.True(boss.transform.position.x > 11);
		Wait(2);
		Assert.True(Shots() > 0);
		Assert.NotEmpty(boss.grapeList);
		Assert.All(boss.grapeList, g => Assert.Same(level.transform, g.transform.parent));

		Fire();   // an ordinary shot does nothing
		Wait(0.5f);
		Assert.DoesNotContain("hurt", boss.anim.triggers);
		// Each large hit should switch off one monitor, from index 3 down to 0, one per hit point
		// of four.
		for (int i = 3; i >= 0; i--)
		{
			gun.Fire(large);   // the boss turret's call: its script is not among the sources
			Wait(0.5f);
			Assert.Contains("off", fight.monitors[i].triggers);
			if (i == 3)   // the hurt cooldown: faster fire, and a hit does nothing
			{
				Assert.Equal(0.4f, boss.spawnWait);
				gun.Fire(large);
				Wait(0.5f);
				Assert.Empty(fight.monitors[2].triggers);
			}
			// The further 2.7 s lets the hurt cooldown pass before the next large shot.
			Wait(2.7f);
		}
		Assert.Contains("dive", boss.anim.triggers);
		Assert.True(Progress._Progress.checkpoints[2].completed);
		Assert.Equal("EndBossFight", Door());
		Assert.True(!fight.scientistWorking.activeSelf && fight.scientistAttacked.activeSelf);
		int shots = Shots();
		// Six seconds with no new shots shows the boss has stopped firing.
		Wait(6);
		Assert.Equal(shots, Shots());
		Assert.True(boss == null);
	}

	[Fact]
	public void ThePlayersDeathResetsTheChimeraFightUntilHeEntersAgain()
	{
		MainScene(typeof(ChimeraFight), ChimeraLab);
		Walk(1, () => X > 4);
		// By three seconds a grape exists; it is kept to check that the reset removes it.
		Wait(3);
		var grape = boss.grapeList[0];
		gun.Fire(large);
		Wait(0.5f);
		Walk(-1, () => PlayerStatic.pStat.pHealth.dead);
		Assert.Equal("Reset", Door());
		Assert.True(grape == null);
		Assert.All(fight.monitors, m => Assert.Equal("on", m.triggers.Last()));
		Assert.Same(fight.camOnEnter.camSetting.camBoundry, Camera.main.GetComponent<CameraFollow>().cameraBounds);
		Wait(2.5f);
		Walk(1, () => X > 4);
		Assert.Equal("StartBossFight", Door());
		gun.Fire(large);
		Wait(0.5f);
		Assert.Equal(2, Count(fight.monitors[3], "off"));   // hp is 4 again
		Assert.Equal(0, Count(fight.monitors[2], "off"));
	}

	static modlyStrawberryAI old;
	static Switch[] posts;
	static Transform lair;
	static float OldX => old.transform.position.x;
	static Animator oldAnim;

	// Moldy walks 0..2; switches at x 5, 7, 9 with hit boxes above; the hero at x -8.
	static void OldLair(bool cleared) { EngineLoop.Build(() => BuildOld(cleared)); EngineLoop.Frame(); }

	/// <summary>
	/// Moldy's start range covers x -4 to 6, so the hero placed at x -8 is outside it and Step(-3)
	/// brings him in; Moldy's own trigger spans x -1 to 1.
	/// </summary>
	static void BuildOld(bool cleared)
	{
		Make("Sound", null, typeof(Settings), typeof(SoundManager));
		// Only a cleared build adds GameControl with moldyCleared set.
		if (cleared) Add<GameControl>("GameControl", null).moldyCleared = true;
		Make("Progress", null, typeof(progressStorage));
		lair = Make("levelMoldyLair", null).transform;
		old = Box<modlyStrawberryAI>("moldyStrawberry", lair, 0, 2, 2, 4, true, typeof(Animator), typeof(AudioSource));
		oldAnim = old.GetComponent<Animator>();
		old.startSpot = Spot(lair, 0, 2); old.walkToSpot = Spot(lair, 2, 2); old.speed = 2;
		old.throwSpot = Spot(old.transform, 0, 3); old.throwAt = Spot(lair, -3, 5);
		old.strawberryThrow = Prefab("strawberry", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
		old.labScene = Make("Lab", lair, typeof(Animator));
		var turrets = Add<lightningControl>("lightningTurrets", lair, typeof(Animator));
		turrets.moldyStrawberry = old.gameObject;
		old.lightningTurrets = turrets.gameObject;
		old.moldClips = new AudioClip[5];
		Box<moldyStartRange>("StartRange", lair, 1, 2, 10, 4, true).goMoldy = old.gameObject;
		// The stomp hit box is at world x -1.5, covering x -2 to -1 beside Moldy.
		Box<moldyStompDamage>("StompHit", old.transform, -1.5f, 2, 1, 4, true);
		var wall = Make("Wall", lair);
		posts = Enumerable.Range(0, 3).Select(i => Box<Switch>("Switch" + i, lair, 5 + 2 * i, 0.5f, 1, 1, false)).ToArray();
		foreach (Switch s in posts)
		{
			s.switchOff = Make("Off", s.transform).transform;
			s.switchOn = Make("On", s.transform).transform;
			s.Tags = new[] { "projectile" }; s.disableList = new[] { wall };
			s.triggerObj = old.lightningTurrets; s.switchClips = new AudioClip[1];
			// Each hit box is placed at world (switch x, 2), above its switch at y 0.5, e.g. x 9
			// and y 2 for the third.
			Box<switchControl>("HitBox", s.transform, s.transform.position.x, 2, 1, 1, false);
		}
		// The hero's frame scripts want the old camera tables; here it only stands and is hit.
		var body = Box<Rigidbody2D>("Hero", null, -8, 2, 1, 2, false, typeof(ParticleSystem), typeof(SpriteRenderer));
		// Without gravity the hero stays at y 2 wherever Step puts him.
		body.gravityScale = 0;
		hero = body.gameObject;
		hero.tag = "Player";
		foreach (string n in new[] { "bananaGun", "accessories_1", "cuffs", "jetpackObj" }) Make(n, hero.transform);
		var health = hero.AddComponent<heroHealth>();
		health.badge = Make("badge", hero.transform).transform;
		health.vest = Make("vest", hero.transform);
		health.hurtClips = new AudioClip[0];
		var control = hero.AddComponent<BananaControl>();
		control.JetpackInc = Make("JetpackInc", hero.transform);
		health.enabled = control.enabled = false;
	}

	/// <summary>
	/// Moves the hero directly instead of walking him, so which triggers he is in depends only on
	/// x.
	/// </summary>
	static void Step(float x) { hero.transform.position = new Vector3(x, 2, 0); EngineLoop.Frame(); }

	static void Throw(string tag, Transform target)
	{
		// The shot starts 1.2 units left of the target at 10 units per second; with a
		// fixedDeltaTime of 0.02 its 10 frames cover 2 units, enough to reach the target.
		var shot = Box<Rigidbody2D>("Shot", null, target.position.x - 1.2f, target.position.y, 0.4f, 0.4f, false);
		shot.tag = tag; shot.gravityScale = 0; shot.velocity = new Vector2(10, 0);
		EngineLoop.Frames(10);
	}

	[Fact]
	public void OldMoldyWalksTossesAndDiesOfThreeSwitchShocks()
	{
		OldLair(false);
		var turrets = old.lightningTurrets.GetComponent<Animator>();
		old.speed = 1; // a leg longer than 1.5 s
		Step(-3);
		Until(() => Count(oldAnim, "Toss") > 0);
		Assert.Equal(2f, OldX);
		Wait(2.2f);
		Assert.True(OldX < 2 && oldAnim.GetFloat("Speed") < 0);
		old.SendMessage("ThrowBaddie");   // an animation event of the toss
		var berry = lair.Find("strawberry(Clone)").GetComponent<Rigidbody2D>();
		Assert.True(berry.velocity.x < 0 && berry.velocity.y > 0);

		Throw("projectile", posts[0].transform);
		// A hit switch shows its on object, hides its off object and turns off what its
		// disableList names, here the wall.
		Assert.True(Shown(posts[0].switchOn) && !Shown(posts[0].switchOff) && !Shown(lair.Find("Wall")));
		Assert.Contains("start", turrets.triggers);
		Assert.Equal(2, old.hp);
		float at = OldX;
		Wait(2.7f);
		Assert.Equal(at, OldX);
		Wait(0.3f);
		Assert.Contains("stop", turrets.triggers);
		Throw("projectile", posts[1].transform);
		Wait(3);
		var box = posts[2].transform.Find("HitBox");
		// The third switch is hit through its HitBox and with the bigProjectile tag, not the tag
		// in its Tags list.
		Throw("bigProjectile", box);
		Assert.True(Shown(posts[2].switchOn) && !box.GetComponent<BoxCollider2D>().enabled);
		Wait(3);
		Assert.Equal(0, old.hp);
		Assert.Contains("die", oldAnim.triggers);
		Assert.Contains("run", old.labScene.GetComponent<Animator>().triggers);
	}

	[Fact]
	public void OldMoldysStompHurtsOncePerGraceButAlwaysPushes_LeavingStopsHim()
	{
		OldLair(false);
		var rb = hero.GetComponent<Rigidbody2D>();
		var health = hero.GetComponent<heroHealth>();
		Wait(2);   // past the hero's first grace window
		Step(-3);
		// hit is -1.0, so the hero's box (-1.5 to -0.5) overlaps both the stomp hit box and
		// Moldy's trigger.
		float hit = old.transform.Find("StompHit").position.x + 0.5f;
		Step(hit);
		Assert.Equal(2, health.hp);
		Assert.Equal(2.6f, rb.velocity.x, 3);
		EngineLoop.Frame();
		Assert.Contains("Stomp", oldAnim.triggers);   // the hero inside Moldy's own trigger
		rb.velocity = Vector2.zero;
		Step(-3);
		Step(hit);
		// Inside the grace window the stomp leaves hp at 2 yet still pushes the hero, now at 2.
		Assert.Equal(2, health.hp);
		Assert.Equal(2f, rb.velocity.x, 3);

		rb.velocity = Vector2.zero;
		// At x -8 the hero is out of the start range, and Moldy is expected to stand still.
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
		// Moldy stays at his start x 0 and in deadIdle though the hero is in range.
		Assert.Equal(0f, OldX);
		Assert.True(oldAnim.GetCurrentAnimatorStateInfo(0).IsName("deadIdle"));
	}
}
