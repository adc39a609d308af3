/*
 * Tests the title menus, save slots, settings sliders, click sounds and the title camera. Two menu
 * systems are covered: TitleGui with its Panels enum, Progress and SaveSystem, and the older
 * titleGUI with GameControl and progressStorage. Each is built by a helper, then driven by key
 * presses, direct handler calls and frames. Scene loads run registered builders, and a load
 * requested by a handler takes effect on the next Frame. Save files are checked by name under
 * persistentDataPath.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using P = TitleGui.Panels;

// UI button clicks (the menus' handlers, saveAndExit) and slider drags are the scene's UI events: the tests call
// the handler, Button.onClick, Slider.value or Toggle.onValueChanged as the UI would.
public class TitleTests : Scene
{
    /// <summary>
    /// Set by the builders and read by the tests; each test first builds the scene it needs.
    /// </summary>
    TitleGui gui;
    Progress progress;
    titleGUI old;
    progressStorage store;


    static bool Saved(string file) { return File.Exists(Application.persistentDataPath + "/" + file); }


    // Scene 0 as the example builds it.
    void BuildTitle()
    {
        // Main needs nothing built, only registered, so the load that ConfirmGame requests can
        // complete.
        SceneManager.Register((int)GameManagement.Scenes.Main, () => { });
        EngineLoop.Build(() =>
        {
            Make("Settings", null, typeof(Settings), typeof(SaveSystem));
            progress = Add<Progress>("Progress");
            // Five items indexed 0 to 4 and three checkpoints, eight flags in all.
            progress.inventory = Enumerable.Range(0, 5).Select(i => new Item { index = i }).ToArray();
            progress.checkpoints = new[] { new CheckPoint(), new CheckPoint(), new CheckPoint() };
            var canvas = Make("Canvas");
            gui = canvas.AddComponent<TitleGui>();
            gui.es = Make("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
            gui.currentPanel = P.Title;
            // One child per enum name in declaration order, so panels[(int)P.X] is the panel named
            // X.
            gui.panels = Enum.GetNames(typeof(P)).Select(n => Make(n, canvas.transform)).ToArray();
            gui.buttons = new GameObject[7];
            var slots = gui.panels[(int)P.Saves].AddComponent<SlotPanel>();
            slots.slotNames = new[] { "Apple", "Banana", "Cherry" };
            slots.slotText = slots.slotNames.Select(n => Add<Text>(n, slots.transform)).ToArray();
            gui.confirmText = Add<Text>("ConfirmText", gui.panels[(int)P.Confirm].transform);
            // One Image per inventory item on the Confirm panel, read by the tests as the slot's
            // item preview.
            gui.items = progress.inventory.Select(i => Add<Image>("Item", gui.panels[(int)P.Confirm].transform)).ToArray();
        });
        EngineLoop.Frame();
    }

    /// <summary>
    /// Marks the given flags, copies them into Progress with SaveProgress and writes the slot with
    /// Save. It then clears memory, so later checks see only what a load brings back.
    /// </summary>
    void SaveSlot(int slot, int[] items, params int[] checks)
    {
        SaveSystem.saveSys.currentSaveId = slot;
        foreach (int i in items) progress.SetInventory(i, true);
        foreach (int c in checks) progress.SetCheckpoint(c, true);
        progress.SaveProgress();
        SaveSystem.saveSys.Save();
        progress.ClearProgress();
    }

    void Back(P expected) { Press("Pause"); Assert.Equal(expected, gui.currentPanel); }

    [Fact]
    public void ConfirmOpensTheMenuAndASavedSlotStartsWithItsProgress()
    {
        BuildTitle();
        // Slot 1 holds item 2 and checkpoint 1; slot 0 stays empty.
        SaveSlot(1, new[] { 2 }, 1);
        Assert.Equal("Title", gui.panels.Single(p => p.activeSelf).name);
        var module = gui.es.GetComponent<StandaloneInputModule>();
        Assert.False(module.enabled);
        Cursor.visible = false;

        // Return leaves Title for Start and turns on both the input module and the cursor.
        Press("return");
        Assert.True(gui.panels[(int)P.Start].activeSelf && !gui.panels[(int)P.Title].activeSelf && module.enabled && Cursor.visible);
        gui.ShowPanel((int)P.Saves);
        Press("Jump");
        Assert.Equal(P.Saves, gui.currentPanel);

        gui.ConfirmLoadSelection(0);
        Assert.Equal("Start a new game?", gui.confirmText.text);
        // Pause from the Confirm panel returns to the Saves panel that opened it.
        Back(P.Saves);
        gui.ConfirmLoadSelection(1);
        Assert.Equal("Start this game?", gui.confirmText.text);
        // The preview enables only the image of item 2, the one slot 1 saved.
        Assert.Equal(new[] { false, false, true, false, false }, gui.items.Select(i => i.enabled));

        // Confirming copies the slot into Progress at once and shows Loading; the scene itself
        // changes on the next frame.
        gui.ConfirmGame();
        Assert.True(gui.panels[(int)P.Loading].activeSelf && progress.inventory[2].active && progress.checkpoints[1].completed);
        EngineLoop.Frame();
        Assert.Equal((int)GameManagement.Scenes.Main, SceneManager.loadedSceneIndex);
    }

    [Fact]
    public void PauseStepsBackDeleteRemovesTheFileANewGameStartsClear()
    {
        BuildTitle();
        SaveSlot(0, new[] { 0 });
        // Pause on Title stays on Title; Fire1 then leaves it, and the Settings panel backs out to
        // Start.
        Back(P.Title);
        Press("Fire1");
        gui.ShowPanel((int)P.Settings);
        Back(P.Start);
        // The Delete panel backs out to Saves, not to Start.
        gui.ShowPanel((int)P.Delete);
        Back(P.Saves);
        gui.ConfirmDeleteSelection(0);
        Assert.Equal("Are you sure you want to delete this file?", gui.confirmText.text);
        // Confirming a delete removes the file and returns to the Delete panel instead of loading.
        gui.ConfirmGame();
        Assert.False(Saved("LookAtDatFile0.dat"));
        Assert.Equal(P.Delete, gui.currentPanel);
        gui.ConfirmDeleteSelection(0);
        Assert.Equal("No saved data.", gui.confirmText.text);
        Assert.DoesNotContain(gui.items, i => i.enabled);
        // Pause from Confirm goes back to whichever panel opened it: Delete here, Saves for a
        // load.
        Back(P.Delete);
        gui.ConfirmLoadSelection(0);
        Back(P.Saves);
        Back(P.Start);
        // Pause on Start stays on Start and requests quit.
        Back(P.Start);
        Assert.True(Application.quitRequested);

        // Starting the now empty slot 0 loads Main with every item flag off.
        gui.ConfirmLoadSelection(0);
        gui.ConfirmGame();
        Assert.Equal(P.Loading, gui.currentPanel);
        EngineLoop.Frame();
        Assert.Equal((int)GameManagement.Scenes.Main, SceneManager.loadedSceneIndex);
        Assert.DoesNotContain(progress.inventory, i => i.active);
    }

    [Fact]
    public void SlotListShowsNameAndPercentOnEachEnable()
    {
        BuildTitle();
        SaveSlot(1, new[] { 0 }, 2);
        Press("return");
        gui.ShowPanel((int)P.Saves);
        Text[] texts = gui.panels[(int)P.Saves].GetComponent<SlotPanel>().slotText;
        // The expected percentages fit the set flags counted over all eight. One item plus
        // checkpoint 2 is 2 of 8, or 25%, and three items with it is 4 of 8, or 50%.
        Assert.Equal(new[] { "Case File: Apple 0%", "Case File: Banana 25%", "Case File: Cherry 0%" }, texts.Select(t => t.text));
        // The list is rewritten each time the Saves panel is enabled, so the test hides and
        // reshows it after each change.
        gui.ShowPanel((int)P.Start);
        SaveSlot(1, new[] { 0, 1, 2 }, 2);
        gui.ShowPanel((int)P.Saves);
        Assert.Equal("Case File: Banana 50%", texts[1].text);
        SaveSystem.saveSys.currentSaveId = 2;
        SaveSystem.saveSys.Save(); // the empty slot writes an empty file, which reads as no save
        gui.ShowPanel((int)P.Start);
        // Blanking the text proves that reshowing the panel rewrites it.
        texts[2].text = "";
        gui.ShowPanel((int)P.Saves);
        Assert.Equal("Case File: Cherry 0%", texts[2].text);
        gui.ConfirmSelection(2);
        Assert.Equal("Start a new game?", gui.confirmText.text);
    }

    void BuildOldTitle()
    {
        Add<GameControl>("GameControl");
        Add<EventSystem>("EventSystem");
        old = Add<titleGUI>("Canvas");
        var panels = new[] { "Start", "Slots", "Delete", "Loading", "Confirm" }.Select(n => Make(n, old.transform)).ToArray();
        // All panels start inactive; a Jump or Return press is what shows Start.
        foreach (GameObject panel in panels) panel.SetActive(false);
        (old.startPanel, old.slotPanel, old.deletePanel, old.loadingPanel, old.confirmPanel) = (panels[0], panels[1], panels[2], panels[3], panels[4]);
        var images = new[] { "Badge", "Cuffs", "Gun", "Jetpack" }.Select(n => Add<Image>(n, panels[4].transform)).ToArray();
        (old.imgBadge, old.imgCuffs, old.imgGun, old.imgJetPack) = (images[0], images[1], images[2], images[3]);
        old.confirmText = Add<Text>("Text", panels[4].transform);
    }

    void BuildOldMain()
    {
        store = Add<progressStorage>("Progress");
        store.car = Make("Car");
        store.car.SetActive(false);
        store.carSpawn = Make("CarSpawn").transform;
        // The car starts inactive and carSpawn sits at (5, 1, 0), so a loaded slot can be seen
        // placing the car there.
        store.carSpawn.position = new Vector3(5, 1, 0);
    }

    [Fact]
    public void OldTitleStartsASlotAndSaveAndExitKeepsItsItems()
    {
        SceneManager.Register(0, BuildOldTitle);
        SceneManager.Register(1, BuildOldMain);
        // Each load of 0 or 1 runs its builder again and reassigns old or store, so those fields
        // always refer to the latest build.
        SceneManager.LoadScene(0);
        EngineLoop.Frame();
        Press("Jump");
        Assert.True(old.startPanel.activeSelf);
        old.showSlotPanel();
        // Slot 1 has no file yet, so its preview shows no badge.
        old.showConfirmPanel(1);
        Assert.False(old.imgBadge.enabled);
        old.confirmGame();
        Assert.True(old.loadingPanel.activeSelf);
        EngineLoop.Frame();
        Assert.Equal(1, SceneManager.loadedSceneIndex);

        store.setBadge(true);
        store.setVest(true);
        store.enemiesClearedRoadToStrawberry = true;
        // With time stopped, saveAndExit writes slot 1's file, restores the time scale to 1 and
        // loads scene 0 on the next frame.
        Time.timeScale = 0;
        store.saveAndExit();
        Assert.True(Saved("ppPlayerDat1.dat"));
        Assert.Equal(1, Time.timeScale);
        EngineLoop.Frame();
        Assert.Equal(0, SceneManager.loadedSceneIndex);

        Press("return");
        old.showSlotPanel();
        old.showConfirmPanel(1);
        // Slot 1's preview now reflects the saved badge and no gun, and GameControl holds maxhp 3
        // from the file.
        Assert.True(old.imgBadge.enabled && !old.imgGun.enabled && GameControl.control.maxhp == 3);
        old.confirmGame();
        EngineLoop.Frame();
        Assert.True(store.maxhp == 3 && store.enemiesClearedRoadToStrawberry); // and the next save keeps them
    }

    [Fact]
    public void OldTitlePauseStepsBackDeleteWorksSlotTwoIsFixed()
    {
        SceneManager.Register(1, BuildOldMain);
        EngineLoop.Build(BuildOldTitle);
        var control = GameControl.control;
        control.cuffs = true;
        control.maxhp = 3;
        // This save is what slot 0's preview shows below; cuffs is then reset in memory, so only a
        // load can bring it back.
        control.Save();
        control.cuffs = false;
        Press("return");
        old.showDeletePanel();
        // From the Delete panel, Pause goes to the slot panel and then to Start.
        Press("Pause");
        Assert.True(old.slotPanel.activeSelf);
        Press("Pause");
        Assert.True(old.startPanel.activeSelf && !old.slotPanel.activeSelf);

        old.showDeletePanel();
        old.showConfirmPanel(0);
        Assert.Equal("Are you sure you want to delete this file?", old.confirmText.text);
        Assert.True(old.imgCuffs.enabled && control.maxhp == 3);
        // Confirming removes ppPlayerDat0.dat and returns to the slot panel, after which slot 0
        // reads as a new game with maxhp 1.
        old.confirmGame();
        Assert.False(Saved("ppPlayerDat0.dat"));
        Assert.True(old.slotPanel.activeSelf);
        old.showConfirmPanel(0);
        Assert.Equal("Start this game?", old.confirmText.text);
        Assert.True(!old.imgCuffs.enabled && control.maxhp == 1);

        // Slot 2 has no file, yet its preview shows fixed progress: badge, jetpack, vest,
        // moldyCleared and maxhp 2, with hospitalCleared off.
        old.showConfirmPanel(2);
        Assert.True(old.imgBadge.enabled && old.imgJetPack.enabled);
        Assert.True(control.moldyCleared && control.vest && !control.hospitalCleared && control.maxhp == 2);
        // Pause here requests quit, and the slot 2 chosen before still starts afterwards.
        Press("Pause");
        Assert.True(Application.quitRequested);

        old.confirmGame();
        EngineLoop.Frame();
        // The main scene applies slot 2: the car shown at carSpawn, gun and badge on, currentGText
        // 2.
        Assert.True(store.car.activeSelf && store.gun && store.badge);
        Assert.Equal((new Vector3(5, 1, 0), 2), (store.car.transform.position, store.currentGText));
        // Taking the vest and saving raises maxhp to 3 in both the scene store and GameControl.
        store.setVest(true);
        store.saveProgress();
        Assert.Equal((3, 3), (store.maxhp, control.maxhp));
        control.cuffs = false;
        control.Save();
        control.Load(); // once saved, slot 2 reads its file
        Assert.True(!control.cuffs && control.maxhp == 3);
    }

    /// <summary>
    /// Adds a Slider under parent whose value changes call onChange, standing in for the wiring a
    /// scene would have.
    /// </summary>
    static Slider Wired(Transform parent, UnityEngine.Events.UnityAction<float> onChange)
    {
        Slider slider = Add<Slider>("Slider", parent);
        slider.onValueChanged.AddListener(onChange);
        return slider;
    }

    [Fact]
    public void SlidersSetTheVolumesAndClicksPlayTheirSounds()
    {
        TitleSettingPanel title = null;
        GameSettingsPanel game = null;
        AudioSource theme = null, fx = null, music = null;
        EngineLoop.Build(() =>
        {
            var settings = Add<Settings>("Settings");
            (settings.musicVolume, settings.fxVolume) = (0.4f, 0.6f);
            // ButtonClick later places its temporary audio object at this camera position.
            Add<CameraPosition>("Main Camera").transform.position = new Vector3(1, 2, -10);
            title = Add<TitleSettingPanel>("TitleSettings");
            title.mainTheme = theme = Add<AudioSource>("Theme");
            title.musicVolumeSlider = Wired(title.transform, title.OnMusicVolumeChange);
            title.fxVolumeSlider = Wired(title.transform, title.OnFXVolumeChange);
            game = Add<GameSettingsPanel>("GameSettings");
            game.musicVolumeSlider = Wired(game.transform, game.OnMusicVolumeChange);
            game.fxVolumeSlider = Wired(game.transform, game.OnFXVolumeChange);
            fx = Add<VolumeChangeListener>("Shot").gameObject.AddComponent<AudioSource>();
            music = Add<VolumeChangeListener>("Song").gameObject.AddComponent<AudioSource>();
            // Song now takes the music volume (0.8 below), while Shot keeps taking the fx volume
            // (0.3).
            music.GetComponent<VolumeChangeListener>().fxSound = false;
            var click = Add<ButtonClick>("Back");
            // A 0.1 second clip, which sets how long the temporary audio object lives.
            click.sound = new AudioClip("Click", 0.1f);
            var play = Add<playClickSound>("Resume");
            play.sound = new AudioClip("Play");
            play.soundPos = title.transform;
            var tick = Add<playClickSoundToggle>("MusicOn");
            tick.sound = new AudioClip("Tick");
        });
        // The first frame copies Settings into all four sliders and sets the theme to the music
        // volume 0.4.
        EngineLoop.Frame();
        Assert.Equal((0.4f, 0.6f, 0.4f, 0.6f, 0.4f), (title.musicVolumeSlider.value, title.fxVolumeSlider.value,
            game.musicVolumeSlider.value, game.fxVolumeSlider.value, theme.volume));
        title.musicVolumeSlider.value = 0.8f;
        title.fxVolumeSlider.value = 0.3f;
        // Title sliders write Settings and the theme volume at once; the listeners catch up on the
        // next frame.
        Assert.Equal((0.8f, 0.3f, 0.8f), (Settings.instance.MusicVolume, Settings.instance.fxVolume, theme.volume));
        EngineLoop.Frame();
        Assert.Equal((0.3f, 0.8f), (fx.volume, music.volume));
        game.musicVolumeSlider.value = 0.2f;
        game.fxVolumeSlider.value = 0.9f;
        Assert.Equal((0.2f, 0.9f), (Settings.instance.MusicVolume, Settings.instance.fxVolume));

        // ButtonClick plays at the camera position with the fx volume 0.9 and a pitch between 0.95
        // and 1.05.
        GameObject.Find("Back").GetComponent<Button>().onClick.Invoke();
        var a = GameObject.Find("TempAudio").GetComponent<AudioSource>();
        Assert.Equal(("Click", 0.9f, new Vector3(1, 2, -10)), (a.clip.name, a.volume, a.transform.position));
        Assert.True(a.isPlaying && a.pitch >= 0.95f && a.pitch <= 1.05f);
        // The object for the 0.1 second clip is still there after four more frames and gone after
        // the fifth.
        EngineLoop.Frames(4);
        Assert.NotNull(GameObject.Find("TempAudio"));
        EngineLoop.Frame();
        Assert.Null(GameObject.Find("TempAudio"));

        title.transform.position = new Vector3(3, 0, 0);
        // playClickSound plays its clip at soundPos, the title panel just moved to (3, 0, 0), also
        // at the fx volume.
        GameObject.Find("Resume").GetComponent<Button>().onClick.Invoke();
        a = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        Assert.Equal(("Play", 0.9f, new Vector3(3, 0, 0)), (a.clip.name, a.volume, a.transform.position));
        // Renaming the first shot lets the next Find reach the toggle's new one.
        a.gameObject.name = "Heard";
        GameObject.Find("MusicOn").GetComponent<Toggle>().onValueChanged.Invoke(false);
        a = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        // The toggle sound plays at volume 1 at (0, 0, -10), neither the fx volume 0.9 nor the
        // camera's (1, 2, -10).
        Assert.Equal(("Tick", 1f, new Vector3(0, 0, -10)), (a.clip.name, a.volume, a.transform.position));
    }

    static void AssertRect(Camera cam, float x, float y, float w, float h)
    {
        // Each rect component must match within 1e-4.
        foreach (var (want, got) in new[] { (x, cam.rect.x), (y, cam.rect.y), (w, cam.rect.width), (h, cam.rect.height) })
            Assert.InRange(got, want - 1e-4f, want + 1e-4f);
    }

    [Fact]
    public void TitleCamLetterboxesFourByThreeAndPillarboxesWide()
    {
        Camera cam = null;
        EngineLoop.Build(() => cam = Make("Main Camera", null, typeof(Camera), typeof(titleCam)).GetComponent<Camera>());
        try
        {
            (Screen.width, Screen.height) = (1024, 768);
            EngineLoop.Frame();
            // 1024x768 is 4:3; fitted to 16:9 it keeps (4/3)/(16/9) = 0.75 of the height, centred
            // with 0.125 above and below.
            AssertRect(cam, 0, 0.125f, 1, 0.75f);
            // 2560x1080: 3/4 of the width, centred, from the next Update.
            (Screen.width, Screen.height) = (2560, 1080);
            AssertRect(cam, 0, 0.125f, 1, 0.75f);
            EngineLoop.Frame();
            // 2560x1080 is about 2.37:1, so 16:9 keeps 1.778/2.370 = 0.75 of the width, centred
            // from x 0.125.
            AssertRect(cam, 0.125f, 0, 0.75f, 1);
        }
        finally { (Screen.width, Screen.height) = (1920, 1080); }
    }
}
