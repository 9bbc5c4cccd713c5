// A stand-in for Unity's UI, events, TextMesh Pro, scene loading and visual scripting: not Unity's code,
// only the members that the game's scripts call, written from those calls.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners run in the order added.
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Dropdown : Behaviour
    {
        int chosen;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        // A new value calls the listeners, as a pick does.
        public int value {
            get => chosen;
            set {
                if (value != chosen) {
                    chosen = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) {
                Engine.pending = sceneName;
            } else {
                Engine.Out.WriteLine($"Scene '{sceneName}' couldn't be loaded");
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace Unity.VisualScripting
{
    public static class UnityObjectUtility
    {
        public static bool IsUnityNull(this object obj) => obj == null || obj is UnityEngine.Object o && o == null;
    }
}
