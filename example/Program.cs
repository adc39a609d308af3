// The start: plays the engine's part for this game. It builds the Title (0) and Main (1) scenes in code, as
// the editor's scenes would hold them, and runs frames from typed input. See README.md.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Panels = TitleGui.Panels;

static class Program
{
    /// <summary>
    /// Layer numbers; the ground masks below are built as 1 &lt;&lt; GroundLayer, which is 256, so
    /// they select the Ground layer only.
    /// </summary>
    const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10;

    static void Main()
    {
        // Set first, before any scene is built, so every later use of the save path sees this
        // folder: the SAVE_DIR environment variable when present, otherwise a saves folder beside
        // the program; the setter creates the folder.
        Application.persistentDataPath = Environment.GetEnvironmentVariable("SAVE_DIR") ?? Path.Combine(AppContext.BaseDirectory, "saves");
        LayerMask.SetLayerName(GroundLayer, "Ground");
        LayerMask.SetLayerName(PlayerLayer, "Player");
        LayerMask.SetLayerName(EnemyLayer, "Enemy");
        LayerMask.SetLayerName(14, "NoCollide");
        // Scenes are registered as builder methods keyed by the Scenes values: loading Title runs
        // BuildTitle, and loading the Main index runs BuildMain.
        SceneManager.Register((int)GameManagement.Scenes.Title, BuildTitle);
        SceneManager.Register((int)GameManagement.Scenes.Main, BuildMain);
        SceneManager.LoadScene((int)GameManagement.Scenes.Title);
        EngineLoop.Frame();
        Console.WriteLine(State());

        string line;
        // The loop ends at the end of input, or once a quit has been requested, which can also
        // happen partway through a multi-frame command.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Commands are space-separated words matched in lower case; for example "right jump
            // 10" holds right, presses Jump and runs ten frames.
            string[] words = line.ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The one-shot buttons are released first because SetButton records a press only when
            // a button goes from up to held; without this, a second "jump" line would keep Jump
            // held and never register a new press.
            foreach (string b in new[] { "Jump", "Fire1", "Pause", "return" }) Input.SetButton(b, false);
            if (words.Length == 2 && words[0] == "click")
            {
                // The name is cut from the original line rather than from words, so it keeps its
                // case: "click LoadGame" looks up LoadGame even though words holds loadgame.
                // Substring(6) skips "click ", and words[0] being click ensures the trimmed line
                // starts with those letters.
                GameObject target = GameObject.Find(line.Trim().Substring(6).Trim());
                // Only an object carrying a Button counts. Its onClick listeners are invoked
                // directly rather than through the EventSystem, and the axes from the previous
                // command stay held through the single frame that follows.
                if (target != null && target.GetComponent<Button>() is Button button) button.onClick.Invoke();
                else Console.WriteLine("no button " + words[1]);
                EngineLoop.Frame();
                Console.WriteLine(State());
                continue;
            }
            // Right wins when both right and left are given. With neither, the axis is 0, and
            // SetAxis then also releases the button of the same name.
            Input.SetAxis("Horizontal", words.Contains("right") ? 1 : words.Contains("left") ? -1 : 0);
            Input.SetAxis("Vertical", words.Contains("up") ? 1 : words.Contains("down") ? -1 : 0);
            Input.SetButton("Jump", words.Contains("jump"));
            Input.SetButton("Fire1", words.Contains("fire"));
            Input.SetButton("Pause", words.Contains("pause"));
            Input.SetButton("return", words.Contains("return"));
            // The first positive number among the words is the frame count; "left 30" gives 30.
            // With no number, or only 0 or negatives, one frame runs.
            int frames = words.Select(w => int.TryParse(w, out int n) ? n : 0).FirstOrDefault(n => n > 0);
            // Buttons pressed by this command count as pressed down only in the first of these
            // frames, because the input clears presses at the end of each frame, but they stay
            // held for all of them.
            for (int i = 0; i < Math.Max(1, frames) && !Application.quitRequested; i++) EngineLoop.Frame();
            Console.WriteLine(State());
        }
    }

    /// <summary>One line of state read from the game's own objects.</summary>
    static string State()
    {
        string s = "scene=" + SceneManager.loadedSceneIndex;
        if (SceneManager.loadedSceneIndex == (int)GameManagement.Scenes.Title)
        {
            // The Title state reads the TitleGui on the object named Canvas; until that exists,
            // only the scene index is printed.
            TitleGui gui = GameObject.Find("Canvas")?.GetComponent<TitleGui>();
            if (gui == null) return s;
            // Labels that are empty strings are left out, and the rest are joined with " | ".
            var texts = gui.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != "");
            // An item is listed only when its Image is enabled and its object is active in the
            // hierarchy.
            var shown = gui.items.Where(i => i.enabled && i.gameObject.activeInHierarchy).Select(i => i.name);
            return s + " panel=" + gui.currentPanel + " text=\"" + string.Join(" | ", texts) + "\" items=[" + string.Join(",", shown) + "]";
        }
        // The main-scene fields need both GameManagement.GM and PlayerStatic.pStat; while either
        // is null, only the scene index is printed.
        if (GameManagement.GM == null || PlayerStatic.pStat == null) return s;
        DialogManager dm = DialogManager.dialogManager;
        string inventory = string.Join(" ", Progress._Progress.inventory.Where(i => i.active).Select(i => i.item));
        // The level shows "-" when currentLevel is null or destroyed, and the dialog text is
        // printed only while the dialog animator's IsOpen flag is true.
        return s + " level=" + (GameManagement.GM.currentLevel ? GameManagement.GM.currentLevel.name : "-")
            + " pos=" + PlayerStatic.pStat.transform.position + " hp=" + PlayerStatic.pStat.pHealth.hp
            + " items=[" + inventory + "] paused=" + GameManagement.GM.Paused
            + " dialog=\"" + (dm.animator.GetBool("IsOpen") ? dm.dialogText.text : "") + "\"";
    }

    /// <summary>
    /// Makes a named object, parents it only when a parent is given (otherwise it stays at the
    /// root), and adds the components in the order given.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Like Make, but the position is set in world space before the collider is added, and the
    /// extra components come after the BoxCollider2D. Because the position is in world space, a
    /// parent's position does not offset it: Arrest at (34, 1.2) sits right on the punk placed at
    /// (34, 1.2).
    /// </summary>
    static GameObject Box(string name, Transform parent, Vector2 position, Vector2 size, bool trigger, params Type[] components)
    {
        GameObject go = Make(name, parent);
        go.transform.position = position;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Makes a clickable button whose child Text shows the object's own name, so the label on
    /// screen is the same name the click command needs.
    /// </summary>
    static Button Button(Transform parent, string name, Action onClick)
    {
        Button b = Make(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        Make("Text", b.transform, typeof(Text)).GetComponent<Text>().text = name;
        // Wrapping onClick in a lambda lets any Action, including a method group such as
        // gui.ExitGame, be added as a listener.
        b.onClick.AddListener(() => onClick());
        return b;
    }

    static void BuildTitle()
    {
        Make("Settings", null, typeof(Settings));
        Make("SaveSystem", null, typeof(SaveSystem));
        var progress = Make("Progress", null, typeof(Progress)).GetComponent<Progress>();
        // An item's index is its position in this list: cuffs 0, gun 1, badge 2, jetpack 3, vest
        // 4. Index 1 is matched to the Gun object in BuildMain and used by the pickup there.
        string[] items = { "cuffs", "gun", "badge", "jetpack", "vest" };
        progress.inventory = items.Select((n, i) => new Item { index = i, item = n }).ToArray();
        progress.checkpoints = new[] { "construction", "moldy", "chimera" }.Select(n => new CheckPoint { checkpoint = n }).ToArray();
        GameObject es = Make("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));

        GameObject canvas = Make("Canvas", null);
        var gui = canvas.AddComponent<TitleGui>();
        gui.es = es;
        gui.currentPanel = Panels.Title;
        // Makes one child per Panels name. Enum.GetNames returns the names ordered by value, so
        // panels[(int)Panels.X] is the panel named X as long as the values run 0, 1, 2 and so on.
        gui.panels = Enum.GetNames(typeof(Panels)).Select(n => Make(n, canvas.transform)).ToArray();
        // Indexed by panel value; this method fills only the Start, Saves, Delete and Confirm
        // entries and leaves the rest null.
        gui.buttons = new GameObject[7];
        Transform start = gui.panels[(int)Panels.Start].transform, saves = gui.panels[(int)Panels.Saves].transform, delete = gui.panels[(int)Panels.Delete].transform;
        gui.buttons[(int)Panels.Start] = Button(start, "LoadGame", () => gui.ShowPanel((int)Panels.Saves)).gameObject;
        Button(start, "DeleteGame", () => gui.ShowPanel((int)Panels.Delete));
        Button(start, "SettingsButton", () => gui.ShowPanel((int)Panels.Settings));
        Button(start, "Quit", gui.ExitGame);
        var slots = saves.gameObject.AddComponent<SlotPanel>();
        slots.slotNames = new[] { "Apple", "Banana", "Cherry" };
        slots.slotText = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // A fresh copy for each pass: otherwise the lambdas would all share i and see 3 after
            // the loop, so every slot button would pass slot 3.
            int slot = i;
            Button load = Button(saves, "Slot" + i, () => gui.ConfirmLoadSelection(slot));
            // This is the slot button's label Text, which starts as "Slot0", "Slot1" or "Slot2".
            slots.slotText[i] = load.GetComponentInChildren<Text>();
            Button remove = Button(delete, "DeleteSlot" + i, () => gui.ConfirmDeleteSelection(slot));
            // The first load and delete buttons are stored as the entries for those panels in
            // gui.buttons.
            if (i == 0) { gui.buttons[(int)Panels.Saves] = load.gameObject; gui.buttons[(int)Panels.Delete] = remove.gameObject; }
        }
        Transform confirm = gui.panels[(int)Panels.Confirm].transform;
        gui.confirmText = Make("ConfirmText", confirm, typeof(Text)).GetComponent<Text>();
        // One Image per item name under the confirm panel, in inventory order, so items[i] belongs
        // to inventory entry i.
        gui.items = items.Select(n => Make(n, confirm, typeof(Image)).GetComponent<Image>()).ToArray();
        gui.buttons[(int)Panels.Confirm] = Button(confirm, "Yes", gui.ConfirmGame).gameObject;
        // gui.delete is read when No is clicked, not when the button is built, so No returns to
        // the Delete panel while gui.delete is true and to Saves otherwise.
        Button(confirm, "No", () => gui.ShowPanel((int)(gui.delete ? Panels.Delete : Panels.Saves)));
        Make("TitleText", gui.panels[(int)Panels.Title].transform, typeof(Text)).GetComponent<Text>().text = "Press return";
    }

    static void BuildMain()
    {
        Make("EventSystem", null, typeof(EventSystem), typeof(StandaloneInputModule));
        GameObject canvas = Make("Canvas", null);
        GameObject pauseMenu = Make("PauseMenu", canvas.transform);
        GameObject settingsMenu = Make("SettingsMenu", canvas.transform, typeof(GameSettingsPanel));
        var overlay = Make("Overlay", canvas.transform, typeof(Image)).GetComponent<Image>();

        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource), typeof(AudioListener));
        // MainCamera is the tag that Unity's Camera.main looks for.
        camera.tag = "MainCamera";
        camera.GetComponent<Fader>().screenOverlay = overlay;
        var follow = camera.GetComponent<CameraFollow>();
        follow.dampTime = 0.1f;

        GameObject management = Make("GameManagement", null, typeof(GameManagement), typeof(GUIManager), typeof(SoundManager), typeof(AudioSource));
        var gm = management.GetComponent<GameManagement>();
        gm.PauseMenu = pauseMenu;
        gm.settingsMenu = settingsMenu;
        gm.cameraObj = camera;
        var gui = management.GetComponent<GUIManager>();
        // Music goes through the AudioSource on the management object itself.
        management.GetComponent<SoundManager>().musicSource = management.GetComponent<AudioSource>();
        gui.resumeButton = Button(pauseMenu.transform, "Resume", () => gm.SetPause(false));
        Button(pauseMenu.transform, "PauseSettings", () => gm.SetSetttingMenu(true));
        Button(pauseMenu.transform, "SaveAndExit", gui.SaveAndExit);
        Button(settingsMenu.transform, "Back", () => gm.SetSetttingMenu(false));
        var settingsPanel = settingsMenu.GetComponent<GameSettingsPanel>();
        settingsPanel.fxVolumeSlider = Make("FxSlider", settingsMenu.transform, typeof(Slider)).GetComponent<Slider>();
        settingsPanel.musicVolumeSlider = Make("MusicSlider", settingsMenu.transform, typeof(Slider)).GetComponent<Slider>();
        settingsPanel.fxVolumeSlider.onValueChanged.AddListener(settingsPanel.OnFXVolumeChange);
        settingsPanel.musicVolumeSlider.onValueChanged.AddListener(settingsPanel.OnMusicVolumeChange);
        // Both menus get their buttons and sliders while still active and are switched off only
        // afterwards, so they start hidden.
        pauseMenu.SetActive(false);
        settingsMenu.SetActive(false);

        var dm = Make("DialogManager", canvas.transform, typeof(DialogManager)).GetComponent<DialogManager>();
        GameObject dialogBox = Make("DialogBox", canvas.transform, typeof(Animator));
        dm.animator = dialogBox.GetComponent<Animator>();
        dm.dialogImage = Make("Portrait", dialogBox.transform, typeof(Image)).GetComponent<Image>();
        dm.nameText = Make("Name", dialogBox.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        dm.dialogText = Make("Sentence", dialogBox.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        // The dialog box starts inactive; State reads IsOpen from its Animator.
        dialogBox.SetActive(false);

        // Two levels far apart, each with one phase holding its ground and spawn point.
        var levelControl = Make("LevelControl", null, typeof(LevelControl)).GetComponent<LevelControl>();
        var spawns = new Transform[2];
        levelControl.levels = new Level[2];
        // Level i sits at x = 100 i. Its ground is 60 wide and centred on 100 i + 10, so it spans
        // 100 i − 20 to 100 i + 40, the same x range as the camera bounds, with its top at y = 0.
        // For level 2 that is x 80 to 140, with the spawn at (100, 1.6).
        for (int i = 0; i < 2; i++)
        {
            GameObject level = Make("Level" + (i + 1), null);
            level.transform.position = new Vector3(100 * i, 0, 0);
            GameObject phase = Make("Phase", level.transform);
            spawns[i] = Make("Spawn", phase.transform).transform;
            // At y = 1.6, the player's lowest point (the foot circle at offset −1 with radius 0.5)
            // is at 0.1, just above the ground top at 0.
            spawns[i].position = new Vector3(100 * i, 1.6f, 0);
            Box("Ground", phase.transform, new Vector2(100 * i + 10, -0.5f), new Vector2(60, 1), false).layer = GroundLayer;
            var l = level.AddComponent<Level>();
            l.phases = new[] { phase };
            l.camSettings = new[] { new CamSetting { depth = -10, camBoundry = new CamBoundry { xMin = 100 * i - 20, xMax = 100 * i + 40, yMin = 0, yMax = 20 } } };
            l.musicClips = new[] { new AudioClip("Theme" + (i + 1), 90) };
            levelControl.levels[i] = l;
        }
        gm.spawnPoint = spawns[0];
        // spawns[0].parent is the Phase object of the first level, so the door is placed under
        // that Phase.
        Transform level1 = spawns[0].parent;
        // A trigger at x = 22 whose spawnPoint is the second level's spawn at (100, 1.6).
        var door = Box("Door", level1, new Vector2(22, 1.5f), new Vector2(2, 3), true, typeof(Doorway)).GetComponent<Doorway>();
        door.spawnPoint = spawns[1];
        door.doorSound = new AudioClip("Door");

        // The player.
        GameObject player = Make("Player", null, typeof(PlayerStatic), typeof(PlayerHealth), typeof(InputReader), typeof(PlayerMovement),
            typeof(IFrames), typeof(ItemDropper), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(SpriteFlipper));
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2.2f);
        var feet = player.AddComponent<CircleCollider2D>();
        feet.offset = new Vector2(0, -1);
        feet.radius = 0.5f;
        // 1 << 8 = 256, so only colliders on the Ground layer count as ground.
        player.GetComponent<DualGroundCheck>().whatIsGround = 1 << GroundLayer;
        follow.followObject = player.transform;
        // The gun sits 0.8 ahead of and 0.2 above the player's origin, as a child, so it moves
        // with the player.
        GameObject gun = Make("Gun", player.transform, typeof(ParticleSystem), typeof(PlayerGun));
        gun.transform.localPosition = new Vector3(0.8f, 0.2f, 0);
        GameObject impact = Make("Impact", null, typeof(SpriteRenderer), typeof(Impact));
        impact.GetComponent<Impact>().impactClips = new[] { new AudioClip("Splat", 0.3f) };
        impact.KeepOutOfScene();
        GameObject bullet = Make("Bullet", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Projectile));
        bullet.tag = "projectile";
        bullet.GetComponent<CircleCollider2D>().radius = 0.2f;
        // The impact and bullet objects are handed on by reference: the bullet holds the impact,
        // and the gun holds the bullet.
        bullet.GetComponent<Projectile>().impact = impact;
        Make("Sprite", bullet.transform, typeof(SpriteRenderer));
        bullet.KeepOutOfScene();
        gun.GetComponent<PlayerGun>().bullets = bullet;

        // The entries are what the player carries, shown once picked up; entry 1 is the gun itself.
        GameObject inventory = Make("Inventory", canvas.transform, typeof(InventoryControl));
        // BuildMain creates no Progress, so these entries follow the inventory of the Progress
        // built in BuildTitle. Entry 1 is the existing Gun, every other entry is a new sprite
        // child of the player named after its item, and all of them start inactive.
        inventory.GetComponent<InventoryControl>().inventory = Progress._Progress.inventory
            .Select(i => { GameObject entry = i.index == 1 ? gun : Make(i.item, player.transform, typeof(SpriteRenderer)); entry.SetActive(false); return entry; }).ToArray();

        // What stands in the first level, left to right.
        Transform phase1 = level1.GetChild(0);
        // Left to right in world x: the spikes at −8, the pickup at 4, MilkBot at 8, the Chief at
        // 13, the door at 22 and the punk at 34, with the player spawning at 0.
        Box("Spikes", phase1, new Vector2(-8, 0.5f), new Vector2(2, 1), true, typeof(DamageCollider));
        // itemIndex 1 is the gun's inventory index.
        Box("Pickup", phase1, new Vector2(4, 1.5f), new Vector2(1, 1), true, typeof(Pickup)).GetComponent<Pickup>().itemIndex = 1;
        var milkBot = Box("MilkBot", phase1, new Vector2(8, 1.5f), new Vector2(2, 3), true, typeof(Animator), typeof(MilkBot)).GetComponent<MilkBot>();
        milkBot.refillClip = new AudioClip("Refill");
        milkBot.saveClip = new AudioClip("Saved");
        var chief = Box("Chief", phase1, new Vector2(13, 1.5f), new Vector2(3, 3), true, typeof(DialogTrigger)).GetComponent<DialogTrigger>();
        chief.dialog = new Dialog
        {
            dialogBoxes = new[]
            {
                new DialogBox { name = "Chief", sentence = "Find the strawberries." },
                new DialogBox { name = "Chief", sentence = "Take your cuffs." },
            }
        };
        dm.disableOnDialog = new MonoBehaviour[] { gun.GetComponent<PlayerGun>() };

        GameObject punk = Box("StrawberryPunk", phase1, new Vector2(34, 1.2f), new Vector2(1, 2), false,
            typeof(Rigidbody2D), typeof(Animator), typeof(GroundCheck), typeof(StrawberryPunk), typeof(AIMover), typeof(DetectProjectile), typeof(EnemyAnimationControl));
        punk.layer = EnemyLayer;
        var enemy = punk.GetComponent<StrawberryPunk>();
        enemy.stunnable = enemy.arrestable = true;
        punk.GetComponent<AIMover>().moveSpeed = 1;
        // The same ground mask as the player's, 256.
        punk.GetComponent<GroundCheck>().whatIsGround = 1 << GroundLayer;
        // 0.6 is 0.1 more than half the punk's width of 1.
        punk.GetComponent<GroundCheck>().xOffset = 0.6f;
        // The trigger is 1.4 wide against the punk's 1, so it reaches 0.2 past each side, at the
        // punk's world position.
        Box("Arrest", punk.transform, new Vector2(34, 1.2f), new Vector2(1.4f, 2), true, typeof(Arrest));
    }
}
