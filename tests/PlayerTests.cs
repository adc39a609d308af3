using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player in a Main scene built as the example builds it: two levels, ground, inventory icons.</summary>
public class PlayerTests : Scene
{
    const int GroundLayer = 8;
    GameManagement gm;
    Progress progress;
    GameObject player;
    Rigidbody2D body;
    PlayerHealth health;
    Animator anim;
    GameObject[] icons;
    Level[] levels = new Level[2];
    Transform phase;

    /// <summary>Builds the scene; extra adds the test's objects (in level 0's phase) inside the same build.</summary>
    void World(Action extra = null, Action<Progress> held = null)
    {
        LayerMask.SetLayerName(GroundLayer, "Ground");
        LayerMask.SetLayerName(14, "NoCollide");
        EngineLoop.Build(() =>
        {
            Make("Settings", null, typeof(Settings));
            progress = Make("Progress", null, typeof(Progress)).GetComponent<Progress>();
            progress.inventory = Enumerable.Range(0, 5).Select(i => new Item { index = i, item = "item" + i }).ToArray();
            held?.Invoke(progress);
            GameObject cam = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow), typeof(Fader), typeof(AudioSource));
            cam.GetComponent<Fader>().screenOverlay = Make("Overlay", null, typeof(Image)).GetComponent<Image>();
            gm = Make("GameManagement", null, typeof(GameManagement), typeof(SoundManager)).GetComponent<GameManagement>();
            gm.cameraObj = cam;
            gm.PauseMenu = Make("PauseMenu", null);
            var control = Make("LevelControl", null, typeof(LevelControl)).GetComponent<LevelControl>();
            control.levels = levels;
            for (int i = 0; i < 2; i++)
            {
                GameObject level = Make("Level" + i, null), p = Make("Phase", level.transform);
                Make("Spawn", p.transform).transform.position = new Vector3(100 * i, 1.5f, 0);
                Box("Ground", p.transform, new Vector2(100 * i, -0.5f), new Vector2(60, 1), false).layer = GroundLayer;
                levels[i] = level.AddComponent<Level>();
                levels[i].phases = new[] { p };
                levels[i].camSettings = new[] { new CamSetting { camBoundry = new CamBoundry { xMin = -100, xMax = 200, yMax = 100 } } };
                levels[i].musicClips = new AudioClip[0];
            }
            phase = levels[0].phases[0].transform;
            gm.spawnPoint = phase.Find("Spawn");
            player = Make("Player", null, typeof(PlayerStatic), typeof(PlayerHealth), typeof(PlayerMovement), typeof(InputReader), typeof(IFrames),
                typeof(ItemDropper), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(SpriteFlipper), typeof(AnimationControl));
            player.tag = "Player";
            player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2.2f);
            player.AddComponent<CircleCollider2D>().offset = new Vector2(0, -1);
            player.GetComponent<DualGroundCheck>().whatIsGround = 1 << GroundLayer;
            cam.GetComponent<CameraFollow>().followObject = player.transform;
            var inventory = Make("Inventory", null, typeof(InventoryControl)).GetComponent<InventoryControl>();
            icons = inventory.inventory = Enumerable.Range(0, 5).Select(i => Make("Icon" + i, inventory.transform, typeof(Image))).ToArray();
            foreach (GameObject icon in icons) icon.SetActive(false);
            extra?.Invoke();
        });
        body = player.GetComponent<Rigidbody2D>();
        health = player.GetComponent<PlayerHealth>();
        anim = player.GetComponent<Animator>();
        EngineLoop.Frames(3);
    }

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

    /// <summary>The clips of the sounds playing now (SoundManager's "TempAudio" objects).</summary>
    static List<AudioClip> Sounds()
    {
        var found = new List<GameObject>();
        for (GameObject g; (g = GameObject.Find("TempAudio")) != null; g.name = "heard") found.Add(g);
        found.ForEach(g => g.name = "TempAudio");
        return found.Select(g => g.GetComponent<AudioSource>().clip).ToList();
    }

    static void Press(string button) { Input.SetButton(button, true); EngineLoop.Frame(); Input.SetButton(button, false); }

    void WalkUntil(float dir, Func<bool> done, int max = 300)
    {
        Input.SetAxis("Horizontal", dir);
        for (int i = 0; i < max && !done(); i++) EngineLoop.Frame();
        Input.SetAxis("Horizontal", 0);
        Assert.True(done());
    }

    float X { get { return player.transform.position.x; } }
    float Y { get { return player.transform.position.y; } }

    // ---- J13 walk and jump ----

    [Fact]
    public void J13_WalkRampsUpFlipsStopsAndAJumpLandsBackOnTheGround()
    {
        var land = new AudioClip("land", 0.5f);
        World(() => { var g = player.GetComponent<DualGroundCheck>(); g.landSound1 = land; g.landSound2 = new AudioClip("land2"); });
        Input.SetAxis("Horizontal", 1);
        EngineLoop.Frames(3);
        float v = body.velocity.x, x = X;
        EngineLoop.Frame();
        Assert.Equal(v + 0.5f, body.velocity.x, 3);
        EngineLoop.Frames(20);
        Assert.Equal(8.5f, body.velocity.x, 3);
        Assert.True(X > x + 1);
        Assert.Equal(1, anim.GetFloat("Speed"));
        Input.SetAxis("Horizontal", -1);
        EngineLoop.Frames(2);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.True(body.velocity.x < 0);
        Input.SetAxis("Horizontal", 0);
        EngineLoop.Frames(2);
        Assert.Equal(0, body.velocity.x);

        Input.SetButton("Jump", true);
        EngineLoop.Frames(10);
        Assert.True(Y > 2.5f && body.velocity.y > 0);
        Assert.False(anim.GetBool("Ground"));
        Assert.True(anim.GetFloat("VertSpeed") > 0);
        int frames = 0;
        while (!player.GetComponent<DualGroundCheck>().grounded && frames++ < 400) EngineLoop.Frame();
        EngineLoop.Frames(5);
        Assert.Equal(1.5f, Y, 2);
        Assert.True(anim.GetBool("Ground"));
        Assert.Single(Sounds(), land);
    }

    [Fact]
    public void JumpInTheAirDoesNothingAndLettingGoWhileRisingCutsTheRise()
    {
        World();
        Input.SetButton("Jump", true);
        EngineLoop.Frames(5);
        Input.SetButton("Jump", false);
        EngineLoop.Frame();
        Assert.Equal(0, body.velocity.y, 1);
        float y = Y;
        Press("Jump");
        EngineLoop.Frames(3);
        Assert.True(Y < y && body.velocity.y < 0);
    }

    [Fact]
    public void GroundCheckMarksLandingOnTheAirToGroundChange()
    {
        GroundCheck check = null;
        World(() => { check = Make("Walker", null, typeof(GroundCheck)).GetComponent<GroundCheck>(); check.whatIsGround = 1 << GroundLayer; });
        check.transform.position = new Vector3(-5, 6, 0);
        EngineLoop.Frames(2);
        Assert.False(check.grounded || check.landed);
        check.transform.position = new Vector3(-5, 1.5f, 0);
        EngineLoop.Frame();
        Assert.True(check.grounded && check.landed);
    }
}
