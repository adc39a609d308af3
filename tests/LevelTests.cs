using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Scene
{
    class World { public GameManagement gm; public GUIManager gui; public GameObject cam, player, pause, settings, resume; public Image overlay; }

    /// <summary>The Main scene's core as the example builds it: camera with fader, GameManagement with its menus, a player.</summary>
    static World Core(Action<World> more = null)
    {
        var w = new World();
        EngineLoop.Build(() =>
        {
            Make("EventSystem", null, typeof(EventSystem));
            var save = Make("Save", null, typeof(Settings), typeof(SaveSystem), typeof(Progress)).GetComponent<Progress>();
            save.inventory = new[] { new Item { index = 0, item = "cuffs" } };
            save.checkpoints = new[] { new CheckPoint(), new CheckPoint(), new CheckPoint() };
            GameObject canvas = Make("Canvas", null);
            w.pause = Make("PauseMenu", canvas.transform);
            w.resume = Make("Resume", w.pause.transform, typeof(Button));
            w.settings = Make("SettingsMenu", canvas.transform);
            w.pause.SetActive(false);
            w.settings.SetActive(false);
            w.overlay = Make("Overlay", canvas.transform, typeof(Image)).GetComponent<Image>();
            w.cam = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
            w.cam.GetComponent<Fader>().screenOverlay = w.overlay;
            w.cam.GetComponent<CameraFollow>().dampTime = 0.3f;
            w.player = Make("Player", null, typeof(PlayerStatic));
            w.cam.GetComponent<CameraFollow>().followObject = w.player.transform;
            GameObject management = Make("GameManagement", null, typeof(GameManagement), typeof(GUIManager));
            w.gm = management.GetComponent<GameManagement>();
            w.gui = management.GetComponent<GUIManager>();
            w.gm.PauseMenu = w.pause;
            w.gm.settingsMenu = w.settings;
            w.gm.cameraObj = w.cam;
            w.gui.resumeButton = w.resume.GetComponent<Button>();
            more?.Invoke(w);
        });
        return w;
    }

    /// <summary>A level object with a Level, its phases, and one camera setting a state.</summary>
    static Level NewLevel(string name, float x, int phases = 1, int settings = 1, Type custom = null)
    {
        GameObject go = Make(name, null);
        var level = go.AddComponent<Level>();
        level.phases = new GameObject[phases];
        for (int i = 0; i < phases; i++) level.phases[i] = Make("Phase" + i, go.transform);
        level.camSettings = new CamSetting[settings];
        for (int i = 0; i < settings; i++)
            level.camSettings[i] = new CamSetting { depth = -10 - i, camBoundry = new CamBoundry { xMin = x - 10 - i, xMax = x + 10, yMin = -10, yMax = 10 } };
        level.musicClips = new AudioClip[0];
        if (custom != null) go.AddComponent(custom);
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
        Transform spawn = null;
        World w = Core(w =>
        {
            var control = Make("LevelControl", null, typeof(LevelControl)).GetComponent<LevelControl>();
            a = NewLevel("A", 0);
            b = NewLevel("B", 50);
            control.levels = new[] { a, b };
            spawn = Make("Spawn", b.phases[0].transform).transform;
            spawn.position = new Vector3(52, 3, 0);
            w.gm.spawnPoint = spawn;
        });
        EngineLoop.Frame();

        Assert.False(a.gameObject.activeSelf);
        Assert.True(b.gameObject.activeSelf);
        Assert.Same(b.gameObject, w.gm.currentLevel);
        Assert.Equal(new Vector3(52, 3, 0), w.player.transform.position);
        Assert.Equal(52, w.cam.transform.position.x, 3);
        Assert.Equal(3, w.cam.transform.position.y, 3);
        Assert.True(w.overlay.gameObject.activeSelf);
        Assert.InRange(w.overlay.color.a, 0.5f, 0.99f);
        EngineLoop.Frames(150);
        Assert.False(w.overlay.gameObject.activeSelf);
    }

    [Fact]
    public void WithoutASpawnPointStartMakesATemporaryOneAtThePlayer()
    {
        Level a = null;
        World w = Core(w =>
        {
            Make("LevelControl", null, typeof(LevelControl)).GetComponent<LevelControl>().levels = new[] { a = NewLevel("A", 0) };
            w.player.transform.position = new Vector3(4, 2, 0);
        });
        EngineLoop.Frame();

        Assert.Equal("Temp Spawn", w.gm.spawnPoint.name);
        Assert.Equal(new Vector3(4, 2, 0), w.gm.spawnPoint.position);
        // A root spawn point stands for its own level, as SetCurrentLevel's comment says.
        Assert.Same(w.gm.spawnPoint.gameObject, w.gm.currentLevel);
        Assert.Same(w.gm.currentLevel, w.gm.spawnLevel);
        Assert.True(a.gameObject.activeSelf);
    }

    [Fact]
    public void J8_PauseButtonPausesUnpausesAndClosesTheSettingsMenuFirst()
    {
        World w = Core();
        EngineLoop.Frame();
        Press("Pause");
        Assert.True(w.gm.Paused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(w.pause.activeSelf);
        Assert.True(Cursor.visible);
        Assert.Same(w.resume, EventSystem.current.currentSelectedGameObject);

        w.gm.SetSetttingMenu(true); // the pause menu's Settings button
        Assert.False(w.pause.activeSelf);
        Assert.True(w.settings.activeSelf);
        Press("Pause");
        Assert.False(w.settings.activeSelf);
        Assert.True(w.pause.activeSelf);
        Assert.True(w.gm.Paused);

        Press("Pause");
        Assert.False(w.gm.Paused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(w.pause.activeSelf);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void SaveAndExitWritesTheSlotFromProgressAndLoadsTheTitleWithTimeRunning()
    {
        SceneManager.Register(0, () => Make("TitleMarker", null));
        World w = Core();
        EngineLoop.Frame();
        SaveSystem.saveSys.currentSaveId = 2;
        Progress._Progress.SetInventory(0, true);
        Progress._Progress.SetCheckpoint(1, true);
        Press("Pause");
        w.gui.SaveAndExit(); // the pause menu's SaveAndExit button
        EngineLoop.Frame();

        var saved = JsonUtility.FromJson<SaveGame>(File.ReadAllText(Application.persistentDataPath + "/LookAtDatFile2.dat"));
        Assert.True(saved.sContent.inventory[0].active);
        Assert.True(saved.sContent.checkpoints[1].completed);
        Assert.Equal(0, SceneManager.loadedSceneIndex);
        Assert.NotNull(GameObject.Find("TitleMarker"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J8_OldGuiManagerPausesWithTheMissionTextAndRunsItsButtons()
    {
        SceneManager.Register(0, () => Make("TitleMarker", null));
        guiManager gui = null;
        AudioSource music = null;
        EngineLoop.Build(() =>
        {
            Make("EventSystem", null, typeof(EventSystem));
            music = Make("CameraMain", null, typeof(Camera), typeof(AudioSource)).GetComponent<AudioSource>();
            Make("_GUI", null, typeof(_guiTextStorage), typeof(progressStorage));
            GameObject canvas = Make("Canvas", null);
            gui = canvas.AddComponent<guiManager>();
            gui.pausePanel = Make("pausePanel", canvas.transform);
            gui.MissionText = Make("MissionText", gui.pausePanel.transform, typeof(Text)).GetComponent<Text>();
            gui.resumeButton = Make("resume", gui.pausePanel.transform, typeof(Button));
            gui.pausePanel.SetActive(false);
        });
        EngineLoop.Frame();
        progressStorage.progress.setBadge(true); // the badge moves the mission on to text 1

        // pauseGame, resumeGame, restartGame, quitGame and toggleMusic are the pause panel's UI buttons.
        gui.pauseGame();
        Assert.Equal("Assignment:\r\nInvestigate the Patch, find the missing officers.", gui.MissionText.text);
        Assert.True(gui.paused);
        Assert.True(gui.pausePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Same(gui.resumeButton, EventSystem.current.currentSelectedGameObject);
        gui.resumeGame();
        Assert.False(gui.paused);
        Assert.False(gui.pausePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        gui.toggleMusic(false);
        Assert.False(music.enabled);
        gui.toggleMusic(true);
        Assert.True(music.enabled);

        gui.quitGame();
        Assert.True(Application.quitRequested);
        gui.pauseGame();
        gui.restartGame();
        EngineLoop.Frame();
        Assert.Equal(0, SceneManager.loadedSceneIndex);
        Assert.Equal(1f, Time.timeScale);
    }
}
