// Stand-in for the Unity engine (not the engine itself): MonoBehaviour, its messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();
        MessageTable table;

        internal MessageTable Table => table ??= MessageTable.For(GetType());

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObject.Live)
            {
                Console.Error.WriteLine("Coroutine not started: the object '" + gameObject.name + "' is not active in the scene.");
                return null;
            }
            var co = new Coroutine(this, routine);
            routines.Add(co);
            Scene.coroutines.Add(co);
            co.Step();
            return co;
        }

        internal void RunAwake()
        {
            if (awoken) return;
            awoken = true;
            Scene.pendingStart.Add(this);
            Call(Table.awake);
        }

        internal void Call(Action<MonoBehaviour> message)
        {
            if (message == null) return;
            try { message(this); }
            catch (Exception ex) { PlayerLoop.Record(ex); }
        }

        internal void Call<TArg>(Action<MonoBehaviour, TArg> message, TArg arg)
        {
            if (message == null) return;
            try { message(this, arg); }
            catch (Exception ex) { PlayerLoop.Record(ex); }
        }

        // Sends a no-argument method by name (animation events).
        internal void SendByName(string method) => Call(Table.Named(method));

        internal override void ResetCopy()
        {
            base.ResetCopy();
            awoken = started = false;
            routines = new List<Coroutine>();
        }

        internal override void OnLeftHierarchy()
        {
            foreach (var co in routines.ToArray()) co.Stop();
        }
    }

    // The message methods of one script type, found by reflection once and kept as delegates.
    internal sealed class MessageTable
    {
        static readonly Dictionary<Type, MessageTable> cache = new Dictionary<Type, MessageTable>();
        readonly Type type;
        readonly Dictionary<string, Action<MonoBehaviour>> named = new Dictionary<string, Action<MonoBehaviour>>();
        /// <summary>
        /// Only these messages are looked up and sent in this stub; OnEnable, OnDisable,
        /// FixedUpdate, LateUpdate, OnDestroy and the rest are never called, unlike Unity.
        /// </summary>
        public Action<MonoBehaviour> awake, start, update, quit;
        public Action<MonoBehaviour, Collider> enter, stay, exit;
        public Action<MonoBehaviour, Collider2D> enter2D;

        MessageTable(Type type)
        {
            this.type = type;
            awake = Named("Awake");
            start = Named("Start");
            update = Named("Update");
            quit = Named("OnApplicationQuit");
            enter = Bind1<Collider>("OnTriggerEnter");
            stay = Bind1<Collider>("OnTriggerStay");
            exit = Bind1<Collider>("OnTriggerExit");
            enter2D = Bind1<Collider2D>("OnTriggerEnter2D");
        }

        public static MessageTable For(Type type)
        {
            if (!cache.TryGetValue(type, out var t)) cache[type] = t = new MessageTable(type);
            return t;
        }

        public Action<MonoBehaviour> Named(string name)
        {
            if (named.TryGetValue(name, out var d)) return d;
            var m = FindMethod(name, Type.EmptyTypes);
            d = m == null ? null : (Action<MonoBehaviour>)Open0Method.MakeGenericMethod(m.DeclaringType).Invoke(null, new object[] { m });
            named[name] = d;
            return d;
        }

        Action<MonoBehaviour, TArg> Bind1<TArg>(string name)
        {
            var m = FindMethod(name, new[] { typeof(TArg) });
            if (m == null) return null;
            return (Action<MonoBehaviour, TArg>)Open1Method.MakeGenericMethod(m.DeclaringType, typeof(TArg)).Invoke(null, new object[] { m });
        }

        // The concrete type first, then its bases; public or private; void methods only.
        MethodInfo FindMethod(string name, Type[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, flags, null, args, null);
                // A Start or other message that returns IEnumerator is not called at all here,
                // while Unity runs such a Start as a coroutine.
                if (m != null) return m.ReturnType == typeof(void) && !m.ContainsGenericParameters ? m : null;
            }
            return null;
        }

        static readonly MethodInfo Open0Method = typeof(MessageTable).GetMethod(nameof(Open0), BindingFlags.NonPublic | BindingFlags.Static);
        static readonly MethodInfo Open1Method = typeof(MessageTable).GetMethod(nameof(Open1), BindingFlags.NonPublic | BindingFlags.Static);

        static Action<MonoBehaviour> Open0<T>(MethodInfo m) where T : MonoBehaviour
        {
            var d = (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), m);
            return b => d((T)b);
        }

        static Action<MonoBehaviour, TArg> Open1<T, TArg>(MethodInfo m) where T : MonoBehaviour
        {
            var d = (Action<T, TArg>)Delegate.CreateDelegate(typeof(Action<T, TArg>), m);
            return (b, a) => d((T)b, a);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        long readyFrame;     // resumes in a later frame than the yield
        float readyTime;     // and once Time.time >= this (WaitForSeconds)

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready => PlayerLoop.frame >= readyFrame && Time.time >= readyTime;

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception ex) { PlayerLoop.Record(ex); more = false; }
            if (!more) { Stop(); return; }
            readyFrame = PlayerLoop.frame + 1;
            // Any yielded value other than WaitForSeconds waits just one frame here, including a
            // yielded Coroutine or nested IEnumerator, while Unity waits for a yielded coroutine
            // to finish.
            readyTime = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal void Stop()
        {
            done = true;
            owner.routines.Remove(this);
        }
    }
}
