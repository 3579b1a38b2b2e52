// Stand-in for UnityEngine.GameObject: components, activity, tags, lookups and SendMessage. A
// placeholder object stands in for unwritten scene or prefab content: GetComponent of a missing
// concrete component adds a blank one (and transform.Find makes missing children).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool active = true, placeholder, sceneRoot;

        public string tag { get; set; } = "Untagged";

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            tr = new Transform { go = this };
            comps.Add(tr);
            if (inScene)
            {
                sceneRoot = true;
                Loop.roots.Add(this);
            }
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public bool activeSelf => active;

        internal bool activeInHierarchy => active && (tr.par is null || tr.par.go.activeInHierarchy);

        internal bool InScene
        {
            get
            {
                Transform t = tr;
                while (!(t.par is null))
                {
                    t = t.par;
                }
                return t.go.sceneRoot;
            }
        }

        // Active in an active hierarchy of the scene (prefabs never are).
        internal bool Live => !destroyed && activeInHierarchy && InScene;

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Loop.Refresh(this);
            }
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(tr is RectTransform))
                {
                    MakeRect();
                }
                return tr;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour b)
            {
                Loop.behaviours.Add(b);
                Loop.Sync(b);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        internal Component GetComponent(Type t)
        {
            Component c = Get(t);
            if (c is null && placeholder && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            {
                c = AddComponent(t);
            }
            return c;
        }

        internal Component Get(Type t) => comps.Find(t.IsInstanceOfType);

        internal T InParent<T>()
        {
            for (Transform t = tr; !(t is null); t = t.par)
            {
                if (t.go.Get(typeof(T)) is T found)
                {
                    return found;
                }
            }
            // None up the chain: a placeholder holds it itself, as GetComponent does.
            return (T)(object)GetComponent(typeof(T));
        }

        internal T InChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Walk(g => list.AddRange(g.comps.FindAll(c => c is T).ConvertAll(c => (T)(object)c)), !includeInactive);
            return list.ToArray();
        }

        // Visits this object and its descendants, parents first.
        internal void Walk(Action<GameObject> visit, bool activeOnly = false)
        {
            if (activeOnly && !active)
            {
                return;
            }
            visit(this);
            foreach (Transform child in tr.kids.ToArray())
            {
                child.go.Walk(visit, activeOnly);
            }
        }

        internal GameObject Search(Func<GameObject, bool> match)
        {
            if (!active)
            {
                return null;
            }
            if (match(this))
            {
                return this;
            }
            foreach (Transform child in tr.kids)
            {
                GameObject g = child.go.Search(match);
                if (!(g is null))
                {
                    return g;
                }
            }
            return null;
        }

        // "Name", "A/B" (a B whose parent is A) or "/A/B" (A is a root); active objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            bool rooted = name.StartsWith("/");
            return Loop.Search(g =>
            {
                Transform t = g.tr;
                for (int i = parts.Length - 1; i >= 0; i--, t = t.par)
                {
                    if (t is null || t.go.name != parts[i])
                    {
                        return false;
                    }
                }
                return !rooted || t is null;
            });
        }

        /// <summary>
        /// Any tag string is accepted, and one that no object carries gives null; Unity throws for
        /// a tag that is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Loop.Search(g => g.tag == tag);

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// When no behaviour has a method of that name, nothing is logged; Unity's SendMessage logs
        /// an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName) => Send(methodName);

        internal void Send(string method, params object[] args)
        {
            foreach (Component c in comps.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Loop.Call(b, method, args);
                }
            }
        }

        // Replaces the Transform by a RectTransform that keeps its place and values.
        internal void MakeRect()
        {
            var r = new RectTransform { go = this, lp = tr.lp, lr = tr.lr, ls = tr.ls, par = tr.par, kids = tr.kids };
            foreach (Transform k in r.kids)
            {
                k.par = r;
            }
            if (!(tr.par is null))
            {
                tr.par.kids[tr.par.kids.IndexOf(tr)] = r;
            }
            comps[comps.IndexOf(tr)] = r;
            tr = r;
        }

        // A detached copy of the tree with blank components (fields are filled by Instantiate).
        internal static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, false) { tag = s.tag, active = s.active, placeholder = s.placeholder };
            if (s.tr is RectTransform rect)
            {
                g.MakeRect();
                ((RectTransform)g.tr).sizeDelta = rect.sizeDelta;
            }
            g.tr.lp = s.tr.lp;
            g.tr.lr = s.tr.lr;
            g.tr.ls = s.tr.ls;
            map[s] = g;
            map[s.tr] = g.tr;
            foreach (Component c in s.comps)
            {
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.go = g;
                    g.comps.Add(n);
                    map[c] = n;
                    if (n is MonoBehaviour b)
                    {
                        Loop.behaviours.Add(b);
                    }
                }
            }
            foreach (Transform k in s.tr.kids)
            {
                Transform kt = CopyTree(k.go, map).tr;
                kt.par = g.tr;
                g.tr.kids.Add(kt);
            }
            return g;
        }

        internal void EnterScene()
        {
            sceneRoot = true;
            Loop.roots.Add(this);
            Loop.Refresh(this);
        }

        internal void LeaveScene()
        {
            if (!(tr.par is null))
            {
                tr.par.kids.Remove(tr);
                tr.par = null;
            }
            if (sceneRoot)
            {
                sceneRoot = false;
                Loop.roots.Remove(this);
            }
            Loop.Refresh(this);
        }
    }
}
