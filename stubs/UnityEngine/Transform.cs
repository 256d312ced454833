// Stand-in for Unity's Transform and RectTransform: the parent and child hierarchy with local and
// world position, rotation and scale. Every GameObject here carries a RectTransform.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children_ = new List<Transform>();
        private Transform parent_;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parent_; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parent_ != null) t = t.parent_;
                return t;
            }
        }

        public int childCount { get { return children_.Count; } }

        public Vector3 lossyScale
        {
            get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
            set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
            set { localRotation = parent_ == null ? value : parent_.rotation.Inverse() * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 s = lossyScale;
                return new Matrix4x4 { origin_ = position, rotation_ = rotation.Inverse(), scale_ = new Vector3(1f / s.x, 1f / s.y, 1f / s.z) };
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return rotation * Vector3.Scale(lossyScale, point) + position;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return worldToLocalMatrix.MultiplyPoint(point);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parent_) return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (parent_ != null) parent_.children_.Remove(this);
            parent_ = newParent;
            if (parent_ != null) parent_.children_.Add(this);
            // Only position and rotation are kept in this stub; Unity also keeps the world scale
            // by changing localScale.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive && !gameObject.destroyed_) Host.ActiveChanged(gameObject, isActive);
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children_.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public Transform GetChild(int index)
        {
            return children_[index];
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(parent_ == null ? 0 : parent_.children_.Count - 1);
        }

        public void SetSiblingIndex(int index)
        {
            if (parent_ == null) return;
            parent_.children_.Remove(this);
            parent_.children_.Insert(Mathf.Clamp(index, 0, parent_.children_.Count), this);
        }

        /// <summary>
        /// Walks a copy of the child list, so children moved during the loop are still visited;
        /// Unity walks the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children_.ToList().GetEnumerator();
        }

        internal void CopyFrom(Transform source)
        {
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
            if (source is RectTransform from && this is RectTransform to)
            {
                to.anchoredPosition = from.anchoredPosition;
                to.sizeDelta = from.sizeDelta;
                to.offsetMax = from.offsetMax;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            // Maps straight onto localPosition with no anchors or pivot; in Unity the position is
            // measured from the anchors' reference point.
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Stored on its own in this stub; in Unity offsetMax is derived from anchors,
        /// anchoredPosition and sizeDelta.
        /// </summary>
        public Vector2 offsetMax { get; set; }
    }
}
