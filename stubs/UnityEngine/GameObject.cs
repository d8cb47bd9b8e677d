// Stand-in for Unity's GameObject, Component and Behaviour (UnityEngine): plain state, lifecycle via Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, keep, inBuild;

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted as a tag, and CompareTag just compares strings. Unity rejects
        /// tags that are not defined in its tag settings.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// Any int is stored, unlike Unity, which accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            inBuild = Engine.building;
            Engine.objects.Add(this);
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.Register(c);
        }

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && activeSelfField && (transform.parentField == null || transform.parentField.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed) return;
            activeSelfField = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return transform is RectTransform r ? r : ReplaceTransform();
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(c);
            return c;
        }

        RectTransform ReplaceTransform()
        {
            var old = transform; var rt = new RectTransform();
            rt.lp = old.lp; rt.lr = old.lr; rt.ls = old.ls;
            rt.parentField = old.parentField;
            if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = rt;
            foreach (var ch in old.children) { rt.children.Add(ch); ch.parentField = rt; }
            old.destroyed = true;
            Engine.Unregister(old);
            rt.go = this; components[0] = rt; transform = rt;
            Engine.Register(rt);
            return rt;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>(); Collect(this, includeInactive, l, true);
            return l.Count > 0 ? l[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>(); Collect(this, includeInactive, l, false); return l.ToArray();
        }
        static bool Collect<T>(GameObject g, bool inactive, List<T> into, bool first)
        {
            if (!inactive && !g.activeInHierarchy) return false;
            foreach (var c in g.components) if (c is T t) { into.Add(t); if (first) return true; }
            foreach (var ch in g.transform.children) if (Collect(ch.gameObject, inactive, into, first)) return true;
            return false;
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentField)
                if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Engine.CallMessage(mb, methodName, value, true)) found = true;
            if (!found && options == SendMessageOptions.RequireReceiver)
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        /// Active objects only, by name, or by path "a/b" ("/a/b" anchors at a root).
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var g in Engine.objects.ToArray())
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                var t = g.transform; bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    if (parts[i] == "" && i == 0) { ok = t.parentField == null; break; }
                    t = t.parentField; ok = t != null && t.name == parts[i];
                }
                if (ok) return g;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public bool CompareTag(string t) => go.tag == t;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);

        /// Called on a fresh copy after Instantiate copied the fields (parts deep-copy their private state here).
        internal virtual void OnCloned(Component source) { }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set { if (enabledField == value) return; enabledField = value; Engine.Refresh(this); }
        }
        public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy;
    }
}
