/*
 * Show activates the object and calls OnShow. Hide runs at most once per instance and calls, in
 * order, OnHide, OnWindowHide, the windows module's OnWindowClosed so the windows it covered
 * reappear, and finally Close, which destroys the object unless a subclass overrides it.
 */
using H.Common;
using UnityEngine;
using UnityEngine.Events;

namespace H.Framework.Windows
{
    /// <summary>A window opened by the windows module; hiding it closes it for good.</summary>
    public class Window : MonoBehaviour
    {
        public UnityAction OnWindowHide;

        private bool isHidden;

        public void Show()
        {
            gameObject.SetActive(true);
            OnShow();
        }

        public void Hide()
        {
            if (isHidden)
            {
                return;
            }

            // Set before the callbacks, so a Hide called from inside them returns at once.
            isHidden = true;
            OnHide();
            if (OnWindowHide != null)
            {
                OnWindowHide();
            }

            HCommon.Windows.OnWindowClosed(this);
            Close();
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void Close()
        {
            Destroy(gameObject);
        }
    }
}
