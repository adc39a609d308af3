// Stand-in for the Unity engine (not the engine): the transform hierarchy. A parent's rotation is not applied
// to its children; world position = parent's world position + parent's world scale x local position.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent link and a child list per transform and works out world position and scale by
    /// walking up the parent chain on every read, so moving or rescaling a parent carries its
    /// children along with no stored world values.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Vector3 local;
        [NonSerialized] Vector3 scale = Vector3.one;
        [NonSerialized] Quaternion rot = Quaternion.identity;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position, worldScale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                scale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            EngineLoop.Refresh(gameObject);
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return scale;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return local;
                Vector3 p = parentTransform.position, s = parentTransform.lossyScale;
                return new Vector3(p.x + s.x * local.x, p.y + s.y * local.y, p.z + s.z * local.z);
            }
            set
            {
                if (parentTransform == null) { local = value; return; }
                Vector3 p = parentTransform.position, s = parentTransform.lossyScale;
                local = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
            }
        }

        public Vector3 localPosition { get { return local; } set { local = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Quaternion rotation { get { return rot; } set { rot = value; } }
        public Vector3 eulerAngles { get { return rot.eulerAngles; } set { rot = Quaternion.Euler(value); } }

        public Vector3 up { get { return Rotate(new Vector3(0, 1, 0)); } }
        public Vector3 right { get { return Rotate(new Vector3(1, 0, 0)); } }

        /// <summary>
        /// Only the z Euler angle is used, so up, right and Translate turn in the xy plane alone,
        /// unlike Unity, which applies the whole rotation.
        /// </summary>
        Vector3 Rotate(Vector3 v)
        {
            double a = rot.eulerAngles.z * Math.PI / 180.0;
            return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
        }

        public void Translate(Vector3 translation) { position = position + Rotate(translation); }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A child by name or by path ("a/b"), inactive ones too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.gameObject.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
