using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Scene
{
    class World { public Progress progress; public GameManagement gm; public GameObject cam, player, pause, settings, resume; public Image overlay; }

    static GameObject M(string name, GameObject parent = null, params Type[] types) { return Make(name, parent ? parent.transform : null, types); }

    /// <summary>The Main scene's core as the example builds it: saves, menus, camera with fader, player, GameManagement.</summary>
    static World Core(Action<World> more = null)
    {
        var w = new World();
        EngineLoop.Build(() =>
        {
            M("EventSystem", null, typeof(EventSystem));
            w.progress = M("Save", null, typeof(SaveSystem), typeof(Progress)).GetComponent<Progress>();
            w.progress.inventory = new[] { new Item() };
            w.progress.checkpoints = new[] { new CheckPoint(), new CheckPoint(), new CheckPoint() };
            (w.pause, w.settings) = (M("PauseMenu"), M("SettingsMenu"));
            w.resume = M("Resume", w.pause, typeof(Button));
            w.pause.SetActive(false);
            w.settings.SetActive(false);
            w.overlay = M("Overlay", null, typeof(Image)).GetComponent<Image>();
            w.cam = M("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
            w.cam.GetComponent<Fader>().screenOverlay = w.overlay;
            w.player = M("Player", null, typeof(PlayerStatic));
            w.cam.GetComponent<CameraFollow>().followObject = w.player.transform;
            w.cam.GetComponent<CameraFollow>().dampTime = 0.3f;
            w.gm = M("GameManagement", null, typeof(GameManagement), typeof(GUIManager)).GetComponent<GameManagement>();
            (w.gm.PauseMenu, w.gm.settingsMenu, w.gm.cameraObj) = (w.pause, w.settings, w.cam);
            w.gm.GetComponent<GUIManager>().resumeButton = w.resume.GetComponent<Button>();
            more?.Invoke(w);
        });
        return w;
    }

    /// <summary>A level with its phases and camera settings (setting i has depth -10-i).</summary>
    static Level NewLevel(string name, int phases = 1, int settings = 1, Type custom = null)
    {
        var level = M(name, null, typeof(Level)).GetComponent<Level>();
        level.phases = new GameObject[phases];
        for (int i = 0; i < phases; i++) level.phases[i] = M("Phase" + i, level.gameObject);
        level.camSettings = new CamSetting[settings];
        for (int i = 0; i < settings; i++) level.camSettings[i] = new CamSetting { depth = -10 - i, camBoundry = new CamBoundry { xMax = 60, yMax = 9 } };
        level.musicClips = new AudioClip[0];
        if (custom != null) level.gameObject.AddComponent(custom);
        return level;
    }

    static void Press(string button)
    {
        Input.SetButton(button, true);
        EngineLoop.Frame();
        Input.SetButton(button, false);
    }

    [Fact]
    public void J7_StartTurnsOnTheSpawnLevelAndPutsPlayerAndCameraAtTheSpawn()
    {
        Level a = null, b = null;
        World w = Core(w =>
        {
            (a, b) = (NewLevel("A"), NewLevel("B"));
            M("LevelControl", null, typeof(LevelControl)).GetComponent<LevelControl>().levels = new[] { a, b };
            w.gm.spawnPoint = M("Spawn", b.phases[0]).transform;
            w.gm.spawnPoint.position = new Vector3(52, 3, 0);
        });
        EngineLoop.Frame();
        Assert.True(!a.gameObject.activeSelf && b.gameObject.activeSelf);
        Assert.Same(b.gameObject, w.gm.currentLevel);
        Assert.Equal(new Vector3(52, 3, 0), w.player.transform.position);
        Assert.Equal(52, w.cam.transform.position.x, 3);
        Assert.Equal(3, w.cam.transform.position.y, 3);
        Assert.InRange(w.overlay.color.a, 0.5f, 0.99f);
        EngineLoop.Frames(150);
        Assert.False(w.overlay.gameObject.activeSelf);
    }

    [Fact]
    public void WithoutASpawnPointStartMakesATemporaryOneAtThePlayer()
    {
        World w = Core(w => w.player.transform.position = new Vector3(4, 2, 0));
        EngineLoop.Frame();
        Assert.Equal("Temp Spawn", w.gm.spawnPoint.name);
        Assert.Equal(new Vector3(4, 2, 0), w.gm.spawnPoint.position);
        // A root spawn point stands for its own level, as SetCurrentLevel's comment says.
        Assert.Same(w.gm.spawnPoint.gameObject, w.gm.spawnLevel);
    }

    [Fact]
    public void J8_PauseButtonPausesClosesSettingsFirstAndSaveAndExitWritesTheSlot()
    {
        SceneManager.Register(0, () => M("Title"));
        World w = Core();
        EngineLoop.Frame();
        Press("Pause");
        Assert.True(w.gm.Paused && w.pause.activeSelf && Cursor.visible);
        Assert.Equal(0f, Time.timeScale);
        Assert.Same(w.resume, EventSystem.current.currentSelectedGameObject);

        w.gm.SetSetttingMenu(true); // the pause menu's Settings button
        Assert.True(!w.pause.activeSelf && w.settings.activeSelf);
        Press("Pause");
        Assert.True(w.gm.Paused && w.pause.activeSelf && !w.settings.activeSelf);
        Press("Pause");
        Assert.False(w.gm.Paused || w.pause.activeSelf || Cursor.visible);
        Assert.Equal(1f, Time.timeScale);

        SaveSystem.saveSys.currentSaveId = 2;
        w.progress.SetCheckpoint(1, true);
        Press("Pause");
        w.gm.GetComponent<GUIManager>().SaveAndExit(); // the pause menu's SaveAndExit button
        EngineLoop.Frame();
        string file = File.ReadAllText(Application.persistentDataPath + "/LookAtDatFile2.dat");
        Assert.True(JsonUtility.FromJson<SaveGame>(file).sContent.checkpoints[1].completed);
        Assert.NotNull(GameObject.Find("Title"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J8_OldGuiManagerPausesWithTheMissionTextAndRunsItsButtons()
    {
        SceneManager.Register(0, () => M("Title"));
        guiManager gui = null;
        EngineLoop.Build(() =>
        {
            M("EventSystem", null, typeof(EventSystem));
            M("CameraMain", null, typeof(AudioSource));
            M("_GUI", null, typeof(_guiTextStorage), typeof(progressStorage));
            gui = M("Canvas", null, typeof(guiManager)).GetComponent<guiManager>();
            gui.pausePanel = M("pausePanel", gui.gameObject);
            gui.MissionText = M("MissionText", gui.pausePanel, typeof(Text)).GetComponent<Text>();
            gui.resumeButton = M("resume", gui.pausePanel);
            gui.pausePanel.SetActive(false);
        });
        EngineLoop.Frame();
        progressStorage.progress.setBadge(true); // moves the mission on to text 1

        // pauseGame, resumeGame, restartGame, quitGame and toggleMusic are the pause panel's UI buttons.
        gui.pauseGame();
        Assert.StartsWith("Assignment:\r\nInvestigate the Patch", gui.MissionText.text);
        Assert.True(gui.paused && gui.pausePanel.activeSelf && Time.timeScale == 0);
        Assert.Same(gui.resumeButton, EventSystem.current.currentSelectedGameObject);
        gui.resumeGame();
        Assert.False(gui.paused || gui.pausePanel.activeSelf || Time.timeScale == 0);

        var music = GameObject.Find("CameraMain").GetComponent<AudioSource>();
        gui.toggleMusic(false);
        Assert.False(music.enabled);
        gui.toggleMusic(true);
        Assert.True(music.enabled);
        gui.quitGame();
        Assert.True(Application.quitRequested);
        gui.pauseGame();
        gui.restartGame();
        EngineLoop.Frame();
        Assert.True(GameObject.Find("Title") && Time.timeScale == 1);
    }

    [Fact]
    public void J9_ClearingTheConstructionSitesEnemiesCompletesCheckpointZeroAndMovesToStateOne()
    {
        Level site = null;
        GameObject punk = null;
        Core(w =>
        {
            site = NewLevel("ConstructionSite", 3, 1, typeof(ConstructionSite));
            punk = M("Punk", site.phases[0], typeof(Rigidbody2D), typeof(StrawberryPunk));
            punk.GetComponent<Rigidbody2D>().gravityScale = 0;
            site.GetComponent<ConstructionSite>().phaseOneEnemies.Add(punk);
        });
        EngineLoop.Frame();
        Assert.True(site.State == 0 && !site.phases[1].activeSelf);

        punk.SendMessage("Arrest"); // as the punk's Arrest trigger sends when the player cuffs it
        EngineLoop.Frames(80);
        Assert.False(punk);
        Assert.True(Progress._Progress.checkpoints[0].completed);
        Assert.Equal(1, site.State);
        Assert.True(!site.phases[0].activeSelf && site.phases[1].activeSelf && !site.phases[2].activeSelf);
    }

    [Fact]
    public void OnEnableALevelSetsTheCameraAndMusicOfItsState()
    {
        Level level = null;
        var clips = new[] { new AudioClip("m0"), new AudioClip("m1"), new AudioClip("m2") };
        World w = Core(w => { level = NewLevel("L", 3, 2); level.musicClips = clips; });
        var follow = w.cam.GetComponent<CameraFollow>();
        var audio = w.cam.GetComponent<AudioSource>();
        EngineLoop.Frame();
        Assert.Same(level.camSettings[0].camBoundry, follow.cameraBounds);
        Assert.Same(clips[0], audio.clip);

        EngineLoop.Frames(150);
        level.gameObject.SetActive(false);
        level.State = 2; // no StateChange receiver on a plain level
        level.gameObject.SetActive(true);
        Assert.Same(level.camSettings[1].camBoundry, follow.cameraBounds); // past the end: the last one
        Assert.Equal(-11, follow.GetDepth());
        Assert.True(level.phases[2].activeSelf && audio.isPlaying && w.overlay.gameObject.activeSelf);
        Assert.Same(clips[2], audio.clip);
        Assert.Equal(Color.black, w.overlay.color);

        foreach (AudioClip[] music in new[] { new[] { clips[1] }, new AudioClip[0] })
        {
            level.musicClips = music;
            level.gameObject.SetActive(false);
            level.gameObject.SetActive(true);
            Assert.Equal(music.Length > 0, audio.isPlaying);
        }
        Assert.Same(clips[1], audio.clip);
    }

    // HiddenGeneticsFacility runs SaintMaizeHospital's code through SaintMaizeGeneticsLab.
    [Theory]
    [InlineData(typeof(ConstructionSite), "0", 1, -1)]
    [InlineData(typeof(ConstructionSite), "01", 2, -1)]
    [InlineData(typeof(ConstructionSite), "1", 0, -1)]
    [InlineData(typeof(ChimeraFight), "2", 1, -1)]
    [InlineData(typeof(GardenCityMedicalDistrict), "2", 1, 1)]
    [InlineData(typeof(MoldyBossLair), "1", 1, -1)]
    [InlineData(typeof(PoliceHQ), "1", 1, -1)]
    [InlineData(typeof(PoliceHQ), "2", 2, -1)]
    [InlineData(typeof(SaintMaizeHospital), "2", 1, -1)]
    [InlineData(typeof(HiddenGeneticsFacility), "2", 1, -1)]
    [InlineData(typeof(TheFactory), "1", 1, -1)]
    [InlineData(typeof(ThePatch), "1", 1, 0)]
    [InlineData(typeof(ThePatch), "12", 2, -1)]
    public void EachCustomLevelStartsInTheStateItsCheckpointsGive(Type type, string done, int state, int carSpawn)
    {
        Level level = null;
        Car car = null;
        Core(w =>
        {
            foreach (char c in done) w.progress.checkpoints[c - '0'].completed = true;
            car = w.gm.car = M("Car", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Car)).GetComponent<Car>();
            car.indicator = M("Indicator", car.gameObject);
            car.carSpawnPoints = new[] { M("CarSpawn0").transform, M("CarSpawn1").transform };
            car.carSpawnPoints[0].position = new Vector3(30, 0, 0);
            car.carSpawnPoints[1].position = new Vector3(60, 0, 0);
            car.gameObject.SetActive(false);
            level = NewLevel("Level", 3, 1, type);
            if (level.GetComponent<ChimeraFight>() is ChimeraFight fight)
                (fight.doorAnim, fight.scientistWorking, fight.scientistAttacked) = (M("Door", null, typeof(Animator)).GetComponent<Animator>(), M("W"), M("A"));
            if (level.GetComponent<ConstructionSite>() is ConstructionSite site) site.phaseOneEnemies.Add(M("Punk"));
        });
        EngineLoop.Frame();
        Assert.Equal(state, level.State);
        for (int i = 0; i < 3; i++) Assert.Equal(i == state, level.phases[i].activeSelf);
        Assert.Equal(carSpawn >= 0, car.gameObject.activeSelf);
        if (carSpawn < 0) return;
        Assert.Equal(car.carSpawnPoints[carSpawn].position, car.transform.position);
        car.transform.position = Vector3.zero; // driven away; coming back spawns no second car
        level.gameObject.SetActive(false);
        level.gameObject.SetActive(true);
        Assert.Equal(Vector3.zero, car.transform.position);
    }

    [Fact]
    public void J10_ArrestedBerriesClearTheRoadAndItsPhasesFollowProgress()
    {
        roadToStrawberry road = null;
        var berries = new AI_Strawberry[2];
        EngineLoop.Build(() =>
        {
            M("_GUI", null, typeof(_characterStorage), typeof(progressStorage));
            road = M("Road", null, typeof(roadToStrawberry)).GetComponent<roadToStrawberry>();
            road.totalEnemies = 2;
            (road.workers1, road.enemies1, road.phase1, road.phase2, road.phase3) = (M("w", road.gameObject), M("e", road.gameObject), M("1"), M("2"), M("3"));
            for (int i = 0; i < 2; i++)
            {
                GameObject berry = M("Berry", road.enemies1, typeof(Rigidbody2D), typeof(Animator));
                berry.GetComponent<Rigidbody2D>().gravityScale = 0;
                foreach (string child in new[] { "edgeCheck", "heroCheck", "groundCheck", "backCatch" }) M(child, berry);
                (berries[i] = berry.AddComponent<AI_Strawberry>()).lControl = road;
            }
        });
        EngineLoop.Frame();
        Assert.False(road.workers1.activeSelf);

        // Arrested is called by the berry's arrest animation; it tells the level 2 s later.
        berries[0].Arrested();
        EngineLoop.Frames(105);
        Assert.False(road.enemiesCleared);
        berries[1].Arrested();
        EngineLoop.Frames(105);
        Assert.False(berries[1]);
        Assert.Equal(1, road.phase);
        Assert.True(progressStorage.progress.enemiesClearedRoadToStrawberry);
        Assert.Equal(1, _characterStorage.charStorage.arrChar[2].currConv);
        Assert.True(road.workers1.activeSelf && !road.enemies1.activeSelf && !road.phase2.activeSelf);

        progressStorage.progress.setMoldy(true);
        EngineLoop.Frames(2);
        Assert.True(road.phase == 2 && road.phase2.activeSelf && !road.phase3.activeSelf);
        Assert.Equal(10, road.workers1.transform.localPosition.y);
        progressStorage.progress.hospitalCleared = true;
        EngineLoop.Frames(2);
        Assert.True(road.phase == 3 && road.phase3.activeSelf);
        Assert.Equal(25, road.phase1.transform.localPosition.y);
    }

    [Fact]
    public void MoldyLairLocksAndResetsUntilTheBossFallsThenOpensAndMovesTheCar()
    {
        moldyLair lair = null;
        GameObject car = null;
        Switch pressed = null;
        EngineLoop.Build(() =>
        {
            M("CameraMain", null, typeof(Camera));
            var progress = M("_GUI", null, typeof(progressStorage)).GetComponent<progressStorage>();
            (progress.car = car = M("Car")).SetActive(false);
            (progress.carSpawn, progress.carSpawnStraw) = (M("carSpawn").transform, M("carSpawnStraw").transform);
            progress.carSpawnStraw.position = new Vector3(80, 0, 0);
            lair = M("MoldyLair", null, typeof(moldyLair)).GetComponent<moldyLair>();
            GameObject go = lair.gameObject;
            (lair.toStrawStreet, lair.toStrawBuild) = (M("street", go, typeof(enterArea)), M("build", go, typeof(enterArea)));
            lair.toStrawStreet.GetComponent<enterArea>().locked = lair.toStrawBuild.GetComponent<enterArea>().locked = true;
            (lair.wallSwitch, lair.jetpackPickup) = (M("wallSwitch", go, typeof(Animator)), M("jetpack", go));
            var switches = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                Switch s = (switches[i] = M("switch", go, typeof(BoxCollider2D), typeof(Switch))).GetComponent<Switch>();
                (s.switchOff, s.switchOn) = (M("off", s.gameObject).transform, M("on", s.gameObject).transform);
            }
            (lair.switch1, lair.switch2, lair.switch3) = (switches[0], switches[1], switches[2]);
            pressed = switches[1].GetComponent<Switch>(); // left on at the last visit
            pressed.switchOff.gameObject.SetActive(false);
            pressed.GetComponent<BoxCollider2D>().enabled = false;
            // The boss's own behaviour (J27) is off here: the lair reads only its hp.
            (lair.moldAI = M("Moldy", go, typeof(modlyStrawberryAI)).GetComponent<modlyStrawberryAI>()).enabled = false;
        });
        Assert.True(pressed.switchOff.gameObject.activeSelf && !pressed.switchOn.gameObject.activeSelf);
        Assert.True(pressed.GetComponent<BoxCollider2D>().enabled);
        Assert.True(lair.wallSwitch.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("wallUp"));
        EngineLoop.Frame();
        Assert.True(lair.toStrawStreet.GetComponent<enterArea>().locked);

        lair.moldAI.hp = 0; // as the third lightning shock leaves it
        EngineLoop.Frame();
        Assert.True(progressStorage.progress.moldyCleared);
        Assert.False(lair.toStrawStreet.GetComponent<enterArea>().locked || lair.wallSwitch.activeSelf);
        Assert.True(car.activeSelf);
        Assert.Equal(new Vector3(80, 0, 0), car.transform.position);

        progressStorage.progress.jetpack = true;
        lair.gameObject.SetActive(false);
        Assert.False(lair.toStrawBuild.GetComponent<enterArea>().locked);
        lair.gameObject.SetActive(true);
        Assert.False(lair.wallSwitch.activeSelf || lair.jetpackPickup.activeSelf);
    }

    [Fact]
    public void PoliceStationShowsOnlyUnownedPickupsAndChangesItsPeopleAfterMoldy()
    {
        PoliceStation station = null;
        GameObject go = null;
        EngineLoop.Build(() =>
        {
            M("_GUI", null, typeof(progressStorage)).GetComponent<progressStorage>().cuffs = true;
            go = M("PoliceStation");
            foreach (string n in new[] { "_pickupBadge", "_pickupCuffs", "_pickupBananaGun", "strawberryBaddie", "strawberryMoldy" }) M(n, go);
            station = go.AddComponent<PoliceStation>();
            (station.vest, station.Roger, station.Marty, station.Sally) = (M("vest", go), M("Roger", go), M("Marty", go), M("Sally", go));
            // The talk scripts are off here: only the conversation they are pinned to is read.
            M("talk", station.Sally, typeof(textOverhead)).GetComponent<textOverhead>().enabled = false;
            (station.cheifText = M("Chief", go, typeof(textOverhead)).GetComponent<textOverhead>()).enabled = false;
            station.vest.SetActive(false);
            station.Sally.SetActive(false);
        });
        Func<string, bool> shown = n => go.transform.Find(n).gameObject.activeSelf;
        go.transform.Find("strawberryMoldy").gameObject.SetActive(false);
        EngineLoop.Frame();
        Assert.True(!shown("_pickupCuffs") && shown("_pickupBananaGun") && shown("strawberryBaddie") && !shown("vest"));

        progressStorage.progress.gun = true;
        progressStorage.progress.setMoldy(true);
        go.SetActive(false);
        go.SetActive(true);
        Assert.False(shown("_pickupBananaGun") || shown("strawberryBaddie") || shown("Roger") || shown("Marty"));
        Assert.True(shown("strawberryMoldy") && shown("Sally") && shown("vest"));
        Assert.Equal(1, station.cheifText.forceConv);
        Assert.Equal(1, station.Sally.GetComponentInChildren<textOverhead>().forceConv);

        progressStorage.progress.setVest(true);
        go.SetActive(false);
        go.SetActive(true);
        Assert.False(shown("vest"));
    }
}
