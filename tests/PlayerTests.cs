/*
 * Tests the newer player: movement, ground checks, moving platforms and elevators, the jetpack,
 * the gun and its shots, hazards, respawn, pickups, inventory icons, the MilkBot and arrests.
 * World builds the Main scene pieces: Settings, Progress with five inventory items, a fading
 * camera, GameManagement, two levels with one phase each, a spawn and 60-wide ground at x 100·i,
 * the player with its components, and five inventory icons. held lists the item indexes that start
 * active, and extra adds test objects inside the same build. After building, World caches the
 * player's body, health and animator and runs three frames, so every test starts from a settled
 * scene. Tests then set Input axes and buttons and count frames; Sounds reads which clips the
 * SoundManager is playing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineLoop;
using static Xunit.Assert;

/// <summary>The player in a Main scene built as the example builds it.</summary>
public class PlayerTests : Scene
{
	GameManagement gm;
	Progress progress;
	GameObject player;
	Rigidbody2D body;
	PlayerHealth health;
	Animator anim;
	GameObject[] icons;
	Level[] levels = new Level[2];
	Transform phase;

	/// <summary>The scene with the items held; extra adds objects in the same build.</summary>
	void World(Action extra = null, params int[] held)
	{
		// Layer 14 is named NoCollide; the falling icon copy in the inventory test is expected on
		// that layer.
		LayerMask.SetLayerName(14, "NoCollide");
		Build(() =>
		{
			Make("Settings", null, typeof(Settings));
			progress = Add<Progress>("Progress");
			// Item i has index i and is active only if i is in held.
			progress.inventory = Enumerable.Range(0, 5).Select(i => new Item { index = i, active = held.Contains(i) }).ToArray();
			GameObject cam = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
			cam.GetComponent<Fader>().screenOverlay = Add<Image>("Overlay");
			gm = Make("GameManagement", null, typeof(GameManagement), typeof(SoundManager)).GetComponent<GameManagement>();
			gm.cameraObj = cam;
			gm.PauseMenu = Make("PauseMenu", null);
			Add<LevelControl>("LevelControl").levels = levels;
			for (int i = 0; i < 2; i++)
			{
				GameObject level = Make("Level" + i, null), p = Make("Phase", level.transform);
				// The spawns are at (0,1.5) and (100,1.5); respawn is expected at level 0's spawn.
				Make("Spawn", p.transform).transform.position = new Vector3(100 * i, 1.5f);
				// The ground top is at y 0, so a grounded player's y settles at 1.5.
				Box("Ground", p.transform, 100 * i, -0.5f, 60, 1, false).layer = GroundLayer;
				levels[i] = level.AddComponent<Level>();
				levels[i].phases = new[] { p };
				levels[i].camSettings = new[] { new CamSetting { camBoundry = new CamBoundry() } };
				levels[i].musicClips = new AudioClip[0];
			}
			phase = levels[0].phases[0].transform;
			// The spawn point is in level 0, so a death in level 1 brings the player back to level
			// 0.
			gm.spawnPoint = phase.Find("Spawn");
			player = Make("Player", null, typeof(PlayerStatic), typeof(PlayerHealth), typeof(PlayerMovement), typeof(InputReader), typeof(IFrames),
				typeof(ItemDropper), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(SpriteFlipper), typeof(AnimationControl));
			player.tag = "Player";
			player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2.2f);
			player.AddComponent<CircleCollider2D>().offset = new Vector2(0, -1);
			// Ground mask for the player's two-probe ground check, on the same layer as the ground
			// boxes.
			OnPlayer<DualGroundCheck>().whatIsGround = 1 << GroundLayer;
			cam.GetComponent<CameraFollow>().followObject = player.transform;
			var inventory = Add<InventoryControl>("Inventory");
			icons = inventory.inventory = Enumerable.Range(0, 5).Select(i => Make("Icon" + i, inventory.transform, typeof(Image))).ToArray();
			foreach (GameObject icon in icons) icon.SetActive(false);
			// extra runs after the player and icons exist, so it can attach objects to them.
			extra?.Invoke();
		});
		body = OnPlayer<Rigidbody2D>();
		health = OnPlayer<PlayerHealth>();
		anim = OnPlayer<Animator>();
		// Three frames let start-up run before any test reads state.
		Frames(3);
	}

	/// <summary>
	/// A 2 by 1 trigger hazard, with its centre at ground height by default.
	/// </summary>
	GameObject Spikes(float x, float y = 0.5f) => Box("Spikes", phase, x, y, 2, 1, true, typeof(DamageCollider));

	/// <summary>Clips of the SoundManager sounds playing now.</summary>
	static List<AudioClip> Sounds()
	{
		var found = new List<GameObject>();
		// Each object found is renamed "heard" so the next Find returns a different one; the loop
		// ends when none named TempAudio are left.
		for (GameObject g; (g = Find("TempAudio")) != null; g.name = "heard") found.Add(g);
		// Names are put back so a later call finds the same sounds again.
		found.ForEach(g => g.name = "TempAudio");
		return found.Select(g => g.GetComponent<AudioSource>().clip).ToList();
	}

	static void Hold(float x) => Input.SetAxis("Horizontal", x);
	static void Jump(bool down) => Input.SetButton("Jump", down);
	static GameObject Find(string name) => GameObject.Find(name);
	T OnPlayer<T>() => player.GetComponent<T>();

	/// <summary>Holds left (-1) or right (1) until done.</summary>
	static void Walk(float dir, Func<bool> done) { Hold(dir); Until(done); Hold(0); }

	static void Until(Func<bool> done)
	{
		// Up to 400 frames, then the assert fails if done is still false.
		for (int i = 0; i < 400 && !done(); i++) Frame();
		True(done());
	}

	float X => player.transform.position.x;
	float Y => player.transform.position.y;
	bool Grounded => OnPlayer<DualGroundCheck>().grounded;

	[Fact]
	public void WalkRampsFlipsAndStopsAJumpIsCutOnReleaseAndLands()
	{
		var land = new AudioClip("land", 0.5f);
		World(() => { var g = OnPlayer<DualGroundCheck>(); g.landSound1 = land; g.landSound2 = new AudioClip(); });
		Hold(1);
		Frames(3);
		float v = body.velocity.x;
		Frame();
		// Walking speeds up by 0.5 per frame: if v is 2 one frame, it is 2.5 the next.
		Equal(v + 0.5f, body.velocity.x, 3);
		Frames(20);
		// After about 20 frames it stops at 8.5, the top speed.
		Equal(8.5f, body.velocity.x, 3);
		True(X > 1);
		Equal(1, anim.GetFloat("Speed"));
		Hold(-1);
		Frames(2);
		// Turning flips the scale at once and reverses speed within two frames; letting go stops
		// at 0.
		Equal(-1, player.transform.localScale.x);
		True(body.velocity.x < 0);
		Hold(0);
		Frames(2);
		Equal(0, body.velocity.x);

		Jump(true);
		Frames(10);
		True(Y > 2.5f && body.velocity.y > 0 && anim.GetFloat("VertSpeed") > 0);
		False(anim.GetBool("Ground"));
		Jump(false);
		Frame();
		// Releasing Jump while rising cuts the upward speed to about 0, as with the older hero.
		Equal(0, body.velocity.y, 1);
		Press("Jump");
		Frame();
		// Without a jetpack a second press in the air gives no boost, so the player keeps falling.
		True(body.velocity.y < 0);
		Until(() => Grounded);
		Frames(5);
		Equal(1.5f, Y, 2);
		True(anim.GetBool("Ground"));
		// Landing plays exactly one sound: landSound1.
		Single(Sounds(), land);
	}

	[Fact]
	public void GroundCheckMarksLandingOnTheAirToGroundChange()
	{
		GroundCheck check = null;
		World(() => { check = Add<GroundCheck>("Walker"); check.whatIsGround = 1 << GroundLayer; });
		// A separate GroundCheck 6 up has no ground under it, so it is neither grounded nor
		// landed.
		check.transform.position = new Vector3(-5, 6);
		Frames(2);
		False(check.grounded || check.landed);
		check.transform.position = new Vector3(-5, 1.5f);
		Frame();
		// Moved onto the ground, it reports grounded and landed on the same frame.
		True(check.grounded && check.landed);
	}

	/// <summary>A kinematic ground platform and its mover.</summary>
	static GameObject Platform(Type mover, float x, float y, float toX, float toY)
	{
		GameObject platform = Box("Platform", null, x, y, 3, 1, false, typeof(Rigidbody2D));
		platform.layer = GroundLayer;
		platform.GetComponent<Rigidbody2D>().isKinematic = true;
		// dynamic lets any mover type with platform, speed, startPoint and endPoint fields be set
		// up the same way.
		dynamic m = Make(mover.Name, null, mover).GetComponent(mover);
		m.platform = platform;
		m.speed = 2;
		m.startPoint = Make("Start", null).transform;
		m.startPoint.position = new Vector3(x, y);
		m.endPoint = Make("End", null).transform;
		m.endPoint.position = new Vector3(toX, toY);
		return platform;
	}

	[Fact]
	public void AGroundedPlayerRidesAMovingPlatform()
	{
		GameObject platform = null;
		World(() => platform = Platform(typeof(movingPlatform), -10, 5, -2, 5));
		// The player is dropped 2 above the platform top, so it lands on the platform before the
		// offset is taken.
		player.transform.position = new Vector3(-10, 7);
		Frames(5);
		float offset = X - platform.transform.position.x;
		Frames(100);
		True(platform.transform.position.x > -8 && Grounded);
		// After 100 frames the platform has moved right past x -8, and the player's offset from it
		// is the same within 0.1.
		Equal(offset, X - platform.transform.position.x, 1);
	}

	[Fact]
	public void PlatformsGoBackAndForthSlowerNearTheEnds()
	{
		GameObject a = null, b = null;
		World(() =>
		{
			a = Platform(typeof(movingPlatform), 0, 10, 4, 10);
			// Only the first platform flips when it turns back; the second keeps scale 1.
			Find("movingPlatform").GetComponent<movingPlatform>().flipOnTurn = true;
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
		// At full speed a platform moves 0.04 per frame, and some smaller non-zero steps show it
		// slows near its ends.
		Equal(0.04f, steps.Max(), 3);
		Contains(steps, s => s > 0 && s < 0.014f);
		True(maxA > 3.95f && maxB > 3.95f);
		// Both platforms reach about x 4 and then come back by more than 0.5.
		True(a.transform.position.x < maxA - 0.5f && b.transform.position.x < maxB - 0.5f);
		Equal(-1, a.transform.localScale.x);
		Equal(1, b.transform.localScale.x);
	}

	[Fact]
	public void ElevatorObeysUpDownInItsAreaSnapsBackAndResetsOnEnable()
	{
		ElevatorController lift = null;
		GameObject platform = null, light = null;
		World(() =>
		{
			platform = Platform(typeof(ElevatorController), 20, 10, 20, 2);
			lift = Find("ElevatorController").GetComponent<ElevatorController>();
			// The platform is moved to y 6, between its start at 10 and its end at 2, so it can go
			// either way.
			platform.transform.position = new Vector3(20, 6);
			lift.playerDetect = Box("Area", null, 4, 1.5f, 2, 3, true, typeof(areaIndicator)).GetComponent<areaIndicator>();
			lift.playerDetect.indicator = light = Make("Light", null);
		});
		float Py() => platform.transform.position.y;
		Input.SetAxis("Vertical", 1);
		Frames(10);
		// With the player outside the area, up input does nothing, and the indicator light stays
		// off.
		Equal(6, Py());
		False(light.activeSelf);
		Input.SetAxis("Vertical", 0);
		// The area box is at x 4, so the player walks in until x 3.5.
		Walk(1, () => X > 3.5f);
		Input.SetAxis("Vertical", 1);
		Frames(25);
		True(light.activeSelf);
		// Inside, up raises the platform to about 7; down then lowers it to about 5.
		Equal(7, Py(), 1);
		Input.SetAxis("Vertical", -1);
		Frames(50);
		Equal(5, Py(), 1);
		lift.reverseCtrl = true;
		Frames(25);
		// With reverseCtrl, the same down input raises it back to about 6.
		Equal(6, Py(), 1);

		lift.snapBack = lift.resetStartPos = true;
		Walk(1, () => X > 7);
		Frames(200);
		// Once the player leaves, snapBack returns the platform to its start at y 10.
		Equal(10, Py(), 1);
		lift.enabled = false;
		lift.enabled = true;
		// Re-enabling with resetStartPos puts it at y 6, where it was when the scene was built,
		// not at its start point.
		Equal(6, Py());
	}

	[Fact]
	public void PlatformStickerCarriesThePlayerUntilExit()
	{
		GameObject sticker = null;
		World(() => sticker = Box("Sticker", null, 4, 1.5f, 2, 3, true, typeof(platformSticker)));
		// Entering the sticker's trigger parents the player to it and makes the body kinematic.
		Walk(1, () => player.transform.parent != null);
		Same(sticker.transform, player.transform.parent);
		True(body.isKinematic);
		Walk(1, () => player.transform.parent == null);
		// Leaving the trigger unparents the player and makes the body dynamic again.
		False(body.isKinematic);
		True(X > 5);
	}

	Jetpack Pack()
	{
		Jetpack pack = null;
		World(() =>
		{
			GameObject go = Make("Jetpack", player.transform, typeof(Animator), typeof(Jetpack));
			pack = go.GetComponent<Jetpack>();
			pack.greenIndicator = Add<SpriteRenderer>("Green", go.transform);
			pack.redIndicator = Add<SpriteRenderer>("Red", go.transform);
			// These spikes are far from the spawn, at (-20,10); only the dead-jetpack test moves
			// the player onto them.
			Spikes(-20, 10);
		});
		return pack;
	}

	[Fact]
	public void OneJetpackBlastPerAirborneStretch()
	{
		Jetpack pack = Pack();
		var fx = pack.GetComponent<Animator>().triggers;
		True(pack.greenIndicator.enabled && !pack.redIndicator.enabled);
		Jump(true);
		Frames(10);
		Jump(false);
		// Jump is released after 10 frames, so the next press happens in the air.
		Frames(2);
		Jump(true);
		Frames(2);
		// The press in the air fires the jetpack: more than 19 upward and exactly one "blast"
		// trigger.
		True(body.velocity.y > 19);
		Single(fx, "blast");
		// After a blast the green indicator is off and the red one is on, until the player lands.
		True(!pack.greenIndicator.enabled && pack.redIndicator.enabled);
		Jump(false);
		Frame();
		Jump(true);
		Frames(2);
		// A second press in the same airborne stretch gives no boost and no new trigger.
		True(body.velocity.y < 0);
		Single(fx);
		Until(() => Grounded);
		True(pack.greenIndicator.enabled && !pack.redIndicator.enabled);
	}

	[Fact]
	public void JetpackDoesNothingWhileDead()
	{
		Jetpack pack = Pack();
		// Moving onto the far spikes kills the player before Jump is pressed.
		player.transform.position = new Vector3(-20, 10);
		Frame();
		True(health.dead);
		Jump(true);
		Frames(2);
		// A dead player gets no jetpack lift and no "blast" trigger.
		True(body.velocity.y < 1);
		Empty(pack.GetComponent<Animator>().triggers);
	}

	PlayerGun Gun(Action extra = null)
	{
		PlayerGun gun = null;
		World(() =>
		{
			gun = Make("Gun", player.transform, typeof(ParticleSystem), typeof(PlayerGun)).GetComponent<PlayerGun>();
			// The muzzle is at (0.8, 0.2) from the player's centre.
			gun.transform.localPosition = new Vector3(0.8f, 0.2f);
			GameObject impact = Make("Impact", null, typeof(SpriteRenderer), typeof(Impact));
			impact.GetComponent<Impact>().impactClips = new[] { new AudioClip("splat") };
			// The impact and bullet are templates kept out of the scene; live copies get "(Clone)"
			// names, which the tests Find.
			impact.KeepOutOfScene();
			GameObject bullet = Make("Bullet", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Projectile));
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
	public void FireShootsAShotThatLeavesAFadingImpact()
	{
		GameObject wall = null;
		Gun(() => wall = Box("Wall", null, 5, 3, 1, 6, false));
		Press("Fire1");
		GameObject shot = Find("Bullet(Clone)");
		Frame();
		Equal(20, shot.GetComponent<Rigidbody2D>().velocity.x);
		// A live shot is parented to the current level, level 0.
		Same(levels[0].transform, shot.transform.parent);
		Contains("Shoot", anim.triggers);
		Frames(20);
		False(shot);
		GameObject impact = Find("Impact(Clone)");
		// The shot hits the wall at x 5 within 20 frames and leaves an impact parented to the
		// wall, with its splat sound.
		Same(wall.transform, impact.transform.parent);
		Contains(Sounds(), c => c.name == "splat");
		Frames(50);
		// The impact fades to between 0.5 and 0.9 alpha after 50 frames and is destroyed within
		// 200 more.
		InRange(impact.GetComponent<SpriteRenderer>().color.a, 0.5f, 0.9f);
		Frames(200);
		False(impact);
	}

	[Fact]
	public void APressInCooldownFiresWhenItEndsNoneWhilePaused()
	{
		// A solid box tagged "projectile" at x 5 is hit by the first shot.
		var shots = Gun(() => Box("Shell", null, 5, 3, 1, 6, false).tag = "projectile").GetComponent<ParticleSystem>();
		Press("Fire1");
		Frames(10);
		Press("Fire1");
		Frames(10);
		// A press 10 frames after a shot falls in the cooldown: after 20 frames only one shot has
		// fired, and after 55 the kept press has fired too.
		Equal(1, shots.playCount);
		Frames(35);
		Equal(2, shots.playCount);
		Frames(60);
		// While paused a press fires nothing.
		gm.Paused = true;
		Press("Fire1");
		Frames(5);
		Equal(2, shots.playCount);
		// An impact on a box tagged "projectile" is left unparented.
		Null(Find("Impact(Clone)").transform.parent);
	}

	[Fact]
	public void AShotLeftThatHitsNothingIsGoneAfterFiveSeconds()
	{
		Gun(() => Box("Ledge", null, 0, 49.5f, 1, 1, false).layer = GroundLayer);
		// Standing on a 1-wide ledge high up, the left shot falls past it with nothing to hit.
		player.transform.position = new Vector3(0, 51.5f);
		Hold(-1);
		Frames(2);
		Hold(0);
		Press("Fire1");
		GameObject shot = Find("Bullet(Clone)");
		Frame();
		Equal(-20, shot.GetComponent<Rigidbody2D>().velocity.x);
		// A shot to the left is mirrored: speed -20 and scale -1.
		Equal(-1, shot.transform.localScale.x);
		Frames(244);
		// After 245 frames the shot still exists and has fallen below y 40; it is gone within 10
		// more.
		True(shot && shot.transform.position.y < 40);
		Frames(10);
		False(shot);
	}

	[Fact]
	public void HazardsHurtAndKillAndThePlayerRespawnsInTheSpawnLevel()
	{
		GameObject bonus = null;
		World(() =>
		{
			Spikes(-3);
			Box("Flame", levels[1].phases[0].transform, 103, 1.5f, 2, 3, true, typeof(Flamethrower));
			bonus = Make("ItemHP", null, typeof(ItemHP));
		}, 2, 4);
		bonus.SetActive(false);
		// Re-enabling ItemHP makes it count the held items, giving hp 3.
		bonus.SetActive(true);
		Equal(3, health.hp);
		True(icons[2].activeSelf && icons[4].activeSelf);
		Walk(-1, () => health.hurt);
		Equal(2, health.hp);
		// A spike hit costs one hp, pushes the player to (0.6, 0.2), makes the sprite translucent
		// and drops item 4's icon.
		Equal(new Vector2(0.6f, 0.2f), body.velocity);
		Equal(0.6f, OnPlayer<SpriteRenderer>().color.a);
		False(icons[4].activeSelf);
		Frames(95);
		Equal(2, health.hp);
		Frames(10);
		// Staying on the spikes, the next hit comes between 95 and 105 frames later; it costs hp 1
		// and icon 2.
		Equal(1, health.hp);
		False(icons[2].activeSelf);
		// Into level 1's flame, as a Doorway would take the player.
		levels[1].gameObject.SetActive(true);
		levels[0].gameObject.SetActive(false);
		gm.currentLevel = levels[1].gameObject;
		player.transform.position = new Vector3(103, 1.5f);
		Frames(100);
		// The flame kills: the body becomes kinematic, input, sprite and collider are off, and
		// every icon is hidden.
		True(health.dead && body.isKinematic && !OnPlayer<InputReader>().enabled);
		False(OnPlayer<SpriteRenderer>().enabled || OnPlayer<BoxCollider2D>().enabled);
		DoesNotContain(icons, i => i.activeSelf);
		Frames(100);
		False(health.dead || body.isKinematic);
		Equal(1, health.hp);
		// Respawn at level 0's spawn with hp 1 sets level 0 as current, hides level 1, shows icons
		// 2 and 4 again and makes the sprite opaque.
		Equal(new Vector3(0, 1.5f), player.transform.position);
		Same(levels[0].gameObject, gm.currentLevel);
		False(levels[1].gameObject.activeSelf);
		True(icons[2].activeSelf && icons[4].activeSelf);
		Equal(1, OnPlayer<SpriteRenderer>().color.a);
	}

	[Fact]
	public void FireControlCyclesAndHonoursAlwaysOnPauseFirstAndStop()
	{
		var fires = new FireControl[4];
		World(() =>
		{
			for (int i = 0; i < 4; i++) fires[i] = Make("Fire", null, typeof(Animator), typeof(FireControl)).GetComponent<FireControl>();
			// fires[0] keeps the defaults; each other fire gets one flag.
			fires[1].alwaysOn = fires[2].pauseFirst = fires[3].stop = true;
		});
		Frames(200);
		// Each string is one animator's triggers after 200 frames, joined by spaces.
		Equal(new[] { "flameOn idleOn flameOn", "flameOn flameOn flameOn", "flameOn idleOn", "idleOn idleOn idleOn" },
			fires.Select(f => string.Join(" ", f.GetComponent<Animator>().triggers)));
	}

	[Fact]
	public void EnemyShotAndWeaponHurtAndTheWeaponPushesByItsVelocity()
	{
		MobileCharacter goon = null;
		GameObject shot = null;
		World(() =>
		{
			GameObject shooter = Make("Hitman", null);
			shooter.transform.position = new Vector3(6, 2);
			// Scale -1 faces the shooter left, toward the player at x 0, so its shot goes left.
			shooter.transform.localScale = new Vector3(-1, 1, 1);
			shot = Make("Shot", shooter.transform, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(EnemyProjectile));
			shot.transform.localPosition = Vector3.zero;
			GameObject impact = Make("Impact", null);
			impact.KeepOutOfScene();
			shot.GetComponent<EnemyProjectile>().impact = impact;
			Make("Sprite", shot.transform, typeof(SpriteRenderer));
			goon = Add<MobileCharacter>("Goon");
			GameObject weapon = Box("Weapon", null, 8, 1.5f, 1, 1, true, typeof(Rigidbody2D), typeof(WeaponCollider));
			weapon.GetComponent<WeaponCollider>().mobileChar = goon;
			var rb = weapon.GetComponent<Rigidbody2D>();
			rb.isKinematic = true;
			// A kinematic weapon moving left at 2 reaches the player after the shot does.
			rb.velocity = new Vector2(-2, 0);
		});
		health.hp = 3;
		Equal(-20, shot.GetComponent<Rigidbody2D>().velocity.x);
		// The shot leaves the shooter and is parented to the current level.
		Same(levels[0].gameObject, shot.transform.parent.gameObject);
		Until(() => !shot);
		Equal(2, health.hp);
		// The shot costs one hp, 3 to 2, and its impact is parented to the player.
		Same(player.transform, Find("Impact(Clone)").transform.parent);
		Until(() => health.hp < 2);
		Equal(1, health.hp);
		// The weapon's hit sends the player left at -1.2, following the weapon's leftward motion,
		// where the spike hit pushed right at 0.6.
		Equal(new Vector2(-1.2f, 0.2f), body.velocity);
		False(goon.facingRight);
	}

	[Fact]
	public void TouchingAPickupCollectsIt()
	{
		var ding = new AudioClip("ding");
		GameObject pickup = null;
		// Pickup for item 1, with its own sound.
		World(() => { pickup = Box("Pickup", phase, 3, 1.5f, 1, 1, true, typeof(Pickup)); var p = pickup.GetComponent<Pickup>(); p.itemIndex = 1; p.pickupSound = ding; });
		Walk(1, () => !pickup.activeSelf);
		// Collecting it sets item 1 active, shows its icon and plays the sound.
		True(progress.inventory[1].active && icons[1].activeSelf);
		Contains(ding, Sounds());
	}

	[Fact]
	public void HeldItemsHidePickupsShowIconsAndRefillLifeShowsThemAgain()
	{
		GameObject pickup = null;
		var shown = new GameObject[2];
		World(() =>
		{
			pickup = Box("Pickup", phase, 8, 1.5f, 1, 1, true, typeof(Pickup));
			// Item 4 is held, so this pickup hides itself at start.
			pickup.GetComponent<Pickup>().itemIndex = 4;
			Box("Refill", phase, 4, 1.5f, 1, 3, true, typeof(RefillLife));
			for (int i = 0; i < 2; i++)
			{
				var d = Add<DisableOnEnable>("Toggle");
				// Item 3 is not held, so shown[0] stays on; item 4 is held, so shown[1] is hidden.
				d.iIndex = 3 + i;
				d.disableGO = shown[i] = Make("Shown", null);
			}
			icons[4].AddComponent<SpriteRenderer>().sprite = new Sprite("vest");
			icons[4].AddComponent<ItemFall>();
		}, 4);
		False(pickup.activeSelf);
		True(icons[4].activeSelf && shown[0].activeSelf && !shown[1].activeSelf);
		icons[4].SetActive(false); // as ItemDropper hides it on a hit
		GameObject copy = Find("Icon4copy");
		Equal("vest", copy.GetComponent<SpriteRenderer>().sprite.name);
		// Hiding icon 4 spawns a copy with its sprite on layer 14, thrown upward; the copy is gone
		// about 40 frames later.
		True(copy.layer == 14 && copy.GetComponent<Rigidbody2D>().velocity.y > 0);
		// The RefillLife box at x 4 shows icon 4 again.
		Walk(1, () => icons[4].activeSelf);
		Frames(40);
		False(copy);
		Application.Quit();
		icons[4].SetActive(false);
		// After Application.Quit, hiding the icon no longer makes a copy.
		Null(Find("Icon4copy"));
	}

	[Fact]
	public void FireAtTheMilkBotMakesItTheSpawnPointOncePerVisit()
	{
		AudioClip refill = new AudioClip("refill"), save = new AudioClip("save", 5);
		GameObject bot = null;
		World(() =>
		{
			bot = Box("MilkBot", phase, 4, 1.5f, 2, 3, true, typeof(Animator), typeof(MilkBot));
			var m = bot.GetComponent<MilkBot>();
			m.refillClip = refill;
			m.saveClip = save;
			Spikes(9);
		});
		// The MilkBot carries a RefillLife, so standing at it refills like a Refill box.
		NotNull(bot.GetComponent<RefillLife>());
		Walk(1, () => bot.GetComponent<Animator>().GetBool("player"));
		Contains(refill, Sounds());
		Press("Fire1");
		Press("Fire1");
		// Two presses make the bot the spawn point, but the save sound plays only once for the
		// visit.
		Same(bot.transform, gm.spawnPoint);
		Single(Sounds().Where(c => c == save));
		Walk(1, () => health.dead);
		// The player dies on the spikes at x 9; the bot's "player" flag is cleared, and respawn is
		// at the bot's position (4, 1.5).
		False(bot.GetComponent<Animator>().GetBool("player"));
		Frames(100);
		Equal(new Vector3(4, 1.5f), player.transform.position);
	}

	StrawberryPunk Punk()
	{
		GameObject go = Box("StrawberryPunk", phase, 4, 1, 1, 2, false, typeof(Rigidbody2D), typeof(StrawberryPunk));
		Box("Arrest", go.transform, 4, 1, 1.4f, 2, true, typeof(Arrest));
		// The punk walks left toward the player at 1 unit per second.
		go.GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0);
		var punk = go.GetComponent<StrawberryPunk>();
		punk.arrestable = true;
		return punk;
	}

	[Fact]
	public void WithTheCuffsTouchingAnArrestTriggerArrestsTheEnemy()
	{
		StrawberryPunk punk = null;
		// Item 0, the cuffs, is held from the start.
		World(() => punk = Punk(), 0);
		Walk(1, () => anim.triggers.Contains("Arrest"));
		// The arrest stops the punk and makes it non-arrestable; it is destroyed within 76 frames.
		True(!punk.arrestable && punk.arrested);
		Equal(Vector2.zero, punk.GetComponent<Rigidbody2D>().velocity);
		Frames(76);
		False(punk);
	}

	[Fact]
	public void NoArrestWithoutTheCuffsNorWhileHurt()
	{
		StrawberryPunk punk = null;
		// Spikes at x 3 are between the player and the punk, so the player is hurt before reaching
		// it.
		World(() => { punk = Punk(); Spikes(3); });
		health.hp = 2;
		// The player walks up to the punk's arrest box, with hp set to 2 so the spikes hurt
		// without killing.
		Walk(1, () => X > punk.transform.position.x - 1.15f);
		Frames(10);
		True(health.hurt && punk.arrestable);
		progress.SetInventory(0, true); // as the cuffs' Pickup does
		Frames(20);
		True(punk.arrestable);
		// Even after the cuffs are given, a player who is still hurt does not arrest the punk.
		DoesNotContain("Arrest", anim.triggers);
	}
}
