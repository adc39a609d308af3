using UnityEngine;

public class DestroyInSeconds : MonoBehaviour
{
    public float destroyAfterTime = 10;

    // Use this for initialization
    void Start()
    {
        // Destruction is scheduled once at Start; later changes to destroyAfterTime have no
        // effect.
        Destroy(gameObject, destroyAfterTime);
    }
}
