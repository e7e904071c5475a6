// Stand-in for the Unity engine (not the engine itself): the scene registry, activity changes and Instantiate's copying.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static int epoch;
        internal static readonly List<GameObject> objects = new List<GameObject>();   // creation order
        static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<ColliderPair> pairs = new HashSet<ColliderPair>();

        internal static void Clear()
        {
            epoch++;
            objects.Clear();
            byName.Clear();
            pendingStart.Clear();
            foreach (var co in coroutines) co.done = true;
            coroutines.Clear();
            pairs.Clear();
        }

        internal static void Add(GameObject go)
        {
            go.epoch = epoch;
            objects.Add(go);
        }

        internal static void Rename(GameObject go, string oldName, string newName)
        {
            if (go.epoch != epoch) return;
            if (oldName != null && byName.TryGetValue(oldName, out var list)) list.Remove(go);
            if (newName == null) return;
            if (!byName.TryGetValue(newName, out list)) byName[newName] = list = new List<GameObject>();
            int i = list.Count;
            while (i > 0 && list[i - 1].seq > go.seq) i--;   // keep creation order
            list.Insert(i, go);
        }

        internal static GameObject Find(string name)
        {
            // The name is matched whole; Unity's GameObject.Find also takes a path with '/'
            // between names.
            if (name == null || !byName.TryGetValue(name, out var list)) return null;
            foreach (var go in list)
                if (go.Live) return go;
            return null;
        }

        // Runs a change that may alter which objects of the subtree are live, then stops what
        // stopped and wakes what woke.
        internal static void ChangeHierarchy(GameObject top, Action change)
        {
            var nodes = new List<GameObject>();
            Collect(top.transform, nodes);
            var was = new bool[nodes.Count];
            for (int i = 0; i < nodes.Count; i++) was[i] = nodes[i].Live;
            change();
            for (int i = 0; i < nodes.Count; i++)
                if (was[i] && !nodes[i].Live)
                    foreach (var c in nodes[i].components.ToArray()) c.OnLeftHierarchy();
            for (int i = 0; i < nodes.Count; i++)
                if (!was[i]) AwakeObject(nodes[i]);
        }

        static void Collect(Transform t, List<GameObject> nodes)
        {
            nodes.Add(t.gameObject);
            foreach (var child in t.children) Collect(child, nodes);
        }

        static void AwakeObject(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && go.Live) mb.RunAwake();
        }

        internal static void DropPairs(Behaviour collider) =>
            pairs.RemoveWhere(p => ReferenceEquals(p.a, collider) || ReferenceEquals(p.b, collider));

        // ---- Instantiate ----

        internal static GameObject CopyTree(GameObject original, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            var copies = new List<Component>();
            var root = CopyNode(original, null, map, copies);
            root.name = original.name + "(Clone)";
            foreach (var c in copies) Remap(c, map);
            var nodes = new List<GameObject>();
            Collect(root.transform, nodes);
            foreach (var go in nodes) AwakeObject(go);   // root first, then children depth-first
            return root;
        }

        static GameObject CopyNode(GameObject src, Transform parentCopy, Dictionary<Object, Object> map, List<Component> copies)
        {
            var t = (Transform)CopyComponent(src.transform, map, copies);
            var dst = new GameObject(src.name, t) { tag = src.tag };
            dst.active = src.active;
            map[src] = dst;
            t.parentT = parentCopy;
            parentCopy?.children.Add(t);
            foreach (var c in src.components)
                if (!(c is Transform)) dst.Attach(CopyComponent(c, map, copies));
            foreach (var child in src.transform.children) CopyNode(child.gameObject, t, map, copies);
            return dst;
        }

        static Component CopyComponent(Component c, Dictionary<Object, Object> map, List<Component> copies)
        {
            // MemberwiseClone copies every field, private and non-serialized ones too, while
            // Unity's Instantiate carries over only serialized fields.
            var copy = (Component)c.CloneRaw();
            copy.ResetCopy();
            map[c] = copy;
            copies.Add(copy);
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> refFields = new Dictionary<Type, FieldInfo[]>();

        // Fields that may point into the copied tree: Objects, arrays of Objects, UnityEvents.
        static FieldInfo[] RefFields(Type type)
        {
            if (refFields.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                {
                    var ft = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(ft) || typeof(UnityEvent).IsAssignableFrom(ft)
                        || (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType())))
                        list.Add(f);
                }
            return refFields[type] = list.ToArray();
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields typed as Object, Object arrays or UnityEvent are pointed at the copies;
            // references held in lists or nested serializable classes keep pointing into the
            // original, unlike Unity, which remaps those too.
            foreach (var f in RefFields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v is Object o)
                {
                    if (map.TryGetValue(o, out var m)) f.SetValue(c, m);
                }
                else if (v is UnityEvent e)
                {
                    f.SetValue(c, e.CopyFor(map));
                }
                else if (v is Object[] arr)
                {
                    var copy = (Object[])arr.Clone();   // same element type as the original
                    for (int i = 0; i < copy.Length; i++)
                        if (copy[i] is not null && map.TryGetValue(copy[i], out var m)) copy[i] = m;
                    f.SetValue(c, copy);
                }
            }
        }
    }

    // Two overlapping colliders, ordered by creation.
    internal readonly struct ColliderPair : IEquatable<ColliderPair>
    {
        public readonly Behaviour a, b;

        ColliderPair(Behaviour a, Behaviour b) { this.a = a; this.b = b; }

        public static ColliderPair Of(Behaviour x, Behaviour y) => x.seq < y.seq ? new ColliderPair(x, y) : new ColliderPair(y, x);

        public bool Valid => a.enabled && b.enabled && a.gameObject.Live && b.gameObject.Live;

        public bool Equals(ColliderPair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b);
        public override bool Equals(object o) => o is ColliderPair p && Equals(p);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b);
    }
}
