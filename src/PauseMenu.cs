/*
 * Declares a PauseMenu component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {
}
