// Stand-in for the Unity engine (not the engine itself): Object, GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static long nextSeq;
        internal long seq = ++nextSeq;   // creation order

        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is null) throw new ArgumentException("The object to instantiate is null.");
            if (original is GameObject go) return (T)(Object)Scene.CopyTree(go, out _);
            if (original is Component c)
            {
                Scene.CopyTree(c.gameObject, out var map);
                return (T)map[c];
            }
            // MemberwiseClone is shallow, so reference fields such as lists stay shared with the
            // original, while Unity's Instantiate copies the serialized data.
            var copy = (T)original.CloneRaw();   // other assets: a plain copy
            copy.ResetCopy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            var found = new List<T>();
            foreach (var go in Scene.objects)
                if (go.Live)
                    foreach (var c in go.components)
                        if (c is T t) found.Add(t);
            return found.ToArray();
        }

        /// <summary>
        /// Only a null reference counts as false or as equal to null here; in Unity an Object that
        /// was destroyed does too.
        /// </summary>
        public static implicit operator bool(Object o) => !(o is null);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        internal Object CloneRaw() => (Object)MemberwiseClone();

        // Called on a fresh MemberwiseClone: give it its own identity and bookkeeping.
        internal virtual void ResetCopy() { seq = ++nextSeq; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isPrefab;   // registered with Resources.Register: not part of the scene
        internal int epoch;       // scene generation; PlayerLoop.Reset starts a new one
        string goName;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            components = components ?? Type.EmptyTypes;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Init(name, rect ? new RectTransform() : new Transform());
            foreach (var type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        // Used by copying: the transform is already made.
        internal GameObject(string name, Transform t) { Init(name, t); }

        void Init(string name, Transform t)
        {
            Scene.Add(this);
            this.name = name;
            transform = t;
            Attach(t);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public override string name
        {
            get => goName;
            set
            {
                if (goName == value) return;
                Scene.Rename(this, goName, value);
                goName = value;
            }
        }

        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public string tag { get; set; } = "Untagged";

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT)
                    if (!t.gameObject.active) return false;
                return true;
            }
        }

        // Active in hierarchy and part of the current scene (not a prefab asset).
        internal bool Live
        {
            get
            {
                if (epoch != Scene.epoch) return false;
                for (var t = transform; t != null; t = t.parentT)
                    if (!t.gameObject.active || t.gameObject.isPrefab) return false;
                return true;
            }
        }

        /// <summary>
        /// Any string is compared as it is; Unity reports an error for a tag that is not defined in
        /// the project.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value) return;
            Scene.ChangeHierarchy(this, () => active = value);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (activeInHierarchy) Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.active) return;
            foreach (var c in t.gameObject.components)
                if (c is T x) found.Add(x);
            foreach (var child in t.children) Collect(child, found);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
                throw new ArgumentException("AddComponent: not a component type: " + componentType);
            if (typeof(Transform).IsAssignableFrom(componentType))
                throw new ArgumentException("AddComponent: a GameObject has exactly one Transform.");
            var c = (Component)Activator.CreateInstance(componentType);
            Attach(c);
            if (c is MonoBehaviour mb && Live) mb.RunAwake();
            return c;
        }

        public static GameObject Find(string name) => Scene.Find(name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        // The object stopped being active in hierarchy (or left the scene).
        internal virtual void OnLeftHierarchy() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!value) OnDisabled();
            }
        }

        internal virtual void OnDisabled() { }
    }
}
