// Stand-in for Unity's built-in components and services: physics, camera, light, particles,
// animation, audio, sprites, immediate-mode GUI, PlayerPrefs. Each does the plain thing its name says;
// what a player would see or hear outside the UI is printed as one line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
    public class Rigidbody : Component {
        public Vector3 velocity;
        Quaternion? nextRotation;

        public void MoveRotation(Quaternion rot) => nextRotation = rot;

        /// <summary>
        /// Moved only by velocity: no gravity, mass, drag or solid collisions, unlike Unity's
        /// Rigidbody.
        /// </summary>
        internal void Move(float dt) {
            if (nextRotation.HasValue) transform.rotation = nextRotation.Value;
            nextRotation = null;
            transform.position += velocity * dt;
        }
    }

    /// <summary>A box around its transform (Unity's BoxCollider).</summary>
    public class Collider : Component {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Scale is ignored, unlike Unity's BoxCollider, whose box grows with the object's scale.
        /// </summary>
        internal Vector3 ToLocal(Vector3 point) => Quaternion.Inverse(transform.rotation) * (point - transform.position) - center;

        internal bool Contains(Vector3 point) {
            Vector3 p = ToLocal(point);
            return Math.Abs(p.x) <= size.x / 2 && Math.Abs(p.y) <= size.y / 2 && Math.Abs(p.z) <= size.z / 2;
        }

        /// <summary>Distance along a ray to this box, slab by slab; null when it misses.</summary>
        internal float? Intersect(Vector3 origin, Vector3 direction) {
            Vector3 o = ToLocal(origin), d = Quaternion.Inverse(transform.rotation) * direction;
            float near = 0f, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++) {
                if (Math.Abs(ds[i]) < 1e-8f) {
                    if (Math.Abs(os[i]) > half[i]) return null;
                    continue;
                }
                float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return null;
            }
            // A ray starting inside the box hits at distance 0; Unity's raycasts do not report
            // colliders containing their origin.
            return near;
        }
    }

    public struct RaycastHit {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics {
        static readonly HashSet<(Rigidbody, Collider)> touching = new HashSet<(Rigidbody, Collider)>();

        /// <summary>The nearest solid (non-trigger) box the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
                // Triggers are always skipped, while Unity's Raycast hits them by default.
                if (c.isTrigger) continue;
                float? t = c.Intersect(origin, dir);
                if (t.HasValue && t.Value <= maxDistance && (hitInfo.collider == null || t.Value < hitInfo.distance))
                    hitInfo = new RaycastHit { point = origin + dir * t.Value, distance = t.Value, collider = c };
            }
            return hitInfo.collider != null;
        }

        /// <summary>One fixed step: bodies move by their velocity; a body entering a trigger gets OnTriggerEnter.</summary>
        internal static void Step() {
            Collider[] triggers = Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.isTrigger);
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
                body.Move(Time.fixedDeltaTime);
                foreach (Collider trigger in triggers) {
                    if (trigger.gameObject == body.gameObject) continue;
                    // Only the body's position is tested, not its colliders, and only the body's
                    // components get OnTriggerEnter; Unity also tells the trigger's object, and no
                    // OnTriggerExit is sent here.
                    bool inside = trigger.Contains(body.transform.position);
                    if (inside && touching.Add((body, trigger)))
                        foreach (Component c in body.gameObject.components.ToArray()) Engine.Send(c, "OnTriggerEnter", trigger);
                    else if (!inside) touching.Remove((body, trigger));
                }
            }
        }
    }

    public class Camera : Behaviour {
        /// <summary>
        /// The first active Camera is returned, not the one tagged MainCamera as in Unity.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class Light : Behaviour {
        public float intensity = 1f;
    }

    public class ParticleSystem : Component {
        [SerializeField] Color startColor = Color.white;

        public MainModule main => new MainModule(this);

        public struct MainModule {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public class AnimationClip : Object { }

    public class AnimationState {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>The state of a clip listed in the component; null for any other name.</summary>
        public AnimationState this[string name] {
            get {
                if (!states.ContainsKey(name) && Array.Exists(clips, c => c != null && c.name == name))
                    states[name] = new AnimationState { name = name };
                return states.TryGetValue(name, out AnimationState state) ? state : null;
            }
        }

        public void Play() {
            if (clip != null) Engine.Print("animation: " + name + " plays " + clip.name);
        }
    }

    public class AudioClip : Object { }

    public static class AudioListener {
        public static bool pause;
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;

        public void Play() {
            if (!mute) Heard(clip, loop ? "music" : "sound");
        }

        public void PlayOneShot(AudioClip clip) {
            if (!mute) Heard(clip, "sound");
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Heard(clip, "sound");

        static void Heard(AudioClip clip, string kind) {
            // Volume is ignored: a clip at volume 0 still prints.
            if (clip != null && !AudioListener.pause) Engine.Print(kind + ": " + clip.name);
        }
    }

    public class Sprite : Object { }

    public static class Screen {
        /// <summary>
        /// Fixed values, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState {
        public Color textColor;
    }

    public class GUIStyle {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI {
        /// <summary>
        /// Only the text is recorded; position and style are ignored.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Engine.Labels.Add(text);
    }

    /// <summary>Saved values, kept in the file that Engine.PrefsFile names; each Set writes the file.</summary>
    public static class PlayerPrefs {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values {
            get {
                if (values != null && loadedFrom == Engine.PrefsFile) return values;
                values = new Dictionary<string, object>();
                loadedFrom = Engine.PrefsFile;
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom)) {
                        string[] parts = line.Split('\t', 3);
                        values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                            : parts[0] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
                    }
                return values;
            }
        }

        internal static void Reset() => values = null;

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, object value) {
            Values[key] = value;
            var lines = new List<string>();
            foreach (var pair in values)
                lines.Add((pair.Value is int ? "int" : pair.Value is float ? "float" : "string") + "\t" + pair.Key + "\t"
                    + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            File.WriteAllLines(loadedFrom, lines);
        }
    }
}
