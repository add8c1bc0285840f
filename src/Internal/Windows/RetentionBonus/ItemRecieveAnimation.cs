/*
 * Popup that shows a received item's sprite and waits hideTimer seconds of real time. It then
 * fades out over one second, runs the caller's callback and destroys itself.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace H.Internal.Windows.RetentionBonus
{
    public class ItemRecieveAnimation : MonoBehaviour
    {
        [SerializeField] private Image recievedItem;
        [SerializeField] private float hideTimer;
        [SerializeField] private CanvasGroup animationContent;

        private UnityAction onAnimEnd;

        public void StartAnimation(Sprite giftSprite, UnityAction onAnimationEnd)
        {
            recievedItem.sprite = giftSprite;
            animationContent.gameObject.SetActive(true);

            StartCoroutine(HideAfter(hideTimer));
            // Setting this after StartCoroutine still works, because the coroutine pauses at its
            // wait and the callback is read only when the fade completes.
            onAnimEnd = onAnimationEnd;
        }

        private IEnumerator HideAfter(float timer)
        {
            // A realtime wait, so the delay still elapses while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(timer);
            animationContent.DOFade(0, 1).OnComplete(OnAnimationEnd);
        }

        private void OnAnimationEnd()
        {
            if (onAnimEnd != null)
            {
                onAnimEnd();
            }

            onAnimEnd = null;
            // Destroys the whole object, so each instance plays once.
            Destroy(gameObject);
        }

    }
}
