/*
 * Tests the newer GameManagement and Level flow, along with the older guiManager and the older
 * per-level scripts. Core builds the shared Main scene objects: event system, Progress with three
 * checkpoints, pause and settings menus, a fading camera following a PlayerStatic player, and
 * GameManagement with a GUIManager. Each test then adds its levels through Core's callback.
 * NewLevel makes a Level with three phases, a chosen number of camera settings and an optional
 * level component whose State the tests read. Tests advance with EngineLoop frames, and one uses
 * EngineLoop.Reset to build a second scene in the same test.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Scene
{
    Progress progress;
    GameManagement gm;
    GameObject cam, player, pause, settings, resume;
    Image overlay;

    /// <summary>
    /// These take a parent GameObject rather than a Transform; a null parent means the scene root.
    /// </summary>
    static GameObject MakeUnder(string n, GameObject parent = null, params Type[] t) { return Make(n, parent ? parent.transform : null, t); }
    static T AddUnder<T>(string n, GameObject parent = null, params Type[] t) where T : Component { return MakeUnder(n, parent, t).AddComponent<T>(); }

    // The Main scene's core, built as the example builds it
    void Core(Action more = null)
    {
        EngineLoop.Build(() =>
        {
            AddUnder<EventSystem>("ES");
            progress = AddUnder<Progress>("Save", null, typeof(SaveSystem));
            // The three checkpoints are indexed 0 to 2; the custom level test maps the digit
            // characters of its done string onto them.
            progress.checkpoints = new[] { new CheckPoint(), new CheckPoint(), new CheckPoint() };
            (pause, settings, resume) = (MakeUnder("PauseMenu"), MakeUnder("SettingsMenu"), MakeUnder("Resume", null, typeof(Button)));
            // Both menus start hidden; the pause test expects pausing to show the pause menu.
            pause.SetActive(false);
            settings.SetActive(false);
            overlay = AddUnder<Image>("Overlay");
            cam = MakeUnder("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
            cam.GetComponent<Fader>().screenOverlay = overlay;
            player = MakeUnder("Player", null, typeof(PlayerStatic));
            (cam.GetComponent<CameraFollow>().followObject, cam.GetComponent<CameraFollow>().dampTime) = (player.transform, 0.3f);
            gm = AddUnder<GameManagement>("GM");
            (gm.PauseMenu, gm.settingsMenu, gm.cameraObj) = (pause, settings, cam);
            // The resume button is expected to become the EventSystem's selection when the game
            // pauses.
            gm.gameObject.AddComponent<GUIManager>().resumeButton = resume.GetComponent<Button>();
            more?.Invoke();
        });
    }

    // A level with 3 phases; camera setting i has depth -10-i
    static Level NewLevel(int settings = 1, Type custom = null)
    {
        var level = AddUnder<Level>("Level");
        level.phases = new[] { MakeUnder("P", level.gameObject), MakeUnder("P", level.gameObject), MakeUnder("P", level.gameObject) };
        level.camSettings = new CamSetting[settings];
        // Setting i has depth -10 - i, and all settings share the bounds xMax 60, yMax 9.
        for (int i = 0; i < settings; i++) level.camSettings[i] = new CamSetting { depth = -10 - i, camBoundry = new CamBoundry { xMax = 60, yMax = 9 } };
        level.musicClips = new AudioClip[0];
        // The level component sits next to the Level, which reports the State it picks.
        if (custom != null) level.gameObject.AddComponent(custom);
        return level;
    }

    /// <summary>
    /// Turning the object off and on runs its disable and enable code again, as leaving and
    /// re-entering a level would.
    /// </summary>
    static void Toggle(GameObject go)
    {
        go.SetActive(false);
        go.SetActive(true);
    }


    [Fact]
    public void StartTurnsOnTheSpawnLevelAndPutsPlayerAndCameraAtItsSpawn()
    {
        Level a = null, b = null;
        Core(() =>
        {
            // The spawn sits under b's first phase, so start-up must turn b on and a off and make
            // b the current level.
            AddUnder<LevelControl>("Levels").levels = new[] { a = NewLevel(), b = NewLevel() };
            gm.spawnPoint = MakeUnder("Spawn", b.phases[0]).transform;
            gm.spawnPoint.position = new Vector3(52, 3, 0);
        });
        EngineLoop.Frame();
        Assert.True(!a.gameObject.activeSelf && b.gameObject.activeSelf && gm.currentLevel == b.gameObject);
        Assert.Equal(new Vector3(52, 3, 0), player.transform.position);
        Assert.True((Vector2)cam.transform.position == new Vector2(52, 3));
        EngineLoop.Frames(150);
        // By 150 frames the fade-in is over and its overlay is hidden.
        Assert.False(overlay.gameObject.activeSelf);

        EngineLoop.Reset(); // no spawn point: a temporary one at the player, as its own level
        // This second scene has no spawnPoint, so the player's start position (4,2) is used.
        Core(() => player.transform.position = new Vector3(4, 2, 0));
        EngineLoop.Frame();
        Assert.True(gm.spawnPoint.position == new Vector3(4, 2, 0) && gm.spawnPoint.name == "Temp Spawn" && gm.spawnLevel == gm.spawnPoint.gameObject);
    }

    [Fact]
    public void PauseButtonPausesClosesSettingsFirstAndSaveAndExitWritesTheSlot()
    {
        // Loading the Title scene index builds an object named Title, so a scene change shows up
        // through GameObject.Find.
        SceneManager.Register((int)GameManagement.Scenes.Title, () => MakeUnder("Title"));
        Core();
        EngineLoop.Frame();
        Press("Pause");
        // Pausing stops time, shows the cursor and selects the resume button.
        Assert.True(gm.Paused && pause.activeSelf && Cursor.visible && Time.timeScale == 0 && EventSystem.current.currentSelectedGameObject == resume);
        gm.SetSetttingMenu(true); // the pause menu's Settings button
        Assert.True(!pause.activeSelf && settings.activeSelf);
        Press("Pause");
        // Pause while settings is open goes back to the pause menu instead of resuming; only the
        // next press resumes.
        Assert.True(gm.Paused && pause.activeSelf && !settings.activeSelf);
        Press("Pause");
        Assert.False(gm.Paused || pause.activeSelf || Cursor.visible || Time.timeScale == 0);

        // Slot 2 with checkpoint 1 completed, so the saved JSON must hold a completed entry.
        SaveSystem.saveSys.currentSaveId = 2;
        progress.SetCheckpoint(1, true);
        Press("Pause");
        gm.GetComponent<GUIManager>().SaveAndExit(); // the pause menu's SaveAndExit button
        EngineLoop.Frame();
        // The file name ends in the slot number, 2 here, under persistentDataPath.
        Assert.Contains("\"completed\":true", File.ReadAllText(Application.persistentDataPath + "/LookAtDatFile2.dat"));
        // Leaving also puts timeScale back to 1 after the pause set it to 0.
        Assert.True(GameObject.Find("Title") && Time.timeScale == 1);
    }

    [Fact]
    public void OldGuiManagerPausesWithTheMissionTextAndRunsItsButtons()
    {
        SceneManager.Register((int)GameManagement.Scenes.Title, () => MakeUnder("Title"));
        guiManager gui = null;
        EngineLoop.Build(() =>
        {
            AddUnder<EventSystem>("ES");
            AddUnder<AudioSource>("CameraMain");
            // The older GUI reads its text storage and progress from the _GUI object.
            MakeUnder("_GUI", null, typeof(_guiTextStorage), typeof(progressStorage));
            gui = AddUnder<guiManager>("Canvas");
            (gui.pausePanel, gui.resumeButton, gui.MissionText) = (MakeUnder("panel"), MakeUnder("resume"), AddUnder<Text>("text"));
        });
        EngineLoop.Frame();
        // pauseGame, resumeGame, restartGame, quitGame, toggleMusic: the pause panel's UI buttons
        gui.pauseGame();
        // With no progress at all, the mission text ends with the first objective.
        Assert.EndsWith("Pickup your equipment.", gui.MissionText.text);
        Assert.True(gui.paused && gui.pausePanel.activeSelf && Time.timeScale == 0);
        gui.resumeGame();
        Assert.False(gui.paused || gui.pausePanel.activeSelf || Time.timeScale == 0);
        gui.toggleMusic(false);
        // toggleMusic(false) turns off the AudioSource on CameraMain.
        Assert.False(GameObject.Find("CameraMain").GetComponent<AudioSource>().enabled);
        gui.quitGame();
        // quitGame only requests a quit, so the test can continue and call restartGame.
        Assert.True(Application.quitRequested);
        gui.restartGame();
        EngineLoop.Frame();
        Assert.True(GameObject.Find("Title") && Time.timeScale == 1);
    }

    [Fact]
    public void ConstructionSiteStatesFollowEnemiesAndCheckpointsWithCameraAndMusic()
    {
        Level site = null;
        StrawberryPunk punk = null;
        var clips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        Core(() =>
        {
            // Two camera settings with depths -10 and -11; the last assert relies on there being
            // only two.
            site = NewLevel(2, typeof(ConstructionSite));
            site.musicClips = clips;
            punk = AddUnder<StrawberryPunk>("Punk", site.phases[0], typeof(Rigidbody2D));
            // The punk is the only phase-one enemy, so arresting it completes checkpoint 0.
            site.GetComponent<ConstructionSite>().phaseOneEnemies.Add(punk.gameObject);
        });
        var (follow, audio) = (cam.GetComponent<CameraFollow>(), cam.GetComponent<AudioSource>());
        EngineLoop.Frame();
        // State 0 shows phase 0 only and uses the first camera setting and the first clip.
        Assert.True(site.State == 0 && !site.phases[1].activeSelf && follow.GetDepth() == -10 && audio.clip == clips[0]);
        punk.SendMessage("Arrest"); // as its Arrest trigger sends when the player cuffs it
        EngineLoop.Frames(80);
        // 80 frames after the Arrest message the punk is gone, checkpoint 0 is complete, and the
        // level has moved to state 1 and phase 1.
        Assert.True(!punk && progress.checkpoints[0].completed && site.State == 1);
        Assert.True(!site.phases[0].activeSelf && site.phases[1].activeSelf);

        // With checkpoint 1 also complete, each re-enable below picks the state and its music
        // again.
        progress.checkpoints[1].completed = true;
        var expect = new[] { clips[1], clips[2], clips[1], clips[1] }; // state 1, state 2, one clip for all, none
        for (int i = 0; i < 4; i++)
        {
            site.musicClips = i < 2 ? clips : i == 2 ? new[] { clips[1] } : new AudioClip[0];
            Toggle(site.gameObject);
            // The first toggle plays clips[1] and the second clips[2]. A single clip plays in any
            // state, and an empty list leaves the previous clip set but not playing.
            Assert.True(audio.clip == expect[i] && audio.isPlaying == i < 3);
        }
        Assert.True(site.State == 2 && site.phases[2].activeSelf && !site.phases[1].activeSelf);
        Assert.Equal(-11, follow.GetDepth()); // past the end: the last setting
    }

    [Theory]
    [InlineData(typeof(ConstructionSite), "1", 0, -1)]
    [InlineData(typeof(GardenCityMedicalDistrict), "2", 1, 1)]
    [InlineData(typeof(MoldyBossLair), "1", 1, -1)]
    [InlineData(typeof(PoliceHQ), "1", 1, -1)]
    [InlineData(typeof(PoliceHQ), "2", 2, -1)]
    [InlineData(typeof(HiddenGeneticsFacility), "2", 1, -1)]
    [InlineData(typeof(TheFactory), "1", 1, -1)]
    [InlineData(typeof(ThePatch), "1", 1, 0)]
    [InlineData(typeof(ThePatch), "12", 2, -1)]
    public void CustomLevelsStartInTheStateTheirCheckpointsGive(Type type, string done, int state, int carSpawn)
    {
        Level level = null;
        Car car = null;
        Core(() =>
        {
            // done lists completed checkpoints by digit: "12" completes checkpoints 1 and 2.
            foreach (char c in done) progress.checkpoints[c - '0'].completed = true;
            gm.car = car = AddUnder<Car>("Car", null, typeof(Rigidbody2D), typeof(BoxCollider2D));
            (car.indicator, car.carSpawnPoints) = (MakeUnder("I"), new[] { MakeUnder("S").transform, MakeUnder("S").transform });
            // The expected spawn point (index 0 when no car is expected) is moved to x 30, so the
            // car's x shows which point was used.
            car.carSpawnPoints[Math.Max(carSpawn, 0)].position = new Vector3(30, 0, 0);
            car.gameObject.SetActive(false);
            level = NewLevel(1, type);
            // A construction site needs one phase-one enemy, which is never arrested here, so
            // checkpoint 0 alone does not advance it.
            if (level.GetComponent<ConstructionSite>() is ConstructionSite site) site.phaseOneEnemies.Add(MakeUnder("Punk"));
        });
        EngineLoop.Frame();
        Assert.Equal(state, level.State);
        for (int i = 0; i < 3; i++) Assert.Equal(i == state, level.phases[i].activeSelf);
        // A carSpawn of -1 means the level should leave the car off; for example, ThePatch with
        // "12" expects state 2 and no car.
        Assert.Equal(carSpawn >= 0, car.gameObject.activeSelf);
        if (carSpawn >= 0) Assert.Equal(30, car.transform.position.x);
        car.gameObject.SetActive(false); // driven away: coming back spawns no second car
        Toggle(level.gameObject);
        // Once the car has left, re-entering the level must not turn it on again.
        Assert.False(car.gameObject.activeSelf);
    }

    [Fact]
    public void TheOldLevelsFollowArrestsAndMoldysFall()
    {
        roadToStrawberry road = null;
        moldyLair lair = null;
        GameObject car = null, go = null;
        var berries = new AI_Strawberry[2];
        Switch s = null;
        enterArea street = null;
        EngineLoop.Build(() =>
        {
            AddUnder<Camera>("CameraMain");
            var p = AddUnder<progressStorage>("_GUI", null, typeof(_characterStorage));
            (p.cuffs, p.car, p.carSpawn, p.carSpawnStraw) = (true, car = MakeUnder("Car"), MakeUnder("a").transform, MakeUnder("b").transform);
            p.carSpawnStraw.position = new Vector3(80, 0, 0);
            car.SetActive(false);
            road = AddUnder<roadToStrawberry>("Road");
            // Two enemies in total, and both berries report to the road, so clearing it needs both
            // arrests.
            road.totalEnemies = 2;
            (road.workers1, road.enemies1, road.phase1, road.phase2, road.phase3) = (MakeUnder("w"), MakeUnder("e"), MakeUnder("1"), MakeUnder("2"), MakeUnder("3"));
            for (int i = 0; i < 2; i++)
            {
                var berry = MakeUnder("Berry", road.enemies1, typeof(Rigidbody2D), typeof(Animator));
                foreach (string n in new[] { "edgeCheck", "heroCheck", "groundCheck", "backCatch" }) MakeUnder(n, berry);
                (berries[i] = berry.AddComponent<AI_Strawberry>()).lControl = road;
            }
            lair = AddUnder<moldyLair>("Lair");
            (street = AddUnder<enterArea>("street")).locked = true;
            (lair.toStrawStreet, lair.toStrawBuild) = (street.gameObject, MakeUnder("build", null, typeof(enterArea)));
            lair.wallSwitch = MakeUnder("wallSwitch", null, typeof(Animator));
            s = AddUnder<Switch>("switch", null, typeof(BoxCollider2D));
            (s.switchOff, s.switchOn) = (MakeUnder("off").transform, MakeUnder("on").transform);
            lair.switch1 = lair.switch2 = lair.switch3 = s.gameObject;
            s.switchOff.gameObject.SetActive(false);
            s.GetComponent<BoxCollider2D>().enabled = false;
            (lair.moldAI = AddUnder<modlyStrawberryAI>("Moldy")).enabled = false; // the lair reads only its hp
            go = MakeUnder("PoliceStation");
            foreach (string n in new[] { "_pickupBadge", "_pickupCuffs", "_pickupBananaGun", "strawberryBaddie", "strawberryMoldy" }) MakeUnder(n, go);
            var station = go.AddComponent<PoliceStation>();
            (station.vest, station.Roger, station.Marty, station.Sally) = (MakeUnder("vest", go), MakeUnder("Roger", go), MakeUnder("Marty", go), MakeUnder("Sally", go));
            // talk scripts off: only their forceConv is read
            (station.cheifText = AddUnder<textOverhead>("Chief")).enabled = false;
            AddUnder<textOverhead>("talk", station.Sally).enabled = false;
            // The vest and the later character start hidden, and the test expects the gun flag to
            // show them.
            station.vest.SetActive(false);
            station.Sally.SetActive(false);
        });
        Func<string, bool> shown = n => go.transform.Find(n).gameObject.activeSelf;
        var ps = progressStorage.progress;
        // Already during the build the switch shows its off object and enables its collider, both
        // of which were turned off above.
        Assert.True(s.switchOff.gameObject.activeSelf && s.GetComponent<BoxCollider2D>().enabled);
        EngineLoop.Frame();
        // With the cuffs held, the station hides the cuffs pickup and still shows the gun pickup.
        Assert.True(!shown("_pickupCuffs") && shown("_pickupBananaGun"));

        // Arrested is called by the berry's arrest animation; it tells the level in 2 s.
        berries[0].Arrested();
        EngineLoop.Frames(105);
        // One arrest out of two leaves the road uncleared.
        Assert.False(road.enemiesCleared);
        berries[1].Arrested();
        EngineLoop.Frames(105);
        // The second arrest moves the road to phase 1: workers shown, enemies hidden, and the
        // third stored character moved to conversation 1.
        Assert.True(road.phase == 1 && road.workers1.activeSelf && !road.enemies1.activeSelf);
        Assert.Equal(1, _characterStorage.charStorage.arrChar[2].currConv);

        lair.moldAI.hp = 0; // as the third lightning shock leaves it
        EngineLoop.Frames(3);
        // Within three frames of the boss reaching hp 0, the car appears at the straw spawn (x
        // 80), and the road moves to phase 2.
        Assert.True(ps.moldyCleared && car.activeSelf && car.transform.position.x == 80);
        Assert.False(street.locked || lair.wallSwitch.activeSelf);
        Assert.True(road.phase == 2 && road.phase2.activeSelf);

        ps.gun = true;
        // Toggling the station makes it re-read progress, which now includes the gun.
        Toggle(go);
        Assert.False(shown("_pickupBananaGun") || shown("strawberryBaddie") || shown("Roger") || shown("Marty"));
        // The later character and the vest appear, and the remaining pickups and characters are
        // hidden.
        Assert.True(shown("Sally") && shown("vest"));
        Assert.True(GameObject.Find("Chief").GetComponent<textOverhead>().forceConv == 1 && GameObject.Find("talk").GetComponent<textOverhead>().forceConv == 1);

        ps.hospitalCleared = true;
        EngineLoop.Frames(2);
        // With the hospital cleared, the road reaches phase 3 and phase 1 is moved up to local y
        // 25.
        Assert.True(road.phase == 3 && road.phase3.activeSelf && road.phase1.transform.localPosition.y == 25);
    }
}
