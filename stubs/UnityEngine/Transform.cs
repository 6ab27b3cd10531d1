// Stand-in for UnityEngine's Transform and RectTransform: the object hierarchy and its local/world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        protected Transform() { }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value.normalized; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = (m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value).normalized;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Matrix4x4 localToWorldMatrix
            => m_Parent == null ? Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale)
                : m_Parent.localToWorldMatrix * Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        static Vector3 Div(Vector3 a, Vector3 b)
            => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => localRotation = m_LocalRotation * Quaternion.Euler(eulers);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            for (var p = parent; p != null; p = p.m_Parent)
                if (ReferenceEquals(p, this)) { Debug.LogError("SetParent: a transform cannot be parented to its own child"); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = m_GameObject.activeInHierarchy, wasKept = root.m_GameObject.m_DontDestroy;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (parent == null && wasKept) m_GameObject.m_DontDestroy = true;
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_LocalScale = parent == null ? ws : Div(ws, parent.lossyScale);
            }
            Engine.ActiveChanged(m_GameObject, wasActive);
        }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_Children.Find(c => c.m_GameObject.m_NameRaw == part);
                if (t == null) return null;
            }
            return t;
        }
        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.m_Parent) if (ReferenceEquals(t, parent)) return true;
            return false;
        }
        /// <summary>
        /// A root always reports 0 here; Unity gives a root its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // A root is left where it is here, whereas Unity reorders it among the scene's roots.
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(System.Math.Clamp(index, 0, m_Parent.m_Children.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        /// <summary>
        /// Enumerates a copy of the child list, so children added, removed or moved during the loop
        /// do not change it; Unity's enumerator walks the live list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
    }

    /// <summary>
    /// Anchors, pivot and offsets are kept apart from the Transform's local position, so setting
    /// anchoredPosition moves nothing here, unlike in Unity. Unity's public sizeDelta and rect have
    /// no counterpart here.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchorMin, m_AnchorMax, m_AnchoredPosition, m_SizeDelta, m_Pivot = new Vector2(0.5f, 0.5f);

        RectTransform() { }

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set { var d = value - offsetMin; m_SizeDelta -= d; m_AnchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot); }
        }
        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set { var d = value - offsetMax; m_SizeDelta += d; m_AnchoredPosition += Vector2.Scale(d, m_Pivot); }
        }
    }
}
