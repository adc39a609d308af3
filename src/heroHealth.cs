/*
 * Tracks the hero's hit points, hurt grace window, death and respawn, and mirrors max hp and owned
 * items into progressStorage.progress. takeDamage knocks the hero back, fades the sprite and
 * lowers hp; Update ends the grace window and calls killHero at zero hp. killHero hides and
 * disables the hero and starts RespawnHero, which after 2.5 seconds runs setupSpawn, refills life
 * and restores control. Start takes the same spawn path once through SpawnHero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class heroHealth : MonoBehaviour
{
    /// <summary>
    /// Time of the last accepted hit or stopDamage. Because it starts at 0, hits during the first
    /// graceTime seconds of play are ignored.
    /// </summary>
    private float lastHitTime;
    public float graceTime = 2.00f;
    public int hp = 3;
    public int maxhp = 1;

    [HideInInspector]
    public bool hurt;
    [HideInInspector]
    public bool dead;
    private Color fullAlpha = new Color(1f, 1f, 1f, 1f);
    private Color emptyAlpha = new Color(1f, 1f, 1f, .6f);

    public Transform badge;
    public Animator badge2;
    public GameObject vest;
    Transform cuffs;
    public AudioClip[] hurtClips;

    void Awake()
    {
        cuffs = transform.Find("cuffs");
        // Needs progressStorage.progress to be assigned already; the badge and vest visuals follow
        // the owned flags.
        maxhp = progressStorage.progress.maxhp;
        badge.gameObject.SetActive(progressStorage.progress.badge);
        vest.SetActive(progressStorage.progress.vest);
    }

    // Use this for initialization
    void Start ()
    {
        // The respawn point sits one unit above the spawn marker, and the marker's grandparent is
        // taken as its level, so markers must sit two levels under their level root.
        progressStorage.progress.spawnVect = progressStorage.progress.spawnPoint.position + Vector3.up;
        progressStorage.progress.spawnLevel = progressStorage.progress.spawnPoint.parent.parent.gameObject;

        Debug.Log("start HH.");

        StartCoroutine(SpawnHero());
    }
    
    public void gotBadge()
    {
        progressStorage.progress.setBadge(true);
        maxhp += 1;
        hp = maxhp;
        progressStorage.progress.maxhp = maxhp;

        badge.gameObject.SetActive(true);
    }
    
    public void gotVest()
    {
        progressStorage.progress.setVest(true);
        maxhp += 1;
        hp = maxhp;
        progressStorage.progress.maxhp = maxhp;

        vest.gameObject.SetActive(true);
    }
    
    public void refillLife()
    {
        hp = maxhp;
        if (progressStorage.progress.badge)
            badge.gameObject.SetActive(true);
        if (progressStorage.progress.vest)
            vest.SetActive(true);
    }

    public void takeDamage(Transform enemy)
    {
        if(Time.time > lastHitTime + graceTime && !dead) //can you get hit, were you not recently
        {
            hurt = true;

            Vector3 hitVect;
            if (hurtClips.Length != 0)
            {
                int clipIndex = UnityEngine.Random.Range(0, hurtClips.Length);
                AudioSource.PlayClipAtPoint(hurtClips[clipIndex], transform.position);
            }
            // Knockback runs from the enemy to the hero, with an upward lift when grounded. For a
            // hero at (2,0) and an enemy at (0,0), that is (2,5) in the plane, times 60, giving a
            // force of (120,300).
            if (BananaControl.banControl.grounded)
                hitVect = transform.position - enemy.position + Vector3.back * 60f + Vector3.up * 5f;
            else
                hitVect = transform.position - enemy.position + Vector3.back * 10f;


            GetComponent<Rigidbody2D>().AddForce(hitVect * 60f);
            lastHitTime = Time.time;

            GetComponent<ParticleSystem>().Play(false);
            // The visuals follow the new hp: at 2 the vest hides, and at 1 the badge hides and, if
            // it is owned, plays its fall animation. Reaching 0 is left to Update.
            hp -= 1;

            if (hp == 1)
            {
                badge.gameObject.SetActive(false);
                if (progressStorage.progress.badge)
                    badge2.SetTrigger("badgeFall");
            }

            if(hp == 2)
            {
                vest.SetActive(false);
            }


            fadeHero();
        }
    }
	// Update is called once per frame
	void Update ()
    {
        if (hp > maxhp)
            hp = maxhp;
        
        if(hp <= 0 && !dead)
        {
            killHero();
        }

        // hurt stays true until this point, and hurtOnCollide checks it to skip repeat contact
        // damage.
        if(hurt && Time.time > lastHitTime + graceTime)
        {
            hurt = false;
            gameObject.GetComponent<SpriteRenderer>().color = fullAlpha;
        }
        
    }

    public void stopDamage()
    {
        hurt = true;
        lastHitTime = Time.time;

        fadeHero();
    }

    void fadeHero()
    {
        gameObject.GetComponent<SpriteRenderer>().color = emptyAlpha;
    }

    /// <summary>
    /// Runs at zero hp and is also called by Remover. The dead flag stops Update from starting a
    /// second respawn while one is pending.
    /// </summary>
    public void killHero()
    {
        dead = true;

        BananaControl.banControl.gunOut = false;

        foreach (SpriteRenderer spr in GetComponentsInChildren<SpriteRenderer>())
        {
            spr.enabled = false;
        }
        gameObject.GetComponent<BananaControl>().enabled = false;
        cuffs.gameObject.SetActive(false);
        gameObject.GetComponent<Animator>().enabled = false;

        StartCoroutine(RespawnHero());
    }


    /// <summary>
    /// Activates the spawn level before anything moves there. Camera bounds and depth come from
    /// that level's first camSettings entry, found through levelMap by the level object's name.
    /// </summary>
    void setupSpawn()
    {

        // Camera stuff
        progressStorage.progress.spawnLevel.SetActive(true);

        cameraStorage.camStor.camFollow.SetPosition(progressStorage.progress.spawnVect);
        cameraStorage.camStor.camFollow.SetCameraBounds(LevelControl.instance.levels[cameraStorage.camStor.levelMap[progressStorage.progress.spawnLevel.name]]
            .camSettings[0].camBoundry);
        cameraStorage.camStor.camFollow.SetDepth(LevelControl.instance.levels[
            cameraStorage.camStor.levelMap[progressStorage.progress.spawnLevel.name]].camSettings[
            0].depth);

        gameObject.transform.position = progressStorage.progress.spawnVect;
        
    }


    /// <summary>
    /// Initial spawn: the same setup as RespawnHero, without the wait and without re-enabling
    /// sprites, animation and control.
    /// </summary>
    IEnumerator SpawnHero() {
        Debug.Log("Here");
        setupSpawn();

        refillLife();

        dead = false;

        if (progressStorage.progress.cuffs)
        {
            BananaControl.banControl.turnOnCuffs();
        }
        else
        {
            BananaControl.banControl.hideCuffs();
        }

        BananaControl.banControl.gunOut = progressStorage.progress.gun;

        // Setup has already activated the spawn level, so the old level is switched off only when
        // it differs; currentLevel then points at the spawn level.
        if (progressStorage.progress.currentLevel != progressStorage.progress.spawnLevel)
        {
            progressStorage.progress.currentLevel.SetActive(false);
            progressStorage.progress.currentLevel = progressStorage.progress.spawnLevel;
        }


        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Waits 2.5 seconds in total; control is re-enabled last, after position, velocity, sprites,
    /// items and level are restored.
    /// </summary>
    IEnumerator RespawnHero() {
        yield return new WaitForSeconds(2f);

        yield return new WaitForSeconds(0.5f);

        setupSpawn();

        refillLife();

        dead = false;

        this.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        foreach (SpriteRenderer spr in GetComponentsInChildren<SpriteRenderer>())
        {
            spr.enabled = true;
        }


        if (progressStorage.progress.cuffs)
        {
            BananaControl.banControl.turnOnCuffs();
        } else
        {
            BananaControl.banControl.hideCuffs();
        }

        BananaControl.banControl.gunOut = progressStorage.progress.gun; ;



        this.gameObject.GetComponent<Animator>().enabled = true;

        if (progressStorage.progress.currentLevel != progressStorage.progress.spawnLevel)
        {
            progressStorage.progress.currentLevel.SetActive(false);
            progressStorage.progress.currentLevel = progressStorage.progress.spawnLevel;
        }

        this.gameObject.GetComponent<BananaControl>().enabled = true;
    }
}//heroHealth
