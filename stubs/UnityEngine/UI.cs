// Stand-in for the Unity engine and its packages (not the engine): UI, events, the event system, scene loading
// and the namespaces the scripts only name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Gives the scripts UI components as plain fields, events that call a snapshot of their
    /// listeners, a static current event system, and a scene manager that clears root objects not
    /// marked to keep and then runs the builder registered for the scene index once LoadPending is
    /// called.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    /// <summary>
    /// This Toggle has no isOn, so onValueChanged fires only when invoked directly, unlike Unity,
    /// where setting isOn invokes it.
    /// </summary>
    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        float current;

        /// <summary>A change invokes onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() { current = this; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { currentSelectedGameObject = selected; }
    }

    public class StandaloneInputModule : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int pending = -1;

        /// <summary>Host side: the index of the scene loaded last.</summary>
        public static int loadedSceneIndex { get; private set; } = -1;

        /// <summary>Host side: registers the builder of a scene index.</summary>
        public static void Register(int sceneBuildIndex, Action build) { builders[sceneBuildIndex] = build; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject go in EngineLoop.objects.ToArray())
                if (go.transform.parent == null && !go.keep) EngineLoop.DestroyNow(go);
            loadedSceneIndex = index;
            EngineLoop.Build(builders[index]);
        }
    }
}

namespace UnityEngine.Tilemaps
{
    static class TilemapsNamespaceAnchor { }
}

namespace UnityStandardAssets._2D
{
    static class StandardAssets2DNamespaceAnchor { }
}

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
