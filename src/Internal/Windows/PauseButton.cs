/*
 * Shows the pause button only during gameplay. It hides itself at Start and reappears on gameplay
 * start or continue. It hides on game start and shows or hides opposite to the pause state. The
 * static event subscriptions keep calling it while it is hidden, which is how it comes back, and
 * OnDestroy removes them.
 */
using H.Common;
using UnityEngine;

namespace H.Internal.Windows
{
    public class PauseButton : MonoBehaviour
    {
        private void Start()
        {
            HCommon.Game.OnGamePaused += OnPause;
            HCommon.Game.OnGameContinue += OnGameContinue;
            HCommon.Game.OnGameplayStart += OnGameplayStart;
            HCommon.Game.OnGameStarted += OnGameStarted;
            
            gameObject.SetActive(false);
        }

        public void PauseGame()
        {
            HCommon.Game.PauseGame();
        }
        
        private void OnPause(PauseState pauseState)
        {
            gameObject.SetActive(!pauseState.isGamePaused);
        }

        private void OnGameContinue()
        {
            gameObject.SetActive(true);
        }

        private void OnGameplayStart()
        {
            gameObject.SetActive(true);
        }

        private void OnGameStarted()
        {
            gameObject.SetActive(false);
        }
        
        private void OnDestroy()
        {
            StopListening();
        }

        private void StopListening()
        {
            HCommon.Game.OnGamePaused -= OnPause;
            HCommon.Game.OnGameContinue -= OnGameContinue;
            HCommon.Game.OnGameplayStart -= OnGameplayStart;
            HCommon.Game.OnGameStarted -= OnGameStarted;
        }
    }
}
