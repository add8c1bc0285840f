/*
 * Fades a window's CanvasGroup in from fully transparent when it is shown, and fades it out when
 * it is closed, destroying the GameObject once the fade-out ends.
 */
using DG.Tweening;
using H.Framework.Windows;
using UnityEngine;

namespace H.Internal.Windows
{
    [RequireComponent(typeof(CanvasGroup))]
    public class WindowFade : Window
    {
        [SerializeField] private float fadeTime = 0.2f;

        protected override void OnShow()
        {
            var canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0f;
            // Unscaled time lets the fade run while Time.timeScale is 0.
            canvasGroup.DOFade(1f, fadeTime).SetUpdate(true);
        }

        protected override void Close()
        {
            GetComponent<CanvasGroup>().DOFade(0f, fadeTime).SetUpdate(true).OnComplete(() => Destroy(gameObject));
        }
    }
}
