// Stand-in for the Unity engine (not the engine itself): PlayerLoop, which runs the scene frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Every frame moves time on by this fixed step; in Unity deltaTime follows the real time
        /// each frame took.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static List<Exception> exceptions = new List<Exception>();
        internal static long frame;   // frames since Reset

        internal static void Record(Exception ex)
        {
            Console.Error.WriteLine("Exception: " + ex);
            exceptions.Add(ex);
        }

        public static void Reset()
        {
            Scene.Clear();
            Resources.Clear();
            Input.Clear();
            exceptions.Clear();
            frame = 0;
            Time.time = 0f;
            Time.deltaTime = deltaTime;
            PlayerPrefs.Load();
        }

        public static void Run(float seconds)
        {
            long n = (long)Math.Round(seconds / (double)deltaTime);
            for (long i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.BeginFrame();
            StartPhase();
            TriggerPhase();
            UpdatePhase();
            CoroutinePhase();
            AgentPhase();
            AnimatorPhase();
            Input.EndFrame();
        }

        public static void Quit()
        {
            foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>()) mb.Call(mb.Table.quit);
            PlayerPrefs.Save();
        }

        // Repeats so that behaviours made during a Start also start this frame.
        static void StartPhase()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in Scene.pendingStart.ToArray())
                {
                    if (mb.started || !mb.enabled || !mb.gameObject.Live) continue;
                    mb.started = true;
                    any = true;
                    mb.Call(mb.Table.start);
                }
                Scene.pendingStart.RemoveAll(mb => mb.started);
            }
        }

        static void TriggerPhase()
        {
            // Any two enabled boxes on different objects that overlap get trigger messages here,
            // with no Rigidbody or isTrigger check, unlike Unity, which needs both.
            var boxes = Array.FindAll(Object.FindObjectsOfType<Collider>(), k => k.enabled);
            var boxes2D = Array.FindAll(Object.FindObjectsOfType<Collider2D>(), k => k.enabled);
            var now = new HashSet<ColliderPair>();
            FindOverlaps(boxes, 3, now);
            FindOverlaps(boxes2D, 2, now);

            // 0 enter, 1 stay, 2 exit; pairs no longer valid are dropped without a message
            var events = new List<(ColliderPair pair, int kind)>();
            foreach (var p in now) events.Add((p, Scene.pairs.Contains(p) ? 1 : 0));
            foreach (var p in Scene.pairs)
                if (!now.Contains(p) && p.Valid) events.Add((p, 2));
            events.Sort((u, v) => u.pair.a.seq != v.pair.a.seq ? u.pair.a.seq.CompareTo(v.pair.a.seq) : u.pair.b.seq.CompareTo(v.pair.b.seq));
            Scene.pairs = now;

            foreach (var (pair, kind) in events)
            {
                if (!pair.Valid) { Scene.pairs.Remove(pair); continue; }   // changed by an earlier message
                SendTrigger(pair.a, pair.b, kind);
                SendTrigger(pair.b, pair.a, kind);
            }
        }

        // Each box once (world center, half size), then sort-and-sweep along x; strict overlap on
        // the first `axes` axes.
        static void FindOverlaps<T>(T[] cols, int axes, HashSet<ColliderPair> found) where T : Behaviour
        {
            int n = cols.Length;
            var center = new Vector3[n];
            var half = new Vector3[n];
            var order = new int[n];
            for (int i = 0; i < n; i++)
            {
                Vector3 c, size;
                if (cols[i] is Collider k) { c = k.center; size = k.size; }
                else { var k2 = cols[i] as Collider2D; c = k2.center; size = k2.size; }
                center[i] = cols[i].transform.position + c;
                half[i] = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
                order[i] = i;
            }
            Array.Sort(order, (u, v) => (center[u].x - half[u].x).CompareTo(center[v].x - half[v].x));
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                float maxX = center[i].x + half[i].x + 1e-4f * (1f + Math.Abs(center[i].x));   // pruning only; the test below decides
                for (int oj = oi + 1; oj < n; oj++)
                {
                    int j = order[oj];
                    if (center[j].x - half[j].x > maxX) break;   // sorted by min x: no later box reaches i
                    if (cols[i].gameObject == cols[j].gameObject) continue;
                    if (Math.Abs(center[i].x - center[j].x) < half[i].x + half[j].x
                        && Math.Abs(center[i].y - center[j].y) < half[i].y + half[j].y
                        && (axes == 2 || Math.Abs(center[i].z - center[j].z) < half[i].z + half[j].z))
                        found.Add(ColliderPair.Of(cols[i], cols[j]));
                }
            }
        }

        // To every MonoBehaviour (enabled or not) on self's object, with the other collider.
        static void SendTrigger(Behaviour self, Behaviour other, int kind)
        {
            var list = self.gameObject.components;
            for (int i = 0; i < list.Count; i++)   // by index: a message may add components
            {
                if (!(list[i] is MonoBehaviour mb)) continue;
                var t = mb.Table;
                // For 2D pairs only the enter message is sent; Unity also sends OnTriggerStay2D
                // and OnTriggerExit2D.
                if (other is Collider col) mb.Call(kind == 0 ? t.enter : kind == 1 ? t.stay : t.exit, col);
                else if (other is Collider2D col2D && kind == 0) mb.Call(t.enter2D, col2D);
            }
        }

        static void UpdatePhase()
        {
            var snapshot = Array.FindAll(Object.FindObjectsOfType<MonoBehaviour>(), mb => mb.started && mb.enabled);
            foreach (var mb in snapshot)
                if (mb.enabled && mb.gameObject.Live) mb.Call(mb.Table.update);
        }

        static void CoroutinePhase()
        {
            foreach (var co in Scene.coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner.gameObject.Live) co.Stop();
                else if (co.Ready) co.Step();
            }
            Scene.coroutines.RemoveAll(co => co.done);
        }

        static void AgentPhase()
        {
            foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>())
                if (agent.enabled)
                {
                    try { agent.Step(); }
                    catch (Exception ex) { Record(ex); }
                }
        }

        // An animation event may deactivate objects: each animator is checked again before its step.
        static void AnimatorPhase()
        {
            foreach (var anim in Object.FindObjectsOfType<Animator>())
                if (anim.gameObject.Live && anim.enabled && anim.runtimeAnimatorController != null)
                {
                    try { anim.Step(); }
                    catch (Exception ex) { Record(ex); }
                }
        }
    }
}
