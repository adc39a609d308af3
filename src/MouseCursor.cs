using UnityEngine;
 
/// <summary>
/// Replaces the hidden system cursor with this object, kept at the mouse's world position.
/// </summary>
public class MouseCursor : MonoBehaviour {
     void Start () {
         Cursor.visible = false;
     }
     // Update is called once per frame
     void Update () {
         Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
         transform.position = mousePos;
     }
}
