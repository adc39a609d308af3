using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TalkTests : Scene
{
    /// <summary>A trigger zone 3 high standing on the ground at x.</summary>
    internal static GameObject Box(string name, float x, float width, params Type[] components)
    {
        GameObject go = Make(name);
        go.transform.position = new Vector3(x, 1.5f, 0);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, 3);
        box.isTrigger = true;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>The main scene's part that talking and driving use: camera, GameManagement, sound, the
    /// player at x 0 on the ground, and DialogManager with its (hidden) box.</summary>
    internal static GameObject Stage()
    {
        var cam = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(AudioListener));
        cam.tag = "MainCamera";
        var gm = Make("GameManagement", null, typeof(GameManagement), typeof(Settings), typeof(SoundManager)).GetComponent<GameManagement>();
        gm.cameraObj = cam;
        gm.PauseMenu = Make("PauseMenu");
        GameObject player = Make("Player", null, typeof(PlayerStatic), typeof(PlayerHealth), typeof(PlayerMovement), typeof(InputReader), typeof(Rigidbody2D));
        player.tag = "Player";
        player.transform.position = new Vector3(0, 1.5f, 0);
        player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        cam.GetComponent<CameraFollow>().followObject = player.transform;
        Make("Ground").AddComponent<BoxCollider2D>().size = new Vector2(400, 1);
        var dm = Make("DialogManager", null, typeof(DialogManager)).GetComponent<DialogManager>();
        GameObject box = Make("DialogBox", null, typeof(Animator));
        dm.animator = box.GetComponent<Animator>();
        dm.dialogImage = Make("Portrait", box.transform, typeof(Image)).GetComponent<Image>();
        dm.nameText = Make("Name", box.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        dm.dialogText = Make("Sentence", box.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        dm.disableOnDialog = new MonoBehaviour[] { Make("Gun", player.transform, typeof(PlayerGun)).GetComponent<PlayerGun>() };
        box.SetActive(false);
        return player;
    }

    /// <summary>The older scenes' part: CameraMain, progressStorage, guiManager, the character and text
    /// storages, the Canvas with the old dialogue panel, and the hero "Character" at x 20.
    /// heroHealth stays disabled: its Start spawns the hero through the old level set (J32's).</summary>
    internal static BananaControl OldWorld(bool moldyCleared = false)
    {
        Make("CameraMain", null, typeof(Camera), typeof(AudioSource));
        var store = Make("Storage", null, typeof(progressStorage), typeof(guiManager), typeof(_characterStorage), typeof(_guiTextStorage));
        store.GetComponent<progressStorage>().moldyCleared = moldyCleared;
        Transform canvas = Make("Canvas").transform;
        Make("MissionText", canvas, typeof(Text));
        Transform panel = Make("dialoguePanel", canvas).transform;
        Make("dialogueText", panel, typeof(Text));
        Make("dialogueImage", panel, typeof(Image));
        GameObject hero = Make("Character", null, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource));
        hero.tag = "Player";
        hero.transform.position = new Vector3(20, 1.5f, 0);
        hero.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        foreach (string part in new[] { "bananaGun", "accessories_1", "cuffs", "jetpackObj", "badge", "vest", "feet" }) Make(part, hero.transform);
        var health = hero.AddComponent<heroHealth>();
        health.badge = hero.transform.Find("badge");
        health.vest = hero.transform.Find("vest").gameObject;
        health.enabled = false;
        var ban = hero.AddComponent<BananaControl>();
        ban.groundCheck = ban.groundCheck2 = hero.transform.Find("feet");
        ban.JetpackInc = Make("JetpackInc", hero.transform, typeof(SpriteRenderer));
        ban.jetpackInicatorLight = ban.JetpackInc.GetComponent<SpriteRenderer>();
        ban.stepLeft = ban.stepRight = hero.GetComponent<AudioSource>();
        Make("Ground").AddComponent<BoxCollider2D>().size = new Vector2(400, 1);
        return ban;
    }

    static void Press(string button)
    {
        Input.SetButton(button, true);
        EngineLoop.Frame();
        Input.SetButton(button, false);
    }

    [Fact]
    public void J33_Fire1InTheZoneOpensTypesAdvancesAndCloses()
    {
        DialogTrigger chief = null;
        var face = new Sprite("chief");
        EngineLoop.Build(() =>
        {
            Stage();
            chief = Box("Chief", 4, 2, typeof(DialogTrigger)).GetComponent<DialogTrigger>();
            chief.dialog = new Dialog { dialogBoxes = new[] { new DialogBox { name = "Chief", sentence = "Hi there", portrait = face }, new DialogBox { name = "Slim", sentence = "Yo" } } };
        });
        DialogManager dm = DialogManager.dialogManager;
        EngineLoop.Frame();
        Assert.NotNull(chief.GetComponent<DialogControls>());
        Assert.True(dm.animator.gameObject.activeSelf);

        Input.SetAxis("Horizontal", 1); // walk into the zone
        EngineLoop.Frames(30);
        Input.SetAxis("Horizontal", 0);
        EngineLoop.Frame();
        Press("Fire1");
        Assert.True(dm.animator.GetBool("IsOpen"));
        Assert.Equal("Chief", dm.nameText.text);
        Assert.Same(face, dm.dialogImage.sprite);
        Assert.Equal("H", dm.dialogText.text);
        EngineLoop.Frames(3);
        Assert.Equal("Hi t", dm.dialogText.text);

        Press("Fire1");
        Assert.Equal("Slim", dm.nameText.text);
        EngineLoop.Frames(10);
        Assert.Equal("Yo", dm.dialogText.text); // the first sentence stopped typing
        Press("Fire1");
        Assert.False(dm.animator.GetBool("IsOpen"));
    }

    [Fact]
    public void DialogPausesTheListedScriptsInsideAndClosesOnLeavingButNotWhilePaused()
    {
        DialogTrigger chief = null;
        GameObject player = null;
        EngineLoop.Build(() =>
        {
            player = Stage();
            chief = Box("Chief", 0, 2, typeof(DialogTrigger)).GetComponent<DialogTrigger>();
            chief.dialog = new Dialog { dialogBoxes = new DialogBox[0] };
        });
        DialogManager dm = DialogManager.dialogManager;
        var gun = player.GetComponentInChildren<PlayerGun>();
        EngineLoop.Frames(2);
        Assert.False(gun.enabled);
        gun.enabled = true; // enabled elsewhere: the next physics step turns it off again
        EngineLoop.Frame();
        Assert.False(gun.enabled);

        Press("Fire1"); // an empty dialog opens and closes at once
        Assert.False(dm.animator.GetBool("IsOpen"));

        chief.dialog = new Dialog { dialogBoxes = new[] { new DialogBox { sentence = "Stop" } } };
        GameManagement.GM.Paused = true; // the pause button
        Press("Fire1");
        Assert.False(dm.animator.GetBool("IsOpen"));
        GameManagement.GM.Paused = false;
        Press("Fire1");
        Assert.True(dm.animator.GetBool("IsOpen"));

        player.transform.position = new Vector3(-10, 1.5f, 0); // leaves the zone
        EngineLoop.Frame();
        Assert.False(dm.animator.GetBool("IsOpen"));
        Assert.True(gun.enabled);
    }

    [Fact]
    public void J34_OldCharacterFindsItsPanelAndTalksWhileTheHeroIsInside()
    {
        textOverhead sally = null;
        BananaControl hero = null;
        EngineLoop.Build(() =>
        {
            Stage();
            hero = OldWorld();
            // The scene's DialogControls is off here so that textOverhead alone hands Fire1 on.
            GameObject go = Box("Sally", 24, 2, typeof(DialogTrigger), typeof(DialogControls), typeof(textOverhead));
            go.GetComponent<DialogControls>().enabled = false;
            go.GetComponent<DialogTrigger>().dialog = new Dialog { dialogBoxes = new[] { new DialogBox { sentence = "Hello" } } };
            sally = go.GetComponent<textOverhead>();
            sally.charNum = 14;
        });
        EngineLoop.Frame();
        Assert.Same(GameObject.Find("Canvas").transform.GetChild(1).gameObject, sally.dialoguePanel);
        Assert.False(sally.dialoguePanel.activeSelf);
        Assert.Same(sally.dialoguePanel.transform.GetChild(0).GetComponent<Text>(), sally.text);
        Assert.NotNull(sally.image);
        Assert.Same(_characterStorage.charStorage.arrChar[14].conversations[0], sally.convr);

        Input.SetAxis("Horizontal", 1); // the hero walks up to her
        EngineLoop.Frames(25);
        Input.SetAxis("Horizontal", 0);
        EngineLoop.Frame();
        Assert.True(sally.canTalk);
        Assert.True(hero.holdFire);
        Press("Fire1");
        Assert.True(DialogManager.dialogManager.animator.GetBool("IsOpen"));

        Input.SetAxis("Horizontal", -1);
        EngineLoop.Frames(25);
        Assert.False(sally.canTalk);
        Assert.False(hero.holdFire);
        Assert.False(DialogManager.dialogManager.animator.GetBool("IsOpen"));
    }

    [Fact]
    public void OldCharacterReadsItsConversationOnEachEntryAndStaysQuietWhileGuiPaused()
    {
        textOverhead george = null, sally = null;
        BananaControl hero = null;
        EngineLoop.Build(() =>
        {
            Stage();
            hero = OldWorld();
            george = Box("George", 20, 2, typeof(DialogTrigger), typeof(DialogControls), typeof(textOverhead)).GetComponent<textOverhead>();
            george.GetComponent<DialogControls>().enabled = false;
            george.GetComponent<DialogTrigger>().dialog = new Dialog { dialogBoxes = new[] { new DialogBox { sentence = "Goons!" } } };
            george.charNum = 2;
            sally = Box("Sally", 60, 2, typeof(textOverhead)).GetComponent<textOverhead>();
            sally.charNum = 14;
            sally.forceConv = 1;
        });
        EngineLoop.Frame();
        character george2 = _characterStorage.charStorage.arrChar[2];
        Assert.Same(george2.conversations[0], george.convr);
        Assert.Same(_characterStorage.charStorage.arrChar[14].conversations[1], sally.convr);

        guiManager.gManager.paused = true;
        Press("Fire1");
        Assert.False(DialogManager.dialogManager.animator.GetBool("IsOpen"));

        george2.setcurrConv(1);
        hero.transform.position = new Vector3(40, 1.5f, 0);
        EngineLoop.Frame();
        Assert.Same(george2.conversations[0], george.convr); // read on entry only
        hero.transform.position = new Vector3(20, 1.5f, 0);
        EngineLoop.Frame();
        Assert.Same(george2.conversations[1], george.convr);
        Assert.True(hero.holdFire);

        george.enabled = false;
        Assert.False(hero.holdFire);
    }

    [Fact]
    public void StoragesHoldTheCastConversationsAndAssignmentTexts()
    {
        var storage = Make("Storage", null, typeof(_characterStorage), typeof(_guiTextStorage)).GetComponent<_characterStorage>();
        Assert.Equal(19, storage.arrChar.Length);
        for (int i = 0; i < 19; i++) Assert.Equal(i, storage.arrChar[i].charNum);
        Assert.Equal("Milky Milk", storage.arrChar[7].charName);
        Assert.Equal("Hey Slim, here's your badge. It'll help protect you out on the streets.", storage.arrChar[1].conversations[0].textboxes[1].dialogue);
        Assert.Equal("Mr. Rayson", storage.arrChar[18].conversations[0].textboxes[1].name);
        Assert.Equal(3, storage.arrChar[10].conversations.Length);

        character dalton = storage.arrChar[10];
        dalton.setcurrConv(2);
        dalton.setcurrConv(3);
        Assert.Equal(2, dalton.currConv);

        var boxes = new[] { new textBox(2, 0, "a", "c"), null, new textBox(0, 0, "a", "a"), new textBox(1, 0, "a", "b") };
        Array.Sort(boxes);
        Assert.Null(boxes[0]);
        Assert.Equal("abc", boxes[1].dialogue + boxes[2].dialogue + boxes[3].dialogue);
        conversation first = new conversation(5, 1), second = new conversation(1, 1);
        Assert.Equal(0, first.CompareTo(second));
        Assert.Equal(1, first.CompareTo(null));

        Assert.Equal("Assignment:\r\nReport to Chief Dole at the station. Pickup your equipment.", _guiTextStorage.assigmentText[0]);
        Assert.Equal("Assignment:\r\nStake out the hospital. Find the doctor.", _guiTextStorage.assigmentText[3]);
    }

    [Fact]
    public void MilkyRefillsOncePerVisitAndFire1StoresTheRespawnPoint()
    {
        milkyAI milky = null;
        BananaControl hero = null;
        GameObject level = null;
        EngineLoop.Build(() =>
        {
            hero = OldWorld();
            level = Make("levelPoliceStation");
            GameObject go = Box("Milky", 20, 2, typeof(Animator));
            go.transform.parent = level.transform;
            milky = go.AddComponent<milkyAI>();
            milky.talkRange = Make("TalkRange", go.transform, typeof(Animator));
            milky.speechBubble = Make("Bubble", go.transform);
            milky.spawnLevel = level;
            GameObject.Find("CameraMain").GetComponent<Camera>().orthographicSize = 8;
        });
        heroHealth health = hero.GetComponent<heroHealth>();
        health.maxhp = 3;
        health.hp = 1;
        EngineLoop.Frame();
        Assert.Equal(3, health.hp);
        Assert.True(milky.speechBubble.activeSelf);
        Assert.True(hero.holdFire);
        health.hp = 1;
        EngineLoop.Frame();
        Assert.Equal(1, health.hp); // once per visit

        Press("Fire1");
        Assert.Same(milky.transform, progressStorage.progress.spawnPoint);
        Assert.Equal(new Vector3(20, 2.5f, 0), progressStorage.progress.spawnVect);
        Assert.Same(level, progressStorage.progress.spawnLevel);
        Assert.Equal(8, progressStorage.progress.spawnZoom);

        hero.transform.position = new Vector3(40, 1.5f, 0);
        EngineLoop.Frame();
        Assert.Contains("sit", milky.GetComponent<Animator>().triggers);
        Assert.False(milky.speechBubble.activeSelf);
        Assert.False(hero.holdFire);
        hero.transform.position = new Vector3(20, 1.5f, 0);
        EngineLoop.Frames(2);
        Assert.Equal(3, health.hp); // a new visit refills again
    }
}
