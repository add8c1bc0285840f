/*
 * Copies pointer down and up into the animator's "buttonPressed" bool. The handlers are marked
 * UsedImplicitly, meaning they are invoked without a direct reference in code.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace H.Internal.Windows.RetentionBonus
{
    public class UseItemButton : MonoBehaviour
    {
        [SerializeField] private Animator buttonAnimator;

        [UsedImplicitly]
        public void OnPointerDown()
        {
            buttonAnimator.SetBool("buttonPressed", true);
        }
        
        [UsedImplicitly]
        public void OnPointerUp()
        {
            buttonAnimator.SetBool("buttonPressed", false);
        }
    }
}
