// Stand-in for UnityEngine's Transform and RectTransform: the hierarchy, Find, plain positions
// (world position = parent's world position + local position) and quaternion rotations.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return par; }
            set { SetParent(value, true); }
        }

        public int childCount => kids.Count;

        public Transform GetChild(int index) => kids[index];

        public Vector3 localPosition
        {
            get { return lp; }
            set { lp = value; }
        }

        public Vector3 localScale
        {
            get { return ls; }
            set { ls = value; }
        }

        public Quaternion localRotation
        {
            get { return lr; }
            set { lr = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return lr.eulerAngles; }
            set { lr = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            // World position here is only the parent's world position plus the local one; Unity
            // also applies the parent's rotation and scale to the local position, so the two
            // differ under a rotated or scaled parent.
            get { return par is null ? lp : par.position + lp; }
            set { lp = par is null ? value : value - par.position; }
        }

        public Quaternion rotation
        {
            get { return par is null ? lr : Quaternion.Mul(par.rotation, lr); }
            set { lr = par is null ? value : Quaternion.Mul(par.rotation.Inverse, value); }
        }

        public void SetParent(Transform p) => SetParent(p, true);

        internal void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, par))
            {
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool inScene = go.InScene;
            if (!(par is null))
            {
                par.kids.Remove(this);
            }
            else if (go.sceneRoot)
            {
                go.sceneRoot = false;
                Loop.roots.Remove(go);
            }
            par = p;
            if (!(p is null))
            {
                p.kids.Add(this);
            }
            else if (inScene)
            {
                go.sceneRoot = true;
                Loop.roots.Add(go);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Loop.Refresh(go);
        }

        // Direct children by name, "a/b" as a path; a placeholder makes a missing child.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform child = t.kids.Find(k => k.go.name == part);
                if (child is null)
                {
                    if (!t.go.placeholder)
                    {
                        return null;
                    }
                    // Unity's Find returns null for any missing child; this stub creates one, but
                    // only under a placeholder.
                    child = new GameObject(part, false) { placeholder = true }.tr;
                    child.SetParent(t, false);
                }
                t = child;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) => lr = Quaternion.Mul(lr, Quaternion.Euler(eulers));

        public void Translate(Vector3 translation) => position = position + rotation.Rotate(translation);
    }

    public class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get; set; }
    }
}
