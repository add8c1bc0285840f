/*
 * Pause window. Showing it blocks raycasts, tints images with the config colors, makes its canvas
 * group interactive and listens for pause changes. Hiding it removes the listener and turns
 * interaction off. When the game reports it is no longer paused, the window hides itself.
 */
using System;
using H.Common;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    public class WindowPause : WindowFade
    {
        [SerializeField] private Graphic raycastBlocker;

        [SerializeField] private GameObject background;
        [SerializeField] private GameObject resumeFullScreenButton;
        [SerializeField] private GameObject resumeButton;
        [SerializeField] private GameObject restartButton;

        [SerializeField] public Image[] baseColorImages;
        [SerializeField] public Image[] secondColorImages;

        protected override void OnShow()
        {
            // Blocks input behind the window until UnblockRaycast is called.
            raycastBlocker.raycastTarget = true;
            var config = HCommon.Config.GetGameConfig();
            SetBaseColor(config.BaseColor);
            SetSecondColor(config.SecondColor);

            // Added on show and removed in OnHide, so each show and hide pair adds and removes one
            // handler.
            HCommon.Game.OnGamePaused += OnGamePaused;

            TurnInteractivity(true);
        }

        /// <summary>
        /// Turns on the background and the three buttons; nothing here turns them off again.
        /// </summary>
        public void PreparePauseWindow()
        {
            resumeFullScreenButton.SetActive(true);
            background.SetActive(true);
            resumeButton.SetActive(true);
            restartButton.SetActive(true);
        }

        public void UnblockRaycast()
        {
            raycastBlocker.raycastTarget = false;
        }

        protected override void OnHide()
        {
            HCommon.Game.OnGamePaused -= OnGamePaused;
            TurnInteractivity(false);
        }

        private void SetBaseColor(Color baseColor)
        {
            foreach (Image image in baseColorImages)
            {
                if (image != null)
                {
                    image.color = baseColor;
                }
            }
        }

        private void SetSecondColor(Color secondColor)
        {
            foreach (Image image in secondColorImages)
            {
                if (image != null)
                {
                    image.color = secondColor;
                }
            }
        }

        private void TurnInteractivity(Boolean isInteractive)
        {
            // Without a CanvasGroup, interactivity is left unchanged.
            CanvasGroup canvasGroup = this.GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                return;
            }

            canvasGroup.interactable = isInteractive;
            canvasGroup.blocksRaycasts = isInteractive;
        }

        private void OnGamePaused(PauseState pauseState)
        {
            // Only an unpause hides the window; a paused state leaves it open.
            if (!pauseState.isGamePaused)
            {
                Hide();
            }
        }
    }
}
