/*
 * Scene tests for driveable cars and several small gameplay behaviours. Each test builds its
 * objects inside Build, then steps the engine loop with simulated axis and button input. It then
 * asserts on component state, clip names and physics overlaps. CarAt and CarSpot set up the two
 * vehicle kinds the driving tests share, and GetIn feeds the rising axis that entering a car
 * needs. Order matters throughout, since every assertion reads what the frames just before it left
 * behind.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TalkTests;
using static UnityEngine.EngineLoop;

public class VehicleTests : Scene
{
	/// <summary>
	/// Builds a car at the given x with every component the driving code reads, gives it indicator,
	/// driver and no-parking children, and stores it in GameManagement's car field.
	/// </summary>
	static Car CarAt(float x)
	{
		var car = Box<Car>("Car", x, 3, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(AudioListener), typeof(SpriteFlipper), typeof(CarSound), typeof(CarAnimation));
		car.tag = "Car";
		// Chained assignment: the listener and the flipper's player flag both start false. The
		// test expects the listener on only while someone drives.
		car.GetComponent<AudioListener>().enabled = car.GetComponent<SpriteFlipper>().player = false;
		car.GetComponent<SpriteFlipper>().sendMessage = true;
		var sound = car.GetComponent<CarSound>();
		(sound.idleClip, sound.driveClip, sound.turnClip) = (new AudioClip("idle"), new AudioClip("drive"), new AudioClip("turn"));
		car.indicator = Make("Indicator", car.transform);
		car.driverSprite = New<SpriteRenderer>("Driver", car.transform);
		car.noParking = New<SpriteRenderer>("NoParking", car.transform, typeof(SpriteFlipper));
		car.driverSprite.enabled = car.noParking.enabled = car.noParking.GetComponent<SpriteFlipper>().player = false;
		Get<GameManagement>("GameManagement").car = car;
		return car;
	}

	/// <summary>
	/// Returns the name of the clip currently set on the named AudioSource, so tests can tell which
	/// sound plays from the names given to the clips at creation.
	/// </summary>
	static string Clip(string name) { return Get<AudioSource>(name).clip.name; }

	[Fact]
	public void PlayerGetsInDrivesAndGetsOutButNotOverADoor()
	{
		Car car = null;
		GameObject player = null;
		Build(() =>
		{
			player = Stage();
			car = CarAt(2.5f);
			var door = Box<DoorIndicator>("Door", 9, 3);
			door.indicator = Make("Arrow", door.transform, typeof(SpriteRenderer));
			door.spawnPoint = Make("Spawn", Make("Phase", Make("Level2").transform).transform).transform;
		});
		var follow = Get<CameraFollow>("Main Camera");
		var body = car.GetComponent<Rigidbody2D>();
		var box = car.GetComponent<Collider2D>();
		Axis("Horizontal", 1, 20); // walks up to the car
		Axis("Horizontal", 0, 1); Assert.True(car.indicator.activeSelf);
		// Health is set to 3 here and asserted as 1 after leaving the car, so the steps between
		// cost exactly two points.
		PlayerStatic.pStat.pHealth.hp = 3;
		// Pressing up beside the car enters it, and the camera switches from the player to the
		// car.
		Axis("Vertical", 1, 1); Assert.Same(car.transform, follow.followObject);
		Assert.True(car.driverSprite.enabled && car.GetComponent<AudioListener>().enabled);
		Assert.False(player.activeSelf || body.isKinematic || box.isTrigger);
		Axis("Vertical", 1, 70); Assert.True(car.driver); // no way out during the 1.5 s cooldown
		Axis("Vertical", 0, 1);
		// Thirty frames of full right input leave the car at a steady 12, and the animator's Speed
		// matches the velocity.
		Axis("Horizontal", 1, 30); Assert.Equal(12, body.velocity.x);
		Assert.Equal(12, car.GetComponent<Animator>().GetFloat("Speed"));
		Assert.Equal("drive", Clip("Car"));
		// Reversing input flips the car through a negative x scale and plays the turn clip on a
		// separate TempAudio source.
		Axis("Horizontal", -1, 1); Assert.Equal(-1, car.transform.localScale.x);
		Assert.Equal("turn", Clip("TempAudio"));
		Axis("Horizontal", 0, 1); Assert.Equal("idle", Clip("Car"));
		Axis("Vertical", 1, 5); Assert.True(car.driver && car.noParking.enabled); // over the door
		Axis("Horizontal", -1, 15); // off the door with up still held
		// Leaving hides the car's collision: its body becomes kinematic and its collider a
		// trigger, while the player reappears.
		Assert.True(player.activeSelf && body.isKinematic && box.isTrigger);
		Assert.False(car.noParking.enabled || car.GetComponent<AudioListener>().enabled);
		// The player is placed within 0.1 to the left of the car's position.
		Assert.InRange(player.transform.position.x - car.transform.position.x, -0.1f, 0);
		Assert.Equal(1, PlayerStatic.pStat.pHealth.hp);
		Assert.Same(player.transform, follow.followObject);
		Axis("Vertical", 1, 10); Assert.False(car.driver); // the player's door cooldown
	}

	/// <summary>
	/// Builds the parked-car spot in the old world. moldyCleared is passed to OldWorld, and the
	/// following test shows that false leaves the spot inactive.
	/// </summary>
	static vehicleScript CarSpot(bool moldyCleared)
	{
		BananaControl hero = OldWorld(moldyCleared);
		var spot = Box<vehicleScript>("CarSpot", 20, 3);
		spot.hero = hero.gameObject;
		spot.indicator = Make("Indicator", spot.transform);
		spot.BackgroundCar = Make("ParkedCar");
		spot.PoliceCar = Make("PoliceCar", null, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource));
		// The police car's collider is 3 by 1.
		spot.PoliceCar.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
		spot.carClips = new[] { new AudioClip("idle"), new AudioClip("drive"), new AudioClip("turn") };
		return spot;
	}

	static void GetIn() { Axis("Vertical", 0.5f, 1); Axis("Vertical", 1, 1); Axis("Vertical", 0, 1); } // the axis rises as the key goes down

	[Fact]
	public void HeroSwapsForThePoliceCarDrivesAndGetsOut()
	{
		vehicleScript spot = null;
		Build(() => spot = CarSpot(true));
		GameObject police = spot.PoliceCar, hero = spot.hero;
		Frames(50); Assert.False(spot.indicator.activeSelf); // the hero's door wait
		Frames(60); Assert.True(spot.indicator.activeSelf);
		GetIn(); Assert.False(hero.activeSelf || spot.BackgroundCar.activeSelf || spot.indicator.activeSelf);
		// The police car reaches 18, faster than the 12 of the car in CarAt.
		Axis("Horizontal", 1, 20); Assert.Equal(18, police.GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal("drive", Clip("PoliceCar"));
		// Unlike the other car, the turn sound plays through a one-shot source named "One shot
		// audio".
		Assert.Equal("turn", Clip("One shot audio"));
		Axis("Horizontal", 0, 1); Assert.Equal("idle", Clip("PoliceCar"));
		// Jump leaves the police car: the hero and the parked car come back and the police car is
		// switched off.
		Press("Jump"); Assert.True(hero.activeSelf && spot.BackgroundCar.activeSelf && !police.activeSelf);
		Assert.Equal(police.transform.position, hero.transform.position);
		// Waits out the hero's door delay again before re-entering.
		Frames(105); GetIn();
		UnityEngine.Object.Destroy(police); // wrecked while driving
		// Destroying the driven car returns the hero within two frames and clears inCar.
		Frames(2); Assert.True(hero.activeSelf && spot.BackgroundCar.activeSelf && !spot.inCar);
	}

	[Fact]
	public void OldCarStaysOffUntilMoldyIsCleared()
	{
		vehicleScript spot = null;
		Build(() => spot = CarSpot(false));
		Assert.False(spot.gameObject.activeSelf);
	}

	[Fact]
	public void DropperDropsWhatItShowsAtItsSpotAgainAndAgain()
	{
		SpawnDropper dropper = null;
		SpriteRenderer preview = null;
		Build(() =>
		{
			dropper = New<SpawnDropper>("Dropper");
			// Four rock templates are kept out of the scene, so only dropped clones sit at the
			// dropper's point.
			dropper.dropArray = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				var rock = New<SpriteRenderer>("Rock" + i, null, typeof(BoxCollider2D));
				rock.sprite = new Sprite();
				(dropper.dropArray[i] = rock.gameObject).KeepOutOfScene();
			}
			(dropper.minTimeBetweenSpawns, dropper.maxTimeBetweenSpawns) = (0.2f, 0.4f);
			var show = New<ShowNextSpawn>("Preview", null, typeof(SpriteRenderer));
			show.sDropper = dropper;
			preview = show.sprite = show.GetComponent<SpriteRenderer>();
		});
		dropper.transform.position = new Vector3(5, 10, 0);
		// The next object is already chosen by the end of Build.
		GameObject next = dropper.nextObject;
		Frame(); Assert.Same(next.GetComponent<SpriteRenderer>().sprite, preview.sprite);
		// Nothing has dropped yet. The loop then waits up to twelve more frames, so a missing drop
		// fails at Assert.Single instead of looping forever.
		Frames(8); Assert.Empty(Physics2D.OverlapPointAll(new Vector2(5, 10)));
		for (int i = 0; i < 12 && Physics2D.OverlapPointAll(new Vector2(5, 10)).Length == 0; i++) Frame();
		// Exactly one object sits at the drop point, and it is a clone of the object the preview
		// showed.
		Assert.Equal(next.name + "(Clone)", Assert.Single(Physics2D.OverlapPointAll(new Vector2(5, 10))).name);
		Frame(); Assert.Same(dropper.nextObject.GetComponent<SpriteRenderer>().sprite, preview.sprite);
		// Later drops land on the same point, so at least two overlap it.
		Frames(40); Assert.True(Physics2D.OverlapPointAll(new Vector2(5, 10)).Length >= 2);
	}

	[Fact]
	public void BaddieSpawnerSendsTheNextOneWhenTheLastIsGoneUpToItsMaximum()
	{
		baddieSpawner spawner = null;
		Build(() =>
		{
			(spawner = New<baddieSpawner>("Spawner")).spawnDelay = 1;
			(spawner.enemy = Make("Punk")).KeepOutOfScene();
			New<ParticleSystem>("Puff", spawner.transform);
		});
		// One frame is enough for the first Punk to appear as a child of the spawner.
		Frame();
		for (int n = 0; n < 3; n++)
		{
			// Find must succeed on every pass, or .gameObject throws, so each removal needs a live
			// Punk.
			UnityEngine.Object.Destroy(spawner.transform.Find("Punk(Clone)").gameObject); // arrested
			// With spawnDelay 1, no replacement appears within 45 frames; one is there by the next
			// pass.
			Frames(45); Assert.Null(spawner.transform.Find("Punk(Clone)"));
			Frames(10);
		}
		Assert.Null(spawner.transform.Find("Punk(Clone)"));
		// Three removals but only two replacements: the third removal brings none, and the puff
		// has played once per replacement.
		Assert.Equal(2, spawner.GetComponentInChildren<ParticleSystem>().playCount);
	}

	[Fact]
	public void SmallBehavioursDoTheirPart()
	{
		GameObject timed = null, fall = null, level = null, van = null, shadow = null, wall = null;
		indicatorArrow sign = null;
		DisappearOnCollide crate = null;
		Build(() =>
		{
			Make("Sound", null, typeof(Settings), typeof(SoundManager));
			Ground();
			(timed = Make("Impact", null, typeof(DestroyInSeconds))).GetComponent<DestroyInSeconds>().destroyAfterTime = 0.5f;
			fall = Make("Fall", null, typeof(DestroyOnStart));
			New<objectCleaner>("Leftover", (level = Make("Level")).transform);
			New<Rotator>("Rock", null, typeof(Rigidbody2D)).tumble = 90;
			New<ambulance>("Ambulance", null, typeof(Animator)).moving = true;
			New<ParticleEffect>("Sparks", null, typeof(ParticleSystem));
			New<Flapping>("Bat").flap = new[] { new AudioClip("up"), new AudioClip("down") };
			var wheel = New<ExampleWheelController>("Wheel", null, typeof(Rigidbody), typeof(SpriteRenderer));
			(wheel.acceleration, wheel.motionVectorRenderer) = (4, wheel.GetComponent<SpriteRenderer>());
			var bird = New<ShadowControl>("Bird");
			bird.transform.position = new Vector3(-30, 4.5f, 0);
			(bird.rayLength, bird.layerMask, shadow) = (10, 1, bird.shadowSpriteObject = Make("Shadow"));
			sign = Box<indicatorArrow>("Sign", 30, 2, typeof(Animator), typeof(test));
			(sign.arrow = Make("Arrow", sign.transform)).SetActive(false);
			(van = Make("Van", null, typeof(Rigidbody2D), typeof(BoxCollider2D))).transform.position = new Vector3(30, 1, 0);
			crate = New<DisappearOnCollide>("Crate", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
			crate.transform.position = new Vector3(-20, 1, 0);
			(crate.aClip, crate.disappearInSeconds) = (new[] { new AudioClip("crash", 0.1f) }, 0.5f);
			(crate.explode = Make("Boom")).KeepOutOfScene();
			(wall = Make("Wall", null, typeof(BoxCollider2D), typeof(WeakWall))).transform.position = new Vector3(10, 3, 0);
		});
		Input.SetButton("up", true);
		var log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		// Console output is captured for five frames and restored in finally, so later output is
		// not swallowed even if a frame throws.
		try { Frames(5); } finally { Console.SetOut(console); }
		Assert.Contains("Untagged", log.ToString()); // test logs what stays in its trigger
		Assert.False(sign.arrow.activeSelf); // neither player nor car
		Assert.Equal("crash", Clip("TempAudio"));
		Assert.True(GameObject.Find("Boom(Clone)") && crate.GetComponent<Collider2D>().isTrigger);
		Assert.Equal(9, GameObject.Find("Rock").transform.rotation.eulerAngles.z, 3);
		Assert.True(Get<Animator>("Ambulance").GetBool("moving"));
		Assert.Equal(0.2f, Get<SpriteRenderer>("Wheel").material.floats[Shader.PropertyToID("_MotionAmount")], 4);
		// The shadow lands directly below the bird at y 0.5.
		Assert.Equal(new Vector3(-30, 0.5f, 0), shadow.transform.position);
		Assert.Equal(2.95f / 4, shadow.transform.localScale.x, 4);
		van.transform.position = Vector3.zero;
		// The van is tagged while it is away from the sign, so moving it back counts as a car
		// arriving.
		Frame(); van.tag = "Car";
		van.transform.position = new Vector3(30, 1, 0);
		// A tagged car inside the sign's area shows the arrow and turns on the animator; moving it
		// away turns both off again.
		Frame(); Assert.True(sign.arrow.activeSelf && sign.GetComponent<Animator>().enabled);
		van.transform.position = Vector3.zero;
		Frame(); Assert.False(sign.arrow.activeSelf || sign.GetComponent<Animator>().enabled);

		GameObject.Find("Sparks").SendMessage("TakeDamage", 1); // as a hit sends it
		Assert.Equal(1, Get<ParticleSystem>("Sparks").playCount);
		Get<Flapping>("Bat").Flap(1); // the animation event
		Assert.Equal("down", Clip("TempAudio"));
		// Both timed objects still exist before their delays run out.
		Assert.True(timed && fall);
		Frames(19); Assert.False(timed);
		Frames(10); Assert.False(fall);
		level.SetActive(false); // the level is switched off
		Frame(); Assert.Equal(0, level.transform.childCount);
		// Fires a small and then a large projectile at the wall. The assertion at the top of each
		// pass shows the small shot leaves the wall without a body.
		foreach (string shot in new[] { "BananaBullet(Clone)", "BananaBulletLarge(Clone)" })
		{
			Assert.Null(wall.GetComponent<Rigidbody2D>());
			var body = New<Rigidbody2D>(shot, null, typeof(CircleCollider2D));
			(body.tag, body.gravityScale, body.velocity) = ("projectile", 0, new Vector2(20, 0));
			body.transform.position = new Vector3(8, 3, 0);
			Frames(5); UnityEngine.Object.Destroy(body.gameObject); Frame();
		}
		// Only after the large shot does the wall gain a Rigidbody2D, and it is moving away from
		// the shooter.
		Assert.True(wall.GetComponent<Rigidbody2D>().velocity.x > 0);
		// After a hundred more frames both the wall and the crate are destroyed, so Unity's bool
		// conversion reads them as false.
		Frames(100); Assert.False(wall || crate);
	}
}
