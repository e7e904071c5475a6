// Stand-in for the Unity engine (not the engine itself): Transform, RectTransform and Space.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    /// <summary>
    /// World position and rotation here ignore every ancestor's localScale, unlike Unity, where a
    /// parent's scale also stretches its children's positions.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;   // stored only

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
            set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        // Setting keeps the world position and rotation; null makes the object a root.
        public Transform parent
        {
            get => parentT;
            set
            {
                if (value == parentT) return;
                for (var t = value; t != null; t = t.parentT)
                    if (t == this) throw new InvalidOperationException("A transform cannot become a child of itself or of its own descendant.");
                Vector3 pos = position;
                Quaternion rot = rotation;
                Scene.ChangeHierarchy(gameObject, () =>
                {
                    parentT?.children.Remove(this);
                    parentT = value;
                    value?.children.Add(this);
                    position = pos;
                    rotation = rot;
                });
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        // A direct child with that name, active or not.
        public Transform Find(string name)
        {
            foreach (var child in children)
                if (child.gameObject.name == name) return child;
            return null;
        }

        public Vector3 right => rotation * Vector3.right;

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        public void Rotate(float x, float y, float z) =>
            localRotation = Quaternion.Normalize(localRotation * Quaternion.Euler(x, y, z));

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else position += rotation * translation;
        }

        // Points forward at the target, with the world up.
        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir.magnitude < 1e-6f) return;
            rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        internal override void ResetCopy()
        {
            base.ResetCopy();
            parentT = null;
            children = new List<Transform>();
        }
    }

    /// <summary>
    /// RectTransform adds nothing to Transform in this stub, unlike Unity, where it carries
    /// anchors, pivot and size.
    /// </summary>
    public class RectTransform : Transform { }
}
