    using UnityEngine;

    /// <summary>
    /// Base for zone edges; levels are found from the hierarchy instead of being assigned.
    /// </summary>
    public class ZoneChange : MonoBehaviour
    {
        protected GameObject thisLevel; // level this zone change is in
        protected GameObject destLevel; // level this zone change changes to
        [SerializeField] protected Transform nextSpawnPoint;


        // Use this for initialization
        void Start()
        {
            // This object and nextSpawnPoint must each sit two levels below their level's root
            // object.
            thisLevel = transform.parent.transform.parent.gameObject;
            destLevel = nextSpawnPoint.parent.transform.parent.gameObject;
        }
    }
