using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : Scene
{
    static readonly string[] ItemNames = { "cuffs", "gun", "badge", "jetpack", "vest" };
    TitleGui gui;
    Progress progress;
    StandaloneInputModule module;
    titleGUI old;
    progressStorage store;

    static void Press(string button)
    {
        Input.SetButton(button, true);
        EngineLoop.Frame();
        Input.SetButton(button, false);
    }

    // Scene 0 as the example builds it: Settings, SaveSystem, Progress, an EventSystem and TitleGui with its panels.
    void BuildTitle()
    {
        SceneManager.Register(1, () => { });
        EngineLoop.Build(() =>
        {
            Make("Settings", null, typeof(Settings));
            Make("SaveSystem", null, typeof(SaveSystem));
            progress = Make("Progress", null, typeof(Progress)).GetComponent<Progress>();
            progress.inventory = ItemNames.Select((n, i) => new Item { index = i, item = n }).ToArray();
            progress.checkpoints = new[] { "a", "b", "c" }.Select(n => new CheckPoint { checkpoint = n }).ToArray();
            GameObject es = Make("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
            module = es.GetComponent<StandaloneInputModule>();
            GameObject canvas = Make("Canvas");
            gui = canvas.AddComponent<TitleGui>();
            gui.es = es;
            gui.currentPanel = TitleGui.Panels.Title;
            gui.panels = Enum.GetNames(typeof(TitleGui.Panels)).Select(n => Make(n, canvas.transform)).ToArray();
            gui.buttons = new GameObject[7];
            gui.buttons[0] = Make("LoadGame", gui.panels[0].transform, typeof(Button));
            var slots = gui.panels[1].AddComponent<SlotPanel>();
            slots.slotNames = new[] { "Apple", "Banana", "Cherry" };
            slots.slotText = slots.slotNames.Select(n => Make(n, gui.panels[1].transform, typeof(Text)).GetComponent<Text>()).ToArray();
            gui.confirmText = Make("ConfirmText", gui.panels[4].transform, typeof(Text)).GetComponent<Text>();
            gui.items = ItemNames.Select(n => Make(n, gui.panels[4].transform, typeof(Image)).GetComponent<Image>()).ToArray();
        });
        EngineLoop.Frame();
    }

    // Writes a slot's file the way the game saves (Progress.SaveProgress, SaveSystem.Save), then clears play again.
    void SaveSlot(int slot, int[] items, int[] checks)
    {
        SaveSystem.saveSys.currentSaveId = slot;
        foreach (int i in items) progress.SetInventory(i, true);
        foreach (int c in checks) progress.SetCheckpoint(c, true);
        progress.SaveProgress();
        SaveSystem.saveSys.Save();
        progress.ClearProgress();
    }

    bool[] ShownItems() { return gui.items.Select(i => i.enabled).ToArray(); }

    // The menu buttons' clicks (ShowPanel, ConfirmLoadSelection, ConfirmDeleteSelection, ConfirmGame) are UI
    // button events in the scene: the tests call them as the click would.
    [Fact]
    public void J2_ConfirmPressOpensTheMenuAndASavedSlotStartsWithItsProgress()
    {
        BuildTitle();
        SaveSlot(1, new[] { 2 }, new[] { 1 });
        Assert.Equal(new[] { false, false, false, false, false, false, true }, gui.panels.Select(p => p.activeSelf));
        Assert.False(module.enabled);
        Cursor.visible = false;

        Press("return");
        Assert.Equal(TitleGui.Panels.Start, gui.currentPanel);
        Assert.True(gui.panels[0].activeSelf);
        Assert.False(gui.panels[6].activeSelf);
        Assert.True(module.enabled);
        Assert.True(Cursor.visible);
        Assert.Same(gui.buttons[0], EventSystem.current.currentSelectedGameObject);

        gui.ShowPanel(1);
        Press("Jump");
        Assert.Equal(TitleGui.Panels.Saves, gui.currentPanel);

        gui.ConfirmLoadSelection(0);
        Assert.Equal("Start a new game?", gui.confirmText.text);
        Press("Pause");
        gui.ConfirmLoadSelection(1);
        Assert.Equal("Start this game?", gui.confirmText.text);
        Assert.Equal(new[] { false, false, true, false, false }, ShownItems());
        Assert.False(progress.inventory[2].active);

        gui.ConfirmGame();
        Assert.True(gui.panels[3].activeSelf);
        Assert.True(progress.inventory[2].active);
        Assert.True(progress.checkpoints[1].completed);
        EngineLoop.Frame();
        Assert.Equal(1, SceneManager.loadedSceneIndex);
        Assert.True(Progress._Progress == progress);
    }

    [Fact]
    public void ANewGameStartsWithProgressClearAndPauseStepsBackToQuit()
    {
        BuildTitle();
        Press("Pause");
        Assert.Equal(TitleGui.Panels.Title, gui.currentPanel);
        Press("Fire1");
        foreach (var (open, back) in new[] { (5, TitleGui.Panels.Start), (1, TitleGui.Panels.Start), (2, TitleGui.Panels.Saves) })
        {
            gui.ShowPanel(open);
            Press("Pause");
            Assert.Equal(back, gui.currentPanel);
            Assert.False(gui.panels[open].activeSelf);
        }
        gui.ConfirmDeleteSelection(0);
        Press("Pause");
        Assert.Equal(TitleGui.Panels.Delete, gui.currentPanel);
        gui.ConfirmLoadSelection(0);
        Press("Pause");
        Assert.Equal(TitleGui.Panels.Saves, gui.currentPanel);
        Assert.False(Application.quitRequested);

        gui.ConfirmLoadSelection(2);
        gui.ConfirmGame();
        Assert.Equal(TitleGui.Panels.Loading, gui.currentPanel);
        EngineLoop.Frame();
        Assert.Equal(1, SceneManager.loadedSceneIndex);
        Assert.DoesNotContain(progress.inventory, i => i.active);

        EngineLoop.Reset();
        BuildTitle();
        Press("return");
        Press("Pause");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void DeletingASlotRemovesItsFileAndReturnsToTheDeleteList()
    {
        BuildTitle();
        SaveSlot(0, new[] { 0, 1 }, new int[0]);
        gui.ConfirmLoadSelection(2);
        gui.ConfirmDeleteSelection(0);
        Assert.Equal("Are you sure you want to delete this file?", gui.confirmText.text);
        Assert.Equal(new[] { true, true, false, false, false }, ShownItems());
        gui.ConfirmGame();
        Assert.False(File.Exists(Application.persistentDataPath + "/LookAtDatFile0.dat"));
        Assert.Equal(TitleGui.Panels.Delete, gui.currentPanel);

        gui.ConfirmDeleteSelection(0);
        Assert.Equal("No saved data.", gui.confirmText.text);
        Assert.DoesNotContain(true, ShownItems());
        gui.ConfirmGame();
        Assert.Equal(TitleGui.Panels.Delete, gui.currentPanel);
    }

    [Fact]
    public void J3_SlotListShowsEachSlotsNameAndPercentOnEveryEnable()
    {
        BuildTitle();
        SaveSlot(1, new[] { 0 }, new[] { 2 });
        Press("return");
        gui.ShowPanel(1);
        Text[] texts = gui.panels[1].GetComponent<SlotPanel>().slotText;
        Assert.Equal(new[] { "Case File: Apple 0%", "Case File: Banana 25%", "Case File: Cherry 0%" }, texts.Select(t => t.text));

        gui.ShowPanel(0);
        SaveSlot(1, new[] { 0, 1, 2 }, new[] { 2 });
        gui.ShowPanel(1);
        Assert.Equal("Case File: Banana 50%", texts[1].text);
    }

    // The old title scene: GameControl, an EventSystem and titleGUI with its panels (hidden) and item icons.
    void BuildOldTitle()
    {
        Make("GameControl", null, typeof(GameControl));
        Make("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
        GameObject canvas = Make("Canvas");
        old = canvas.AddComponent<titleGUI>();
        GameObject Panel(string n) { GameObject p = Make(n, canvas.transform); p.SetActive(false); return p; }
        old.startPanel = Panel("Start");
        old.slotPanel = Panel("Slots");
        old.deletePanel = Panel("Delete");
        old.loadingPanel = Panel("Loading");
        old.confirmPanel = Panel("Confirm");
        Image Icon(string n) { return Make(n, old.confirmPanel.transform, typeof(Image)).GetComponent<Image>(); }
        old.imgBadge = Icon("Badge");
        old.imgCuffs = Icon("Cuffs");
        old.imgGun = Icon("Gun");
        old.imgJetPack = Icon("Jetpack");
        old.confirmText = Make("Text", old.confirmPanel.transform, typeof(Text)).GetComponent<Text>();
    }

    // The old game scene's progressStorage, with the car it turns on once Moldy is beaten.
    void BuildOldMain()
    {
        GameObject car = Make("Car");
        car.SetActive(false);
        store = Make("Progress").AddComponent<progressStorage>();
        store.car = car;
        store.carSpawn = Make("CarSpawn").transform;
        store.carSpawn.position = new Vector3(5, 1, 0);
    }

    // showSlotPanel, showDeletePanel, showConfirmPanel, confirmGame and saveAndExit are UI button events.
    [Fact]
    public void J4_OldTitleStartsASlotAndSaveAndExitBringsItsItemsBack()
    {
        SceneManager.Register(0, BuildOldTitle);
        SceneManager.Register(1, BuildOldMain);
        SceneManager.LoadScene(0);
        EngineLoop.Frame();
        Press("Jump");
        Assert.True(old.startPanel.activeSelf);
        old.showSlotPanel();
        old.showConfirmPanel(1);
        Assert.Equal("Start this game?", old.confirmText.text);
        Assert.False(old.imgBadge.enabled);
        old.confirmGame();
        Assert.True(old.loadingPanel.activeSelf);
        EngineLoop.Frame();
        Assert.Equal(1, SceneManager.loadedSceneIndex);
        Assert.Equal(1, store.maxhp);

        store.setBadge(true);
        Time.timeScale = 0;
        store.saveAndExit();
        Assert.True(File.Exists(Application.persistentDataPath + "/ppPlayerDat1.dat"));
        Assert.Equal(1, Time.timeScale);
        EngineLoop.Frame();
        Assert.Equal(0, SceneManager.loadedSceneIndex);

        Press("return");
        old.showSlotPanel();
        old.showConfirmPanel(1);
        Assert.True(old.imgBadge.enabled);
        Assert.False(old.imgGun.enabled);
        Assert.Equal(2, GameControl.control.maxhp);
    }

    [Fact]
    public void OldTitlePauseStepsBackAndDeleteRemovesTheFileButNotSlotTwo()
    {
        EngineLoop.Build(BuildOldTitle);
        GameControl control = GameControl.control;
        control.playFile = 0;
        control.cuffs = true;
        control.maxhp = 3;
        control.Save();
        control.cuffs = false;
        Press("return");
        old.showDeletePanel();
        Press("Pause");
        Assert.True(old.slotPanel.activeSelf);
        Press("Pause");
        Assert.True(old.startPanel.activeSelf);
        Assert.False(old.slotPanel.activeSelf);

        old.deleteClip = new AudioClip("Delete");
        old.showDeletePanel();
        old.showConfirmPanel(0);
        Assert.Equal("Are you sure you want to delete this file?", old.confirmText.text);
        Assert.True(old.imgCuffs.enabled);
        Assert.Equal(3, control.maxhp);
        old.confirmGame();
        Assert.False(File.Exists(Application.persistentDataPath + "/ppPlayerDat0.dat"));
        Assert.True(old.slotPanel.activeSelf);
        Assert.Equal("Delete", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
        old.showConfirmPanel(0);
        Assert.Equal("Start this game?", old.confirmText.text);
        Assert.False(old.imgCuffs.enabled);
        Assert.Equal(1, control.maxhp);

        old.showConfirmPanel(2);
        Assert.True(old.imgBadge.enabled && old.imgCuffs.enabled && old.imgGun.enabled && old.imgJetPack.enabled);
        Assert.True(control.moldyCleared && control.vest && !control.hospitalCleared);
        Assert.Equal(2, control.maxhp);
        Press("Pause");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ProgressStorageTakesTheSavedFlagsAndArmourRaisesMaxHp()
    {
        GameControl control = null;
        EngineLoop.Build(() =>
        {
            control = Make("GameControl", null, typeof(GameControl)).GetComponent<GameControl>();
            control.moldyCleared = control.gun = true;
        });
        EngineLoop.Build(BuildOldMain);
        Assert.True(store.car.activeSelf);
        Assert.Equal(new Vector3(5, 1, 0), store.car.transform.position);
        Assert.Equal(2, store.currentGText);
        Assert.True(store.gun && !store.badge);
        store.setVest(true);
        Assert.Equal(2, store.maxhp);
        store.setBadge(true);
        Assert.Equal(3, store.maxhp);
        Assert.Equal(2, store.currentGText);
        store.saveProgress();
        Assert.True(control.badge && control.vest);
        Assert.Equal(3, control.maxhp);
    }

    static void Near(float expected, float actual) { Assert.InRange(actual, expected - 1e-4f, expected + 1e-4f); }

    static Slider WiredSlider(string name, Transform parent, UnityEngine.Events.UnityAction<float> onChange)
    {
        Slider slider = Make(name, parent, typeof(Slider)).GetComponent<Slider>();
        slider.onValueChanged.AddListener(onChange);
        return slider;
    }

    // The sliders' onValueChanged is wired to the panels' handlers as the scene's UI events are; a click is
    // Button.onClick.Invoke and a toggle change Toggle.onValueChanged.Invoke, as the UI calls them.
    [Fact]
    public void J5_TitleSlidersSetTheVolumesAndAClickPlaysAtTheFxVolume()
    {
        TitleSettingPanel panel = null;
        AudioSource theme = null, fx = null, music = null;
        Button button = null;
        EngineLoop.Build(() =>
        {
            Settings settings = Make("Settings", null, typeof(Settings)).GetComponent<Settings>();
            settings.musicVolume = 0.4f;
            settings.fxVolume = 0.6f;
            Make("Main Camera", null, typeof(Camera), typeof(CameraPosition)).transform.position = new Vector3(1, 2, -10);
            theme = Make("Theme", null, typeof(AudioSource)).GetComponent<AudioSource>();
            panel = Make("SettingsPanel", null, typeof(TitleSettingPanel)).GetComponent<TitleSettingPanel>();
            panel.mainTheme = theme;
            panel.musicVolumeSlider = WiredSlider("Music", panel.transform, panel.OnMusicVolumeChange);
            panel.fxVolumeSlider = WiredSlider("Fx", panel.transform, panel.OnFXVolumeChange);
            fx = Make("Shot", null, typeof(AudioSource), typeof(VolumeChangeListener)).GetComponent<AudioSource>();
            music = Make("Song", null, typeof(AudioSource), typeof(VolumeChangeListener)).GetComponent<AudioSource>();
            music.GetComponent<VolumeChangeListener>().fxSound = false;
            button = Make("Back", null, typeof(ButtonClick)).GetComponent<Button>();
            button.GetComponent<ButtonClick>().sound = new AudioClip("Click", 0.1f);
        });
        EngineLoop.Frame();
        Assert.Equal(0.4f, panel.musicVolumeSlider.value);
        Assert.Equal(0.6f, panel.fxVolumeSlider.value);
        Assert.Equal((0.4f, 0.6f, 0.4f), (theme.volume, fx.volume, music.volume));

        panel.musicVolumeSlider.value = 0.8f;
        panel.fxVolumeSlider.value = 0.3f;
        Assert.Equal((0.8f, 0.3f, 0.8f), (Settings.instance.MusicVolume, Settings.instance.fxVolume, theme.volume));
        EngineLoop.Frame();
        Assert.Equal((0.3f, 0.8f), (fx.volume, music.volume));

        button.onClick.Invoke();
        AudioSource click = GameObject.Find("TempAudio").GetComponent<AudioSource>();
        Assert.Equal(("Click", 0.3f, new Vector3(1, 2, -10)), (click.clip.name, click.volume, click.transform.position));
        Assert.True(click.isPlaying);
        Assert.InRange(click.pitch, 0.95f, 1.05f);
        EngineLoop.Frames(4);
        Assert.NotNull(GameObject.Find("TempAudio"));
        EngineLoop.Frame();
        Assert.Null(GameObject.Find("TempAudio"));
    }

    [Fact]
    public void GameSettingsSlidersAndTheOtherClickSounds()
    {
        GameSettingsPanel panel = null;
        Button button = null;
        Toggle toggle = null;
        EngineLoop.Build(() =>
        {
            Make("Settings", null, typeof(Settings)).GetComponent<Settings>().fxVolume = 0.7f;
            panel = Make("SettingsMenu", null, typeof(GameSettingsPanel)).GetComponent<GameSettingsPanel>();
            panel.musicVolumeSlider = WiredSlider("Music", panel.transform, panel.OnMusicVolumeChange);
            panel.fxVolumeSlider = WiredSlider("Fx", panel.transform, panel.OnFXVolumeChange);
            var click = Make("Resume", null, typeof(playClickSound)).GetComponent<playClickSound>();
            click.sound = new AudioClip("Click");
            click.soundPos = Make("SoundPos").transform;
            click.soundPos.position = new Vector3(3, 0, 0);
            button = click.GetComponent<Button>();
            var tick = Make("MusicOn", null, typeof(playClickSoundToggle)).GetComponent<playClickSoundToggle>();
            tick.sound = new AudioClip("Tick");
            toggle = tick.GetComponent<Toggle>();
        });
        EngineLoop.Frame();
        Assert.Equal((0.5f, 0.7f), (panel.musicVolumeSlider.value, panel.fxVolumeSlider.value));
        panel.musicVolumeSlider.value = 0.2f;
        panel.fxVolumeSlider.value = 0.9f;
        Assert.Equal((0.2f, 0.9f), (Settings.instance.MusicVolume, Settings.instance.fxVolume));

        button.onClick.Invoke();
        AudioSource shot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        Assert.Equal(("Click", 0.9f, new Vector3(3, 0, 0)), (shot.clip.name, shot.volume, shot.transform.position));
        shot.gameObject.name = "Heard";
        toggle.onValueChanged.Invoke(false);
        shot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        Assert.Equal(("Tick", 1f, new Vector3(0, 0, -10)), (shot.clip.name, shot.volume, shot.transform.position));
        Assert.True(shot.isPlaying);
    }

    [Fact]
    public void J6_TitleCameraLetterboxesAFourByThreeScreenAndPillarboxesAWideOne()
    {
        Camera cam = null;
        EngineLoop.Build(() => cam = Make("Main Camera", null, typeof(Camera), typeof(titleCam)).GetComponent<Camera>());
        try
        {
            Screen.width = 1024;
            Screen.height = 768;
            EngineLoop.Frame();
            Near(0, cam.rect.x);
            Near(0.125f, cam.rect.y);
            Near(1, cam.rect.width);
            Near(0.75f, cam.rect.height);

            // 2560x1080 is 4/3 as wide as 16:9: the picture keeps 3/4 of the width, centred.
            Screen.width = 2560;
            Screen.height = 1080;
            Near(0.75f, cam.rect.height);
            EngineLoop.Frame();
            Near(0.125f, cam.rect.x);
            Near(0, cam.rect.y);
            Near(0.75f, cam.rect.width);
            Near(1, cam.rect.height);
        }
        finally
        {
            Screen.width = 1920;
            Screen.height = 1080;
        }
    }
}
