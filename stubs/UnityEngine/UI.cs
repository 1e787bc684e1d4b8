// Stand-in for Unity's UI components (UnityEngine.UI) and UnityEvent (UnityEngine.Events). A
// persistent listener is what a scene's inspector wiring holds: a target and a method name, with
// an optional fixed argument; Instantiate points it at the clone's own target.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase {
        [SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        protected void InvokePersistent(object dynamicArgument) {
            foreach (PersistentCall call in persistentCalls.ToArray()) {
                if (call.target == null) continue;
                MethodInfo m = call.target.GetType().GetMethod(call.methodName);
                m.Invoke(call.target, m.GetParameters().Length == 0 ? null : new[] { call.argument ?? dynamicArgument });
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke() {
            InvokePersistent(null);
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0) {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;

    public class Text : Behaviour {
        public Color color = Color.white;
        public string text = "";
    }

    public class Image : Behaviour {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Its value stays within its range; a change raises onValueChanged.</summary>
    public class Slider : Behaviour {
        [SerializeField] float m_Value;
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value {
            get => m_Value;
            set {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
    }

    public class ScrollRect : Behaviour {
        /// <summary>
        /// A plain stored field in this stub; in Unity it is a property computed from the content's
        /// position in the viewport, and setting it moves the content.
        /// </summary>
        public float verticalNormalizedPosition = 1f;
    }
}
