// Stand-in for the engine's UnityEngine.UI (not the real library), written from the scripts' calls.
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour { }

    public class Button : Behaviour {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;
    }

    public class InputField : Behaviour {
        string value = "";
        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();

        // Setting a different text tells the listeners; setting the same text does nothing.
        public string text {
            get => value;
            set {
                string v = value ?? "";
                if (v == this.value) return;
                this.value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine {
    // The engine keeps Canvas in UnityEngine itself.
    public class Canvas : Behaviour {
        public float scaleFactor { get; set; } = 1;
    }
}
