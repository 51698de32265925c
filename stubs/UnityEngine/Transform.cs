// Stand-in for Unity's engine (UnityEngine.Transform), not the engine rebuilt: parenting and plain position/rotation/scale values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        /// <summary>World position from the parents' positions and scales; rotations are left out.</summary>
        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            set => localPosition = parentTransform is null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale);
        }

        // A zero scale (hidden object) keeps the local value at 0 instead of dividing by zero.
        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>Moves this object under <paramref name="parent"/> as its last child; activation follows the new parent.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            var pos = position;
            var scale = lossyScale;
            SetParentSilently(parent);
            if (worldPositionStays)
            {
                position = pos;
                localScale = parent is null ? scale : Divide(scale, parent.lossyScale);
            }
            bool active = gameObject.activeInHierarchy;
            if (active && !wasActive) Lifecycle.Activate(gameObject);
            else if (!active && wasActive) Lifecycle.Deactivate(gameObject);
        }

        internal void SetParentSilently(Transform parent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
        }

        /// <summary>The last sibling draws over its siblings.</summary>
        public void SetAsLastSibling()
        {
            if (parentTransform is null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        internal virtual void CopyValuesTo(Transform target)
        {
            target.localPosition = localPosition;
            target.localEulerAngles = localEulerAngles;
            target.localScale = localScale;
        }

        /// <summary>Hands parent and children over to <paramref name="other"/> (a RectTransform replacing this Transform).</summary>
        internal void ReplaceWith(Transform other)
        {
            other.parentTransform = parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            other.children = children;
            foreach (var child in children) child.parentTransform = other;
            children = new List<Transform>();
            parentTransform = null;
        }
    }
}
