// Stand-in for UnityEngine.Object, Component, Behaviour and MonoBehaviour: Unity's null rules,
// deferred Destroy, Instantiate as a deep copy, coroutines and Invoke timers (run by Loop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal static bool Alive(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool x = Alive(a), y = Alive(b);
            return x && y ? ReferenceEquals(a, b) : x == y;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => Alive(o);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj, float t = 0f)
        {
            if (Alive(obj))
            {
                Loop.doomed.Add((obj, Loop.now + t));
            }
        }

        /// <summary>
        /// Empty in this stub; in Unity it keeps the object's root GameObject alive when a new
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object FindObjectOfType(Type type)
        {
            Component found = null;
            Loop.Search(g => !((found = g.Get(type)) is null));
            return found;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Copy(original, true, position, rotation);

        // Copies the whole tree; references into the copied tree are remapped to the copies.
        private static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (!Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src is null)
            {
                Object clone = (Object)original.MemberwiseClone();
                clone.name = original.name + "(Clone)";
                return clone;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.CopyTree(src, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            copy.name = src.name + "(Clone)";
            copy.tr.lp = place ? position : src.tr.position;
            copy.tr.lr = place ? rotation : src.tr.rotation;
            copy.EnterScene();
            return map[original];
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Copies every instance field, private ones too, unless marked NonSerialized.
                    // Unity's Instantiate copies only serialized fields (public, or marked
                    // SerializeField) and leaves other private fields at their initial values.
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        // Arrays and lists get their own copies; runtime event listeners are not copied (as in Unity).
        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object r) ? r : o;
            }
            if (v is Events.UnityEvent)
            {
                return Activator.CreateInstance(v.GetType());
            }
            if (v is Array a)
            {
                a = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        a.SetValue(Remap(a.GetValue(i), map), i);
                    }
                }
                return a;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in list)
                {
                    n.Add(Remap(x, map));
                }
                return n;
            }
            return v;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.tr;

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInParent<T>() => go.InParent<T>();
        public T GetComponentInChildren<T>() => go.InChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    if (this is MonoBehaviour b)
                    {
                        Loop.Sync(b);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // awoken: Awake sent; running: OnEnable sent and not yet OnDisable; started: Start sent.
        [NonSerialized] internal bool awoken, running, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Loop.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Loop.AddTimer(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Loop.AddTimer(this, methodName, time, repeatRate);

        public void CancelInvoke() => Loop.Cancel(this, null);

        public void CancelInvoke(string methodName) => Loop.Cancel(this, methodName);

        public bool IsInvoking(string methodName) => Loop.invokes.Exists(t => ReferenceEquals(t.b, this) && t.m == methodName);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Task task;

        /// <summary>
        /// Internal here; Unity's AsyncOperation.isDone is public.
        /// </summary>
        internal bool isDone => task.IsCompleted;
    }
}
