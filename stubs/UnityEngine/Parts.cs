// Stand-in for Unity's rendering, animation and audio parts (UnityEngine): they only hold state, nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, aspect = 9f / 16f, orthographicSize = 5;
        public bool orthographic;

        /// The first active, enabled camera whose GameObject is tagged "MainCamera".
        public static Camera main
        {
            get { foreach (var c in Engine.cameras) if (!c.destroyed && c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") return c; return null; }
        }
        /// Plain projection: x, y in 0..1 across the view, z = depth along the camera's forward.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * l.z;
            if (Math.Abs(h) < 1e-6f) h = 1e-6f;
            return new Vector3(0.5f + l.x / (2 * h * aspect), 0.5f + l.y / (2 * h), l.z);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state != null && state == name;
    }

    /// Parameters only (bool, int, float, trigger); the current state is whatever Play set last ("" by default).
    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        string state = "";
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => values[name] = value;
        /// A set trigger reads true through GetBool until ResetTrigger.
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values[name] = false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
        internal override void OnCloned(Component source) => values = new Dictionary<string, object>(((Animator)source).values);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// Stand-in convenience: a named clip of the given length in seconds.
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    /// Playing is only a state: it lasts the clip's length (divided by pitch) from the end of the delay, or forever when looping.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float pitch = 1;
        bool playing;
        double start, end;
        public bool isPlaying => playing && !Object.IsNull(clip) && isActiveAndEnabled && (loop || Time.unscaledD < end);
        public void Play() => PlayDelayed(0);
        public void PlayDelayed(float delay)
        {
            if (!isActiveAndEnabled || Object.IsNull(clip)) return;
            playing = true;
            start = Time.unscaledD + Math.Max(0f, delay);
            end = start + clip.length / Math.Max(0.01f, Math.Abs(pitch));
        }
        public void Stop() => playing = false;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        public Material() { name = "Material"; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Canvas : Behaviour { }
}
