/*
 * Drives the dialog code through frames and input. Helper builders make a floor, a player stage
 * with DialogManager, an older scene with storages and a hero, and trigger boxes. The tests walk
 * by holding the Horizontal axis and press Fire1. They then check the IsOpen flag, the typed text,
 * pause blocking and what each trigger stores.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineLoop;

public class TalkTests : Scene
{
	internal static T New<T>(string name, Transform parent = null, params Type[] others) where T : Component
	{
		return Make(name, parent, others).AddComponent<T>();
	}

	/// <summary>A trigger zone 3 high on the ground at x, with the other components, then T.</summary>
	internal static T Box<T>(string name, float x, float width, params Type[] others) where T : Component
	{
		var box = New<BoxCollider2D>(name, null, others);
		box.transform.position = new Vector3(x, 1.5f, 0);
		// The box is 3 tall with its centre at y 1.5, so it covers y 0 to 3; at x 4 with width 2
		// it covers x 3 to 5.
		box.size = new Vector2(width, 3);
		box.isTrigger = true;
		return box.gameObject.AddComponent<T>();
	}

	internal static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	internal static void Ground() { New<BoxCollider2D>("Ground").size = new Vector2(400, 1); }

	/// <summary>Main scene: camera, GameManagement, sound, the player at x 0, DialogManager and its box.</summary>
	internal static GameObject Stage()
	{
		var gm = New<GameManagement>("GameManagement", null, typeof(Settings), typeof(SoundManager));
		gm.cameraObj = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow));
		gm.PauseMenu = Make("PauseMenu");
		var player = New<BoxCollider2D>("Player", null, typeof(PlayerStatic), typeof(PlayerHealth), typeof(PlayerMovement), typeof(InputReader), typeof(Rigidbody2D));
		player.size = new Vector2(1, 2);
		player.tag = "Player";
		(gm.cameraObj.GetComponent<CameraFollow>().followObject = player.transform).position = new Vector3(0, 1.5f, 0);
		Ground();
		var dm = New<DialogManager>("DialogManager");
		Transform box = (dm.animator = New<Animator>("DialogBox")).transform;
		dm.dialogImage = New<Image>("Portrait", box);
		dm.nameText = New<TextMeshProUGUI>("Name", box);
		dm.dialogText = New<TextMeshProUGUI>("Sentence", box);
		dm.disableOnDialog = new MonoBehaviour[] { New<PlayerGun>("Gun", player.transform) };
		box.gameObject.SetActive(false);
		return player.gameObject;
	}

	/// <summary>Old scenes: CameraMain, the storages, guiManager, the Canvas with the dialogue panel as child 1,
	/// and the hero "Character" at x 20, whose heroHealth stays off (its Start is the respawn).</summary>
	internal static BananaControl OldWorld(bool moldyCleared = false)
	{
		Make("CameraMain", null, typeof(Camera), typeof(AudioSource));
		New<progressStorage>("Storage", null, typeof(guiManager), typeof(_characterStorage)).moldyCleared = moldyCleared;
		Transform canvas = Make("Canvas").transform;
		Make("MissionText", canvas);
		Transform panel = Make("dialoguePanel", canvas).transform;
		Make("dialogueText", panel, typeof(Text));
		Make("dialogueImage", panel, typeof(Image));
		var health = New<heroHealth>("Character", null, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D));
		Transform hero = health.transform;
		hero.tag = "Player";
		hero.position = new Vector3(20, 1.5f, 0);
		hero.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
		foreach (string part in new[] { "bananaGun", "accessories_1", "cuffs", "jetpackObj", "badge", "vest" }) Make(part, hero);
		health.badge = hero.Find("badge");
		health.vest = hero.Find("vest").gameObject;
		health.enabled = false;
		var ban = hero.gameObject.AddComponent<BananaControl>();
		ban.groundCheck = ban.groundCheck2 = hero;
		ban.JetpackInc = Make("JetpackInc", hero);
		ban.stepLeft = ban.stepRight = hero.GetComponent<AudioSource>();
		Ground();
		return ban;
	}


	/// <summary>
	/// The axis keeps its value after the frames run, which is why Walk sets it back to 0
	/// afterwards.
	/// </summary>
	internal static void Axis(string name, float value, int frames) { Input.SetAxis(name, value); Frames(frames); }

	static void Walk(float dir) { Axis("Horizontal", dir, 25); Axis("Horizontal", 0, 1); }

	/// <summary>
	/// Reads the IsOpen bool from the singleton DialogManager's animator, the flag the tests treat
	/// as the dialog being shown.
	/// </summary>
	static bool Open { get { return DialogManager.dialogManager.animator.GetBool("IsOpen"); } }

	/// <summary>
	/// Each string becomes both the name and the sentence of one box, so nameText tells which box
	/// is current.
	/// </summary>
	static Dialog Says(params string[] s) { return new Dialog { dialogBoxes = Array.ConvertAll(s, x => new DialogBox { name = x, sentence = x }) }; }

	[Fact]
	public void Fire1InTheZoneOpensTypesAdvancesAndCloses()
	{
		DialogTrigger chief = null;
		GameObject player = null;
		// The player starts at x 0 and the Chief zone covers x 3 to 5, which one Walk(1) is
		// expected to reach.
		Build(() => { player = Stage(); chief = Box<DialogTrigger>("Chief", 4, 2); });
		chief.dialog = Says("Hi there", "Yo");
		var face = chief.dialog.dialogBoxes[0].portrait = new Sprite();
		var gun = player.GetComponentInChildren<PlayerGun>();
		DialogManager dm = DialogManager.dialogManager;
		// The test never adds DialogControls itself, so one frame must give the trigger one and
		// reactivate the box that Stage hid.
		Frame(); Assert.True(chief.GetComponent<DialogControls>() && dm.animator.gameObject.activeSelf);
		// Entering the zone already disables the gun listed in disableOnDialog, before any dialog
		// opens.
		Walk(1); Assert.False(gun.enabled);
		GameManagement.GM.Paused = true; // as the pause button sets it
		Press("Fire1"); Assert.False(Open);
		GameManagement.GM.Paused = false;
		Press("Fire1"); Assert.True(Open);
		Assert.Equal("Hi there", dm.nameText.text);
		Assert.Same(face, dm.dialogImage.sprite);
		// One character is typed per frame: "H" on opening, then three more frames give the four
		// characters "Hi t".
		Assert.Equal("H", dm.dialogText.text);
		Frames(3); Assert.Equal("Hi t", dm.dialogText.text);
		Press("Fire1"); Assert.Equal("Yo", dm.nameText.text);
		Frames(10); Assert.Equal("Yo", dm.dialogText.text); // the first sentence stopped typing
		Press("Fire1"); Assert.False(Open);
		chief.dialog = Says();
		Press("Fire1"); Assert.False(Open); // an empty dialog opens and closes at once
		chief.dialog = Says("Bye");
		Press("Fire1");
		// Walking out of the zone while "Bye" is open closes it and gives the gun back.
		Walk(-1); Assert.False(Open);
		Assert.True(gun.enabled);
	}

	[Fact]
	public void OldCharactersTalkRefillAndStoreTheRespawnPoint()
	{
		textOverhead talk = null;
		milkyAI milky = null;
		BananaControl hero = null;
		Build(() =>
		{
			Stage();
			hero = OldWorld();
			// This trigger stands at x 24, four units right of the hero's start at x 20, and
			// carries its own DialogTrigger and DialogControls.
			talk = Box<textOverhead>("George", 24, 2, typeof(DialogTrigger), typeof(DialogControls));
			talk.GetComponent<DialogControls>().enabled = false; // so that textOverhead alone hands Fire1 on
			talk.charNum = 2;
			// The milkyAI zone is centred on the hero's start at x 20, so the hero is inside it
			// from the first frame.
			milky = Box<milkyAI>("Milky", 20, 2, typeof(Animator));
			milky.transform.parent = Make("levelPoliceStation").transform;
			milky.talkRange = Make("TalkRange", milky.transform, typeof(Animator));
			milky.speechBubble = Make("Bubble", milky.transform);
			milky.spawnLevel = milky.transform.parent.gameObject;
			milky.forceConv = 3;
			Get<Camera>("CameraMain").orthographicSize = 8;
		});
		talk.GetComponent<DialogTrigger>().dialog = Says("Goons!");
		heroHealth health = hero.GetComponent<heroHealth>();
		(health.maxhp, health.hp) = (3, 1);
		character[] cast = _characterStorage.charStorage.arrChar;
		Frame(); Assert.Equal(3, health.hp); // the hero starts at Milky
		// Inside that zone the bubble shows and the hero's holdFire is set.
		Assert.True(milky.speechBubble.activeSelf && hero.holdFire);
		// With forceConv 3, the convr taken is conversation 3 of cast entry 7.
		Assert.Same(cast[7].conversations[3], milky.convr);
		// MissionText is Canvas child 0, so child 1 is the dialogue panel, and the text comes from
		// the panel's child 0.
		Assert.Same(GameObject.Find("Canvas").transform.GetChild(1).gameObject, talk.dialoguePanel);
		Assert.False(talk.dialoguePanel.activeSelf);
		Assert.Same(talk.dialoguePanel.transform.GetChild(0).GetComponent<Text>(), talk.text);
		Assert.NotNull(talk.image);
		Assert.Same(cast[2].conversations[0], talk.convr);
		health.hp = 1;
		Press("Fire1"); Assert.Equal(1, health.hp); // once per visit
		// By now progressStorage holds the respawn data. That is the milkyAI transform, a point
		// one unit above its (20, 1.5) position, its parent level object and the camera size 8 set
		// in the build.
		progressStorage p = progressStorage.progress;
		Assert.Same(milky.transform, p.spawnPoint);
		Assert.Equal(new Vector3(20, 2.5f, 0), p.spawnVect);
		Assert.Same(milky.spawnLevel, p.spawnLevel);
		Assert.Equal(8, p.spawnZoom);

		// Moving on to the trigger at x 24 fires "sit" on the milkyAI animator and hides the
		// bubble, while holdFire stays on inside the new zone.
		Walk(1); Assert.Contains("sit", milky.GetComponent<Animator>().triggers);
		Assert.False(milky.speechBubble.activeSelf);
		Assert.True(hero.holdFire);
		guiManager.gManager.paused = true; // as its pauseGame sets it
		Press("Fire1"); Assert.False(Open);
		guiManager.gManager.paused = false;
		Press("Fire1"); Assert.True(Open);
		cast[2].setcurrConv(1);
		cast[2].setcurrConv(2); // out of range: ignored
		Walk(-1); Assert.False(talk.canTalk || Open);
		Assert.Equal(3, health.hp); // a new visit to Milky refills again
		Assert.Same(cast[2].conversations[0], talk.convr); // read again on the next entry only
		// Re-entering reads conversation 1, showing that setcurrConv(1) held and setcurrConv(2)
		// changed nothing.
		Walk(1); Assert.Same(cast[2].conversations[1], talk.convr);
		// Disabling the textOverhead releases holdFire even with the hero still in its zone.
		talk.enabled = false;
		Assert.False(hero.holdFire);
		for (int i = 0; i < 19; i++) Assert.Equal(i, cast[i].charNum);
		Assert.StartsWith("Who are you?", cast[6].conversations[0].textboxes[0].dialogue); // Carl greets,
		Assert.StartsWith("You must be", cast[6].conversations[1].textboxes[0].dialogue); // then talks of the fight
	}

	[Fact]
	public void BoxesSortByOrderConversationsCompareEqualAndAssignmentsAreStored()
	{
		New<_guiTextStorage>("Texts");
		// The null sorts first under the default comparer, so the three boxes end in slots 1 to 3,
		// ordered by their first argument.
		var boxes = new[] { new textBox(2, 0, "", "c"), null, new textBox(0, 0, "", "a"), new textBox(1, 0, "", "b") };
		Array.Sort(boxes);
		Assert.Equal("abc", boxes[1].dialogue + boxes[2].dialogue + boxes[3].dialogue);
		// Conversations with different first arguments but the same second compare equal, and any
		// conversation compares greater than null.
		Assert.Equal(0, new conversation(5, 1).CompareTo(new conversation(1, 1)));
		Assert.Equal(1, new conversation(5, 1).CompareTo(null));
		// Creating the storage is enough for assigmentText to be filled; entry 3 holds a CRLF line
		// break.
		Assert.Equal("Assignment:\r\nStake out the hospital. Find the doctor.", _guiTextStorage.assigmentText[3]);
	}
}
