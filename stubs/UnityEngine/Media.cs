// Stand-in for the Unity engine (not the engine): rendering, camera, audio, animation and particles keep only
// the state that was asked of them, for the host or a test to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite(string name = "sprite") { this.name = name; }
    }

    public class Material : Object
    {
        public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
    }

    public sealed class Shader : Object
    {
        static readonly List<string> ids = new List<string>();
        /// <summary>
        /// The IDs here count up from 0 in the order names are first asked for, so they stay equal
        /// between calls but do not match Unity's own values.
        /// </summary>
        public static int PropertyToID(string name)
        {
            if (!ids.Contains(name)) ids.Add(name);
            return ids.IndexOf(name);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] Material materialField;
        public Material material { get { return materialField ?? (materialField = new Material()); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public static class Screen
    {
        /// <summary>Set by the host.</summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The camera is always treated as orthographic and centred on the transform position,
            // and its rotation and viewport rect are ignored, unlike Unity.
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, p.z);
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name = "clip", float length = 1) { this.name = name; this.length = length; }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend;
        public bool loop, playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || EngineLoop.realtime - startedAt < clip.length / Math.Max(0.01f, Math.Abs(pitch))); }
        }

        public void Play() { playing = true; startedAt = EngineLoop.realtime; }
        public void Stop() { playing = false; }

        /// <summary>Plays on a temporary "One shot audio" object, removed after the clip's length.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();
        [NonSerialized] string state = "";

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0; }
        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// layerIndex is ignored, and the state is only the last name passed to Play; triggers and
        /// parameters never change it, unlike Unity's state machine.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public sealed class ParticleSystem : Component
    {
        public int playCount;
        public void Play() { playCount++; }
        public void Play(bool withChildren) { playCount++; }
    }
}
