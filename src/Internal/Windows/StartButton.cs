/*
 * Starts play on pointer down rather than click. It calls Resume with fromPause false, so only the
 * raycast and window steps run.
 */
using H.Common;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

namespace H.Internal.Windows
{
    public class StartButton : ResumeButton, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData)
        {
            Resume(false);
        }
    }
}
