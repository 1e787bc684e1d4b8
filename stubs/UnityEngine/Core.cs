// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, ScriptableObject, coroutines and their waits, the attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b) {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        /// <summary>
        /// Equality here is by reference only, so a destroyed object does not equal null through
        /// Equals, as it does in Unity.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Only the name is returned; Unity adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Clone(original, null, position, rotation);

        public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The flag is set even on a child object; Unity applies DontDestroyOnLoad only to root
            // objects.
            go.keptOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            var found = new List<T>();
            // Only components are searched, so asking for GameObject gives an empty array, where
            // Unity returns the active GameObjects.
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isPrefab, keptOnLoad;

        public Transform transform { get; }

        public GameObject(string name = "New Game Object") {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, value, true);
        }

        internal void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (!Engine.building && !isPrefab && activeInHierarchy) Engine.WakeComponent(c);
            return c;
        }

        public static GameObject Find(string name) {
            // Matches the whole name only; Unity's Find also accepts a path such as Parent/Child.
            foreach (GameObject go in Engine.objects) if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }
    }

    public class Component : Object {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        [SerializeField] bool m_Enabled = true;

        public bool enabled {
            get => m_Enabled;
            set {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            var co = new Coroutine { routine = routine, owner = this };
            // Starts even when the object is inactive, where Unity refuses to start a coroutine on
            // an inactive object.
            Engine.Advance(co);
            if (!co.done) Engine.coroutines.Add(co);
            return co;
        }
    }

    public class Transform : Component {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 position {
            // The parent's scale is not applied to the local position, unlike Unity.
            get => parentTransform == null ? m_LocalPosition : parentTransform.position + parentTransform.rotation * m_LocalPosition;
            set => m_LocalPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation {
            get => parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation;
            set => m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A root gives 0 here; Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) SetPositionAndRotation(pos, rot);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) {
            this.position = position;
            this.rotation = rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) {
            if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position);
        }

        public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool realtime;
        internal Coroutine waitingFor;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
