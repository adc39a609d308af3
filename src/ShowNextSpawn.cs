using UnityEngine;

public class ShowNextSpawn : MonoBehaviour {

    public SpawnDropper sDropper;
    public SpriteRenderer sprite;

	// Update is called once per frame
	void Update () {
        // Copied every frame so the preview follows whatever the dropper is showing.
        sprite.sprite = sDropper.sprite.sprite;
    }
}
