using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineLoop;

public class VehicleTests : Scene
{
    static Car CarAt(float x)
    {
        GameObject go = TalkTests.Box("Car", x, 3, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(AudioListener), typeof(SpriteFlipper), typeof(CarSound), typeof(CarAnimation), typeof(Car));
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
        car.driverSprite = Make("Driver", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        car.noParking = Make("NoParking", go.transform, typeof(SpriteRenderer), typeof(SpriteFlipper)).GetComponent<SpriteRenderer>();
        car.noParking.GetComponent<SpriteFlipper>().player = false;
        car.driverSprite.enabled = car.noParking.enabled = false;
        GameObject.Find("GameManagement").GetComponent<GameManagement>().car = car;
        return car;
    }

    static void Axis(string name, float value, int frames)
    {
        Input.SetAxis(name, value);
        Frames(frames);
    }

    [Fact]
    public void J35_PlayerGetsInDrivesAndGetsOut()
    {
        Car car = null;
        GameObject player = null;
        Build(() => { player = TalkTests.Stage(); car = CarAt(2.5f); });
        var follow = GameObject.Find("Main Camera").GetComponent<CameraFollow>();
        var body = car.GetComponent<Rigidbody2D>();
        var aud = car.GetComponent<AudioSource>();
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
        Assert.False(body.isKinematic || car.GetComponent<Collider2D>().isTrigger);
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
        Assert.True(player.activeSelf);
        Assert.Equal(car.transform.position.x, player.transform.position.x, 3);
        Assert.Equal(1, PlayerStatic.pStat.pHealth.hp);
        Assert.Same(player.transform, follow.followObject);
        Assert.True(body.isKinematic && car.GetComponent<Collider2D>().isTrigger);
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
            TalkTests.Stage();
            car = CarAt(0);
            var door = TalkTests.Box("Door", 10, 4, typeof(DoorIndicator)).GetComponent<DoorIndicator>();
            door.indicator = Make("Arrow", door.transform, typeof(SpriteRenderer));
            door.spawnPoint = Make("Spawn", Make("Phase", Make("Level2").transform).transform).transform;
        });
        Axis("Vertical", 1, 2);
        Axis("Vertical", 0, 1);
        Axis("Horizontal", 1, 50);
        Axis("Horizontal", 0, 1);
        Axis("Vertical", 1, 40);
        Assert.True(car.driver);
        Assert.True(car.noParking.enabled);
        Axis("Horizontal", 1, 35);
        Assert.False(car.driver);
        Assert.False(car.noParking.enabled);
    }

    [Fact]
    public void ThePatchAtItsSecondCheckpointSpawnsTheCar()
    {
        Car car = null;
        Build(() =>
        {
            TalkTests.Stage();
            GameObject.Find("Main Camera").AddComponent<Fader>().screenOverlay = Make("Overlay", null, typeof(Image)).GetComponent<Image>();
            Make("Progress", null, typeof(Progress)).GetComponent<Progress>().checkpoints = new[] { new CheckPoint(), new CheckPoint { completed = true }, new CheckPoint() };
            car = CarAt(0);
            car.carSpawnPoints = new[] { Make("CarSpawn").transform };
            car.carSpawnPoints[0].position = new Vector3(50, 2, 0);
            car.gameObject.SetActive(false);
            GameObject patch = Make("ThePatch");
            var level = patch.AddComponent<Level>();
            level.camSettings = new[] { new CamSetting { camBoundry = new CamBoundry() } };
            level.phases = new[] { Make("Phase0", patch.transform), Make("Phase1", patch.transform) };
            patch.AddComponent<ThePatch>();
        });
        Assert.True(car.gameObject.activeSelf);
        Assert.Equal(new Vector3(50, 2, 0), car.transform.position);
    }

    static vehicleScript CarSpot(BananaControl hero)
    {
        var spot = TalkTests.Box("CarSpot", 20, 3, typeof(vehicleScript)).GetComponent<vehicleScript>();
        spot.hero = hero.gameObject;
        spot.indicator = Make("Indicator", spot.transform);
        spot.BackgroundCar = Make("ParkedCar");
        spot.PoliceCar = Make("PoliceCar", null, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource));
        spot.PoliceCar.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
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
        BananaControl hero = null;
        Build(() => { hero = TalkTests.OldWorld(true); spot = CarSpot(hero); });
        GameObject police = spot.PoliceCar;
        Frames(50);
        Assert.False(spot.indicator.activeSelf); // the hero's door wait
        Frames(60);
        Assert.True(spot.indicator.activeSelf);
        GetIn();
        Assert.False(hero.gameObject.activeSelf || spot.BackgroundCar.activeSelf || spot.indicator.activeSelf);
        Assert.True(police.activeSelf);
        Assert.Equal(20, police.transform.position.x);

        Axis("Horizontal", 1, 20);
        Assert.Equal(18, police.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal("drive", police.GetComponent<AudioSource>().clip.name);
        Assert.Equal("turn", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
        Axis("Horizontal", 0, 1);
        Assert.Equal("idle", police.GetComponent<AudioSource>().clip.name);
        TalkTests.Press("Jump");
        Assert.True(hero.gameObject.activeSelf && spot.BackgroundCar.activeSelf);
        Assert.False(police.activeSelf);
        Assert.Equal(police.transform.position, hero.transform.position);
        Assert.Equal(police.transform.position, spot.transform.position);
    }

    [Fact]
    public void OldCarWaitsForMoldyAndAWreckGivesTheHeroBack()
    {
        vehicleScript spot = null;
        BananaControl hero = null;
        Build(() => { hero = TalkTests.OldWorld(); spot = CarSpot(hero); });
        Assert.False(spot.gameObject.activeSelf);

        Reset();
        Build(() => { hero = TalkTests.OldWorld(true); spot = CarSpot(hero); });
        Frames(110);
        GetIn();
        UnityEngine.Object.Destroy(spot.PoliceCar);
        Frames(2);
        Assert.True(hero.gameObject.activeSelf && spot.BackgroundCar.activeSelf);
        Assert.False(spot.inCar);
    }

    [Fact]
    public void J37_DropperDropsWhatItShowsAtItsSpotAgainAndAgain()
    {
        SpawnDropper dropper = null;
        SpriteRenderer preview = null;
        Build(() =>
        {
            var rocks = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                rocks[i] = Make("Rock" + i, null, typeof(SpriteRenderer), typeof(BoxCollider2D));
                rocks[i].GetComponent<SpriteRenderer>().sprite = new Sprite("rock" + i);
                rocks[i].KeepOutOfScene();
            }
            dropper = Make("Dropper", null, typeof(SpawnDropper)).GetComponent<SpawnDropper>();
            dropper.transform.position = new Vector3(5, 10, 0);
            dropper.dropArray = rocks;
            dropper.minTimeBetweenSpawns = 0.2f;
            dropper.maxTimeBetweenSpawns = 0.4f;
            var show = Make("Preview", null, typeof(ShowNextSpawn), typeof(SpriteRenderer)).GetComponent<ShowNextSpawn>();
            show.sDropper = dropper;
            preview = show.sprite = show.GetComponent<SpriteRenderer>();
        });
        Frame();
        GameObject next = dropper.nextObject;
        Assert.Same(next.GetComponent<SpriteRenderer>().sprite, preview.sprite);
        Frames(8);
        Assert.Empty(Physics2D.OverlapPointAll(new Vector2(5, 10)));
        Frames(12);
        Collider2D[] dropped = Physics2D.OverlapPointAll(new Vector2(5, 10));
        Assert.Equal(next.name + "(Clone)", Assert.Single(dropped).name);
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
            GameObject enemy = Make("Punk");
            enemy.KeepOutOfScene();
            spawner = Make("Spawner", null, typeof(baddieSpawner)).GetComponent<baddieSpawner>();
            spawner.enemy = enemy;
            spawner.spawnDelay = 1;
            puff = Make("Puff", spawner.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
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
}
