/*
 * Start window. On show it blocks raycasts, tints its images from the game config and makes its
 * canvas group interactive. When the economy config lists no vanity shop items, it also removes
 * the customize button's parent. Hiding it disables interaction, and UnblockRaycast lets callers
 * release the blocker.
 */
using H.Common;
using H.Framework;
using H.Framework.Config;
using UnityEngine;
using UnityEngine.UI;

namespace H.Internal.Windows
{
    public class WindowStart : WindowFade
    {
        [SerializeField] private Graphic raycastBlocker;

        [SerializeField] private GameObject customizeButton;
        [SerializeField] private GameObject startButton;
        [SerializeField] private GameObject crossPromoButton;

        [SerializeField] public Image[] baseColorImages;
        [SerializeField] public Image[] secondColorImages;

        protected override void OnShow()
        {
            raycastBlocker.raycastTarget = true;

            GameConfig config = HCommon.Config.GetGameConfig();
            SetBaseColor(config.BaseColor);
            SetSecondColor(config.SecondColor);

            SetupStartWindow();
            TurnInteractivity(true);
        }

        private void SetupStartWindow()
        {
            GameEconomyConfig config = HFramework.Config.GetConfig<GameEconomyConfig>();
            // Without an economy config, the customize button is left in place.
            if (config == null)
            {
                return;
            }
            
            // Any vanity shop item keeps the button; only an empty list removes it.
            if (config.VanityShop.Count > 0)
            {
                return;
            }

            // Deactivated first because Destroy takes effect at the end of the frame, so the
            // parent vanishes at once. Removing the parent also removes any sibling objects under
            // it.
            customizeButton.transform.parent.gameObject.SetActive(false);    
            Destroy(customizeButton.transform.parent.gameObject);
        }

        public void UnblockRaycast()
        {
            raycastBlocker.raycastTarget = false;
        }

        protected override void OnHide()
        {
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

        private void TurnInteractivity(bool isInteractive)
        {
            CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
            // Without a CanvasGroup, nothing changes.
            if (canvasGroup != null)
            {
                canvasGroup.interactable = isInteractive;
                canvasGroup.blocksRaycasts = isInteractive;
            }
        }
    }
}
