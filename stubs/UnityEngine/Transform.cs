// Stand-in for Unity's Transform and RectTransform (UnityEngine): a parent chain of local TRS values, no engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is declared here, while Unity's Space also has World.
    /// </summary>
    public enum Space { Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        /// World position, rotation and (componentwise) scale, computed up the parent chain.
        internal void GetWorld(out Vector3 p, out Quaternion r, out Vector3 s)
        {
            if (parentField == null) { p = lp; r = lr; s = ls; return; }
            parentField.GetWorld(out var pp, out var pr, out var ps);
            p = pp + pr * Vector3.Scale(ps, lp); r = pr * lr; s = Vector3.Scale(ps, ls);
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value.normalized; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get { GetWorld(out var p, out _, out _); return p; }
            set => lp = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get { GetWorld(out _, out var r, out _); return r; }
            set => lr = parentField == null ? value.normalized : Quaternion.Inverse(parentField.rotation) * value.normalized;
        }
        public Vector3 lossyScale { get { GetWorld(out _, out _, out var s); return s; } }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            GetWorld(out var wp, out var wr, out var ws);
            var v = Quaternion.Inverse(wr) * (p - wp);
            return new Vector3(Div(v.x, ws.x), Div(v.y, ws.y), Div(v.z, ws.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A root gives 0 here, whereas Unity gives a root's index among its scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentField == null ? 0 : parentField.children.IndexOf(this);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentField) if (t == p) return true; return false; }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// Attaches under p keeping local values, without lifecycle calls (used while copying).
        internal void Link(Transform p)
        {
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p != null && p.IsChildOf(this)) return;
            bool wasActive = gameObject.activeInHierarchy;
            GetWorld(out var wp, out var wr, out var ws);
            Link(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                if (p == null) ls = ws;
                else { var ps = p.lossyScale; ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z)); }
            }
            if (gameObject.activeInHierarchy != wasActive) Engine.RefreshTree(gameObject);
        }

        /// Child by name, or by path of child names "a/b"; inactive children included.
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = lr * q; else rotation = q * rotation;
        }
    }

    /// <summary>
    /// Only the two anchors are kept and nothing is laid out, unlike Unity's RectTransform, which
    /// also has a pivot, size and rect and computes them.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
    }
}
