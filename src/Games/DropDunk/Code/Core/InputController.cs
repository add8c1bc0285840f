/*
 * Receives pointer down, drag and up events from the Unity EventSystem for this object and
 * forwards each one to a single assignable UnityAction. While blocked, all three are dropped. The
 * block follows the shared pause state and is cleared on continue or on gameplay start. BlockInput
 * and UnblockInput let other code set it directly.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace H.Games.DropDunk.Code.Core
{
    public class InputController : DropDunkSingleton<InputController>, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        private bool shouldBlockInput;

        public void BlockInput()
        {
            shouldBlockInput = true;
        }

        public void UnblockInput()
        {
            shouldBlockInput = false;
        }

        private void Awake()
        {
            // A pause event sets the block to match isGamePaused, so unpausing through this event
            // also unblocks.
            H.Common.HCommon.Game.OnGamePaused += ToggleBlockInput;
            H.Common.HCommon.Game.OnGameContinue += UnblockInput;
            H.Common.HCommon.Game.OnGameplayStart += UnblockInput;
        }

        private void OnDestroy()
        {
            // Skips unsubscribing during application quit.
            if (H.Common.GameController.IsQuitting)
                return;
            H.Common.HCommon.Game.OnGamePaused -= ToggleBlockInput;
            H.Common.HCommon.Game.OnGameContinue -= UnblockInput;
            H.Common.HCommon.Game.OnGameplayStart -= UnblockInput;
        }

        private void ToggleBlockInput(H.Common.PauseState state)
        {
            shouldBlockInput = state.isGamePaused;
        }

        public bool IsInputBlocked()
        {
            return shouldBlockInput;
        }

        /// <summary>
        /// Each handler checks the block flag first, so a blocked pointer sequence can lose its up
        /// event even after a down event was forwarded.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (shouldBlockInput)
                return;
            if (OnDragAction != null)
                OnDragAction();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (shouldBlockInput)
                return;
            if (OnDownAction != null)
                OnDownAction();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (shouldBlockInput)
                return;
            if (OnUpAction != null)
                OnUpAction();
        }

        /// <summary>
        /// Public fields, so assigning one replaces any earlier listener unless callers combine
        /// delegates with +=.
        /// </summary>
        public UnityAction OnDragAction;
        public UnityAction OnDownAction;
        public UnityAction OnUpAction;
    }
}
