// Stand-in for the Unity engine's UI classes (UnityEngine.UI): a button's click listeners, a label's
// text, a raw image's texture. Nothing is drawn; the host clicks with onClick.Invoke().
using System;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            event Action listeners;
            public void AddListener(Action listener) => listeners += listener;
            public void Invoke() => listeners?.Invoke();
        }
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }
}
