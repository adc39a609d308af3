using UnityEngine;

public class TriggerObject : MonoBehaviour
{
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void HashTagTrigger()
    {
        // anim is assigned only in Start, so Start must have run first.
        anim.SetTrigger("start");
    }
}
