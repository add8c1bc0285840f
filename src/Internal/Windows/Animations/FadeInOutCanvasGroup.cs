/*
 * Shows a UI group by tweening its CanvasGroup to full opacity over showDuration with DOTween. It
 * can fire a slide-in trigger and sets the idle shake flag on the animator. It then tells
 * listeners that the button is now visible.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace H.Internal.Windows.Animations
{
    public class FadeInOutCanvasGroup : MonoBehaviour
    {
        private const string SLIDE_IN_TRIGGER = "slideInAnim";
        private const string IDLE_SHAKE_BOOL = "idleShakeEnabled";

        [SerializeField]
        private CanvasGroup canvasGroup;

        [SerializeField]
        private Animator animator;

        [SerializeField]
        private float showDuration;

        public UnityAction<bool> onButtonStatusChanged;

        public void ShowGroup(bool slideInAnim, bool idleAnimation)
        {
            if (slideInAnim)
            {
                animator.SetTrigger(SLIDE_IN_TRIGGER);
            }

            // The fade starts from whatever alpha the group has when this is called.
            canvasGroup.DOFade(1, showDuration);
            animator.SetBool(IDLE_SHAKE_BOOL, idleAnimation);

            if (onButtonStatusChanged != null)
            {
                // Listeners always receive true from this method.
                onButtonStatusChanged(true);
            }
        }
    }
}
