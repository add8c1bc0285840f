// Stand-in for the Unity engine: Transform and RectTransform (2D: position, z-rotation and scale compose down the hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is defined here; Unity's Space also has World.
    /// </summary>
    public enum Space
    {
        Self
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Vector3 m_LocalEuler;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] private Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => m_LocalEuler;
            set => m_LocalEuler = Quaternion.Euler(value).eulerAngles;
        }

        private float WorldAngle => m_LocalEuler.z + (parentTransform == null ? 0 : parentTransform.WorldAngle);

        public Vector3 eulerAngles
        {
            get => Quaternion.Euler(m_LocalEuler.x, m_LocalEuler.y, WorldAngle).eulerAngles;
            set => localEulerAngles = new Vector3(value.x, value.y, value.z - (parentTransform == null ? 0 : parentTransform.WorldAngle));
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(eulerAngles);
            set => eulerAngles = value.eulerAngles;
        }

        public Vector3 lossyScale => parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get => parentTransform == null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Vector3 right => Quaternion.Euler(0, 0, WorldAngle) * Vector3.right;

        /// <summary>
        /// Only the z rotation and a per-axis product of scales are applied, unlike Unity's full 3D
        /// transform.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + Quaternion.Euler(0, 0, WorldAngle) * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Euler(0, 0, -WorldAngle) * (point - position);
            var scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        private static float Divide(float value, float by) => Math.Abs(by) < 1e-6f ? 0f : value / by;

        /// <summary>
        /// relativeTo is ignored and the angles are added to the local Euler angles, whereas Unity
        /// composes the rotation and can apply it in world space.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => localEulerAngles = m_LocalEuler + eulers;

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        /// <summary>
        /// axis times angle is read as Euler angles, which matches Unity's turn of angle degrees
        /// about axis only for a unit z axis, the one this stub's world math uses.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) => Rotate(axis * angle);

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var worldPosition = position;
            var worldAngle = WorldAngle;
            var wasActive = gameObject.activeInHierarchy;
            SetParentSilently(newParent);
            if (worldPositionStays)
            {
                position = worldPosition;
                m_LocalEuler.z = worldAngle - (newParent == null ? 0 : newParent.WorldAngle);
            }

            if (wasActive && !gameObject.activeInHierarchy)
            {
                World.Sleep(gameObject);
            }
            else if (!wasActive && gameObject.activeInHierarchy)
            {
                World.Wake(gameObject);
            }
        }

        internal void SetParentSilently(Transform newParent)
        {
            parentTransform?.children.RemoveRef(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>Swaps this transform for another kind (a RectTransform) keeping its place and values.</summary>
        internal void Replace(Transform other)
        {
            other.gameObject = gameObject;
            other.m_LocalPosition = m_LocalPosition;
            other.m_LocalEuler = m_LocalEuler;
            other.m_LocalScale = m_LocalScale;
            other.parentTransform = parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.FindIndex(c => ReferenceEquals(c, this))] = other;
            }

            foreach (var child in children.ToArray())
            {
                child.SetParentSilently(other);
            }

            gameObject.components[0] = other;
            destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
