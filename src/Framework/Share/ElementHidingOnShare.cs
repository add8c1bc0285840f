/*
 * Hides its object for a share screenshot, then restores the active state it had before Hide. Show
 * therefore has to follow a Hide.
 */
using UnityEngine;

namespace H.Framework.Share
{
    public class ElementHidingOnShare : MonoBehaviour
    {
        bool wasActiveBefore;

        public virtual void Hide()
        {
            wasActiveBefore = gameObject.activeSelf;
            gameObject.SetActive(false);
        }

        public virtual void Show()
        {
            gameObject.SetActive(wasActiveBefore);
        }
    }
}
