// Stand-in for the Unity engine's Transform and RectTransform: a plain hierarchy with stored values, no
// world-space maths. Every GameObject of this stand-in carries a RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        private Vector3 _euler;

        /// <summary>
        /// Unlike Unity, where position and localPosition move together through the parent, here
        /// each is a separate stored field.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>Read back in 0..360, as the engine does: a stored -45 reads 315.</summary>
        public Vector3 localEulerAngles
        {
            get { return new Vector3(Wrap(_euler.x), Wrap(_euler.y), Wrap(_euler.z)); }
            set { _euler = value; }
        }

        private static float Wrap(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        /// <summary>
        /// worldPositionStays is ignored: Unity adjusts local values to keep the world pose, but
        /// this stub changes only the hierarchy.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        internal void CopyFrom(Transform source)
        {
            position = source.position;
            rotation = source.rotation;
            localPosition = source.localPosition;
            localScale = source.localScale;
            _euler = source._euler;
            if (this is RectTransform rect) rect.sizeDelta = ((RectTransform)source).sizeDelta;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta;

        /// <summary>The local position's x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }
}
