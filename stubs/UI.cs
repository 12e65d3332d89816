// Stand-in for Unity's uGUI and TextMesh Pro parts and its events (see README.md).
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) => listeners += call;

        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        private float current;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        // Clamped to 0..1; a change is announced to the listeners.
        public float value
        {
            get => current;
            set
            {
                // The range is fixed at 0..1 here, while Unity clamps to the slider's minValue and
                // maxValue, which start at 0 and 1.
                float clamped = Mathf.Clamp(value, 0f, 1f);
                if (clamped != current)
                {
                    current = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text { get; set; }
    }

    public class TMP_Dropdown : UnityEngine.MonoBehaviour
    {
        public int value { get; set; }
    }
}
