/*
 * Any click on this object shows the restart ad and restarts the game, without the analytics or
 * time-scale reset done by RestartGameButton.
 */
using H.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace H.Internal.Windows
{
    public class RestartOnTouch : MonoBehaviour,IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            HCommon.Interstital.ShowRestartAdVideo();
            HCommon.Game.RestartGame();
        }
    }
}
