// A plain stand-in for the Unity engine's UI, events and TextMeshPro: the members the scripts call.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn { get; set; }
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        /// <summary>
        /// Unlike TMP_Dropdown, whose value setter clamps to the option range and raises
        /// onValueChanged, this stub keeps any number and raises nothing.
        /// </summary>
        public int value { get; set; }
        public List<string> options { get; } = new List<string>();

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }

        public void AddOptions(List<string> labels) => options.AddRange(labels);
    }
}
