/*
 * Loader window that becomes visible one frame after it is shown and hides itself after hideAfter
 * seconds of real time. If hideOnFocusLost is set, it hides earlier when the application loses
 * focus.
 */
using System.Collections;
using H.Framework.Windows;
using UnityEngine;

namespace H.Internal.Windows
{
    public class AsyncLoaderWindow : Window
    {
        [SerializeField]
        private float hideAfter = 3f;

        [SerializeField]
        private bool hideOnFocusLost = true;

        protected override void OnShow()
        {
            base.OnShow();
            StartCoroutine(ShowInNextFrame());
        }

        private IEnumerator ShowInNextFrame()
        {
            var canvasGroup = GetComponent<CanvasGroup>();
            // Alpha stays at 0 for one frame, so the window's first frame is drawn fully
            // transparent.
            canvasGroup.alpha = 0;

            yield return null;

            canvasGroup.alpha = 1;

            // Real-time wait, so the window still hides while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(hideAfter);

            Hide();
        }

        private void OnApplicationFocus(bool focus)
        {
            if (hideOnFocusLost && !focus)
            {
                Hide();
            }
        }
    }
}
