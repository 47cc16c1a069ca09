// Stand-in for the engine's Transform and RectTransform: a parent/child tree with local position,
// rotation and scale, world values worked out through the parents. Not the engine's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void AttachChild(Transform child)
        {
            child._parent = this;
            children.Add(child);
        }

        internal void Detach()
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = null;
        }

        internal void CopyFrom(Transform other)
        {
            _parent = other._parent;
            if (_parent != null) _parent.children[_parent.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (Transform child in children) child._parent = this;
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// GetChild with an index out of range throws from the backing list here, an
        /// ArgumentOutOfRangeException, while Unity throws a UnityException saying the child is out
        /// of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>With worldPositionStays the world position, rotation and scale are kept.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;

            Detach();
            if (p != null) p.AttachChild(this);

            if (worldPositionStays)
            {
                Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
                this.position = position;
                this.rotation = rotation;
                localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
            }
            if (p != null && p.gameObject.isAsset && !gameObject.isAsset)
                Scene.MakeAsset(gameObject);
            Scene.ActivityChanged(gameObject, was);
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = _parent; t != null; t = t._parent)
                    s = Vector3.Scale(s, t.localScale);
                return s;
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            for (Transform t = this; t != null; t = t._parent)
                point = t.localRotation * Vector3.Scale(t.localScale, point) + t.localPosition;
            return point;
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            if (_parent != null) point = _parent.InverseTransformPoint(point);
            point = Quaternion.Inverse(localRotation) * (point - localPosition);
            return new Vector3(point.x / localScale.x, point.y / localScale.y, point.z / localScale.z);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.World)
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            else
                localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }
    }

    /// <summary>A UI transform: anchoredPosition is the local x/y, rect is worked out from sizeDelta.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        /// <summary>
        /// anchoredPosition is just localPosition x and y here, whatever the anchors, pivot or
        /// parent size; in Unity it is measured from the anchor reference point, so the two agree
        /// only in some layouts.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// rect ignores the anchors and the parent; in Unity the width and height are sizeDelta
        /// plus (anchorMax - anchorMin) times the parent's size, which matches this only when
        /// anchorMin equals anchorMax.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }
}
