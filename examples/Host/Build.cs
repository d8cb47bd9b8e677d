// The host that does Unity's part: small helpers that make scene objects as the editor's scene files hold them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    /// A new object under parent (null: a scene root) at local position pos, with the given components.
    public static GameObject Go(string name, Transform parent, Vector3 pos, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        return go;
    }
    public static GameObject Go(string name, Transform parent, params Type[] types) => Go(name, parent, Vector3.zero, types);

    /// A UI object (RectTransform) under parent.
    public static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        var all = new Type[types.Length + 1];
        all[0] = typeof(RectTransform);
        types.CopyTo(all, 1);
        return Go(name, parent, all);
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();
    public static T Add<T>(string name, Transform parent) where T : Component => Ui(name, parent).AddComponent<T>();

    /// Sets serialized fields by name, private ones too (searching base classes): Set(c, "a", 1, "b", x).
    public static T Set<T>(T c, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            FieldInfo f = null;
            for (var t = c.GetType(); f == null && t != null; t = t.BaseType)
                f = t.GetField((string)pairs[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (f == null) throw new ArgumentException(c.GetType().Name + " has no field " + pairs[i]);
            f.SetValue(c, pairs[i + 1]);
        }
        return c;
    }

    public static GameObject Off(GameObject go) { go.SetActive(false); return go; }

    /// A button (Image + Button + ButtonSound) whose onClick calls the given handlers in order.
    public static Button Btn(string name, Transform parent, params UnityAction[] onClick)
    {
        var b = Ui(name, parent, typeof(Image), typeof(Button), typeof(ButtonSound)).GetComponent<Button>();
        foreach (var a in onClick) b.onClick.AddListener(a);
        return b;
    }
    /// A button with a Text child holding label.
    public static Button Btn(string name, string label, Transform parent, params UnityAction[] onClick)
    {
        var b = Btn(name, parent, onClick);
        Txt("Text", b.transform, label);
        return b;
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }
    public static Image Img(string name, Transform parent) => Ui(name, parent, typeof(Image)).GetComponent<Image>();
    public static AudioSource Src(string name, Transform parent) => Go(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();

    public static AudioClip[] Clips(string name, int n)
    {
        var a = new AudioClip[n];
        for (int i = 0; i < n; i++) a[i] = new AudioClip(name + i);
        return a;
    }
    public static Sprite Blank(string name)
    {
        var s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    /// An axis-aligned box collider: pos is its object's local position, the box spans size around center.
    public static BoxCollider Box(string name, Transform parent, Vector3 pos, Vector3 size, Vector3 center,
        int layer = 0, bool trigger = false, string tag = null)
    {
        var go = Go(name, parent, pos, typeof(BoxCollider));
        go.layer = layer;
        if (tag != null) go.tag = tag;
        var b = go.GetComponent<BoxCollider>();
        b.size = size; b.center = center; b.isTrigger = trigger;
        return b;
    }
}
