/*
 * Forwards a click on this object to the assigned ResumeButton as a resume from pause;
 * resumeButton must be set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace H.Internal.Windows
{
    public class ResumeOnTouch : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] 
        private ResumeButton resumeButton;
        
        public void OnPointerClick(PointerEventData eventData)
        {
            resumeButton.Resume(true);
        }
    }
}
