// Stand-in for the Unity player loop: lifecycle messages by reflection (private methods too),
// coroutines, Invoke timers and deferred destroys; Host is the API the player program drives it by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Loop
    {
        /// <summary>
        /// Each Step advances time by exactly this, however long it really took; Unity's deltaTime
        /// is the measured length of the last frame.
        /// </summary>
        internal const double dt = 1.0 / 30;
        internal static int frame;
        internal static double now;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<(Object o, double t)> doomed = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

        internal sealed class Timer
        {
            internal MonoBehaviour b;
            internal string m;
            internal double due;
            internal float rate;
            internal bool dead;
        }

        internal static GameObject Search(Func<GameObject, bool> match)
        {
            foreach (GameObject r in roots)
            {
                GameObject g = r.Search(match);
                if (!(g is null))
                {
                    return g;
                }
            }
            return null;
        }

        // Calls the named method if the behaviour has it; an exception is logged, not thrown.
        internal static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            Type argType = args.Length == 1 && args[0] != null ? args[0].GetType() : null;
            var key = (b.GetType(), name, argType);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                methods[key] = m = Lookup(b.GetType(), name, argType) ?? (argType is null ? null : Lookup(b.GetType(), name, null));
            }
            if (m is null)
            {
                return false;
            }
            try
            {
                if (m.Invoke(b, m.GetParameters().Length == 0 ? null : args) is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        private static MethodInfo Lookup(Type t, string name, Type argType)
        {
            for (; !(t is null) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && !m.ContainsGenericParameters
                        && (argType is null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // Brings a behaviour's Awake / OnEnable / OnDisable in line with its object's state.
        internal static void Sync(MonoBehaviour b)
        {
            if (b.destroyed)
            {
                return;
            }
            bool live = b.go.Live;
            if (live && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed)
                {
                    return;
                }
                live = b.go.Live;
            }
            bool run = live && b.on;
            if (run != b.running)
            {
                b.running = run;
                Call(b, run ? "OnEnable" : "OnDisable");
            }
            if (!live)
            {
                Stop(b);
            }
        }

        internal static void Refresh(GameObject g)
        {
            var list = new List<MonoBehaviour>();
            g.Walk(x => list.AddRange(x.comps.OfType<MonoBehaviour>()));
            list.ForEach(Sync);
        }

        internal static void Stop(MonoBehaviour b)
        {
            foreach (Coroutine c in routines)
            {
                if (ReferenceEquals(c.owner, b))
                {
                    c.done = true;
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (!b.go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b };
            c.stack.Push(routine);
            routines.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine to its next wait; a yielded enumerator runs as a nested coroutine.
        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    return;
                }
                IEnumerator e = c.stack.Peek();
                try
                {
                    if (!e.MoveNext())
                    {
                        c.stack.Pop();
                        continue;
                    }
                }
                catch (Exception x)
                {
                    c.done = true;
                    Debug.LogException(x);
                    return;
                }
                if (e.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = e.Current;
                c.frame = frame;
                c.until = now + ((c.wait as WaitForSeconds)?.seconds ?? 0f);
                return;
            }
        }

        // A web request is waited for here, so its answer arrives the frame after it was sent.
        private static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _:
                    return now >= c.until - 1e-6;
                case AsyncOperation op:
                    op.task.Wait();
                    return true;
                case Coroutine other:
                    return other.done;
                default:
                    return frame > c.frame;
            }
        }

        internal static void AddTimer(MonoBehaviour b, string m, float time, float rate)
        {
            invokes.Add(new Timer { b = b, m = m, due = now + time, rate = rate });
        }

        internal static void Cancel(MonoBehaviour b, string m)
        {
            invokes.RemoveAll(t => ReferenceEquals(t.b, b) && (m == null || t.m == m) && (t.dead = true));
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.running && b.started)
                {
                    Call(b, message);
                }
            }
        }

        internal static void Step()
        {
            frame++;
            now = frame * dt;
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.running && !b.started)
                    {
                        b.started = any = true;
                        Call(b, "Start");
                    }
                }
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it on its own fixed step
            // (0.02 s by default), so zero or several times in a frame.
            Each("FixedUpdate");
            Each("Update");
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && Ready(c))
                {
                    Advance(c);
                }
            }
            routines.RemoveAll(c => c.done);
            foreach (Timer t in invokes.OrderBy(x => x.due).ToArray())
            {
                if (t.dead || t.b.destroyed || now < t.due - 1e-6)
                {
                    continue;
                }
                if (t.rate < 0)
                {
                    t.dead = invokes.Remove(t);
                }
                else
                {
                    t.due += t.rate;
                }
                if (!Call(t.b, t.m))
                {
                    Debug.LogError("Trying to Invoke method: " + t.b.GetType().Name + "." + t.m + " couldn't be called.");
                }
            }
            Each("LateUpdate");
            // OnGUI is called once per frame here; Unity calls it several times a frame, once per
            // GUI event such as layout, repaint and each input event.
            Each("OnGUI");
            GUI.EndPass();
            Input.EndFrame();
            for (List<(Object o, double t)> due; (due = doomed.FindAll(d => now >= d.t - 1e-6)).Count > 0;)
            {
                doomed.RemoveAll(d => now >= d.t - 1e-6);
                due.ForEach(d => Kill(d.o));
            }
        }

        private static void Kill(Object o)
        {
            // Destroying a Transform is silently ignored here; Unity refuses it and logs an error.
            if (o.destroyed || o is Transform)
            {
                return;
            }
            var gos = new List<GameObject>();
            (o as GameObject)?.Walk(gos.Add);
            var c = o as Component;
            List<MonoBehaviour> bs = gos.SelectMany(x => x.comps).Append(c).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in bs.Where(b => b.running))
            {
                b.running = false;
                Call(b, "OnDisable");
            }
            foreach (MonoBehaviour b in bs.Where(b => b.awoken))
            {
                Call(b, "OnDestroy");
            }
            o.destroyed = true;
            if (!(c is null))
            {
                c.go.comps.Remove(c);
                Forget(c);
            }
            else if (gos.Count > 0)
            {
                gos[0].tr.par?.kids.Remove(gos[0].tr);
                roots.Remove(gos[0]);
                foreach (GameObject x in gos)
                {
                    x.destroyed = true;
                    x.comps.ForEach(Forget);
                }
            }
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                behaviours.Remove(b);
                Cancel(b, null);
                Stop(b);
            }
        }
    }

    internal static class Host
    {
        // One frame of 1/30 s: Start, FixedUpdate, Update, coroutines, Invoke timers, LateUpdate,
        // OnGUI, then the frame's input flags are cleared and due destroys are done.
        internal static void Step() => Loop.Step();

        internal static void RunFor(float seconds)
        {
            for (double end = Loop.now + seconds - 1e-6; Loop.now < end;)
            {
                Loop.Step();
            }
        }

        internal static void SetMouse(bool down, bool held, bool up, Vector3 position)
        {
            Input.down = down;
            Input.held = held;
            Input.up = up;
            Input.mousePosition = position;
        }

        internal static void PressGui(string label) => GUI.presses.Add(label);

        internal static void TypeGui(string text) => GUI.typed = text;

        internal static List<GameObject> Roots() => new List<GameObject>(Loop.roots);

        internal static void MarkPlaceholder(GameObject go) => go.Walk(g => g.placeholder = true);

        internal static void RegisterPrefab(string path, GameObject template)
        {
            Resources.registered[path] = template;
            template.LeaveScene();
        }

        internal static void Send(GameObject go, string method, object arg) => go.Send(method, arg);

        internal static Collision NewCollision(Collider c) => new Collision { collider = c };
    }
}
