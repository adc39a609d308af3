using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TalkTests;
using static UnityEngine.EngineLoop;

public class VehicleTests : Scene
{
    static Car CarAt(float x)
    {
        GameObject go = Box("Car", x, 3, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(AudioListener), typeof(SpriteFlipper), typeof(CarSound), typeof(CarAnimation), typeof(Car));
        go.tag = "Car";
        go.GetComponent<AudioListener>().enabled = false;
        go.GetComponent<SpriteFlipper>().player = false;
        go.GetComponent<SpriteFlipper>().sendMessage = true;
        var sound = go.GetComponent<CarSound>();
        sound.idleClip = new AudioClip("idle");
        sound.driveClip = new AudioClip("drive");
        sound.turnClip = new AudioClip("turn");
        var car = go.GetComponent<Car>();
        car.indicator = Make("Indicator", go.transform);
        car.driverSprite = New<SpriteRenderer>("Driver", go.transform);
        car.noParking = New<SpriteRenderer>("NoParking", go.transform, typeof(SpriteFlipper));
        car.noParking.GetComponent<SpriteFlipper>().player = false;
        car.driverSprite.enabled = car.noParking.enabled = false;
        GameObject.Find("GameManagement").GetComponent<GameManagement>().car = car;
        return car;
    }

    [Fact]
    public void J35_PlayerGetsInDrivesAndGetsOut()
    {
        Car car = null;
        GameObject player = null;
        Build(() => { player = Stage(); car = CarAt(2.5f); });
        var follow = GameObject.Find("Main Camera").GetComponent<CameraFollow>();
        var body = car.GetComponent<Rigidbody2D>();
        var aud = car.GetComponent<AudioSource>();
        var solid = car.GetComponent<Collider2D>();
        Frame();
        Assert.False(car.indicator.activeSelf);
        Axis("Horizontal", 1, 20); // walks up to the car
        Axis("Horizontal", 0, 1);
        Assert.True(car.indicator.activeSelf);
        PlayerStatic.pStat.pHealth.hp = 3;
        Axis("Vertical", 1, 1);
        Assert.False(player.activeSelf);
        Assert.Same(car.transform, follow.followObject);
        Assert.True(car.driverSprite.enabled && car.GetComponent<AudioListener>().enabled);
        Assert.False(body.isKinematic || solid.isTrigger);
        Axis("Vertical", 1, 70);
        Assert.True(car.driver); // up does nothing during the 1.5 s cooldown

        Axis("Vertical", 0, 1);
        Axis("Horizontal", 1, 30);
        Assert.Equal(12, body.velocity.x);
        Assert.Equal(12, car.GetComponent<Animator>().GetFloat("Speed"));
        Assert.Equal("drive", aud.clip.name);
        Axis("Horizontal", -1, 1);
        Assert.Equal(-12, body.velocity.x);
        Assert.Equal(-1, car.transform.localScale.x);
        Assert.Equal("turn", GameObject.Find("TempAudio").GetComponent<AudioSource>().clip.name);
        Axis("Horizontal", 0, 1);
        Assert.Equal("idle", aud.clip.name);

        Axis("Vertical", 1, 2);
        Assert.True(player.activeSelf && body.isKinematic && solid.isTrigger);
        Assert.Equal(car.transform.position.x, player.transform.position.x, 3);
        Assert.Equal(1, PlayerStatic.pStat.pHealth.hp);
        Assert.Same(player.transform, follow.followObject);
        Assert.False(car.GetComponent<AudioListener>().enabled);
        Axis("Vertical", 1, 10);
        Assert.False(car.driver); // the player's door cooldown
    }

    [Fact]
    public void CarOverADoorShowsNoParkingAndCannotBeLeft()
    {
        Car car = null;
        Build(() =>
        {
            Stage();
            car = CarAt(0);
            var door = Box("Door", 10, 4, typeof(DoorIndicator)).GetComponent<DoorIndicator>();
            door.indicator = Make("Arrow", door.transform, typeof(SpriteRenderer));
            door.spawnPoint = Make("Spawn", Make("Phase", Make("Level2").transform).transform).transform;
        });
        Axis("Vertical", 1, 2);
        Axis("Vertical", 0, 1);
        Axis("Horizontal", 1, 50);
        Axis("Horizontal", 0, 1);
        Axis("Vertical", 1, 40);
        Assert.True(car.driver && car.noParking.enabled);
        Axis("Horizontal", 1, 35);
        Assert.False(car.driver || car.noParking.enabled);
    }

    [Fact]
    public void ThePatchAtItsSecondCheckpointSpawnsTheCar()
    {
        Car car = null;
        Build(() =>
        {
            Stage();
            GameObject.Find("Main Camera").AddComponent<Fader>().screenOverlay = New<Image>("Overlay");
            New<Progress>("Progress").checkpoints = new[] { new CheckPoint(), new CheckPoint { completed = true }, new CheckPoint() };
            car = CarAt(0);
            car.carSpawnPoints = new[] { Make("CarSpawn").transform };
            car.carSpawnPoints[0].position = new Vector3(50, 2, 0);
            car.gameObject.SetActive(false);
            var level = New<Level>("ThePatch");
            level.camSettings = new[] { new CamSetting { camBoundry = new CamBoundry() } };
            level.phases = new[] { Make("Phase0", level.transform), Make("Phase1", level.transform) };
            level.gameObject.AddComponent<ThePatch>();
        });
        Assert.True(car.gameObject.activeSelf);
        Assert.Equal(new Vector3(50, 2, 0), car.transform.position);
    }

    static vehicleScript CarSpot(bool moldyCleared)
    {
        BananaControl hero = OldWorld(moldyCleared);
        var spot = Box("CarSpot", 20, 3, typeof(vehicleScript)).GetComponent<vehicleScript>();
        spot.hero = hero.gameObject;
        spot.indicator = Make("Indicator", spot.transform);
        spot.BackgroundCar = Make("ParkedCar");
        spot.PoliceCar = New<BoxCollider2D>("PoliceCar", null, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource)).gameObject;
        spot.PoliceCar.GetComponent<BoxCollider2D>().size = new Vector2(3, 1);
        spot.carClips = new[] { new AudioClip("idle"), new AudioClip("drive"), new AudioClip("turn") };
        return spot;
    }

    static void GetIn()
    {
        Axis("Vertical", 0.5f, 1); // the axis rises as the key goes down
        Axis("Vertical", 1, 1);
        Axis("Vertical", 0, 1);
    }

    [Fact]
    public void J36_HeroSwapsForThePoliceCarDrivesAndGetsOut()
    {
        vehicleScript spot = null;
        Build(() => spot = CarSpot(true));
        GameObject police = spot.PoliceCar, hero = spot.hero;
        Frames(50);
        Assert.False(spot.indicator.activeSelf); // the hero's door wait
        Frames(60);
        Assert.True(spot.indicator.activeSelf);
        GetIn();
        Assert.False(hero.activeSelf || spot.BackgroundCar.activeSelf || spot.indicator.activeSelf);
        Assert.True(police.activeSelf);
        Assert.Equal(20, police.transform.position.x);
        Axis("Horizontal", 1, 20);
        Assert.Equal(18, police.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal("drive", police.GetComponent<AudioSource>().clip.name);
        Assert.Equal("turn", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
        Axis("Horizontal", 0, 1);
        Assert.Equal("idle", police.GetComponent<AudioSource>().clip.name);
        Press("Jump");
        Assert.True(hero.activeSelf && spot.BackgroundCar.activeSelf);
        Assert.False(police.activeSelf);
        Assert.Equal(police.transform.position, hero.transform.position);
        Assert.Equal(police.transform.position, spot.transform.position);
    }

    [Fact]
    public void OldCarWaitsForMoldyAndAWreckGivesTheHeroBack()
    {
        vehicleScript spot = null;
        Build(() => spot = CarSpot(false));
        Assert.False(spot.gameObject.activeSelf);
        Reset();
        Build(() => spot = CarSpot(true));
        Frames(110);
        GetIn();
        UnityEngine.Object.Destroy(spot.PoliceCar);
        Frames(2);
        Assert.True(spot.hero.activeSelf && spot.BackgroundCar.activeSelf);
        Assert.False(spot.inCar);
    }

    [Fact]
    public void J37_DropperDropsWhatItShowsAtItsSpotAgainAndAgain()
    {
        SpawnDropper dropper = null;
        SpriteRenderer preview = null;
        Build(() =>
        {
            dropper = New<SpawnDropper>("Dropper");
            dropper.transform.position = new Vector3(5, 10, 0);
            dropper.dropArray = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                var rock = New<SpriteRenderer>("Rock" + i, null, typeof(BoxCollider2D));
                rock.sprite = new Sprite("rock" + i);
                rock.gameObject.KeepOutOfScene();
                dropper.dropArray[i] = rock.gameObject;
            }
            dropper.minTimeBetweenSpawns = 0.2f;
            dropper.maxTimeBetweenSpawns = 0.4f;
            var show = New<ShowNextSpawn>("Preview", null, typeof(SpriteRenderer));
            show.sDropper = dropper;
            preview = show.sprite = show.GetComponent<SpriteRenderer>();
        });
        Frame();
        GameObject next = dropper.nextObject;
        Assert.Same(next.GetComponent<SpriteRenderer>().sprite, preview.sprite);
        Frames(8);
        Assert.Empty(Physics2D.OverlapPointAll(new Vector2(5, 10)));
        Frames(12);
        Assert.Equal(next.name + "(Clone)", Assert.Single(Physics2D.OverlapPointAll(new Vector2(5, 10))).name);
        Frame();
        Assert.Same(dropper.nextObject.GetComponent<SpriteRenderer>().sprite, preview.sprite);
        Frames(40);
        Assert.True(Physics2D.OverlapPointAll(new Vector2(5, 10)).Length >= 2);
    }

    [Fact]
    public void BaddieSpawnerSendsTheNextOneWhenTheLastIsGoneUpToItsMaximum()
    {
        baddieSpawner spawner = null;
        ParticleSystem puff = null;
        Build(() =>
        {
            spawner = New<baddieSpawner>("Spawner");
            spawner.enemy = Make("Punk");
            spawner.enemy.KeepOutOfScene();
            spawner.spawnDelay = 1;
            puff = New<ParticleSystem>("Puff", spawner.transform);
        });
        Frame();
        for (int n = 0; n < 3; n++)
        {
            UnityEngine.Object.Destroy(spawner.transform.Find("Punk(Clone)").gameObject); // arrested
            Frames(45);
            Assert.Null(spawner.transform.Find("Punk(Clone)"));
            Frames(10);
        }
        Assert.Null(spawner.transform.Find("Punk(Clone)"));
        Assert.Equal(2, puff.playCount);
    }

    [Fact]
    public void J38_SmallBehavioursDoTheirPart()
    {
        GameObject timed = null, fall = null, level = null;
        Rotator rock = null;
        ShadowControl bird = null;
        ExampleWheelController wheel = null;
        indicatorArrow sign = null;
        Build(() =>
        {
            Make("Sound", null, typeof(Settings), typeof(SoundManager));
            Ground();
            timed = New<DestroyInSeconds>("Impact").gameObject;
            timed.GetComponent<DestroyInSeconds>().destroyAfterTime = 0.5f;
            fall = New<DestroyOnStart>("Fall").gameObject;
            level = Make("Level");
            New<objectCleaner>("Leftover", level.transform);
            rock = New<Rotator>("Rock", null, typeof(Rigidbody2D));
            rock.tumble = 90;
            rock.GetComponent<Rigidbody2D>().gravityScale = 0;
            New<ambulance>("Ambulance", null, typeof(Animator)).moving = true;
            New<ParticleEffect>("Sparks", null, typeof(ParticleSystem));
            New<Flapping>("Bat").flap = new[] { new AudioClip("up"), new AudioClip("down") };
            wheel = New<ExampleWheelController>("Wheel", null, typeof(Rigidbody), typeof(SpriteRenderer));
            wheel.acceleration = 4;
            wheel.motionVectorRenderer = wheel.GetComponent<SpriteRenderer>();
            bird = New<ShadowControl>("Bird");
            bird.transform.position = new Vector3(-30, 4.5f, 0);
            bird.rayLength = 10;
            bird.layerMask = 1;
            bird.shadowSpriteObject = Make("Shadow");
            sign = Box("Sign", 30, 2, typeof(Animator), typeof(indicatorArrow), typeof(test)).GetComponent<indicatorArrow>();
            sign.arrow = Make("Arrow", sign.transform);
            sign.arrow.SetActive(false);
            New<BoxCollider2D>("Crate", null, typeof(Rigidbody2D)).transform.position = new Vector3(30, 1.5f, 0);
        });
        Input.SetButton("up", true);
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try { Frames(5); } finally { Console.SetOut(console); }
        Assert.Contains("Untagged", log.ToString()); // test logs what stays in its trigger
        Assert.False(sign.arrow.activeSelf); // nor player nor car
        Assert.Equal(9, rock.transform.rotation.eulerAngles.z, 3);
        Assert.True(GameObject.Find("Ambulance").GetComponent<Animator>().GetBool("moving"));
        Assert.Equal(0.2f, wheel.motionVectorRenderer.material.floats[Shader.PropertyToID("_MotionAmount")], 4);
        Transform shadow = bird.shadowSpriteObject.transform;
        Assert.Equal(new Vector3(-30, 0.5f, 0), shadow.position);
        Assert.Equal(2.95f / 4, shadow.localScale.x, 4);
        Input.SetButton("up", false);
        Input.SetButton("down", true);
        bird.transform.position = new Vector3(-30, 1.2f, 0);
        Frame();
        Assert.Equal(0.16f, wheel.motionVectorRenderer.material.floats[Shader.PropertyToID("_MotionAmount")], 4);
        Assert.Equal(2.95f, shadow.localScale.x, 4);

        GameObject.Find("Sparks").SendMessage("TakeDamage", 1); // as a hit sends it
        Assert.Equal(1, GameObject.Find("Sparks").GetComponent<ParticleSystem>().playCount);
        GameObject.Find("Bat").GetComponent<Flapping>().Flap(1); // the animation event
        Assert.Equal("down", GameObject.Find("TempAudio").GetComponent<AudioSource>().clip.name);
        Assert.True(timed && fall);
        Frames(21);
        Assert.False(timed);
        Frames(10);
        Assert.False(fall);
        level.SetActive(false); // the level is switched off
        Frame();
        Assert.Equal(0, level.transform.childCount);
    }

    [Fact]
    public void ArrowShowsWhileTheCarIsInside()
    {
        indicatorArrow sign = null;
        GameObject car = null;
        Build(() =>
        {
            sign = Box("Sign", 0, 2, typeof(Animator), typeof(indicatorArrow)).GetComponent<indicatorArrow>();
            sign.arrow = Make("Arrow", sign.transform);
            sign.arrow.SetActive(false);
            car = New<BoxCollider2D>("Car", null, typeof(Rigidbody2D)).gameObject;
            car.tag = "Car";
            car.transform.position = new Vector3(0, 1.5f, 0);
            car.GetComponent<Rigidbody2D>().gravityScale = 0;
        });
        Frame();
        Assert.True(sign.arrow.activeSelf && sign.GetComponent<Animator>().enabled);
        car.transform.position = new Vector3(10, 1.5f, 0);
        Frame();
        Assert.False(sign.arrow.activeSelf || sign.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void WeakWallFallsOnlyToLargeShotsAndCratesDisappearOnImpact()
    {
        DisappearOnCollide crate = null;
        GameObject wall = null;
        Build(() =>
        {
            Make("Sound", null, typeof(Settings), typeof(SoundManager));
            Ground();
            crate = New<DisappearOnCollide>("Crate", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
            crate.transform.position = new Vector3(-20, 1, 0);
            crate.aClip = new[] { new AudioClip("crash") };
            crate.explode = Make("Boom");
            crate.explode.KeepOutOfScene();
            crate.disappearInSeconds = 0.5f;
            wall = New<WeakWall>("Wall", null, typeof(BoxCollider2D)).gameObject;
            wall.transform.position = new Vector3(10, 3, 0);
        });
        Frame();
        Assert.Equal("crash", GameObject.Find("TempAudio").GetComponent<AudioSource>().clip.name);
        Assert.NotNull(GameObject.Find("Boom(Clone)"));
        Assert.True(crate.GetComponent<Collider2D>().isTrigger);
        foreach (string shot in new[] { "BananaBullet(Clone)", "BananaBulletLarge(Clone)" })
        {
            Assert.Null(wall.GetComponent<Rigidbody2D>());
            var body = New<Rigidbody2D>(shot, null, typeof(CircleCollider2D));
            body.tag = "projectile";
            body.transform.position = new Vector3(8, 3, 0);
            body.gravityScale = 0;
            body.velocity = new Vector2(20, 0);
            Frames(5);
            UnityEngine.Object.Destroy(body.gameObject);
            Frame();
        }
        Assert.True(wall.GetComponent<Rigidbody2D>().velocity.x > 0);
        Frames(100);
        Assert.False(wall || crate);
    }
}
