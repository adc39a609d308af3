/*
 * Lets the player talk to a character. Entering this trigger as Player or Car enables talking and
 * sets the hero's holdFire. Fire1 then starts this object's DialogTrigger unless the game is
 * paused. Leaving closes any open dialog and clears holdFire. The conversation comes from the
 * character at charNum, either its current one or the fixed index forceConv.
 */
using UnityEngine;
using UnityEngine.UI;

public class textOverhead : MonoBehaviour {


    [HideInInspector]
    public int i;
    [HideInInspector]
    public bool canTalk;
    [HideInInspector]
    public character toon;
    [HideInInspector]
    public conversation convr;

    public int charNum;
    public int forceConv;

    public BananaControl heroControl;
    public GameObject dialoguePanel;
    public GameObject dialogueText;
    public Text text;
    public GameObject dialogueImage;
    public Image image;

    private DialogTrigger diaTrig;

    void Awake()
    {
        try
        {
            if (heroControl == null)
            {
                // Falls back to the object named Character; a failed lookup is caught and logged
                // with this object's tag.
                heroControl = GameObject.Find("Character").GetComponent<BananaControl>();
            }
        }
        catch(System.Exception e)
        {
            Debug.Log(gameObject.tag + " : " + e.Message);
        }

    }

    // Use this for initialization
    void Start ()
    {
        diaTrig = gameObject.GetComponent<DialogTrigger>();
        // The panel is the second child of the object named Canvas.
        dialoguePanel = GameObject.Find("Canvas").transform.GetChild(1).gameObject;

        init();

        toon = _characterStorage.charStorage.arrChar[charNum];
        if (forceConv == 0)
        {
            // forceConv 0 means no override, so conversation 0 can't be forced.
            convr = toon.conversations[toon.currConv];
        }
        else
        {
            convr = toon.conversations[forceConv];
        }

	}

    void OnDisable()
    {
        heroControl.holdFire = false;
    }

    void init()
    {
        // GameObject.Find only finds active objects, so the panel is shown while its children are
        // looked up and then hidden again.
        dialoguePanel.SetActive(true);
        dialogueText = GameObject.Find("/Canvas/dialoguePanel/dialogueText");

        text = dialogueText.GetComponent<UnityEngine.UI.Text>();

        dialogueImage = GameObject.Find("/Canvas/dialoguePanel/dialogueImage");
        image = dialogueImage.GetComponent<Image>();

        dialoguePanel.SetActive(false);
    }

    void Update()
    {
        if(Input.GetButtonDown("Fire1") && canTalk == true && guiManager.gManager.paused == false)
        {
            if(diaTrig != null)
            {
                diaTrig.TriggerDialogue();
            }
        }

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // The conversation is picked again on every entry, by any collider, so a change to the
        // character's currConv since Start takes effect.
        if (forceConv == 0)
        {
            convr = toon.conversations[toon.currConv];
        }
        else
        {
            convr = toon.conversations[forceConv];
        }
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Car")
        {
            canTalk = true;
            heroControl.holdFire = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Car")
        {
            resestTextBox();
            canTalk = false;
            heroControl.holdFire = false;
        }
    }

    public void resestTextBox()
    {
        DialogManager.dialogManager.animator.gameObject.SetActive(true);
        if(DialogManager.dialogManager.animator.GetBool("IsOpen") == true)
        {
            DialogManager.dialogManager.EndDialog();
        }
        dialoguePanel.SetActive(false);
        i = 0;
    }
}
