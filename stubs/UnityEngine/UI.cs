// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): state-only widgets and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneMapped(Func<object, object> map);
        /// Copies a listener for an Instantiate copy: a delegate on a script inside the copied hierarchy is re-pointed at the copy.
        internal static D Remap<D>(D d, Func<object, object> map) where D : Delegate
        {
            if (d.Target is Object o && !d.Method.IsStatic && map(o) is object t && !ReferenceEquals(t, o))
                return (D)Delegate.CreateDelegate(typeof(D), t, d.Method);
            return d;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
        /// <summary>
        /// Listeners added by AddListener are copied here; Unity's Instantiate does not copy such
        /// runtime listeners, only listeners saved with the object.
        /// </summary>
        internal override UnityEventBase CloneMapped(Func<object, object> map)
        {
            var c = (UnityEvent)Activator.CreateInstance(GetType(), true);
            foreach (var l in listeners) c.listeners.Add(Remap(l, map));
            return c;
        }
    }

}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
