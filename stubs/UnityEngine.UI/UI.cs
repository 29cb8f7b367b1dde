// Stand-in for the Unity engine (UnityEngine.UI and the UnityEvent it uses): widgets keep their values; the host clicks and drags them.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Only listeners added at run time are kept and called here; Unity's UnityEvent also
        /// invokes the persistent calls set in the inspector.
        /// </summary>
        [NonSerialized] readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void RemoveListener(Action call) => calls.Remove(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    [Serializable]
    public class UnityEvent<T>
    {
        [NonSerialized] readonly List<Action<T>> calls = new List<Action<T>>();
        public void AddListener(Action<T> call) => calls.Add(call);
        public void RemoveListener(Action<T> call) => calls.Remove(call);
        public void Invoke(T arg) { foreach (var call in calls.ToArray()) call(arg); }
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// A plain field in this stub with no clamp; Unity's Image clamps fillAmount to [0, 1].
        /// </summary>
        public float fillAmount = 1;
    }

    public class RawImage : Graphic { }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        [SerializeField] float m_Value;

        // As in Unity: clamped to [minValue, maxValue]; a change is sent to onValueChanged.
        public float value
        {
            get => m_Value;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (value == m_Value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (value == m_IsOn) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
