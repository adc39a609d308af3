using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineLoop;

public class TalkTests : Scene
{
    /// <summary>A trigger zone 3 high on the ground at x.</summary>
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

    static void Ground() { Make("Ground").AddComponent<BoxCollider2D>().size = new Vector2(400, 1); }

    /// <summary>The main scene's part: camera, GameManagement, sound, the player at x 0, DialogManager
    /// with its hidden box, and the player's gun as the script paused during dialog.</summary>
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
        Ground();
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

    /// <summary>The older scenes' part: CameraMain, progressStorage, guiManager, the storages, the Canvas
    /// with the dialogue panel as child 1, and the hero "Character" at x 20. heroHealth is left
    /// disabled: its Start spawns the hero through the old level set (J32's part).</summary>
    internal static BananaControl OldWorld(bool moldyCleared = false)
    {
        Make("CameraMain", null, typeof(Camera), typeof(AudioSource));
        Make("Storage", null, typeof(progressStorage), typeof(guiManager), typeof(_characterStorage)).GetComponent<progressStorage>().moldyCleared = moldyCleared;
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
        Ground();
        return ban;
    }

    internal static void Press(string button)
    {
        Input.SetButton(button, true);
        Frame();
        Input.SetButton(button, false);
    }

    static void Walk(float dir, int frames)
    {
        Input.SetAxis("Horizontal", dir);
        Frames(frames);
        Input.SetAxis("Horizontal", 0);
        Frame();
    }

    static bool Open { get { return DialogManager.dialogManager.animator.GetBool("IsOpen"); } }

    static Dialog Says(params string[] s) { return new Dialog { dialogBoxes = Array.ConvertAll(s, x => new DialogBox { name = x, sentence = x }) }; }

    [Fact]
    public void J33_Fire1InTheZoneOpensTypesAdvancesAndCloses()
    {
        DialogTrigger chief = null;
        Build(() =>
        {
            Stage();
            chief = Box("Chief", 4, 2, typeof(DialogTrigger)).GetComponent<DialogTrigger>();
            chief.dialog = Says("Hi there", "Yo");
        });
        var face = chief.dialog.dialogBoxes[0].portrait = new Sprite("chief");
        DialogManager dm = DialogManager.dialogManager;
        Frame();
        Assert.NotNull(chief.GetComponent<DialogControls>());
        Assert.True(dm.animator.gameObject.activeSelf);
        Walk(1, 30);
        Press("Fire1");
        Assert.True(Open);
        Assert.Equal("Hi there", dm.nameText.text);
        Assert.Same(face, dm.dialogImage.sprite);
        Assert.Equal("H", dm.dialogText.text);
        Frames(3);
        Assert.Equal("Hi t", dm.dialogText.text);
        Press("Fire1");
        Assert.Equal("Yo", dm.nameText.text);
        Frames(10);
        Assert.Equal("Yo", dm.dialogText.text); // the first sentence stopped typing
        Press("Fire1");
        Assert.False(Open);
    }

    [Fact]
    public void DialogPausesListedScriptsInsideClosesOnLeavingAndWaitsOutPause()
    {
        DialogTrigger chief = null;
        GameObject player = null;
        Build(() =>
        {
            player = Stage();
            chief = Box("Chief", 0, 2, typeof(DialogTrigger)).GetComponent<DialogTrigger>();
            chief.dialog = Says();
        });
        var gun = player.GetComponentInChildren<PlayerGun>();
        Frames(2);
        Assert.False(gun.enabled);
        gun.enabled = true; // switched on elsewhere: the next physics step turns it off again
        Frame();
        Assert.False(gun.enabled);
        Press("Fire1"); // an empty dialog opens and closes at once
        Assert.False(Open);

        chief.dialog = Says("Stop");
        GameManagement.GM.Paused = true;
        Press("Fire1");
        Assert.False(Open);
        GameManagement.GM.Paused = false;
        Press("Fire1");
        Assert.True(Open);
        player.transform.position = new Vector3(-10, 1.5f, 0);
        Frame();
        Assert.False(Open);
        Assert.True(gun.enabled);
    }

    [Fact]
    public void J34_OldCharacterTalksWhileTheHeroIsInside()
    {
        textOverhead george = null;
        BananaControl hero = null;
        Build(() =>
        {
            Stage();
            hero = OldWorld();
            // The scene's DialogControls is off here so that textOverhead alone hands Fire1 on.
            GameObject go = Box("George", 24, 2, typeof(DialogTrigger), typeof(DialogControls), typeof(textOverhead));
            go.GetComponent<DialogControls>().enabled = false;
            go.GetComponent<DialogTrigger>().dialog = Says("Goons!");
            george = go.GetComponent<textOverhead>();
            george.charNum = 2;
        });
        Frame();
        Assert.Same(GameObject.Find("Canvas").transform.GetChild(1).gameObject, george.dialoguePanel);
        Assert.False(george.dialoguePanel.activeSelf);
        Assert.Same(george.dialoguePanel.transform.GetChild(0).GetComponent<Text>(), george.text);
        Assert.NotNull(george.image);
        character toon = _characterStorage.charStorage.arrChar[2];
        Assert.Same(toon.conversations[0], george.convr);

        Walk(1, 25);
        Assert.True(hero.holdFire);
        guiManager.gManager.paused = true;
        Press("Fire1");
        Assert.False(Open);
        guiManager.gManager.paused = false;
        Press("Fire1");
        Assert.True(Open);

        toon.setcurrConv(1);
        Walk(-1, 25);
        Assert.False(george.canTalk);
        Assert.False(hero.holdFire);
        Assert.False(Open);
        Assert.Same(toon.conversations[0], george.convr); // read again on the next entry only
        Walk(1, 25);
        Assert.Same(toon.conversations[1], george.convr);
        george.enabled = false;
        Assert.False(hero.holdFire);
    }

    [Fact]
    public void StoragesHoldTheCastSortedBoxesAndAssignments()
    {
        var storage = Make("Storage", null, typeof(_characterStorage), typeof(_guiTextStorage)).GetComponent<_characterStorage>();
        for (int i = 0; i < 19; i++) Assert.Equal(i, storage.arrChar[i].charNum);
        Assert.Equal("Milky Milk", storage.arrChar[7].charName);
        Assert.Equal("Mr. Rayson", storage.arrChar[18].conversations[0].textboxes[1].name);
        character dalton = storage.arrChar[10];
        dalton.setcurrConv(2);
        dalton.setcurrConv(3);
        Assert.Equal(2, dalton.currConv);
        Assert.Equal("Dalton", dalton.conversations[2].textboxes[5].name);

        var boxes = new[] { new textBox(2, 0, "", "c"), null, new textBox(0, 0, "", "a"), new textBox(1, 0, "", "b") };
        Array.Sort(boxes);
        Assert.Equal("abc", boxes[1].dialogue + boxes[2].dialogue + boxes[3].dialogue);
        Assert.Equal(0, new conversation(5, 1).CompareTo(new conversation(1, 1)));
        Assert.Equal(1, new conversation(5, 1).CompareTo(null));
        Assert.Equal("Assignment:\r\nStake out the hospital. Find the doctor.", _guiTextStorage.assigmentText[3]);
    }

    [Fact]
    public void MilkyRefillsOncePerVisitAndFire1StoresTheRespawnPoint()
    {
        milkyAI milky = null;
        BananaControl hero = null;
        GameObject level = null;
        Build(() =>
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
        Frame();
        Assert.Equal(3, health.hp);
        Assert.True(milky.speechBubble.activeSelf);
        Assert.True(hero.holdFire);
        health.hp = 1;
        Press("Fire1");
        Assert.Equal(1, health.hp); // once per visit
        Assert.Same(milky.transform, progressStorage.progress.spawnPoint);
        Assert.Equal(new Vector3(20, 2.5f, 0), progressStorage.progress.spawnVect);
        Assert.Same(level, progressStorage.progress.spawnLevel);
        Assert.Equal(8, progressStorage.progress.spawnZoom);

        Walk(-1, 25);
        Assert.Contains("sit", milky.GetComponent<Animator>().triggers);
        Assert.False(milky.speechBubble.activeSelf);
        Assert.False(hero.holdFire);
        Walk(1, 25);
        Assert.Equal(3, health.hp); // a new visit refills again
    }
}
