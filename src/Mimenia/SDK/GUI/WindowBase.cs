using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// A window is its GameObject: Open shows it, Close hides it.
    /// </summary>
    public abstract class WindowBase : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        public void Open()
        {
            gameObject.SetActive( true );
            OnOpen();
        }

        public void Close()
        {
            OnClose();
            gameObject.SetActive( false );
        }

        public abstract void OnOpen();
        public abstract void OnClose();
    }
}
