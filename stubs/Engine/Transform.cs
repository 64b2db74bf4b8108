// Stand-in for the engine's Transform and RectTransform: the hierarchy and its real local/world math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        [SerializeField] private Vector3 _localPosition;
        [SerializeField] private Quaternion _localRotation = Quaternion.identity;
        [SerializeField] private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
                return _parent == null ? local : _parent.localToWorldMatrix * local;
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.localToWorldMatrix.inverse.MultiplyPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;

            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                _localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
            Engine.ActiveChanged(gameObject, wasActive);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return localToWorldMatrix.MultiplyPoint(point);
        }

        /// <summary>
        /// This enumerates a copy taken at the call, so a foreach that reparents children visits
        /// every one of them. In Unity, such a loop skips some.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }
    }

    // Anchors are not modelled: the rect is sizeDelta around the pivot at the centre.
    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 _sizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Vector2 offsetMin
        {
            get { return (Vector2)localPosition - _sizeDelta * 0.5f; }
            set { SetOffsets(value, offsetMax); }
        }

        public Vector2 offsetMax
        {
            get { return (Vector2)localPosition + _sizeDelta * 0.5f; }
            set { SetOffsets(offsetMin, value); }
        }

        private void SetOffsets(Vector2 pMin, Vector2 pMax)
        {
            _sizeDelta = pMax - pMin;
            Vector2 centre = (pMin + pMax) * 0.5f;
            localPosition = new Vector3(centre.x, centre.y, localPosition.z);
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            float w = _sizeDelta.x * 0.5f;
            float h = _sizeDelta.y * 0.5f;
            fourCornersArray[0] = TransformPoint(new Vector3(-w, -h, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(-w, h, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(w, h, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(w, -h, 0));
        }
    }
}
