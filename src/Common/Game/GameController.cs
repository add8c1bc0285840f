/*
 * Drives the game's flow: each public method marks a stage (start, gameplay, pause, continue,
 * restart, loss, end), opens the matching window where one applies, and raises the matching
 * UnityAction for listeners. GameLost and ContinueGame work as a pair around a single continue
 * offer per run, which GameplayStart resets.
 */
using H.Common.Ads;
using H.Framework;
using H.Framework.Windows;
using H.Internal.Windows;
using UnityEngine;
using UnityEngine.Events;

namespace H.Common
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Static and set on quit so OnDestroy handlers elsewhere can skip unsubscribing; Awake
        /// clears it again for a fresh controller.
        /// </summary>
        public static bool IsQuitting { get; private set; }

        public UnityAction OnGameStarted;
        public UnityAction OnGameplayStart;
        public UnityAction<PauseState> OnGamePaused;
        public UnityAction OnGameContinue;
        public UnityAction OnGameRestart;
        public UnityAction OnGameplayEnd;
        public UnityAction OnCustomizationBought;

        /// <summary>
        /// True once the continue window has been shown in the current run; GameplayStart clears
        /// it.
        /// </summary>
        private bool isContinueOffered;

        private void Awake()
        {
            IsQuitting = false;
        }

        private void OnApplicationQuit()
        {
            IsQuitting = true;
        }

        public void GameStart()
        {
            HCommon.Windows.OpenWindow(WindowType.Start);
            if (OnGameStarted != null)
            {
                OnGameStarted();
            }
        }

        public void GameplayStart()
        {
            isContinueOffered = false;
            if (OnGameplayStart != null)
            {
                OnGameplayStart();
            }
        }

        public void PauseGame()
        {
            SetPause(true);
        }

        public void ResumeGame()
        {
            SetPause(false);
        }

        private void SetPause(bool isPaused)
        {
            if (OnGamePaused != null)
            {
                OnGamePaused(new PauseState { isGamePaused = isPaused });
            }
        }

        public void RestartGame()
        {
            if (OnGameRestart != null)
            {
                OnGameRestart();
            }
        }

        public void GameLost()
        {
            // The first loss with a rewarded ad ready opens Continue and stops; a second loss in
            // the same run, or no ready ad, shows the death interstitial and the Result window.
            if (!isContinueOffered && HFramework.Ads.IsAdReady(AdType.Rewarded))
            {
                isContinueOffered = true;
                HCommon.Windows.OpenWindow(WindowType.Continue);
                return;
            }

            HFramework.Ads.ShowDeathInterstitialVideo();
            HCommon.Windows.OpenWindow(WindowType.Result);
        }

        public void ContinueGame()
        {
            // The continue window may be absent, in which case hiding is skipped.
            var continueWindow = HCommon.Windows.GetWindow<WindowContinue>();
            if (continueWindow != null)
            {
                continueWindow.Hide();
            }

            if (OnGameContinue != null)
            {
                OnGameContinue();
            }
        }

        public void GameplayEnded()
        {
            if (OnGameplayEnd != null)
            {
                OnGameplayEnd();
            }
        }
    }
}
